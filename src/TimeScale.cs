/*
 * Combines three factors into Time.timeScale: pause and hang-up are each 0 or 1, and the zoom is a
 * free multiplier. Every setter recomputes the product, so either flag being on stops time, while
 * the zoom is kept for when both flags are cleared. All access goes through static properties
 * backed by a lazily created singleton.
 */
using UnityEngine;
/// <summary>
/// ## 控制游戏时间的类
/// </summary>
public class TimeScale
{
    #region 单例
    private static TimeScale instance;
    /// <summary>
    /// ## 单例
    /// </summary>
    public static TimeScale Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TimeScale();
            }
            return instance;
        }
    }
    #endregion

    #region 私构造方法
    private TimeScale()
    {
        hangUp = 1;
        pause = 1;
        timeZoom = 1;
    }
    #endregion

    /// <summary>
    /// ## 暂停属性
    /// </summary>
    public static bool Pasue
    {
        set
        {
            if (value) Instance.pause = 0;
            else Instance.pause = 1;
            // E.g. a zoom of 2 with pause on gives 0 * 1 * 2 = 0; clearing pause gives 1 * 1 * 2 =
            // 2.
            Time.timeScale = Instance.pause * Instance.hangUp * Instance.timeZoom;
        }
        get
        {
            // True exactly when the pause factor is 0.
            return Instance.pause > 0 ? false : true;
        }
    }

    /// <summary>
    /// ## 挂起属性
    /// </summary>
    public static bool HangUp
    {
        set
        {
            if (value) Instance.hangUp = 0;
            else Instance.hangUp = 1;
            Time.timeScale = Instance.pause * Instance.hangUp * Instance.timeZoom;
        }
        get
        {
            // True exactly when the hang-up factor is 0.
            return Instance.hangUp > 0 ? false : true;
        }
    }

    /// <summary>
    /// ## 游戏时间变化率
    /// </summary>
    public static float TimeZoom
    {
        set
        {
            Instance.timeZoom = value;
            // A zoom of 0 stops time even with both flags off.
            Time.timeScale = Instance.pause * Instance.hangUp * Instance.timeZoom;
        }
        get
        {
            return Instance.timeZoom;
        }
    }

    /// <summary>
    /// ## 挂起时间
    /// </summary>
    private float hangUp = 1f;

    /// <summary>
    /// ## 暂停时间
    /// </summary>
    private float pause = 1f;

    /// <summary>
    /// ## 时间变化率
    /// </summary>
    private float timeZoom = 1f;
}
