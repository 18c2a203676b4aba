using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 胜利界面：显示翻滚次数，下一关或者重玩
/// </summary>
internal class UI_FinishWins : AUIBase
{
    [SerializeField]
    private Text rollCount;
    [SerializeField]
    private Button replay;

    internal override int GetIndex()
    {
        return 3;
    }

    /// <summary>
    /// With no replay action the Replay button is hidden.
    /// </summary>
    public void Init(Action next, Action replay)
    {
        onGoNext = next;
        onGoBack = replay;
        rollCount.text = GamePlay.Instance.RollCount.ToString();
        this.replay.gameObject.SetActive(replay != null);
    }

    public void OnNextClick()
    {
        GoNext();
    }

    public void OnReplayClick()
    {
        GoBack();
    }
}
