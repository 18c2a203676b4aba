/// <summary>
/// 小目标状态
/// </summary>
internal enum MissionState
{
    /// <summary>
    /// Mission display states; PlayAnimOverIdel follows the end of PlayAnim.
    /// </summary>
    None,
    Hide,
    Idel,
    PlayAnim,
    PlayAnimOverIdel,
}
