/*
 * Plays the game end to end through World: each test boots a fresh world, sends text commands
 * (clicks, presses, releases, waits, keys and hits), then checks UI panels, the player's Rigidbody
 * and Animator, the printed output and PlayerPrefs. The private properties look their objects up
 * again on every read, so they reflect the state after the latest command. All tests share the
 * engine and the game singletons, which World.New resets, and World.cs turns off parallel test
 * runs so that this shared state is never used by two tests at once.
 */
using System.Linq;
using System.Text.RegularExpressions;
using BondEvent.Room;
using LitJson;
using PlayerStateMachines;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's jobs, played through the example's scenes and the stand-in's frames.</summary>
public class GameJobTests
{
    /// <summary>
    /// The panel is looked up under the UIManager on every call, so it still resolves after a level
    /// is swapped.
    /// </summary>
    private static UI_Game Hud { get { return UIManager.Instance.transform.Find("UI_Game").GetComponent<UI_Game>(); } }
    private static Rigidbody Body { get { return World.Player.GetComponent<Rigidbody>(); } }
    /// <summary>
    /// The Animator is searched for among inactive children too. The values the tests rely on are 0
    /// after a replay, 1 in the jump animation, 3 while spinning, 2 once released and 4 after a
    /// losing hit.
    /// </summary>
    private static int AnimationID { get { return World.Player.GetComponentInChildren<Animator>(true).GetInteger("AnimationID"); } }
    /// <summary>
    /// This is the last scene in the SceneManager list. With the boot scene plus one level loaded
    /// (sceneCount 2, checked in the Next test), that is the level.
    /// </summary>
    private static string LoadedLevel { get { return SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name; } }

    /// <summary>Jump and let go at once: the spin brakes with the player nearly upright.</summary>
    private static void JumpUpright() { World.Do("click UI_Lobby/Start", "press", "wait 1.05", "release"); }

    /// <summary>
    /// Boot is stepped one frame at a time. The first frame opens UI_Loading at 0%, and the second
    /// reports 90% while the lobby is already open. Area 1's lobby then holds two icons, the first
    /// marked OnPlay and the second NoPass.
    /// </summary>
    [Fact]
    public void BootLoadsTheAreaSceneShowingProgressThenTheLobbyShowsOneIconPerScene()
    {
        // New is used rather than Boot so that the frames before the lobby opens can be checked.
        World.New();
        Scenes.Start();
        Engine.Step();
        Text progress = UIManager.Instance.transform.Find("UI_Loading/Progress").GetComponent<Text>();
        Assert.True(World.Open("UI_Loading"));
        Assert.Equal("0%", progress.text);
        Engine.Step();
        Assert.Equal("90%", progress.text);
        Assert.False(World.Open("UI_Loading"));
        Assert.True(World.Open("UI_Lobby"));
        Assert.Equal("Level1", LoadedLevel);
        EachLevel[] icons = UIManager.Instance.transform.Find("UI_Lobby").GetComponentsInChildren<EachLevel>();
        Assert.Equal(2, icons.Length);
        Assert.True(icons[0].transform.Find("OnPlay").gameObject.activeSelf);
        Assert.True(icons[1].transform.Find("NoPass").gameObject.activeSelf);
    }

    [Fact]
    public void StartOpensTheHudWithTipsShownAndComboHiddenAndClosesTheLobby()
    {
        World.Boot();
        World.Do("click UI_Lobby/Start");
        Assert.True(World.Open("UI_Game"));
        Assert.False(World.Open("UI_Lobby"));
        Assert.Equal(1f, Hud.UI_Tips.alpha);
        Assert.Equal(0f, Hud.UI_Combo.alpha);
    }

    /// <summary>
    /// Timeline from the press: at 0.6 s the player is still in animation 1 and not rising; by 0.8
    /// s it moves up and the tips have faded; by 1.1 s it spins (ID 3) faster than JumpTorque. One
    /// second after release it is braking (ID 2) with x spin within 0.001 of zero.
    /// </summary>
    [Fact]
    public void APressJumpsAtSevenTenthsOfTheJumpAnimationThenSpinsWhileHeldAndBrakesOnRelease()
    {
        World.Boot();
        World.Do("click UI_Lobby/Start", "press", "wait 0.6");
        Assert.Equal(1, AnimationID);
        Assert.Equal(0f, Body.velocity.y);
        World.Do("wait 0.2");
        Assert.True(Body.velocity.y > 0);
        Assert.Equal(0f, Hud.UI_Tips.alpha);
        World.Do("wait 0.3");
        Assert.Equal(3, AnimationID);
        Assert.True(Body.angularVelocity.x > PhysicMath.JumpTorque);
        World.Do("release", "wait 1");
        Assert.Equal(2, AnimationID);
        Assert.Equal(0f, Body.angularVelocity.x, 3);
    }

