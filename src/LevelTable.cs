/*
 * Parses one level row of the form "id,ids", where ids is a '|'-separated list of scene ids. The
 * list is parsed on the first GetSceneIDs call and then cached. For example, "3,1|2|5" gives _ID 3
 * and scene ids [1, 2, 5].
 */
using System;
using UnityEngine.SceneManagement;


public class LevelTable : ATableBase
{
    private string ids;
    private int[] sceneIDs;
    

    public int[] GetSceneIDs
    {
        get
        {
            if (sceneIDs == null)
            {
                string[] idArray = ids.Split('|');
                this.sceneIDs = new int[idArray.Length];
                for (int i = 0; i < idArray.Length; i++)
                {
                    sceneIDs[i] = int.Parse(idArray[i]);
                }
            }
            return sceneIDs;
            
        }
    }

    public LevelTable(string config)
    {
        string[] allData = config.Split(',');
        _ID = int.Parse(allData[0]);
        ids = allData[1];
    }
}
