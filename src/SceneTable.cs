/*
 * Parses one scene row "id,scenePath,passCondition" into _ID, a path that GetScenePath returns as
 * it is, and a '|'-separated integer list that is built on the first GetPassCondition call and
 * cached afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/******场景对照表******/
public class SceneTable : ATableBase
{
    private string scenePath;
    private string passCondition;

    private List<int> PassCondition;

    public SceneTable(string config)
    {
        string[] allData = config.Split(',');
        _ID = int.Parse(allData[0]);
        scenePath = allData[1];
        passCondition = allData[2];

    }

    public List<int> GetPassCondition
    {
        get
        {
            if (PassCondition == null)
            {
                PassCondition = new List<int>();
                // An empty or non-numeric entry, as in "1||4", makes int.Parse throw. "1|4" gives
                // [1, 4].
                string[] conditions = passCondition.Split('|');
                for (int i = 0; i < conditions.Length; i++)
                {
                    PassCondition.Add(int.Parse(conditions[i]));
                }

            }
            return PassCondition;
        }
    }

    public string GetScenePath()
    {
        return scenePath;
    }
}
