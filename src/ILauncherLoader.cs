using UnityEngine;

/// <summary>
/// 装载器接口
/// </summary>
public interface ILauncherLoader
{
	/// <summary>
	/// 获得装载的对象
	/// </summary>
	/// <param name="launcher">调用一方</param>
	Rigidbody GetLoadRound(Launcher launcher);
}
