/// <summary>
/// Two state phases: OnEnter, the zero default, and OnExit.
/// </summary>
internal enum StateType
{
    OnEnter,
    OnExit
}
