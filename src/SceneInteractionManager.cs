/*
 * A scene-wide singleton, assigned in Awake, that coordinates the registered ISceneInteraction
 * objects. A goal switches State to Succesful, which calls OnSuccess on each one and starts
 * watching for completion reports. Once the number of reports equals the number registered, Update
 * fires the one-shot all-over callback. The manager also relays a rigidbody to a single joint
 * callback, runs a one-shot goal callback, and forwards failure to every interaction. Init resets
 * every interaction and returns State to Idel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 管理篮筐 弹簧板 和 粒子效果(转圈)  的动作 全部通过后返回完成通知
/// </summary>
public class SceneInteractionManager : MonoBehaviour
{
    private static SceneInteractionManager instance;
    /// <summary>
    /// Null until Awake runs. Registrants call SignInteraction from Start, which Unity runs after
    /// Awake for objects loaded with the scene.
    /// </summary>
    public static SceneInteractionManager Instance { get => instance; }

    private List<ISceneInteraction> interactions;
    /// <summary>
    /// Counts reports rather than distinct objects, so an interaction that reports twice counts
    /// twice.
    /// </summary>
    private List<ISceneInteraction> interactionsOver = new List<ISceneInteraction>();

    private System.Action OnGoalcallback;
    private System.Action<Rigidbody> GetFixedJointcallback;

    private System.Action OnAllInteractionsOver;

    private SceneState state;
    internal SceneState State
    {
        get
        {
            return state;
        }
        // Only a change to Succesful has an effect. A second goal while already Succesful does not
        // run OnSuccess again.
        set
        {
            if (state != value)
            {
                state = value;
                if (value == SceneState.Idel)
                {

                }
                else
                {
                    if (value == SceneState.Succesful)
                    {
                        StateChangeToSuc();
                    }
                }
            }
        }
    }

    private void Awake()
    {
        instance = this;
    }

    bool isStartCountTime = false;
    private void Update()
    {
        // Compares counts only. With three registered interactions, completion fires on the third
        // report. Reports that arrive before counting starts are kept as well.
        if (isStartCountTime && interactions != null && interactionsOver.Count == interactions.Count)
        {
            interactionsOver.Clear();
            AllInteractionOver();
            isStartCountTime = false;
        }
    }

    public void Init()
    {
        if (interactions != null)
        {
            for (int i = 0; i < interactions.Count; i++)
            {
                interactions[i].Init();
            }
            // Returning to Idel lets the next goal switch State to Succesful again.
            State = SceneState.Idel;
        }
    }

    public void SetOnAllInteractionsOver(System.Action OnAllInteractionsOver)
    {
        // One-shot: AllInteractionOver clears it after firing, so it must be set again each round.
        this.OnAllInteractionsOver = OnAllInteractionsOver;
    }

    private void StateChangeToSuc()
    {
        if (interactions != null)
        {
            for (int i = 0; i < interactions.Count; i++)
            {
                interactions[i].OnSuccess();
            }
        }
        isStartCountTime = true;
    }

    internal void SignInteraction(ISceneInteraction interaction)
    {
        if (interactions == null)
        {
            interactions = new List<ISceneInteraction>();
        }
        interactions.Add(interaction);
    }

    public void OnGoal()
    {
        // State is set first, so every interaction's OnSuccess runs before the goal callback.
        State = SceneState.Succesful;
        if (OnGoalcallback != null)
        {
            OnGoalcallback();
            OnGoalcallback = null;
        }
    }

    public void SetOnGoalCallBack(System.Action action)
    {
        OnGoalcallback = action;
    }

    public void SetFixedJoint(Rigidbody rigidbody)
    {
        if (GetFixedJointcallback != null)
        {
            GetFixedJointcallback(rigidbody);
        }
    }
    public void SetFixedJointCallback(System.Action<Rigidbody> callback)
    {
        GetFixedJointcallback = callback;
    }

    internal void OnInteractionOver(ISceneInteraction interaction)
    {
        Debug.Log("完成的通知:     " + interaction);
        interactionsOver.Add(interaction);
    }

    private void AllInteractionOver()
    {
        if (OnAllInteractionsOver != null)
        {
            OnAllInteractionsOver();
            OnAllInteractionsOver = null;
        }
    }

    /// <summary>
    /// Leaves State unchanged and only notifies each interaction.
    /// </summary>
    public void OnGameFail()
    {
        if (interactions != null)
        {
            for (int i = 0; i < interactions.Count; i++)
            {
                interactions[i].OnFail();
            }
        }
    }
}
