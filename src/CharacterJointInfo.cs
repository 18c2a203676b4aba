/*
 * Holds serializable settings for one ragdoll bone and applies them to a transform as a Rigidbody
 * plus a CharacterJoint. SetJoint reuses an existing Rigidbody or CharacterJoint and adds one only
 * when it is missing. It then copies the mass, the drag and each joint setting from the struct.
 * The nested structs hold Unity's SoftJointLimitSpring and SoftJointLimit values as plain
 * serializable fields and convert to and from them through their Data properties.
 */
using System;
using UnityEngine;

[Serializable]
public struct CharacterJointInfo
{
    public Transform transform;
    public float mass;
    public float drag;
    public Transform connectedBody;
    public Vector3 anchor;
    public Vector3 axis;
    public Vector3 connectedAnchor;
    public Vector3 swingAxis;
    public SoftJointLimitSpringData twistLimitSpring;
    public SoftJointLimitSpringData swingLimitSpring;
    public SoftJointLimitData lowTwistLimit;
    public SoftJointLimitData highTwistLimit;
    public SoftJointLimitData swing1Limit;
    public SoftJointLimitData swing2Limit;
    public bool enableProjection;
    public float projectionDistance;
    public float projectionAngle;
    public bool enableCollision;
    public bool enablePreprocessing;
    public float massScale;
    public float connectedMassScale;

    /// <summary>
    /// The nested limit structs start with all fields at zero, the same values the struct's default
    /// initialization gives.
    /// </summary>
    public static CharacterJointInfo Creat()
    {
        CharacterJointInfo info = new CharacterJointInfo();
        info.twistLimitSpring = new SoftJointLimitSpringData();
        info.swingLimitSpring = new SoftJointLimitSpringData();
        info.lowTwistLimit = new SoftJointLimitData();
        info.highTwistLimit = new SoftJointLimitData();
        info.swing1Limit = new SoftJointLimitData();
        info.swing2Limit = new SoftJointLimitData();
        return info;
    }

    /// <summary>
    /// The target transform is a parameter; CharacterJointManager passes this struct's own
    /// transform field. connectedBody must be assigned, because it is dereferenced directly.
    /// </summary>
    public void SetJoint(Transform jointTransform)
    {
        //设置刚体
        var rigidbody = jointTransform.GetComponent<Rigidbody>();
        if (rigidbody == null)
        {
            rigidbody = jointTransform.gameObject.AddComponent<Rigidbody>();
        }
        rigidbody.mass = mass;
        rigidbody.drag = drag;

        //设置CharacterJoint
        var characterJoint = jointTransform.GetComponent<CharacterJoint>();
        if (characterJoint == null)
        {
            characterJoint = jointTransform.gameObject.AddComponent<CharacterJoint>();
        }
        // The connected bone gets a Rigidbody if it has none, since the joint needs a body at both
        // ends; the lookup is stored in the joint and then read back for the check.
        characterJoint.connectedBody = connectedBody.GetComponent<Rigidbody>();
        if (characterJoint.connectedBody == null)
        {
            characterJoint.connectedBody = connectedBody.gameObject.AddComponent<Rigidbody>();
        }
        characterJoint.anchor = anchor;
        characterJoint.axis = axis;
        characterJoint.connectedAnchor = connectedAnchor;
        characterJoint.swingAxis = swingAxis;
        // Each Data getter builds a new Unity limit struct from the stored floats, and that value
        // is what the joint receives.
        characterJoint.twistLimitSpring = twistLimitSpring.Data;
        characterJoint.swingLimitSpring = swingLimitSpring.Data;
        characterJoint.lowTwistLimit = lowTwistLimit.Data;
        characterJoint.highTwistLimit = highTwistLimit.Data;
        characterJoint.swing1Limit = swing1Limit.Data;
        characterJoint.swing2Limit = swing2Limit.Data;
        characterJoint.enableProjection = enableProjection;
        characterJoint.projectionDistance = projectionDistance;
        characterJoint.projectionAngle = projectionAngle;
        characterJoint.enableCollision = enableCollision;
        characterJoint.enablePreprocessing = enablePreprocessing;
        characterJoint.massScale = massScale;
        characterJoint.connectedMassScale = connectedMassScale;
    }
    [Serializable]
    public struct SoftJointLimitSpringData
    {
        public float spring;
        public float damper;
        public SoftJointLimitSpring Data
        {
            get
            {
                return new SoftJointLimitSpring()
                {
                    spring = spring,
                    damper = damper
                };
            }
            // Assigning Data copies spring and damper from a SoftJointLimitSpring back into the
            // serialized fields.
            set
            {
                spring = value.spring;
                damper = value.damper;
            }
        }
    }
    [Serializable]
    public struct SoftJointLimitData
    {
        public float limit;
        public float bounciness;
        public float contactDistance;
        /// <summary>
        /// The getter builds a SoftJointLimit from limit, bounciness and contactDistance, and the
        /// setter copies those three back.
        /// </summary>
        public SoftJointLimit Data
        {
            get
            {
                return new SoftJointLimit()
                {
                    limit = limit,
                    bounciness = bounciness,
                    contactDistance = contactDistance
                };
            }
            set
            {
                limit = value.limit;
                bounciness = value.bounciness;
                contactDistance = value.contactDistance;
            }
        }
    }
}
