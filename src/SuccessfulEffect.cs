/*
 * Registers with SceneInteractionManager in Start. On the first success after each Init, it plays
 * two sounds and its EffectPlay, and reports the interaction finished from the effect's callback
 * rather than immediately. OnFail does nothing.
 */
using UnityEngine;

public class SuccessfulEffect : MonoBehaviour, ISceneInteraction
{

    //连招效果的动作是否执行过
    bool isSuccessful = false;

    void Start()
    {
        SignInManager();
    }

    public void Init()
    {
        isSuccessful = false;
        transform.GetComponent<EffectPlay>().Init();
    }

    public void OnInteractionOver()
    {
        SceneInteractionManager.Instance.OnInteractionOver(this);
    }

    public void OnSuccess()
    {
        //并且没有执行过
        if (!isSuccessful)
        {
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.Play(AudioClipType.FireFlower, transform.position);
                SoundManager.Instance.Play(AudioClipType.StingOut, transform.position);
            }
            EffectPlay effectPlay = transform.GetComponent<EffectPlay>();
            if (effectPlay != null)
            {
                // The callback is set before playback, so the completion report arrives when the
                // effect ends.
                effectPlay.SetCallBack(OnInteractionOver);
                effectPlay.PlayEffect();
            }
            // Set even when no sound or effect played, so repeat calls before the next Init do
            // nothing.
            isSuccessful = true;
        }
    }

    public void SignInManager()
    {
        SceneInteractionManager.Instance.SignInteraction(this);
    }

    public void OnFail()
    {

    }
}
