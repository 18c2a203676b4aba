/*
 * Base for UI panels. Each panel reports a layer index, which the manager uses to order panels,
 * and holds three one-shot callbacks fired from its buttons. GoNext and GoBack each invoke their
 * callback once and then clear it, so a second press does nothing until a new callback is
 * assigned. Close does the same for onClose and then hides the panel, whether or not a callback
 * was set.
 */
using UnityEngine;
using System;

internal abstract class AUIBase : MonoBehaviour
{
    /// <summary>
    /// ##点击关闭按钮时的回调（此回调为一次性回调，调用相应关闭方法会自动清空该回调）
    /// </summary>
    public Action onClose = null;

    /// <summary>
    /// ##点击前进时的回调（此回调为一次性回调，调用相应关闭方法会自动清空该回调）
    /// </summary>
    public Action onGoNext = null;
    /// <summary>
    /// ##点击回退时的回调（此回调为一次性回调，调用相应关闭方法会自动清空该回调）
    /// </summary>
    public Action onGoBack = null;

    /// <summary>
    /// ## 得到这个界面的层级信息
    /// </summary>
    /// <returns></returns>
    internal abstract int GetIndex();

    /// <summary>
    /// ## 回到下一个界面（要在UI对象挂载的button上使用）
    /// </summary>
    protected void GoNext()
    {
        if (onGoNext != null)
        {
            onGoNext();
            // The callback is cleared after it runs, so a new onGoNext assigned inside the
            // callback itself is wiped here.
            onGoNext = null;
        }
    }
    /// <summary>
    /// ## 回到上一个界面（要在UI对象挂载的button上使用）
    /// </summary>
    protected void GoBack()
    {
        if (onGoBack != null)
        {
            onGoBack();
            onGoBack = null;
        }
    }

    /// <summary>
    /// ## 关闭UI（要在UI对象挂载的button上使用）
    /// </summary>
    internal void Close()
    {
        if (onClose != null)
        {
            onClose();
            onClose = null;
        }
        gameObject.SetActive(false);
    }
}
