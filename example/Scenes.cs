// The engine's part: builds the objects that the game's scenes hold, as Unity's scene loader would,
// with the Unity stand-in (stubs/UnityEngine). There are no .unity files: the boot scene and the one
// level layout that every scene path of ScenesFile loads are made here.
using System;
using System.Collections.Generic;
using BondEvent.Room;
using PlayerStateMachines;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The order here is the order in which Commands lists open panels and checks what covers the
    /// touch area. Each name must match a child of the Canvas built in Boot.
    /// </summary>
    public static readonly string[] Panels = { "UI_Loading", "UI_Lobby", "UI_Game", "UI_FinishWins", "UI_Lose" };

    /// <summary>Registers the level layout and builds the boot scene; ApplicationMain starts on the first frame.</summary>
    public static void Start()
    {
        Engine.RegisterScene(null, Level);
        Engine.Boot("Boot", Boot);
    }

    /// <summary>
    /// SetParent with false keeps the new object's local values, so a child made at the origin sits
    /// exactly at its parent's position. A null parent leaves the object at the scene root.
    /// </summary>
    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Fields come in name and value pairs: Set(x, "a", 1, "b", 2) sets a to 1 and then b to 2.
    /// This reaches private serialized fields such as UI_FinishWins.rollCount. The target is
    /// returned so that calls can nest inside others.
    /// </summary>
    private static T Set<T>(T target, params object[] fields) where T : Component
    {
        for (int i = 0; i < fields.Length; i += 2) Engine.SetField(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    /// <summary>
    /// The RectTransform is given to the constructor so the object is built as a UI element, and
    /// the other components are added afterwards in the order given.
    /// </summary>
    private static GameObject UI(string name, Transform parent, params Type[] components)
    {
        GameObject go = Make(name, parent, typeof(RectTransform));
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    private static Text Label(string name, Transform parent)
    {
        return UI(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// The listener calls the panel's own click method directly, so clicking this button runs the
    /// same code as Commands' click.
    /// </summary>
    private static Button Button(string name, Transform parent, UnityAction click)
    {
        Button button = UI(name, parent).AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    private static void Boot()
    {
        Camera camera = Make("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
        GameObject canvas = UI("Canvas", null, typeof(Canvas));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1280, 720);
        // The canvas is tied to the boot camera built just above it.
        canvas.GetComponent<Canvas>().worldCamera = camera;

        // Each panel is a direct Canvas child named as in Panels, which is how
        // UIManager.transform.Find(name) in Commands reaches it.
        UI_Loading loading = UI("UI_Loading", canvas.transform).AddComponent<UI_Loading>();
        // The label is named Progress because Commands.Panel finds the loading text by that child
        // name.
        Set(loading, "progress", Label("Progress", loading.transform));

        UI_Lobby lobby = UI("UI_Lobby", canvas.transform).AddComponent<UI_Lobby>();
        GameObject levels = UI("Levels", lobby.transform, typeof(GridLayoutGroup));
        levels.GetComponent<GridLayoutGroup>().cellSize = new Vector2(180, 180);
        levels.GetComponent<GridLayoutGroup>().spacing = new Vector2(30, 30);
        // The lobby makes its level icons as copies of this template, placed under the template's
        // parent, Levels. Commands reads the OnPlay and Passed children by name to tell each
        // icon's state.
        EachLevel template = UI("EachLevel", levels.transform).AddComponent<EachLevel>();
        Set(template, "noPass", UI("NoPass", template.transform).AddComponent<Image>(),
            "Passed", UI("Passed", template.transform).AddComponent<Image>(),
            "onPlay", UI("OnPlay", template.transform).AddComponent<Image>());
        // The template is hidden, so it is neither shown nor counted when Commands lists the
        // lobby's icons.
        template.gameObject.SetActive(false);
        Set(lobby, "levelTemplate", template);
        // Start calls OnStartClick, which runs the lobby's next action and then its back action.
        Button("Start", lobby.transform, lobby.OnStartClick);

        // The combo and landing groups each get a Value label and a shanguang child with an
        // Animator. Only the landing's shanguang child also carries UI_Score_Change, whose
        // OnValueChange crossfades that Animator.
        UI_Game game = UI("UI_Game", canvas.transform, typeof(Animator)).AddComponent<UI_Game>();
        game.UI_Combo = UI("UI_Combo", game.transform, typeof(Animator)).AddComponent<CanvasGroup>();
        Label("Value", game.UI_Combo.transform);
        UI("shanguang", game.UI_Combo.transform, typeof(Animator));
        game.UI_Landing = UI("UI_Landing", game.transform, typeof(Animator)).AddComponent<CanvasGroup>();
        Label("Value", game.UI_Landing.transform);
        UI("shanguang", game.UI_Landing.transform, typeof(Animator), typeof(UI_Score_Change));
        game.UI_Tips = UI("UI_Tips", game.transform).AddComponent<CanvasGroup>();
        game.Pause = Button("Pause", game.transform, game.OnPauseClick);

        UI_FinishWins wins = UI("UI_FinishWins", canvas.transform).AddComponent<UI_FinishWins>();
        Button("Next", wins.transform, wins.OnNextClick);
        // Both fields are private, hence Set. Init later hides the Replay button when it is given
        // no replay action.
        Set(wins, "rollCount", Label("RollCount", wins.transform),
            "replay", Button("Replay", wins.transform, wins.OnReplayClick));

        UI_Lose lose = UI("UI_Lose", canvas.transform).AddComponent<UI_Lose>();
        Button("Replay", lose.transform, lose.OnReplayClick);
        Button("Skip", lose.transform, lose.OnSkipClick);
        // UIManager is added last, once every panel already sits under the Canvas.
        canvas.AddComponent<UIManager>();

        Make("EventSystem", null, typeof(EventSystem));

        SoundManager sound = Make("SoundManager", null).AddComponent<SoundManager>();
        List<SoundEffectEntity> sounds = new List<SoundEffectEntity>();
        // Each of the six clip types gets a child with an AudioSource and a clip of 22050 samples
        // at 44100 Hz on one channel, which lasts half a second.
        foreach (AudioClipType type in new[] { AudioClipType.Ball, AudioClipType.Bounce, AudioClipType.FireFlower, AudioClipType.Roll, AudioClipType.StartButton, AudioClipType.StingOut })
        {
            GameObject entity = Make(type.ToString(), sound.transform, typeof(AudioSource));
            entity.GetComponent<AudioSource>().clip = AudioClip.Create(type.ToString(), 22050, 1, 44100, false);
            sounds.Add(Set(entity.AddComponent<SoundEffectEntity>(), "audio", entity.GetComponent<AudioSource>()));
            // Each sound entity is left inactive after setup, and the SoundManager receives all
            // six entities as one array.
            entity.SetActive(false);
        }
        Set(sound, "effectEntities", sounds.ToArray());

        Make("Test", null, typeof(Test));
        Make("AndroidSDK", null, typeof(AndroidSDK));
        Make("ApplicationMain", null, typeof(ApplicationMain));
    }

    /// <summary>
    /// The particle system does not loop, so an effect ends by itself after the given duration,
    /// e.g. half a second for a trampoline bounce.
    /// </summary>
    private static ParticleSystem Particles(GameObject go, float duration)
    {
        ParticleSystem particles = go.AddComponent<ParticleSystem>();
        ParticleSystem.MainModule main = particles.main;
        main.loop = false;
        main.duration = duration;
        return particles;
    }

    /// <summary>
    /// global:: is needed because inside Scenes the plain name Trampoline refers to this method,
    /// not to the component class.
    /// </summary>
    private static void Trampoline(string name, Vector3 position, bool isSuper)
    {
        GameObject trampoline = Make(name, null, typeof(BoxCollider), typeof(Animation));
        // Trampolines are put on layer 9 and tilted 30 degrees back about the x axis, while the
        // floor goes on layer 8.
        trampoline.layer = 9;
        trampoline.transform.position = position;
        trampoline.transform.rotation = Quaternion.Euler(-30, 0, 0);
        Set(trampoline.AddComponent<global::Trampoline>(), "isSuper", isSuper);
        GameObject effect = Make("BounceEffect", trampoline.transform, typeof(EffectPlay));
        Particles(effect, 0.5f);
    }

    private static void Level()
    {
        GameObject player = Make("Player", null, typeof(Rigidbody));
        Make("Body", player.transform, typeof(CapsuleCollider));
        Animator animator = Make("Model", player.transform, typeof(Animator), typeof(AnimationMachineManager)).GetComponent<Animator>();
        // State id gets the length lengths[id] in seconds. Because the stub Animator adds
        // deltaTime divided by the length to normalizedTime, state 2 reaches 1 after half a
        // second. Each state has its own AnimationStateMachine, with its ID field set to its
        // index.
        float[] lengths = { 1f, 1f, 0.5f, 1.1f, 1f, 1f };
        for (int id = 0; id < lengths.Length; id++)
        {
            AnimationStateMachine behaviour = new AnimationStateMachine();
            Engine.SetField(behaviour, "ID", id);
            animator.AddState("AnimationID", id, lengths[id], behaviour);
        }
        // The pelvis sits 1 above the model's origin. The hands sit 0.6 above the spine at x ±0.4,
        // and the feet sit 1 below the pelvis at x ±0.2, which puts the feet at the model's origin
        // height.
        Transform pelvis = Make("Pelvis", animator.transform).transform;
        pelvis.localPosition = new Vector3(0, 1, 0);
        Transform spine = Make("Spine", pelvis).transform;
        Transform leftHand = Make("LeftHand", spine).transform;
        Transform rightHand = Make("RightHand", spine).transform;
        Transform leftFoot = Make("LeftFoot", pelvis).transform;
        Transform rightFoot = Make("RightFoot", pelvis).transform;
        leftHand.localPosition = new Vector3(-0.4f, 0.6f, 0);
        rightHand.localPosition = new Vector3(0.4f, 0.6f, 0);
        leftFoot.localPosition = new Vector3(-0.2f, -1, 0);
        rightFoot.localPosition = new Vector3(0.2f, -1, 0);
        List<CharacterJointInfo> joints = new List<CharacterJointInfo>();
        foreach (Transform bone in new[] { spine, leftHand, rightHand, leftFoot, rightFoot })
        {
            CharacterJointInfo info = CharacterJointInfo.Creat();
            info.transform = bone;
            info.mass = 1;
            // The hands are connected to the spine, and the spine and feet to the pelvis. Every
            // bone gets mass 1 and mass scales of 1.
            info.connectedBody = bone == leftHand || bone == rightHand ? spine : pelvis;
            info.massScale = 1;
            info.connectedMassScale = 1;
            joints.Add(info);
        }
        // The ball starts as a child of the right hand, so it begins at the hand's position.
        GameObject ball = Make("Ball", rightHand, typeof(Rigidbody), typeof(SphereCollider), typeof(Ball));
        GameObject fire = Make("FireEffect", player.transform, typeof(EffectPlay));
        Particles(fire, 1f);
        Transform centerOfMass = Make("CenterOfMass", player.transform).transform;
        // The pelvis is given mass 10, against 1 for each other bone.
        CharacterJointManager jointManager = Set(player.AddComponent<CharacterJointManager>(),
            "pelvis", pelvis, "pelvisMass", 10f, "infos", joints);
        Player script = player.AddComponent<Player>();
        script.leftHand = leftHand;
        script.rightHand = rightHand;
        script.leftFoot = leftFoot;
        script.rightFoot = rightFoot;
        script.centerOfMass = centerOfMass;
        script.ball = ball.GetComponent<Rigidbody>();
        script.jointManager = jointManager;
        // needReshTrs holds only the Model transform, and animator is the same Animator that
        // carries the AnimationID states built above.
        Set(script, "effect", fire.GetComponent<EffectPlay>(), "needReshTrs", new[] { animator.transform }, "animator", animator);

        // GamePlay receives the player here. Commands reads GamePlay.Instance.RollCount for the
        // status line.
        Set(Make("GamePlay", null).AddComponent<GamePlay>(), "player", script);
        Make("SceneInteractionManager", null, typeof(SceneInteractionManager));
        // The level camera follows the player's root transform through foucs.
        Make("Camera", null, typeof(Camera), typeof(CameraMove)).GetComponent<CameraMove>().foucs = player.transform;
        // This is the only PlayerController built, and it is what the press and release commands
        // need on screen.
        Make("TouchArea", null, typeof(RectTransform), typeof(PlayerController));

        // Both trampolines sit 2 below the origin, at z 4 and z 8. The floor is at y -6, and their
        // names are the targets that hit accepts.
        Trampoline("Trampoline", new Vector3(0, -2, 4), false);
        Trampoline("SuperTrampoline", new Vector3(0, -2, 8), true);
        GameObject floor = Make("Floor", null, typeof(BoxCollider));
        floor.layer = 8;
        floor.transform.position = new Vector3(0, -6, 0);

        GameObject basket = Make("Basket", null);
        basket.transform.position = new Vector3(0, 3, 10);
        // Basket/Net is the path that the goal command looks up. Its sphere is made a trigger so
        // the ball can pass into it.
        Make("Net", basket.transform, typeof(SphereCollider), typeof(BasketballStands)).GetComponent<SphereCollider>().isTrigger = true;
        // The Rim sits 0.3 above the basket's centre and the ThrowBallPoint 0.5 below it.
        Make("Rim", basket.transform, typeof(ConfigurableJoint)).transform.localPosition = new Vector3(0, 0.3f, 0);
        Make("ThrowBallPoint", basket.transform).transform.localPosition = new Vector3(0, -0.5f, 0);

        // The fireworks run for one second, and their Burst child runs for two.
        GameObject fireworks = Make("Fireworks", basket.transform, typeof(SuccessfulEffect), typeof(EffectPlay));
        Particles(fireworks, 1f);
        Particles(Make("Burst", fireworks.transform), 2f);
    }
}
