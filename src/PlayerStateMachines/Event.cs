/*
 * Defines the messages sent to player states. Each event carries a typed Value, set once in the
 * base constructor, and a PlayerEventType that the subclass constructor assigns after the base
 * constructor has run. States switch on EventType and then cast to the matching subclass to read
 * Value, so each type and its class must stay paired.
 */
using StateMachines;
using UnityEngine;

namespace PlayerStateMachines
{

    public abstract class APlayerEvent<EventValueType> : IPlayerEvent
    {
        /// <summary>
        /// Holds the enum default until a subclass constructor sets it.
        /// </summary>
        protected PlayerEventType eventType;
        public PlayerEventType EventType => this.eventType;
        private EventValueType value;
        public EventValueType Value { get { return value; } }

        protected APlayerEvent(EventValueType value)
        {
            this.value = value;
        }
    }

    public class PlayerEvent_Jump : APlayerEvent<float>
    {

        public PlayerEvent_Jump(float value) : base(value)
        {
            eventType = PlayerEventType.Jump;
        }
    }

    public class PlayerEvent_Rolling : APlayerEvent<float>
    {
        public PlayerEvent_Rolling(float value) : base(value)
        {
            eventType = PlayerEventType.Rolling;
        }
    }

    public class PlayerEvent_Collision : APlayerEvent<Collision>
    {
        public PlayerEvent_Collision(Collision value) : base(value)
        {
            eventType = PlayerEventType.Collisions;
        }
    }
}
