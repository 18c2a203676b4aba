using System;
using System.Collections.Generic;
using BondEvent.Room;
using UnityEngine;

/// <summary>
/// 大厅界面：显示当前区域的每个关卡，开始按钮开始游戏
/// </summary>
internal class UI_Lobby : AUIBase
{
    /// <summary>
    /// The hidden template icon; the icons are made beside it.
    /// </summary>
    [SerializeField]
    private EachLevel levelTemplate;

    private EntityManager levelManager;
    private List<EachLevel> levels = new List<EachLevel>();

    internal override int GetIndex()
    {
        return 1;
    }

    /// <summary>
    /// The Start button calls start, then close.
    /// </summary>
    public void Init(Action start, Action close)
    {
        onGoNext = start;
        onGoBack = close;
        ShowLevels();
    }

    public void OnStartClick()
    {
        GoNext();
        GoBack();
    }

    private void ShowLevels()
    {
        if (levelManager == null)
        {
            levelManager = new EntityManager(levelTemplate);
        }
        // The icons of an earlier Init go back to the pool first.
        foreach (EachLevel level in levels)
        {
            level.DestroyEntity();
        }
        levels.Clear();

        int areaID = PublicInfos.Instance.AreaID;
        LevelTable levelTable = (LevelTable)TableManager<Tables, TableManagerConfig>.Instance.GetTableItem(Tables.Level, areaID);
        for (int i = 0; i < levelTable.GetSceneIDs.Length; i++)
        {
            EachLevel level = (EachLevel)levelManager.Creat(levelTemplate.transform.parent);
            level.SetIndex(areaID, i);
            levels.Add(level);
        }
    }
}
