/*
 * Holds the current and previous states and moves forward by asking the current state for its
 * successor. ChangeState goes ahead only when it is called with the current state itself and that
 * state's NextState is not null. It exits the old state, makes the new one current and only then
 * enters it, so a state can trigger the next change from its own entry code.
 */
using UnityEngine;
namespace StateMachines {

    public class StateMachine
    {
        protected IState mLastState;
        protected IState mCurrentState;

        internal void StartStateMachine(IState startState)
        {
            if (startState != null)
            {
                mCurrentState = startState;
                mCurrentState.EnterState(this);
            }
        }


        internal virtual bool ChangeState(IState fromState)
        {
            if (fromState != null && mCurrentState != null && fromState.Equals(mCurrentState))
            {
                // NextState is read only once here, which matters because some getters build a new
                // state on every read.
                IState newState = mCurrentState.NextState;
                if (newState != null)
                {
                    mCurrentState?.ExitState();
                    mLastState = mCurrentState;
                    mCurrentState = newState;
                    newState.EnterState(mLastState,this);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        internal virtual void Update(float deltaTime)
        {
            if (mCurrentState != null)
            {
                mCurrentState.UpdateState(deltaTime);
            }
        }

        protected void CloseStateMachine()
        {
            // Throws if no state is current.
            mCurrentState.ExitState();
            mLastState = null;
            mCurrentState = null;
        }
    }
}
