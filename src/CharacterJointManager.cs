/*
 * Switches a character between animation and ragdoll physics. Turning UseRagDoll on builds the
 * joints from the serialized infos, disables the child Animator and makes the root Rigidbody
 * kinematic. Turning it off destroys the joints and their bodies, re-enables the Animator and
 * makes the root body non-kinematic. The setter acts only when the value really changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterJointManager : MonoBehaviour
{


    [SerializeField]
    private Transform pelvis;

    [SerializeField]
    private float pelvisMass;

    [SerializeField]
    private List<CharacterJointInfo> infos = new List<CharacterJointInfo>();

    [SerializeField]
    private PhysicMaterial physicMaterial;

    private bool useRagDoll;
    public bool UseRagDoll
    {
        get
        {
            return useRagDoll;
        }
        set
        {
            if (useRagDoll != value)
            {
                if (value)//开启布娃娃
                {
                    SetupJoint();
                    // Passing true lets the search find an Animator on an inactive child as well.
                    var animator = GetComponentInChildren<Animator>(true);//获取到角色下的animator组件
                    animator.enabled = false;//关闭动画机

                    //重置刚体依赖
                    var rigidbody = GetComponent<Rigidbody>();
                    rigidbody.isKinematic = true;
                }
                else//关闭布娃娃
                {
                    CleanJoint();
                    var animator = GetComponentInChildren<Animator>(true);//获取到角色下的animator组件
                    animator.enabled = true;//开启动画机
                    //重置刚体依赖
                    var rigidbody = GetComponent<Rigidbody>();
                    rigidbody.isKinematic = false;
                }
                useRagDoll = value;
            }
        }
    }

    [ContextMenu("SetupJoint")]
    public void SetupJoint()
    {
        // A Rigidbody is added with no check for an existing one, so the pelvis is expected to
        // have none, which is the state CleanJoint leaves.
        var rigidbody = pelvis.gameObject.AddComponent<Rigidbody>();
        rigidbody.mass = pelvisMass;
        for (int i = 0; i < infos.Count; i++)
        {
            // info is a copy of the list entry; SetJoint only reads its fields, so the copy is
            // enough.
            var info = infos[i];
            info.SetJoint(info.transform);
        }
    }
    public void CleanJoint()
    {
        var RootPelvisRigidbody = pelvis.GetComponent<Rigidbody>();
        // The joints are collected into a list before destroying. Each joint is removed before its
        // Rigidbody, because Unity refuses to remove a Rigidbody that a joint on the same object
        // depends on.
        var CleanList = new List<CharacterJoint>(GetComponentsInChildren<CharacterJoint>());
        for (int i = 0; i < CleanList.Count; i++)
        {
            var rigidbody = CleanList[i].GetComponent<Rigidbody>();
            DestroyImmediate(CleanList[i]);
            DestroyImmediate(rigidbody);
        }
        // The pelvis Rigidbody that SetupJoint added is removed last.
        DestroyImmediate(RootPelvisRigidbody);
    }
}
