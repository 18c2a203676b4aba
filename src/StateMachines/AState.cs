using UnityEngine;

namespace StateMachines
{
    internal abstract class AState : IState
    {
        public abstract IState NextState { get; }

        private AState lastState = null;

        protected StateMachine stateMachine = null;

        public abstract void InitState();
        public abstract void UpdateState(float deltaTime);

        public abstract void ExitState();

        /// <summary>
        /// Stores the owning machine before InitState so that InitState can use it.
        /// </summary>
        public void EnterState(StateMachine stateMachine)
        {
            this.stateMachine = stateMachine;
            InitState();
        }
        /// <summary>
        /// The cast throws InvalidCastException if the previous state is not an AState; a null
        /// previous state passes.
        /// </summary>
        public void EnterState(IState lastState,StateMachine stateMachine)
        {
            this.lastState = (AState)lastState;
            EnterState(stateMachine);
        }
    }
}
