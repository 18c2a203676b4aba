/*
 * A state contract for StateMachine: enter with or without the previous state, update by
 * deltaTime, exit, and expose NextState.
 */
namespace StateMachines
{
	public interface IState
	{
		IState NextState { get; }

		void EnterState( StateMachine stateMachine );

		void EnterState( IState lastState , StateMachine stateMachine );

		void UpdateState( float deltaTime );

		void ExitState();
	}
}
