/*
 * Declares an empty class with no members in the player state-machine namespace.
 */
using StateMachines;
using UnityEngine;
namespace Assets.Code.Game.Player.StateMachines
{
    class PlayerState_Rolling
    {
    }
}