    /// <summary>
    /// Holding for four seconds gives two or three full turns. Each turn prints exactly one "plays
    /// Roll" line and raises the combo text, which becomes fully visible.
    /// </summary>
    [Fact]
    public void EveryFullTurnAddsAFlipWithTheRollSoundAndTheComboPanel()
    {
        World.Boot();
        World.Do("click UI_Lobby/Start", "press", "wait 4");
        int rolls = GamePlay.Instance.RollCount;
        Assert.InRange(rolls, 2, 3);
        Assert.Equal(rolls, Regex.Matches(World.Printed(), "plays Roll").Count);
        Assert.Equal(rolls.ToString(), Hud.UI_Combo.transform.Find("Value").GetComponent<Text>().text);
        Assert.Equal(1f, Hud.UI_Combo.alpha);
    }

    [Fact]
    public void TheTurnBeyondAFullFlipCountsTowardsTheNext()
    {
        World.Boot();
        World.Do("click UI_Lobby/Start");
        // Each frame sets the rotation to 50° times i, so 38 frames sweep 1900°, and 1900 / 360 is
        // 5.28, giving 5 flips. The partial turn left over from each flip must carry into the next
        // for the count to reach 5.
        for (int i = 1; i <= 38; i++) { World.Player.transform.rotation = Quaternion.Euler(50f * i, 0, 0); Engine.Step(); }
        Assert.Equal(5, GamePlay.Instance.RollCount);
    }

    [Fact]
    public void AnUprightReleasedLandingBouncesBackTurningTheCameraAndASuperTrampolineGivesFire()
    {
        World.Boot();
        JumpUpright();
        World.Do("wait 2.5");
        // After an upright jump and 2.5 s the player is falling forward (y below zero, z above
        // zero).
        Vector3 landing = Body.velocity;
        Assert.True(landing.y < 0 && landing.z > 0);
        float yaw = CameraMove.Instance.angle.y;
        // Called only to clear the output, so the later Contains sees just what the bounce
        // printed.
        World.Printed();
        World.Do("hit Trampoline", "wait 1.2");
        Assert.True(Body.velocity.z < 0);
        Assert.Contains("Bounce(Clone) plays Bounce", World.Printed());
        // The camera yaw is mirrored to 180 minus its previous value, to within 0.1 degrees, while
        // the animation stays at 2 (released).
        Assert.Equal(180 - yaw, CameraMove.Instance.angle.y, 1);
        Assert.Equal(2, AnimationID);

        World.Do("hit SuperTrampoline");
        Assert.Contains("FireEffect plays", World.Printed());
    }

    [Fact]
    public void TheBallInTheBasketFiresEveryInteractionHangsTheRagdollAndWinsOnceTheFireworksEnd()
    {
        World.Boot();
        JumpUpright();
        // Clears the jump's output so that only the goal's effects are checked.
        World.Printed();
        World.Do("goal");
        string printed = World.Printed();
        Assert.Contains("FireFlower(Clone) plays FireFlower", printed);
        Assert.Contains("StingOut(Clone) plays StingOut", printed);
        Assert.Contains("Fireworks plays", printed);
        Assert.True(World.Player.jointManager.UseRagDoll);
        // The right hand's Rigidbody is jointed to the rim, which is what hangs the ragdoll from
        // the basket.
        Assert.Same(World.Player.rightHand.GetComponent<Rigidbody>(), GameObject.Find("Basket/Rim").GetComponent<ConfigurableJoint>().connectedBody);
        // The win screen must open between 1.5 s and 2.1 s after the goal.
        World.Do("wait 1.5");
        Assert.False(World.Open("UI_FinishWins"));
        World.Do("wait 0.6");
        Assert.True(World.Open("UI_FinishWins"));
        Assert.False(World.Open("UI_Game"));
    }

