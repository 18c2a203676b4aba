/*
 * Checks the helpers that gameplay depends on: level and area wrapping with saving, text table
 * loading, keyed JSON saves, the action-driven state machine, animation-time callbacks, trampoline
 * reflection, jump physics, assorted PublicTools, the time-scale product, object pooling and async
 * scene areas. Small private fakes plug into the interfaces under test and record what is called
 * on them. Most tests begin with World.New so that singletons and PlayerPrefs start fresh. The
 * table test writes its own files under Resources/TestTables in the test output folder.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using StateMachines;
using UnityEngine;
using Xunit;

/// <summary>The utilities, and the rules that the jobs rest on.</summary>
public class UtilityTests
{
    /// <summary>
    /// Starts as "start", so an entry that was never loaded stays recognisable. LoadSave replaces
    /// data and WriteSave returns it.
    /// </summary>
    private class Saved : ISaveData
    {
        public string data = "start";
        public string WriteSave() { return data; }
        public void LoadSave(string Data) { data = Data; }
        public void RemoveSave() { }
    }

    /// <summary>
    /// Records each lifecycle call in log, and its NextState is whatever next holds.
    /// ExecutActionInfo answers with the incoming int plus one, so a Reaction routed to this state
    /// turns input 1 into 2.
    /// </summary>
    private class Step : IActionDriveState
    {
        public IState next;
        public readonly List<string> log = new List<string>();
        public IState NextState { get { return next; } }
        public void EnterState(StateMachine stateMachine) { log.Add("enter"); }
        public void EnterState(IState lastState, StateMachine stateMachine) { log.Add("enter after"); }
        public void UpdateState(float deltaTime) { log.Add("update"); }
        public void ExitState() { log.Add("exit"); }
        public IInfo ExecutActionInfo(IInfo value) { return new ShortInfo<string, int>("seen", ((ShortInfo<string, int>)value).value + 1); }
    }

    /// <summary>
    /// Adds nothing; it only makes the abstract machine constructible.
    /// </summary>
    private class Driven : AActionDriveStateMachine { }

    /// <summary>
    /// Declares tables 1 and 2, read from TestTables/Rows1 and Rows2. A row whose text begins with
    /// "x" yields null; every other row becomes a LevelTable.
    /// </summary>
    private class Config : ITableManagerConfig<int>
    {
        public int[] GetAllTable() { return new[] { 1, 2 }; }
        public string GetPath(int table) { return "TestTables/Rows" + table; }
        public ATableBase LoadConfig(int table, string config) { return config.StartsWith("x") ? null : new LevelTable(config); }
    }

    [Fact]
    public void PublicInfosWrapsLevelsIntoAreasAndAreasBackToTheFirstAndSavesEachChange()
    {
        World.New();
        PublicInfos infos = PublicInfos.Instance;
        // Trace: area 1 at index 0 plays scene 1, and index 1 plays scene 2. Index 2 overflows
        // area 1 (two levels) into area 2 at index 0 with scene 3. One more overflows area 2 (one
        // level) back to area 1.
        Assert.Equal(1, infos.GetOnPlaySceneID());
        infos.LevelIndex++;
        Assert.Equal(2, infos.GetOnPlaySceneID());
        infos.LevelIndex++;
        Assert.Equal((2, 0, 3), (infos.AreaID, infos.LevelIndex, infos.GetOnPlaySceneID()));
        infos.LevelIndex++;
        Assert.Equal((1, 0), (infos.AreaID, infos.LevelIndex));
        infos.AreaID = 2;
        infos.SetPlaySound(false);

        string saved = infos.WriteSave();
        Assert.Equal("{\"AreaID\":2,\"LevelID\":0,\"IsPlaySound\":0}", saved);
        // The change has already reached PlayerPrefs without an explicit save call.
        Assert.Contains("AreaID", PlayerPrefs.GetString("OnLeveChange"));
        World.New(keepSave: true);
        Assert.Equal((2, 0, false), (PublicInfos.Instance.AreaID, PublicInfos.Instance.LevelIndex, PublicInfos.Instance.IsPlaySound()));
        PublicInfos.Instance.RemoveSave();
        // RemoveSave returns to area 1, level 0, scene 1.
        Assert.Equal((1, 0, 1), (PublicInfos.Instance.AreaID, PublicInfos.Instance.LevelIndex, PublicInfos.Instance.GetOnPlaySceneID()));
    }

    [Fact]
    public void TableManagerSkipsCommentLinesAndNullRowsKeepsTheFirstOfRepeatedIDsAndAnswersEmptyForUnknownTables()
    {
        // The folder matches the path Config.GetPath builds, under Resources in the test output
        // folder.
        string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", "TestTables");
        Directory.CreateDirectory(folder);
        // Rows1 traced: "#id,scenes" is a comment; "4,1|2" gives id 4 with scenes 1 and 2; the
        // blank line is skipped; "4,9" repeats id 4 and is dropped; "x,8" loads as null and is
        // skipped; "5,3" gives id 5. Both \r\n and \n end rows.
        File.WriteAllText(Path.Combine(folder, "Rows1.txt"), "#id,scenes\r\n4,1|2\r\n\r\n4,9\nx,8\n5,3\n");
        File.WriteAllText(Path.Combine(folder, "Rows2.txt"), "");
        var tables = TableManager<int, Config>.Instance;
        Assert.Equal(new[] { 4, 5 }, tables.GetTableIDs(1));
        Assert.Equal(new[] { 1, 2 }, ((LevelTable)tables.GetTableItem(1, 4)).GetSceneIDs);
        // An empty file and an undeclared table both give no ids, but only the undeclared table 3
        // gives null infos.
        Assert.Empty(tables.GetTableIDs(2));
        Assert.Empty(tables.GetTableIDs(3));
        Assert.Null(tables.GetTableItem(1, 6));
        Assert.Null(tables.GetTableInfos(3));
        // Removing id 4 from what GetTableInfos returns still leaves GetTableItem able to find it.
        tables.GetTableInfos(1).Remove(4);
        Assert.NotNull(tables.GetTableItem(1, 4));
        // A scene row with an empty pass condition throws FormatException when the condition is
        // read, not when the row is built.
        Assert.Throws<System.FormatException>(() => new SceneTable("1,Level1,").GetPassCondition);

        var game = TableManager<Tables, TableManagerConfig>.Instance;
        Assert.Equal(new[] { 1, 2, 3 }, game.GetTableIDs(Tables.Scene));
        Assert.Equal("Level3", ((SceneTable)game.GetTableItem(Tables.Scene, 3)).GetScenePath());
        Assert.Equal(new List<int> { 1 }, ((SceneTable)game.GetTableItem(Tables.Scene, 1)).GetPassCondition);
    }

    [Fact]
    public void SaveDataManagerLeavesMissingKeysAloneAndIgnoresExtraOnes()
    {
        World.New();
        Saved first = new Saved();
        Saved second = new Saved();
        // Registering the name "first" a second time keeps the first object, so "ignored" is never
        // written.
        SaveDataManager.Instance.AddSave(ISaveType.None, "first", first);
        SaveDataManager.Instance.AddSave(ISaveType.None, "second", second);
        SaveDataManager.Instance.AddSave(ISaveType.None, "first", new Saved { data = "ignored" });
        PlayerPrefs.SetString("None", "{\"first\":\"loaded\",\"extra\":\"x\"}");
        // Only keys present in the stored JSON are loaded: second keeps "start" and "extra" is
        // ignored.
        SaveDataManager.Instance.LoadSave(ISaveType.None);
        Assert.Equal(("loaded", "start"), (first.data, second.data));
        // Saving writes every registered entry under the PlayerPrefs key named after the save
        // type, "None".
        SaveDataManager.Instance.DoSave(ISaveType.None);
        Assert.Equal("{\"first\":\"loaded\",\"second\":\"start\"}", PlayerPrefs.GetString("None"));
        Assert.True(SaveDataManager.JsonDataContainsKey(JsonMapper.ToObject("{\"a\":1}"), "a"));
        // An array or null is not treated as an object with keys.
        Assert.False(SaveDataManager.JsonDataContainsKey(JsonMapper.ToObject("[1]"), "a"));
        Assert.False(SaveDataManager.JsonDataContainsKey(null, "a"));
    }

    [Fact]
    public void StateMachineChangesOnlyFromTheCurrentStateAndNotToANullNextState()
    {
        // ChangeState takes the state to leave. Trace: starting enters first; ChangeState(last)
        // fails because last is not current; ChangeState(first) exits first and enters its
        // NextState, last, with "enter after". ChangeState(last) then fails because last's
        // NextState is null, and Stop exits last.
        Step last = new Step();
        Step first = new Step { next = last };
        Driven machine = new Driven();
        // Before the machine starts there is no state to answer, so Reaction returns null.
        Assert.Null(machine.Reaction(new ShortInfo<string, int>("k", 1)));
        machine.StartStateMachine(first);
        Assert.False(machine.ChangeState(last));
        machine.Update(0.1f);
        Assert.Equal(2, ((ShortInfo<string, int>)machine.Reaction(new ShortInfo<string, int>("k", 1))).value);
        Assert.True(machine.ChangeState(first));
        Assert.Equal(new[] { "enter", "update", "exit" }, first.log);
        Assert.Equal(new[] { "enter after" }, last.log);
        Assert.False(machine.ChangeState(last));
        Assert.Equal(new[] { "enter after" }, last.log);
        machine.StopStateMachine();
        Assert.Equal(new[] { "enter after", "exit" }, last.log);
    }

    [Fact]
    public void AnimationCallbacksMatchWithinTheWindowOneAtATimeAndOnlyAnExactZeroOnEntry()
    {
        World.New();
        AnimationMachineManager manager = new GameObject("Model", typeof(AnimationMachineManager)).GetComponent<AnimationMachineManager>();
        List<string> fired = new List<string>();
        // State 1 gets callbacks at 0.5, 0.52 and 0.01. The update at 0.46 fires nothing; over
        // 0.48, 0.49 and 0.5, a then b fire once each. "early" never fires, because entry only
        // fires a callback set at exactly zero.
        manager.SetCallBack(0.5f, 1, () => fired.Add("a"));
        manager.SetCallBack(0.52f, 1, () => fired.Add("b"));
        manager.SetCallBack(0.01f, 1, () => fired.Add("early"));
        manager.OnStateEnter(1);
        manager.OnStateUpDate(0.46f, 1);
        Assert.Empty(fired);
        manager.OnStateUpDate(0.48f, 1);
        manager.OnStateUpDate(0.49f, 1);
        manager.OnStateUpDate(0.5f, 1);
        Assert.Equal(new[] { "a", "b" }, fired);
        manager.SetCallBack(0.5f, 1, () => fired.Add("again"));
        manager.OnStateUpDate(1.5f, 1);
        // After updates at 1.5 and 0.5, "again" has fired exactly once, and a and b have not fired
        // a second time.
        manager.OnStateUpDate(0.5f, 1);
        Assert.Equal(new[] { "a", "b", "again" }, fired);
    }

    [Fact]
    public void TrampolineReflectsTheNormalPartOfTheVelocityScaledByItsBounciness()
    {
        World.New();
        Trampoline trampoline = new GameObject("Trampoline", typeof(BoxCollider), typeof(Trampoline)).GetComponent<Trampoline>();
        trampoline.bounciness = 1.2f;
        // Unrotated, the surface faces up: the normal part -5 flips to 5 and the whole vector is
        // scaled by 1.2, so (1,-5,2) becomes (1.2,6,2.4).
        Vector3 flat = trampoline.CountExitVelocity(new Vector3(1, -5, 2));
        Assert.Equal(0f, Vector3.Distance(new Vector3(1.2f, 6f, 2.4f), flat), 4);
        // Turned -90° about x, the surface faces along z, so only the z part flips: (0,-1,3)
        // becomes 1.2 × (0,-1,-3).
        trampoline.transform.rotation = Quaternion.Euler(-90, 0, 0);
        Vector3 wall = trampoline.CountExitVelocity(new Vector3(0, -1, 3));
        Assert.Equal(0f, Vector3.Distance(new Vector3(0, -1.2f, -3.6f), wall), 4);
    }

    [Fact]
    public void PhysicMathJumpLandsAtItsDistanceAfterTwoPointEightFlips()
    {
        // Airtime is the jump's flip count times the time per flip. Vertical speed is zero at half
        // of it, the apex is a quarter of JumpHeight, and the landing is back at y 0 at
        // JumpDistance along z.
        float airtime = PhysicMath.JumpFlipRound * PhysicMath.FlipTime;
        Vector3 apex = PhysicMath.NextPosition(Vector3.zero, PhysicMath.JumpVelocity, airtime / 2);
        Vector3 landing = PhysicMath.NextPosition(Vector3.zero, PhysicMath.JumpVelocity, airtime);
        Assert.Equal(0f, PhysicMath.NextVelocity(PhysicMath.JumpVelocity, airtime / 2).y, 4);
        Assert.Equal(PhysicMath.JumpHeight / 4, apex.y, 3);
        Assert.Equal(0f, landing.y, 3);
        Assert.Equal(PhysicMath.JumpDistance, landing.z, 4);
    }

    [Fact]
    public void PublicToolsWeighRoundAndAbbreviate()
    {
        World.New();
        // Weights of zero are never picked, so only id 2 can come out. An empty table gives -1,
        // and five draws all land on id 2.
        Dictionary<int, float> weights = new Dictionary<int, float> { { 1, 0 }, { 2, 3 }, { 3, 0 } };
        Assert.Equal(2, PublicTools.GetIDByWeight(weights));
        Assert.Equal(-1, PublicTools.GetIDByWeight(new Dictionary<int, float>()));
        Assert.Equal(new Dictionary<int, int> { { 2, 5 } }, PublicTools.GetIDsByWeight(weights, 5));
        Assert.Empty(PublicTools.GetIDsByWeight(weights, 0));
        Assert.Equal(1.24f, PublicTools.ReservationOfTheLastTwo(1.236f));
        Assert.Equal(1.3f, PublicTools.ReservationOfTheLastOne(1.26f));
        // 999.6 rounds to "1000" without a K, and 12.4 rounds to "12".
        Assert.Equal(("1.5K", "2.5M", "1000", "12"), (PublicTools.CompanyChange(1500), PublicTools.CompanyChange(2500000), PublicTools.CompanyChange(999.6f), PublicTools.CompanyChange(12.4f)));
        // Gives the unit direction from the first point to the second: (1,5,1) minus (1,1,1) is
        // (0,4,0), which normalises to up.
        Assert.Equal(Vector3.up, PublicTools.GetDirBaseTwoVec(Vector3.one, new Vector3(1, 5, 1)));
        Vector3 centre = new Vector3(1, 1, 7);
        for (int i = 0; i < 20; i++)
        {
            // Circle points may fall anywhere within the radius, while ring points lie on it.
            Assert.InRange(Vector3.Distance(centre, PublicTools.GetPosFromCircle(centre, 2)), 0, 2.0001f);
            Assert.Equal(2f, Vector3.Distance(centre, PublicTools.GetPosFromRing(centre, 2)), 3);
        }

        Animation animation = new GameObject("Anim", typeof(Animation)).GetComponent<Animation>();
        animation["Swing"].time = 0.7f;
        // Resetting sets time to 0, disables the state and samples it once.
        PublicTools.RestAAnimation(animation, "Swing");
        Assert.Equal((0f, false, 1), (animation["Swing"].time, animation["Swing"].enabled, animation.sampleCount));

        new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
        Engine.HoldMouse(true);
        // With an EventSystem and the mouse held, only a pointer over UI counts as touching UI.
        Assert.False(PublicTools.IsTouchedUI());
        Engine.pointerOverUI = true;
        Assert.True(PublicTools.IsTouchedUI());
    }

    [Fact]
    public void TimeScaleIsTheProductOfPauseHangUpAndZoom()
    {
        World.New();
        // Trace: zoom 0.5 gives 0.5; pausing and hanging up give 0; unpausing alone keeps 0 while
        // hang-up holds; clearing hang-up returns to 0.5.
        TimeScale.TimeZoom = 0.5f;
        Assert.Equal(0.5f, Time.timeScale);
        TimeScale.Pasue = true;
        TimeScale.HangUp = true;
        Assert.Equal(0f, Time.timeScale);
        TimeScale.Pasue = false;
        Assert.Equal(0f, Time.timeScale);
        Assert.True(TimeScale.HangUp);
        TimeScale.HangUp = false;
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void GameObjectManagerHidesReleasedObjectsAndHandsThemOutAgain()
    {
        World.New();
        GameObject template = new GameObject("Coin");
        GameObject parent = new GameObject("Parent");
        GameObjectManager manager = new GameObjectManager(template);
        // Creat clones the template and applies the parent and world position.
        GameObject first = manager.Creat(parent.transform, new Vector3(1, 2, 3));
        Assert.NotSame(template, first);
        Assert.Equal((parent.transform, new Vector3(1, 2, 3)), (first.transform.parent, first.transform.position));
        manager.DestoryObject(first);
        Assert.False(first.activeSelf);
        // A released object is handed out again, active, before any new clone is made.
        GameObject again = manager.Creat();
        Assert.Same(first, again);
        Assert.True(again.activeSelf);
        manager.DestoryObject(again);
        // Init forgets released objects, so the next Creat clones afresh.
        manager.Init();
        Assert.NotSame(first, manager.Creat());
    }

    [Fact]
    public void AGameSceneReportsLoadAndUnloadProgressAndFindsThePlayer()
    {
        World.New();
        Engine.RegisterScene("Level1", () => new GameObject("Root").AddComponent<BoxCollider>().gameObject.AddComponent<Rigidbody>());
        Area area = new Area((SceneTable)TableManager<Tables, TableManagerConfig>.Instance.GetTableItem(Tables.Scene, 1));
        // Calling Enter again while loading returns the same operation. Loading goes from 0 to 0.9
        // after one frame and to 1, with the scene loaded, after the second.
        AsyncOperation load = area.Enter();
        Assert.Equal(0f, area.Loading);
        Assert.Same(load, area.Enter());
        Engine.Step();
        Assert.Equal(0.9f, area.Loading);
        Engine.Step();
        Assert.Equal((1f, true, "Level1"), (area.Loading, area.scene.isLoaded, area.scene.name));
        // The registered scene holds no Player, so GetPlayer returns null.
        Assert.Null(area.GetPlayer());
        AsyncOperation unload = area.Exit();
        // Exit sets Loading back to 0, and UnLoading reaches 1 after one frame. A repeated Exit
        // returns the same operation.
        Assert.Equal((0f, 0f), (area.Loading, area.UnLoading));
        Engine.Step();
        Assert.Equal(1f, area.UnLoading);
        Assert.Same(unload, area.Exit());

        World.Boot();
        Assert.Same(World.Player, GameSceneManager.Instance.GetNowSceneArea().GetPlayer());
    }
}
