using StateMachines;
using UnityEngine;
using Com.Game.GamePlay;
namespace Assets.Code.Game.Player.StateMachines
{
    /// <summary>
    /// Holds nothing and is not a state.
    /// </summary>
    class PlayerState_Rolling
    {
    }
}
