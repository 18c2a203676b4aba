/*
 * A lazily created singleton that holds save progress: the area ID, the level index within that
 * area, and the sound flag. The constructor registers with SaveDataManager and loads the save at
 * once, which fills these fields through LoadSave. The setters wrap progress: a level index past
 * the area's scene count moves on to the next area, and an area past the Level table's ID count
 * returns to 1. Each change is persisted with DoSave. GetOnPlaySceneID turns the area and index
 * into a scene ID through LevelTable.
 */
using UnityEngine;
using LitJson;

public class PublicInfos : ISaveData
{
    private static PublicInfos instance;
    public static PublicInfos Instance
    {
        get
        {
            if (instance == null)
            {
                // instance is assigned only after the constructor returns, including the save load
                // that the constructor triggers.
                instance = new PublicInfos();
            }
            return PublicInfos.instance;
        }
    }

    int leveindex = 0;
    private int areaID = 1;
    private bool isPlaySound = true;

    /// <summary>
    /// 构建游戏信息
    /// </summary>
    public PublicInfos()
    {
        // Registration comes first so that the load on the next line has this object to deliver
        // the stored data to.
        SaveDataManager.Instance.AddSave(ISaveType.OnLeveChange, "OnLeveChange", this);
        SaveDataManager.Instance.LoadSave(ISaveType.OnLeveChange);
    }

    /// <summary>
    /// 当前区域
    /// </summary>
    public int AreaID
    {
        get
        {
            return areaID;
        }
        set
        {
            if (areaID != value)
            {
                // The count of Level IDs is the upper bound. With 3 IDs, setting 4 wraps to 1.
                int[] areaIDs = TableManager<Tables, TableManagerConfig>.Instance.GetTableIDs(Tables.Level);
                Debug.Log(value + "   ----    " + areaIDs.Length);
                //如果超过了目前区域
                if (value > areaIDs.Length)
                {
                    // Assigns through the property, so the setter runs again with 1 and saves
                    // there. The DoSave below then runs as well.
                    AreaID = 1;
                }
                else
                {
                    areaID = value;
                }
                SaveDataManager.Instance.DoSave(ISaveType.OnLeveChange);
            }
        }
    }


    public int LevelIndex
    {
        get
        {
            return leveindex;
        }
        set
        {
            if (leveindex != value)
            {
                // Example: if the area's LevelTable lists 3 scene IDs, setting 3 resets the index
                // to 0 and increments AreaID. The AreaID setter does the saving in that branch,
                // and the level is already 0 when it does.
                if (IsPassleve(value))
                {
                    leveindex = 0;
                    AreaID++;
                }
                else
                {
                    leveindex = value;
                    SaveDataManager.Instance.DoSave(ISaveType.OnLeveChange);
                }
            }
        }
    }

    /// <summary>
    /// 获得可玩的场景ID
    /// </summary>
    /// <returns></returns>
    public int GetOnPlaySceneID()
    {
        // Reads the field directly. The LevelIndex setter keeps it below the current area's scene
        // count.
        return ((LevelTable)TableManager<Tables, TableManagerConfig>.Instance.GetTableItem(Tables.Level, AreaID)).GetSceneIDs[leveindex];
    }

    public bool IsPlaySound()
    {
        return isPlaySound;
    }

    public void SetPlaySound(bool result)
    {
        if (isPlaySound != result)
        {
            isPlaySound = result;
            SaveDataManager.Instance.DoSave(ISaveType.OnLeveChange);
        }
    }

    private bool IsPassleve(int index)
    {
        LevelTable levelTable = (LevelTable)TableManager<Tables, TableManagerConfig>.Instance.GetTableItem(Tables.Level, AreaID);
        if (index < levelTable.GetSceneIDs.Length)
        {
            return false;
        }
        return true;
    }
    #region 存档相关

    public string WriteSave()
    {
        Debug.Log("写入存档");
        JsonData json = new JsonData();
        json["AreaID"] = AreaID;
        json["LevelID"] = LevelIndex;
        if (IsPlaySound())
        {
            json["IsPlaySound"] = 1;
        }
        else
        {
            json["IsPlaySound"] = 0;
        }
        return json.ToJson();
    }

    public void LoadSave(string Data)
    {
        JsonData json = JsonMapper.ToObject(Data);
        // AreaID is applied before LevelIndex, so IsPassleve checks the loaded index against the
        // loaded area. Both setters can call DoSave while loading.
        AreaID = int.Parse(json["AreaID"].ToString());
        LevelIndex = int.Parse(json["LevelID"].ToString());
        // Any stored value other than 0 turns sound on.
        if (int.Parse(json["IsPlaySound"].ToString()) == 0)
        {
            isPlaySound = false;
            return;
        }
        isPlaySound = true;
    }

    //清楚信息
    public void RemoveSave()
    {
        // Back to the first area's first scene, where a new player starts.
        AreaID = 1;
        // The setter acts only on a change, so this line does nothing when the index is already 0.
        LevelIndex = 0;
    }

    #endregion
}
