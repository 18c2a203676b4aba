/*
 * Holds one action and runs it once when OnAnimationOver is called. It clears the action
 * afterwards, so further calls do nothing until SetCallBack is called again.
 */
using System;
using UnityEngine;

public class OnAnimationCallOverBack : MonoBehaviour
{
    System.Action AnimationCallBack;

    public void SetCallBack(System.Action action)
    {
        AnimationCallBack = action;
    }

    public void OnAnimationOver()
    {
        if (AnimationCallBack != null)
        {
            AnimationCallBack();
            AnimationCallBack = null;
        }
    }
}
