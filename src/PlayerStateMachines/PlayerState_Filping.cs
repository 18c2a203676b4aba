/*
 * Handles the airborne flip after the jump. On start it spins the body forward, registers GoWin as
 * the goal callback, and records the player's height and velocity. UpdateState re-enables the
 * player's colliders once the player starts descending. After a trampoline touch, it also watches
 * for forward velocity to reverse so it can change the camera view. Rolling events add or brake
 * spin, and collisions decide the outcome. GoWin and GoLose set next and then ask the machine to
 * change state, so NextState returns whichever win or lose state was chosen.
 */
using StateMachines;
using UnityEngine;

namespace PlayerStateMachines
{
    class PlayerState_Filping : APlaterState
    {
        /// <summary>
        /// Holds the last Rolling input; a nonzero value means spin input is held, which turns a
        /// trampoline touch into a loss.
        /// </summary>
        private float playerOrder;
        bool isMonitorColl = false;
        float lastFramePlayerY;
        Vector3 LastFrameRigVel;
        private bool isMonitorCamera;
        public override IState NextState => next;


        private APlaterState next;
        private bool isStartColliderTramCount;
        float countTime = 0;
        public override void EndState()
        {

        }

        public override void OnReceiveMessage(IPlayerEvent msg)
        {
            switch (msg.EventType)
            {
                case PlayerEventType.Rolling:
                    var value = ((PlayerEvent_Rolling)msg).Value;
                    playerOrder = value;
                    if (value > 0)
                    {
                        // Torque is added only while the x angular velocity is below the cap, so
                        // holding input speeds the spin up to that limit.
                        if (Rigidbody.angularVelocity.x < PhysicMath.FlipVelocityRound)
                        {
                            Rigidbody.AddTorque(Vector3.right * PhysicMath.FlipAccelerateRound, ForceMode.Acceleration);
                        }
                       
                        Animator.SetInteger("AnimationID", GameDefine.AnimationId.rollID);
                    }
                    else
                    {
                        if (Mathf.Abs(Rigidbody.angularVelocity.x) > 0)
                        {
                            // The brake is capped at the current spin speed so it stops the spin
                            // instead of reversing it; for example, a spin of 3 with a per-frame
                            // brake of 5 gives dec = 3.
                            float dec = Mathf.Min(PhysicMath.FlipDecelerateRound * Time.deltaTime,Mathf.Abs(Rigidbody.angularVelocity.x));
                            // Multiplying by the negated sign of the spin makes the torque oppose
                            // it; VelocityChange applies dec directly to angular velocity and
                            // ignores inertia.
                            Rigidbody.AddTorque(-Mathf.Sign(Rigidbody.angularVelocity.x) * Vector3.right * dec, ForceMode.VelocityChange);
                        }
                        Animator.SetInteger("AnimationID", GameDefine.AnimationId.StraightId);
                    }
                    break;
                case PlayerEventType.Collisions:
                    var collisionInfo = ((PlayerEvent_Collision)msg).Value;
                    this.DealCollision(collisionInfo);
                    break;
            }
           
        }

        public void DealCollision(Collision collisionInfo)
        {
            int layer = collisionInfo.gameObject.layer;
            switch (layer)
            {
                // The floor always loses.
                case GameDefine.Layer.Floor:
                    this.GoLose();
                    isMonitorCamera = false;
                    break;
                case GameDefine.Layer.Spring:
                    // Touching a trampoline while spin input is held loses.
                    if (playerOrder != 0)
                    {
                        this.GoLose();
                        isMonitorCamera = false;
                    }
                    else
                    {
                        // Opens a one-second window in which a reversal of z velocity triggers a
                        // camera view change.
                        isStartColliderTramCount = true;
                        countTime = 0;
                        float angle = Vector3.Angle(collisionInfo.transform.up,this.Player.transform.up);
                        // A tilt inside the lose range, measured against the trampoline's up axis,
                        // loses; any other tilt lets the Trampoline component handle the bounce.
                        if (angle >= GameDefine.LoseRotmin && angle <= GameDefine.LoseRotmax)
                        {
                            this.GoLose();
                            isMonitorCamera = false;
                        }
                        else
                        {
                            // Requires a Trampoline component on the collider's transform,
                            // otherwise GetComponent returns null and the call throws.
                            collisionInfo.collider.transform.GetComponent<Trampoline>().OnCollisionPlayer(this.Player);
                        }
                        
                    }
                    break;
                default:
                    break;
            }
        }

        public override void StartState()
        {
            isMonitorCamera = true;
            LastFrameRigVel = Rigidbody.velocity;
            Animator.SetInteger("AnimationID", GameDefine.AnimationId.JumpId);
            // With GoWin registered, reaching the goal moves this state to PlayerState_Win.
            SceneInteractionManager.Instance.SetOnGoalCallBack(GoWin);
            lastFramePlayerY = this.Player.transform.position.y;
            isMonitorColl = true;
            // Gives the initial forward spin as an instant change of angular velocity.
            Rigidbody.AddTorque(Vector3.right * PhysicMath.JumpTorque, ForceMode.VelocityChange);
        }

        public override void UpdateState(float deltaTime)
        {
            if (isMonitorColl)
            {
                // The first frame in which height drops marks the top of the jump; colliders are
                // switched back on then, once per entry, matching the DealCollider(false) call in
                // Ready.
                if ((this.Player.transform.position.y - lastFramePlayerY < 0)){
                    isMonitorColl = false;
                    OpenCollider();
                }
                lastFramePlayerY = this.Player.transform.position.y;
            }

            if (isMonitorCamera)
            {
                if (isStartColliderTramCount)
                {
                    if (Rigidbody.velocity != Vector3.zero && LastFrameRigVel!=Vector3.zero)
                    {
                        // A sign change of z velocity with a new speed of at least 0.5 counts as
                        // bouncing back; for example, z going from 2 to -1 changes the view, but 2
                        // to -0.3 does not.
                        if ((Mathf.Sign(Rigidbody.velocity.z) != Mathf.Sign(LastFrameRigVel.z))&& Mathf.Abs(Rigidbody.velocity.z)>=0.5f){
                            CameraMove.Instance.ChangeView();
                            isStartColliderTramCount = false;
                            countTime = 0;
                        }
                    }
                    countTime = countTime + Time.deltaTime;
                    // Gives up after one second if no reversal was seen.
                    if (countTime>=1f)
                    {
                        isStartColliderTramCount = false;
                        countTime = 0;
                    }
                }
                // Velocity is recorded on every monitored frame, not only inside the window, so
                // the check always compares against the previous frame.
                LastFrameRigVel = Rigidbody.velocity;
            }
        }

        private void OpenCollider()
        {
            this.Player.DealCollider(true);
        }

        public void GoWin()
        {
            next = new PlayerState_Win();
            // Passing this state means the change succeeds only while it is still the machine's
            // current state.
            StateMachine.ChangeState(this);
        }

        public void GoLose()
        {
            next = new PlayerState_Lose();
            StateMachine.ChangeState(this);
        }
    }
}
