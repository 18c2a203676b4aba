/*
 * Plays every child particle system and runs a callback once the effect counts as finished.
 * PlayEffect finds the longest non-looping length and starts a timer that Update advances. When
 * the timer reaches resultTime, or that computed length when resultTime is -1, the callback runs
 * once and the timer resets. SetCallBack replaces any earlier callback.
 */
using System;
using UnityEngine;

public class EffectPlay : MonoBehaviour
{
    private ParticleSystem[] effects;
    private Action OnEffectOver;
    private bool isStartPlayEffect;
    private float countTime;
    [SerializeField]
    [Tooltip("互动结束的时间  此处如果不配置默认是动画播放完毕的最长时间")]
    public float resultTime = -1;
    /// <summary>
    /// The longest length found by PlayEffect; it stays 0 if every system loops, so the callback
    /// then fires on the next frame.
    /// </summary>
    private float result = 0;


    private void Update()
    {

        if (isStartPlayEffect)
        {
            countTime += Time.deltaTime;
            // This is an exact comparison with -1, so any other value, including 0 or another
            // negative number, is used as a fixed time.
            if (resultTime != -1)
            {
                if (countTime >= resultTime)
                {
                    isStartPlayEffect = false;
                    countTime = 0;
                    OnEffectPlayOver();
                }
            }
            else if (countTime >= result)
            {
                isStartPlayEffect = false;
                countTime = 0;
                OnEffectPlayOver();
            }
        }
    }

    public void Init()
    {
        effects = transform.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in effects)
        {
            item.Clear();
        }
    }

    public void PlayEffect()
    {
        // Systems are collected here when Init was not called; unlike Init, this path does not
        // clear existing particles.
        if (effects == null)
        {
            effects = transform.GetComponentsInChildren<ParticleSystem>();
        }
        result = 0;
        for (int i = 0; i < effects.Length; i++)
        {
            // Duration plus start delay of a non-looping system, e.g. 2 s + 0.5 s gives 2.5 s; the
            // longest one is kept.
            float length = effects[i].main.duration + effects[i].main.startDelayMultiplier;
            if (!effects[i].main.loop && length >= result)
            {
                result = length;
            }
        }
        isStartPlayEffect = true;
        for (int i = 0; i < effects.Length; i++)
        {
            if (effects[i] != null)
                effects[i].Play();
        }
    }

    public void SetCallBack(Action callback)
    {
        OnEffectOver = callback;
    }

    private void OnEffectPlayOver()
    {
        if (OnEffectOver != null)
        {
            OnEffectOver();
        }
    }

    [ContextMenu("SetUp")]
    public void SetUp()
    {
        PlayEffect();
    }
}