    /// <summary>
    /// Three ways to lose: falling without hitting anything, hitting a trampoline while still held,
    /// and hitting one tilted after a short spin. Each sets animation 4 but leaves the ragdoll off
    /// until the floor is hit. The lose screen must open between 1.6 s and 1.75 s after that hit.
    /// The how string only labels failed asserts.
    /// </summary>
    [Theory]
    [InlineData("the floor", "wait 0.5", "hit Floor")]
    [InlineData("a trampoline while held", "press", "hit Trampoline")]
    [InlineData("a trampoline tilted", "press", "wait 0.3", "release", "wait 1", "hit Trampoline")]
    public void LosingFallsRagdollsOnTheFloorAndShowsTheLoseScreenAfterOnePointSevenSeconds(string how, params string[] commands)
    {
        World.Boot();
        JumpUpright();
        World.Do(commands);
        Assert.Equal(4, AnimationID);
        Assert.False(World.Player.jointManager.UseRagDoll);
        World.Do("hit Floor");
        Assert.True(World.Player.jointManager.UseRagDoll);
        World.Do("wait 1.6");
        Assert.False(World.Open("UI_Lose"), how);
        World.Do("wait 0.15");
        Assert.True(World.Open("UI_Lose"), how);
    }

    [Fact]
    public void NextPlaysTheFollowingSceneAndWrapsThroughTheAreas()
    {
        World.Boot();
        // Each tuple is (AreaID, LevelIndex, loaded scene, lobby icon count). From area 1, index
        // 0: Next goes to area 1, index 1 (Level2, 2 icons), then area 2, index 0 (Level3, 1
        // icon), then wraps to area 1, index 0 (Level1).
        foreach (var expected in new[] { (1, 1, "Level2", 2), (2, 0, "Level3", 1), (1, 0, "Level1", 2) })
        {
            JumpUpright();
            World.Do("goal", "wait 2.1", "click UI_FinishWins/Next", "wait 0.1");
            Assert.Equal((expected.Item1, expected.Item2), (PublicInfos.Instance.AreaID, PublicInfos.Instance.LevelIndex));
            Assert.Equal(expected.Item3, LoadedLevel);
            // A count of 2 shows that the finished level was unloaded rather than kept beside the
            // new one.
            Assert.Equal(2, SceneManager.sceneCount);
            Assert.True(World.Open("UI_Lobby"));
            Assert.Equal(expected.Item4, UIManager.Instance.transform.Find("UI_Lobby").GetComponentsInChildren<EachLevel>().Length);
            Assert.False(World.Open("UI_FinishWins"));
        }
    }

    [Fact]
    public void ReplayPlaysTheSameSceneAgainAndSkipShowsTheWinScreenWithAHundredFlips()
    {
        World.Boot();
        Player player = World.Player;
        JumpUpright();
        // 1.8 s is past the lose screen's delay after the floor hit.
        World.Do("hit Floor", "wait 1.8", "click UI_Lose/Replay");
        Assert.True(World.Open("UI_Lobby"));
        Assert.False(World.Open("UI_Lose"));
        // Replay reuses the same Player instance, reset to animation 0 with a kinematic body.
        Assert.Same(player, World.Player);
        Assert.Equal(0, AnimationID);
        Assert.True(Body.isKinematic);

        World.Do("click UI_Lobby/Start");
        Assert.Equal(1f, Hud.UI_Tips.alpha);
        // The second round repeats the upright jump step by step before losing again, this time to
        // test Skip.
        World.Do("press", "wait 1.05", "release", "hit Floor", "wait 1.8", "click UI_Lose/Skip");
        Assert.False(World.Open("UI_Lose"));
        Assert.True(World.Open("UI_FinishWins"));
        // Skipping shows the win screen with the flip count forced to 100.
        Assert.Equal("100", UIManager.Instance.transform.Find("UI_FinishWins/RollCount").GetComponent<Text>().text);
        World.Do("click UI_FinishWins/Replay");
        Assert.False(World.Open("UI_FinishWins"));
        Assert.True(World.Open("UI_Lobby"));
        Assert.Equal(0, PublicInfos.Instance.LevelIndex);
    }

    [Fact]
    public void SpacePassesTheLevelWithNextOnlyAndNextClosesTheWinScreen()
    {
        World.Boot();
        World.Do("click UI_Lobby/Start", "key Space");
        Assert.True(World.Open("UI_FinishWins"));
        Assert.Equal(100, GamePlay.Instance.RollCount);
        // Commands.Run returns null only when a command is taken, as World.Do asserts, so a
        // non-null answer means Replay cannot be clicked on a level passed with Space.
        Assert.NotNull(Commands.Run("click UI_FinishWins/Replay"));
        World.Do("click UI_FinishWins/Next");
        Assert.False(World.Open("UI_FinishWins"));
        // Next closes the HUD as well as the win screen straight away, while the next level is
        // loaded within 0.1 s.
        Assert.False(World.Open("UI_Game"));
        Assert.Equal(1, PublicInfos.Instance.LevelIndex);
        World.Do("wait 0.1");
        Assert.Equal("Level2", LoadedLevel);
        Assert.False(World.Open("UI_FinishWins"));
    }

