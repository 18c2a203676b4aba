/*
 * Keeps save entries grouped by save type. Each group is a SaveTypeMgr holding ISaveData objects
 * by key, and each group is stored as one JSON string in PlayerPrefs under the type's ToString().
 * DoSave asks every entry of a type to write itself into one JSON object and stores the result.
 * LoadSave reads that string back and hands each registered entry the value under its own key.
 * Entries must be added with AddSave before LoadSave, since loading only fills entries that are
 * already registered.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class SaveDataManager
{
    private static SaveDataManager instance = null;
    public static SaveDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SaveDataManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// ##私构造方法
    /// </summary>
    private SaveDataManager() { }

    /// <summary>
    /// 存储各种类型的存档模块
    /// </summary>
    private Dictionary<ISaveType, SaveTypeMgr> SaveDataMap = new Dictionary<ISaveType, SaveTypeMgr>();

    /// <summary>
    /// ## 添加存档项
    /// </summary>
    /// <param name="type"></param> 存档的类型
    public void AddSave(ISaveType type, string key, ISaveData data)
    {
        // The group for a type is created on first use.
        if (!SaveDataMap.ContainsKey(type))
        {
            SaveDataMap.Add(type, new SaveTypeMgr());
        }
        AddSaveUser(SaveDataMap[type], key, data);
    }

    private void AddSaveUser(SaveTypeMgr stm, string Key, ISaveData data)
    {
        // A key already present keeps its first data; a later AddSave with the same key is dropped
        // without notice.
        if (!stm.SaveDicts.ContainsKey(Key))
        {
            stm.SaveDicts.Add(Key, data);
        }
    }

    public void RemoveSave(ISaveData data)
    {
    }

    /// <summary>
    /// ## 执行保存，使缓存的数据持久化
    /// </summary>
    /// <param name="type"></param>
    public void DoSave(ISaveType type)
    {
        //存档数据
        var json = SaveDataMap[type].GetSaveData();
        // The PlayerPrefs key is type.ToString(), so two types with the same string share one
        // entry; a type never passed to AddSave makes the dictionary lookup above throw
        // KeyNotFoundException.
        PlayerPrefs.SetString(type.ToString(), json);

        //保存修改
        PlayerPrefs.Save();
    }

    /// <summary>
    ///  ## 从持久化中加载存档数据
    /// </summary>
    /// <param name="type"></param>
    public void LoadSave(ISaveType type)
    {
        //读取
        string SaveJson = PlayerPrefs.GetString(type.ToString(), "");
        // A missing or empty string skips loading; otherwise the type must already have a group,
        // or the indexer throws.
        if (SaveJson != "") SaveDataMap[type].LoadToUser(SaveJson);
    }

    public void DeleteSave(ISaveType type)
    {
    }

    /// <summary>
    /// ## 判断json数据是否含有key这个属性
    /// </summary>
    /// <param name="data"> json数据 </param>
    /// <param name="key"> 要判断是否存在的key </param>
    /// <returns></returns>
    public static bool JsonDataContainsKey(JsonData data, string key)
    {
        //初始化返回值
        var ret = false;
        //如果json数据为空，或不是对象形式，或无key，则直接返回false
        if (data == null)
        {
            // Returns false for null input, for JSON that is not an object, or for data that is
            // not an IDictionary; only after these checks is the key looked up.
            return ret;
        }
        if (!data.IsObject)
        {
            return ret;
        }
        var objDic = data as System.Collections.IDictionary;
        if (objDic == null)
        {
            return ret;
        }

        //判断是否包含key这个属性
        if (objDic.Contains(key))
        {
            ret = true;
        }

        return ret;//返回结果
    }
}

/// <summary>
/// One group of save entries, turned into a single JSON object keyed by entry key and read back
/// from one.
/// </summary>
class SaveTypeMgr
{
    /// <summary>
    /// ## 存档实例字典
    /// </summary>
    public Dictionary<string, ISaveData> SaveDicts = new Dictionary<string, ISaveData>();

    /// <summary>
    /// ## 获取存档json
    /// </summary>
    /// <returns></returns>
    public string GetSaveData()
    {
        //json
        var json = new JsonData();
        foreach (var i in SaveDicts)
        {
            // Each entry's WriteSave result becomes the value under its key; LoadToUser reads it
            // back with a string cast.
            json[i.Key] = i.Value.WriteSave();
        }
        return json.ToJson();
    }

    /// <summary>
    /// ## 解析并存储
    /// </summary>
    /// <param name="LoadData"></param>
    public void LoadToUser(string LoadData)
    {
        //json
        var json = JsonMapper.ToObject(LoadData);
        foreach (var i in SaveDicts)
        {
            // JSON keys with no registered entry are ignored, and registered entries missing from
            // the JSON keep their current state.
            if ((json.Keys as ICollection<string>).Contains(i.Key))
                i.Value.LoadSave((string)json[i.Key]);
        }
    }
}
