using UnityEngine;

/// <summary>
/// Maps the entry velocity of a body to its exit velocity.
/// </summary>
public interface ISceneItem
{
	/// <summary>
	/// 计算离开的速度
	/// </summary>
	/// <param name="enterVelocity">离开前速度</param>
	Vector3 CountExitVelocity(Vector3 enterVelocity);
}
