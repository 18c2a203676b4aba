using UnityEngine;

/// <summary>
/// 分数变化的闪光效果
/// </summary>
public class UI_Score_Change : MonoBehaviour
{
    /// <summary>
    /// Replays this object's flash animation from the start.
    /// </summary>
    public void OnValueChange()
    {
        GetComponent<Animator>().CrossFade("UI_Game_Shanguang 0", 0.0f);
    }
}
