/// <summary>
/// Lists three stand states: None, Idel, and AfterGoal, which follows a goal.
/// </summary>
internal enum BasketballStandsState
{
    None,
    Idel,
    AfterGoal
}
