using System;
using UnityEngine;

//用于动画中中断链接，方便代码控制状态机
public class AnimationStateMachine : StateMachineBehaviour
{
    /// <summary>
    /// Set per state in the animator; it must match the ID passed to SetCallBack or no callback
    /// fires.
    /// </summary>
    [SerializeField] int ID;
    Action OverCallBack;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // GetComponent runs on every enter and update; the animator's object must have an
        // AnimationMachineManager or this throws.
        animator.GetComponent<AnimationMachineManager>().OnStateEnter(ID);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // normalizedTime keeps rising past 1 on looping states; the manager treats any value of 1
        // or more as finished.
        animator.GetComponent<AnimationMachineManager>().OnStateUpDate(stateInfo.normalizedTime, ID);
    }



    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    // OnStateMove is called right after Animator.OnAnimatorMove(). Code that processes and affects root motion should be implemented here
    override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    // OnStateIK is called right after Animator.OnAnimatorIK(). Code that sets up animation IK (inverse kinematics) should be implemented here.
    override public void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
