/*
 * Init stores replay as the back action and skip as the next one, and the Replay and Skip buttons
 * fire them.
 */
using System;

/// <summary>
/// 失败界面：重玩或者跳过本关
/// </summary>
internal class UI_Lose : AUIBase
{
    internal override int GetIndex()
    {
        return 3;
    }

    public void Init(Action replay, Action skip)
    {
        onGoBack = replay;
        onGoNext = skip;
    }

    public void OnReplayClick()
    {
        GoBack();
    }

    public void OnSkipClick()
    {
        GoNext();
    }
}
