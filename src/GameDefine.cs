using LitJson;
using UnityEngine;

public class GameDefine
{
    public const float OnLoseWaitTime = 1.7f;
    public const float LoseRotmax = 180f;
    public const float LoseRotmin = 75f;
    /// <summary>
    /// const bool; branches that test it are fixed when compiled.
    /// </summary>
    public const bool IsTest = true;

    public const float DeflautTorques = 0.05f;
    public const float AfterRollTorques = 100;


    public class AnimationId
    {
        /// <summary>
        /// 起跳动画ID
        /// </summary>
        public const int JumpId = 1;
        /// <summary>
        /// 下落转直起来
        /// </summary>
        public const int StraightId = 2;
        /// <summary>
        /// 翻滚
        /// </summary>
        public const int rollID = 3;

        /// <summary>
        /// 落水
        /// </summary>
        public const int FallId = 4;

        /// <summary>
        /// 胜利
        /// </summary>
        public const int WinId = 5;
    }

    public class Layer
    {
        /// <summary>
        /// 地面触发建立跳板
        /// </summary>
        public const int Floor = 8;
        /// <summary>
        /// 触发携程切线
        /// </summary>
        public const int Spring = 9;
        /// <summary>
        /// 碰撞球筐边缘的向量射出
        /// </summary>
        public const int Rim = 10;
        /// <summary>
        /// 触发携程切线
        /// </summary>
        public const int Slider = 11;
    }
    /// <summary>
    /// Text shown for a combo, picked from these entries.
    /// </summary>
    public static readonly string[] comboText = new string[]{
        "太棒了!",
        "好极了!",
        "漂亮!",
        "完美!",
        "酷!",
        "难以置信!",
        "哇!"
    };

}
