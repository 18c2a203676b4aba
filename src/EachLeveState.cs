/// <summary>
/// Per-level save state; None is the default, meaning no state has been recorded.
/// </summary>
internal enum EachLeveState
{
	None,
	Passed,     // 战胜
	OnPlay,     // 正在游玩
	NoPass      // 没通过
}
