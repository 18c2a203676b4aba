/*
 * Waits for the jump. A Jump event with a positive value starts the jump animation, and callbacks
 * registered on that animation launch the body partway through and move to PlayerState_Filping at
 * its end. Entering registers both callbacks, resets the animation ID to 0 and calls
 * DealCollider(false), which the flip state later reverses.
 */
using PlayerStateMachines;
using UnityEngine;

namespace PlayerStateMachines
{
    internal class PlayerState_Ready : APlaterState
    {
        public override StateMachines.IState NextState => new PlayerState_Filping();

        public override void EndState()
        {

        }

        public override void OnReceiveMessage(IPlayerEvent msg)
        {
            if (msg.EventType == PlayerEventType.Jump)
            {
                float jumpValue = ((PlayerEvent_Jump)msg).Value;
                // Zero or negative jump values are ignored.
                if (jumpValue > 0)
                {
                    StartJunmp();
                    return;
                }
            }
        }

        public override void StartState()
        {
            
            // Calls AddForce at about 0.7 of the jump animation and GoNext when it ends.
            Animator.GetComponent<AnimationMachineManager>().SetCallBack(0.7f, GameDefine.AnimationId.JumpId, AddForce);
            Animator.GetComponent<AnimationMachineManager>().SetCallBack(-1f, GameDefine.AnimationId.JumpId, GoNext);
            Animator.SetInteger("AnimationID", 0);
            this.Player.DealCollider(false);
        }

        public override void UpdateState(float deltaTime)
        {
           
        }

        private void GoNext()
        {
            StateMachine.ChangeState(this);
        }

        private void AddForce()
        {
            // The body has to be non-kinematic before the force is applied, because forces don't
            // move kinematic rigidbodies.
            Rigidbody.isKinematic = false;
            // A relative force makes up and forward follow the player's facing; VelocityChange
            // sets the speed change directly, regardless of mass.
            Rigidbody.AddRelativeForce(Vector3.up * PhysicMath.JumpVelocityUp + Vector3.forward * PhysicMath.JumpVelocityForward, ForceMode.VelocityChange);
            this.Player.OnStartJump();
          
        }

        private void StartJunmp()
        {
            Animator.SetInteger("AnimationID", GameDefine.AnimationId.JumpId);
        }
    }
}
