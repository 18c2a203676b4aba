/*
 * A player event identifies itself only through its PlayerEventType value.
 */
namespace PlayerStateMachines
{
	public interface IPlayerEvent
	{
		PlayerEventType EventType { get; }
	}
}
