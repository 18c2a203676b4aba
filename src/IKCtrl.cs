/*
 * Drives the right-hand IK goal of the attached Animator toward a target transform. In
 * OnAnimatorIK, when ikActive is set, both weights go to 1 and the hand follows rightHandObj's
 * position and rotation if a target is assigned. Otherwise both weights go to 0 and the animation
 * alone places the hand.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class IKCtrl : MonoBehaviour
{
    protected Animator animator;
    public bool ikActive = false;
    public Transform rightHandObj = null;
    void Start()
    {

        animator = GetComponent<Animator>();
    }

    void OnAnimatorIK()
    {

        if (animator)
        {
            if (ikActive)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);

                if (rightHandObj != null)
                {
                    animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandObj.position);
                    animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandObj.rotation);
                }
            }
            else
            {

                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
            }
        }
    }
}
