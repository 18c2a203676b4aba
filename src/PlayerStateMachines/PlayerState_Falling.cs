/*
 * Lets the player fall after a loss. It plays the fall animation, switches to ragdoll when the
 * player touches the floor, and counts elapsed time. Once GameDefine.OnLoseWaitTime is reached, it
 * calls the machine's OnLose once. The timer adds Time.deltaTime, not the deltaTime argument.
 */
using PlayerStateMachines;
using UnityEngine;

namespace PlayerStateMachines
{
    class PlayerState_Falling : APlaterState
    {

        bool isStartCountTime = false;
        float countTime;
        /// <summary>
        /// Every read creates a new PlayerState_Ready and also stores it in next.
        /// </summary>
        public override StateMachines.IState NextState => next = new PlayerState_Ready();


        private StateMachines.IState next;

        public override void EndState()
        {
        }

        public override void OnReceiveMessage(IPlayerEvent msg)
        {
            if (msg.EventType == PlayerEventType.Collisions)
            {
                int layer = ((PlayerEvent_Collision)msg).Value.gameObject.layer;
                switch (layer)
                {
                    // Landing on the floor while falling switches the player to ragdoll.
                    case GameDefine.Layer.Floor:
                        this.Player.jointManager.UseRagDoll = true;
                        break;
                }
            }
        }

        public override void StartState()
        {
            isStartCountTime = true;
            countTime = 0;
            Animator.SetInteger("AnimationID", GameDefine.AnimationId.FallId);
        }

        public override void UpdateState(float deltaTime)
        {
            if (isStartCountTime)
            {
                countTime = countTime + Time.deltaTime;
                // For example, with a wait of 2 and frames of 0.5 s, OnLose fires on the fourth
                // update; clearing the flag then stops any further calls.
                if (countTime >= GameDefine.OnLoseWaitTime)
                {
                    this.StateMachine.OnLose();
                    isStartCountTime = false;
                }
            }
        }
    }
}
