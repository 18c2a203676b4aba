/*
 * Keeps one sound manager alive across scene loads, reachable through Instance. Start builds one
 * EntityManager for each AudioClipType value, each given the serialized effect entity for that
 * type. When the sound setting allows, Play moves this object to the position, takes an entity
 * from that type's manager, remembers it as playNow and plays it there. Init reinitialises only
 * the entity that was played last.
 */
using System;
using System.Collections.Generic;
using PlayerStateMachines;
using UnityEngine;

/// <summary>
/// 音效管理
/// </summary>
class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    public static SoundManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    private void Start()
    {
        SignInEntityManager();
    }

    public void Init()
    {
        if(playNow!=null)
        playNow.Init();
    }

    [SerializeField]
    private SoundEffectEntity[] effectEntities;

    private Dictionary<AudioClipType, EntityManager> managers;

    private SoundEffectEntity playNow;

    /// <summary>
    /// 给管理者绑定
    /// </summary>
    private void SignInEntityManager()
    {
        managers = new Dictionary<AudioClipType, EntityManager>();

        foreach (AudioClipType type in Enum.GetValues(typeof(AudioClipType)))
        {
            EntityManager manager = new EntityManager(GetClipBaseType(type));
            managers.Add(type, manager);
        }
    }

    public void Play(AudioClipType type, Vector3 pos)
    {
        if (PublicInfos.Instance.IsPlaySound())
        {
            transform.position = pos;
            // managers is filled in Start, so a Play call before Start has run finds no
            // dictionary.
            SoundEffectEntity effectEntity = (SoundEffectEntity)managers[type].Creat();
            playNow = effectEntity;

            effectEntity.Play(pos);
        }
    }

    private SoundEffectEntity GetClipBaseType(AudioClipType type)
    {
        // effectEntities must be ordered in the inspector as Ball, Bounce, FireFlower, Roll,
        // StartButton, StingOut. Any other enum value gets a null prototype.
        switch (type)
        {
            case AudioClipType.Ball:
                return effectEntities[0];
            case AudioClipType.Bounce:
                return effectEntities[1];
            case AudioClipType.FireFlower:
                return effectEntities[2];
            case AudioClipType.Roll:
                return effectEntities[3];
            case AudioClipType.StartButton:
                return effectEntities[4];
            case AudioClipType.StingOut:
                return effectEntities[5];
            default:
                return null;
        }
    }
}