    [Fact]
    public void ThePauseButtonStopsGameTimeAndPressedAgainLetsItGoOn()
    {
        World.Boot();
        // The press is sent while paused, so its effect appears only once the second Pause click
        // restores time scale 1.
        World.Do("click UI_Lobby/Start", "click UI_Game/Pause", "press", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Vector3.zero, Body.velocity);
        World.Do("click UI_Game/Pause", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Body.velocity.y > 0);
    }

    [Fact]
    public void ProgressAndTheSoundSwitchAreSavedAsJsonAndTheNextLaunchResumesThere()
    {
        World.Boot();
        World.Do("click UI_Lobby/Start", "key Space", "click UI_FinishWins/Next");
        PublicInfos.Instance.SetPlaySound(false);
        // The world is reset but the prefs file is kept, so the values checked are those that
        // survive a restart.
        World.New(keepSave: true);
        // The key's value is a JSON object whose "OnLeveChange" member is itself a JSON string,
        // hence the two parses. IsPlaySound is stored as 0 or 1.
        JsonData saved = JsonMapper.ToObject((string)JsonMapper.ToObject(PlayerPrefs.GetString("OnLeveChange"))["OnLeveChange"]);
        Assert.Equal(1, (int)saved["AreaID"]);
        Assert.Equal(1, (int)saved["LevelID"]);
        Assert.Equal(0, (int)saved["IsPlaySound"]);

        World.Boot(keepSave: true);
        Assert.Equal(1, PublicInfos.Instance.LevelIndex);
        Assert.Equal("Level2", LoadedLevel);
        World.Do("click UI_Lobby/Start", "press", "wait 3");
        Assert.True(GamePlay.Instance.RollCount > 0);
        // With sound switched off, no "[sound]" line is printed even while flips happen.
        Assert.DoesNotContain("[sound]", World.Printed());
    }

    [Fact]
    public void TheDeleteKeyWipesTheSave()
    {
        World.Boot();
        World.Do("click UI_Lobby/Start", "key Space", "click UI_FinishWins/Next", "wait 0.1");
        Assert.True(PlayerPrefs.HasKey("OnLeveChange"));
        World.Do("key Delete");
        Assert.False(PlayerPrefs.HasKey("OnLeveChange"));
        // Quitting then booting with keepSave shows the wipe lasts across launches: play starts
        // again at level index 0.
        Engine.Quit();
        World.Boot(keepSave: true);
        Assert.Equal(0, PublicInfos.Instance.LevelIndex);
    }

    [Fact]
    public void ASoundIsTakenFromItsPoolAndGoesBackWhenItsClipStops()
    {
        World.Boot();
        SoundManager.Instance.Play(AudioClipType.Ball, Vector3.one);
        // playNow holds the entity most recently handed out by Play, read through reflection.
        SoundEffectEntity first = World.Get<SoundEffectEntity>(SoundManager.Instance, "playNow");
        Assert.Equal(Vector3.one, first.transform.position);
        SoundManager.Instance.Play(AudioClipType.Ball, Vector3.zero);
        SoundEffectEntity second = World.Get<SoundEffectEntity>(SoundManager.Instance, "playNow");
        Assert.NotSame(first, second);
        World.Do("wait 0.6");
        // Once the clip ends, an entity is deactivated and moved under TrashCan, which is where
        // both wait to be reused.
        Assert.False(first.gameObject.activeInHierarchy);
        Assert.Equal("TrashCan", first.transform.parent.name);
        Assert.Equal(first.transform.parent, second.transform.parent);
        SoundManager.Instance.Play(AudioClipType.Ball, Vector3.up);
        SoundEffectEntity reused = World.Get<SoundEffectEntity>(SoundManager.Instance, "playNow");
        // A third play takes one of the two idle entities, reactivates it and moves it to the new
        // position.
        Assert.True(reused == first || reused == second);
        Assert.True(reused.gameObject.activeInHierarchy);
        Assert.Equal(Vector3.up, reused.transform.position);
    }

    [Fact]
    public void TheAndroidBridgeLogsInAtStartAndTheBackKeyAsksTheActivityToQuit()
    {
        World.Boot();
        // Calls across the Android bridge appear as printed "Call ..." lines: Login at boot and
        // AppQuit on Escape.
        Assert.Contains("Call com.unity3d.player.UnityPlayer.currentActivity.Login()", World.Printed());
        World.Do("key Escape");
        Assert.Contains("Call com.unity3d.player.UnityPlayer.currentActivity.AppQuit()", World.Printed());
    }
}
