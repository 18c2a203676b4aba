/*
 * A state machine whose states answer IInfo actions: Reaction passes a value to the current state
 * and returns its reply, or null when no state is current.
 */
using UnityEngine;


namespace StateMachines
{
    abstract class AActionDriveStateMachine : StateMachine
    {
        /// <summary>
        /// The cast throws if the current state is not an IActionDriveState.
        /// </summary>
        protected IActionDriveState CurrentState => (IActionDriveState)mCurrentState;

        public virtual IInfo Reaction(IInfo value)
        {
            if (CurrentState != null)
            {
                return CurrentState.ExecutActionInfo(value);
            }
            else
            {
                return null;
            }
        }

        public virtual void StopStateMachine()
        {
            CloseStateMachine();
        }
    }
}
