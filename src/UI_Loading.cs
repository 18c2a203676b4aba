using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加载界面：显示当前区域场景的加载进度，加载完成后回调一次
/// </summary>
internal class UI_Loading : AUIBase
{
    [SerializeField]
    private Text progress;

    internal override int GetIndex()
    {
        return 4;
    }

    public void Init(Action onLoaded)
    {
        onGoNext = onLoaded;
        progress.text = "0%";
    }

    private void Update()
    {
        Area area = GameSceneManager.Instance.GetNowSceneArea();
        progress.text = Mathf.Round(area.Loading * 100) + "%";
        if (area.scene.isLoaded)
        {
            // GoNext clears the callback, so it runs once per Init.
            GoNext();
        }
    }
}
