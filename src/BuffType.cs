/// <summary>
/// None is member zero, so unset fields default to it; fire is the only other buff.
/// </summary>
internal enum BuffType
{
    None,
    fire
}
