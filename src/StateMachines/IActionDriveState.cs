/*
 * A state that, beyond the IState lifecycle, turns an IInfo action value into a resulting IInfo.
 */
namespace StateMachines
{
	public interface IActionDriveState : IState
	{
		IInfo ExecutActionInfo( IInfo value );
	}
}
