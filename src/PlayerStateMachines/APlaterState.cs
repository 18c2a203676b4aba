/*
 * Base class for player states. On entry it binds the state to a PlayerStateMachine and gives
 * subclasses that machine's Player, Rigidbody and Animator. EnterState stores the machine before
 * it calls StartState, so StartState can already use these properties. ExitState first runs
 * EndState and then clears the machine and the previous state, so the properties can't be used
 * after exit. Entering with a machine of another type logs an error and skips StartState.
 */
using StateMachines;
using UnityEngine;

namespace PlayerStateMachines
{
    public abstract class APlaterState:IState
    {

        public abstract IState NextState { get; }
        private PlayerStateMachine mStateMachine;

        protected IState mlastState;
        protected Player Player
        {
            get
            {
                // Throws NullReferenceException before EnterState or after ExitState, because
                // mStateMachine is null at those times.
                return mStateMachine.Player;
            }
        }
        protected Rigidbody Rigidbody
        {
            get
            {
                return mStateMachine.Rigidbody;
            }
        }
        protected Animator Animator {
            get {
                return mStateMachine.Animator;
            }
        }
        protected PlayerStateMachine StateMachine
        {
            get { return mStateMachine; }
        }

        public abstract void OnReceiveMessage(IPlayerEvent msg);

        public abstract void StartState();

        public abstract void UpdateState(float deltaTime);

        public abstract void EndState();
        public void EnterState(StateMachine stateMachine)
        {
            if (stateMachine is PlayerStateMachine)
            {
                mStateMachine = (PlayerStateMachine)stateMachine;
                this.StartState();
            }
            else
            {
                Debug.LogError("APlaterState 被用于一个错误的状态机");
            }
        }
        public void EnterState(IState lastState,StateMachine stateMachine)
        {
            // The previous state is recorded before entry so that StartState can read it.
            mlastState = lastState;
            EnterState(stateMachine);
        }

        public void ExitState()
        {
            EndState();
            mlastState = null;
            mStateMachine = null;
        }
    }
}
