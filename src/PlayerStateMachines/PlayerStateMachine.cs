/*
 * Drives the player through its states and reports how a round ends. InitStateMachine, which Reset
 * also calls, puts the machine into PlayerState_Ready. Incoming events are forwarded to the
 * current state, and states call OnWin or OnLose when the round is over. Each callback fires at
 * most once per Reset or construction, because it is cleared before it is invoked. Rigidbody and
 * Animator are fetched from the Player on every access.
 */
using System;
using StateMachines;
using PlayerStateMachines;
using UnityEngine;

namespace PlayerStateMachines
{
    public class PlayerStateMachine : StateMachine
    {

        private Action mWinCallBack;
        private Action mLoseCallBack;
        private Player mPlayer;
        public Player Player => mPlayer;
        public Rigidbody Rigidbody => this.Player.GetRigidbody(this);
        public Animator Animator => this.Player.GetAnimator(this);

        public void StartStateMachine(IState startState)
        {
        }

        public void InitStateMachine()
        {
            if (mCurrentState != null)
            {
                // If the player is already in Ready, the existing instance is kept instead of
                // being restarted.
                if (mCurrentState is PlayerState_Ready)
                {
                    return;
                }
                // The old state is exited before it is replaced, so its EndState runs and it drops
                // its machine reference.
                mCurrentState.ExitState();
                mCurrentState = new PlayerState_Ready();
                mCurrentState.EnterState(this);
            }
            else
            {
                mCurrentState = new PlayerState_Ready();
                mCurrentState.EnterState(this);
            }
        }

        public void OnReceiveMessag(IPlayerEvent msg)
        {
            if (mCurrentState != null)
            {
                ((APlaterState)mCurrentState).OnReceiveMessage(msg);
            }
        }

        public void OnWin()
        {
            if (mWinCallBack != null)
            {
                // Clearing the field before invoking means a repeated call, including one made
                // from inside the callback, does nothing.
                Action action = mWinCallBack;
                mWinCallBack = null;
                action();
            }
        }
        public void OnLose()
        {
            if (mLoseCallBack != null)
            {
                Action action = mLoseCallBack;
                mLoseCallBack = null;
                action();
            }
        }
        public PlayerStateMachine(Player player,Action winCallBack,Action loseCallBack)
        {
            this.mPlayer = player;
            this.mWinCallBack = winCallBack;
            this.mLoseCallBack = loseCallBack;
        }

        /// <summary>
        /// Installs fresh callbacks and returns the machine to Ready; a player already in Ready
        /// keeps that same state instance.
        /// </summary>
        public void Reset(Action winCallBack, Action loseCallBack)
        {
            this.mWinCallBack = winCallBack;
            this.mLoseCallBack = loseCallBack;
            InitStateMachine();
        }
    }
}
