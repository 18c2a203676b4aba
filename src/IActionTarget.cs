/// <summary>
/// A target answers an incoming IInfo value by returning an IInfo reaction.
/// </summary>
public interface IActionTarget
{
    IInfo Reaction(IInfo value);
}
