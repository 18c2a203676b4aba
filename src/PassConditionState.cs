/// <summary>
/// 目标管理器状态
/// </summary>
internal enum PassConditionState
{
    /// <summary>
    /// Pass-condition flow: appear animation, then count animation, then waiting for an order.
    /// </summary>
    None,
    ShowAppearAni,
    ShowPassCountAni,
    WaitOrder
}
