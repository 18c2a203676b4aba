/// <summary>
/// Config table identifiers are Scene and Level, and Scene is the zero default.
/// </summary>
public enum Tables
{
    Scene,
    Level
}
