/*
 * Player event kinds are Jump, Rolling and Collisions, and Jump is the zero default.
 */
namespace PlayerStateMachines
{
	public enum PlayerEventType
	{
		Jump,
		Rolling,
		Collisions
	}
}
