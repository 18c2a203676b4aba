/// <summary>
/// A piece of information handed to an action target or a state; it carries no members of its own.
/// </summary>
public interface IInfo
{
}
