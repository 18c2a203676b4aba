/*
 * Loads every table the config type Y lists, once, when the singleton for that T,Y pair is first
 * accessed, and then serves rows by table and ID. Each table is a text resource whose path comes
 * from the config. Its lines are split, lines starting with '#' are skipped, and the config parses
 * each remaining line into an ATableBase. GetTableInfos returns a copy of a table's ID map, but
 * the row objects inside are shared with the stored table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ## 管理同意类型的表类
/// </summary>
/// <typeparam name="T">为表的类型</typeparam>
internal class TableManager<T,Y> where Y : ITableManagerConfig<T>,new()
{
    #region 私有字段
    /// <summary>
    /// 表管理器单例
    /// </summary>
    private static TableManager<T, Y> instance = null;
    /// <summary>
    /// ## 存取表
    /// </summary>
    private Dictionary<T, Dictionary<int, ATableBase>> tableDict = new Dictionary<T, Dictionary<int, ATableBase>>();

    #region 管理器的配置
    /// <summary>
    /// Created once in the constructor; supplies the table list, the resource paths and the line
    /// parser.
    /// </summary>
    private Y managerConfig;
    #endregion
    #endregion
    /// <summary>
    /// IDs come out in the dictionary's enumeration order; an unknown table gives an empty array.
    /// </summary>
    public int[] GetTableIDs(T table)
    {
        List<int> ids = new List<int>();

        if (tableDict.ContainsKey(table))
            ids.AddRange(tableDict[table].Keys);

        return ids.ToArray();
    }

    /// <summary>
    /// 得到指定表中指定ID的属性包
    /// </summary>
    /// <param name="table">表类型</param>
    /// <param name="ID">表中索引</param>
    /// <returns></returns>
    public ATableBase GetTableItem(T table, int ID)
    {
        // Stays null for an unknown table or an unknown ID.
        ATableBase tableItem = null;
        if (tableDict.ContainsKey(table))
        {
            if (tableDict[table].ContainsKey(ID))
                tableItem = tableDict[table][ID];
        }
        return tableItem;
    }

    /// <summary>
    /// 得到指定表下的所有信息自身的副本，副本可任意操作
    /// </summary>
    /// <param name="table"></param>
    /// <returns></returns>
    public Dictionary<int, ATableBase> GetTableInfos(T table)
    {
        if (tableDict.ContainsKey(table))
        {
            // A shallow copy: adding or removing entries leaves the stored table untouched, but
            // each row is the same instance.
            return new Dictionary<int, ATableBase>(tableDict[table]);
        }
        else return null;
    }



    /// <summary>
    /// # 表管理器的引用
    /// </summary>
    public static TableManager<T,Y> Instance
    {
        get//取值器
        {
            // Each distinct T,Y pair is a separate generic type with its own static field, so each
            // config loads its tables independently.
            if (instance == null)
                instance = new TableManager<T,Y>();
            return instance;
        }
    }

    private TableManager()
    {
        managerConfig = new Y();
        foreach (var table in managerConfig.GetAllTable())
        {
            // Dictionary.Add throws if the config lists the same table twice.
            tableDict.Add(table, LoadTabel(table));
        }
    }

    /// <summary>
    ///  ## 得到type下的表的资源路径
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private string GetPath(T table)
    {
        return managerConfig.GetPath(table);
    }
    /// <summary>
    /// ##执行表的加载
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, ATableBase> LoadTabel(T table)
    {
        Dictionary<int, ATableBase> ret = new Dictionary<int, ATableBase>();
        // Resources.Load returns null when no TextAsset exists at the path, and the next line then
        // throws.
        var textAsset = Resources.Load<TextAsset>(GetPath(table));
        // Splitting on both characters with RemoveEmptyEntries handles \n and \r\n endings and
        // drops blank lines, e.g. "1,a\r\n\r\n#c\r\n2,b" yields "1,a", "#c", "2,b".
        var datas = textAsset.text.Split(new char[2] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var tabelConfig in datas)
        {
            // Keeps lines where '#' is absent or not the first character, so "#c" is skipped but "
            // #c", with a leading space, is parsed.
            if (tabelConfig.IndexOf("#") != 0)
            {
                ATableBase tableItem = LoadConfig(table, tabelConfig);
                // A parser result of null skips the line, and a repeated ID keeps the first row.
                if (tableItem != null && !ret.ContainsKey(tableItem.ID))
                    ret.Add(tableItem.ID, tableItem);
            }
        }
        return ret;
    }

    /// <summary>
    /// 数据解析
    /// </summary>
    /// <returns>返回一个包含了属性包的返回值,key值为表格中的ID</returns>
    private ATableBase LoadConfig(T table, string config)
    {
        return managerConfig.LoadConfig(table, config);
    }
}
