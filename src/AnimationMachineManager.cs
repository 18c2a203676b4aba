/*
 * Stores one-shot callbacks keyed by an animator state ID and a normalized play time, and fires
 * them as the state reports its progress. SetCallBack registers or replaces a callback.
 * OnStateEnter fires the one at time 0, and OnStateUpDate fires one whose time lies within the
 * tolerance of the current normalized time. Each callback is set to null after it runs, so it
 * fires once until it is registered again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationMachineManager : MonoBehaviour
{
    /// <summary>
    /// The outer key is the state ID and the inner key is the normalized time at which the callback
    /// runs; a null value marks a callback that has already fired.
    /// </summary>
    private Dictionary<int, Dictionary<float, Action>> actions = new Dictionary<int, Dictionary<float, Action>>();//AnimatorStateInfo.fullPathHash
    private float accuracy = 0.03f;//误差范围

    void Start()
    {
    }

    public void OnStateUpDate(float normalize, int ID)
    {
        // Times of 1 or more become -1, so only keys near -1 can match then; for example,
        // normalize 1.2 matches only a key between -1.03 and -0.97.
        if (normalize >= 1)
        {
            normalize = -1;
        }
        if (actions.ContainsKey(ID))
        {
            // The keys are copied first so the loop can write null into the dictionary while it
            // walks the keys.
            List<float> keys = new List<float>(actions[ID].Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i] >= normalize - accuracy && keys[i] <= normalize + accuracy)
                {
                    if (actions[ID][keys[i]] != null)
                    {
                        actions[ID][keys[i]]();//执行到改时间点的事件
                        actions[ID][keys[i]] = null;
                        // At most one callback fires per update: the first matching non-null key
                        // in key order.
                        return;
                    }
                }
            }
        }
    }

    public void OnStateEnter(int ID)
    {
        if (actions.ContainsKey(ID))
        {
            if (actions[ID].ContainsKey(0))
            {
                if (actions[ID][0] != null)
                {
                    actions[ID][0]();
                    actions[ID][0] = null;
                }
            }
        }
    }

    /// <summary>
    /// Overwrites any callback already stored for the same ID and time, including one that has
    /// already fired and been set to null.
    /// </summary>
    internal void SetCallBack(float playTime, int ID, Action action)
    {
        if (actions.ContainsKey(ID))
        {
            if (actions[ID].ContainsKey(playTime))
            {
                actions[ID][playTime] = action;
            }
            else
            {
                actions[ID].Add(playTime, action);
            }
        }
        else
        {
            var newActions = new Dictionary<float, Action>();
            newActions.Add(playTime, action);
            actions.Add(ID, newActions);
        }
    }
}
