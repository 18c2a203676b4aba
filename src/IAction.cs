/// <summary>
/// An action applies itself to the IActionTarget that is passed to DoAction.
/// </summary>
internal interface IAction
{
    void DoAction(IActionTarget target);
}
