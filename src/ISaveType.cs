/// <summary>
/// Save trigger kinds: None is value zero, and OnLeveChange is the only other one.
/// </summary>
public enum ISaveType
{
    None,
    OnLeveChange
}
