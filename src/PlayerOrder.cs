/// <summary>
/// 可供objCtrler 执行的指令，可用于用户指令下达信息(状态机封装前)
/// </summary>
public enum PlayerOrder
{
	/// <summary>
	/// 滚动
	/// </summary>
	Roll,
	/// <summary>
	/// 跳跃
	/// </summary>
	Jump
}
