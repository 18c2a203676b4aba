/*
 * Entering plays the win animation, releases the ball, switches to ragdoll and has the scene
 * attach the right hand's Rigidbody with a fixed joint. The machine's OnWin callback is held back
 * until the scene reports that all interactions are over.
 */
using StateMachines;
using UnityEngine;

namespace PlayerStateMachines
{
    class PlayerState_Win :APlaterState
    {
        public override IState NextState => new PlayerState_Ready();

        public override void EndState()
        {

        }

        public override void OnReceiveMessage(IPlayerEvent msg)
        {
           
        }

        public override void StartState()
        {
            SceneInteractionManager.Instance.SetOnAllInteractionsOver(() =>
            {
                this.StateMachine.OnWin();
            });
            this.Player.TakeBall = false;
            Animator.SetInteger("AnimationID", GameDefine.AnimationId.WinId);
            OnWin();
        }

        private void OnWin()
        {
           
            this.Player.jointManager.UseRagDoll = true;
            SceneInteractionManager.Instance.SetFixedJoint(this.Player.rightHand.GetComponent<Rigidbody>());
        }

        public override void UpdateState(float deltaTime)
        {

        }
    }
}
