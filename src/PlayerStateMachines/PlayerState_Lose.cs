/*
 * Entering reports the failure to the scene, releases the ball and changes straight to
 * PlayerState_Falling, so this state lasts only as long as StartState runs.
 */
using StateMachines;
using UnityEngine;

namespace PlayerStateMachines
{
    class PlayerState_Lose : APlaterState
    {
        public override IState NextState => new PlayerState_Falling();

        public override void EndState()
        {

        }

        public override void OnReceiveMessage(IPlayerEvent msg)
        {

        }

        public override void StartState()
        {
            SceneInteractionManager.Instance.OnGameFail();
            this.Player.TakeBall = false;
            GoNext();
        }

        public override void UpdateState(float deltaTime)
        {
           
        }

        private void GoNext()
        {
            // This works from inside StartState because the machine makes a state current before
            // entering it.
            StateMachine.ChangeState(this);
        }

    }
}
