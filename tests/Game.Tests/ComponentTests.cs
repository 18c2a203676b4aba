/*
 * Builds each component in a fresh world, sets the fields its users set, and runs the host
 * engine's frames or seconds before it checks positions, velocities, counts and printed output.
 * World.New gives an empty world that the test fills itself. World.Boot gives a booted game whose
 * World.Player and UIManager.Instance are ready. Loader and Hooks stand in for the launcher's
 * round source and for the UI manager's action hooks, and they record what they are asked.
 * Engine.SetField sets a field by name, and Engine.Contact reports a touch between two colliders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The components and calls that other scripts use, each started as its user starts it.</summary>
public class ComponentTests
{
    private class Loader : ILauncherLoader
    {
        /// <summary>
        /// Each round is a new body with gravity off, so its velocity stays as the launcher set it
        /// and can be compared with the muzzle velocity.
        /// </summary>
        public readonly List<Rigidbody> rounds = new List<Rigidbody>();

        public Rigidbody GetLoadRound(Launcher launcher)
        {
            Rigidbody round = new GameObject("Round", typeof(Rigidbody)).GetComponent<Rigidbody>();
            round.useGravity = false;
            rounds.Add(round);
            return round;
        }
    }

    private class Hooks : IUIActionForDC
    {
        /// <summary>
        /// The calls are kept in order, and each click is answered with true at once.
        /// </summary>
        public readonly List<string> calls = new List<string>();
        public void OpenUI(string uiName) { calls.Add("open " + uiName); }
        public void CloseUI(string uiName) { calls.Add("close " + uiName); }
        public void ClickEvent(string name, Action<bool> callBack) { calls.Add("click " + name); callBack(true); }
        public void Update_AD() { calls.Add("ad"); }
    }

    private static GameObject Child(string name, Transform parent, Vector3 position)
    {
        GameObject go = new GameObject(name);
        // The object is parented first, so the position given is in world space.
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    [Fact]
    public void ABodyTouchingTheSlideRidesItsCurveTowardsTheFinalSpeed()
    {
        World.New();
        GameObject slideObject = new GameObject("Slide");
        Child("P0", slideObject.transform, new Vector3(0, 0, 0));
        Child("P1", slideObject.transform, new Vector3(0, -4, 5));
        Child("P2", slideObject.transform, new Vector3(0, -4, 10));
        Slide slide = slideObject.AddComponent<Slide>();
        slide.power = 5;
        Rigidbody body = new GameObject("Rider", typeof(Rigidbody), typeof(SphereCollider)).GetComponent<Rigidbody>();
        body.useGravity = false;
        // A quarter of the way down the curve that power 5 bends: the rest takes 2 x length x 3/4 / (4 + 10) = 1.2 s.
        body.position = new Vector3(0, -3.1f, 4);
        body.velocity = new Vector3(0, 0, 4);
        Engine.Step();

        Engine.Contact(body.GetComponent<Collider>(), slideObject.GetComponent<Collider>());
        Engine.Run(0.2f);
        // After 0.2 s the body is heading down and forward along the curve.
        Assert.True(body.velocity.y < 0 && body.velocity.z > 0);
        Engine.Run(0.8f);
        // Speed rises evenly from 4 to 10 over the 1.2 s, so after 1 s it is 4 + 6 × 1/1.2 = 9,
        // the middle of the window.
        Assert.InRange(body.velocity.magnitude, 8.6f, 9.4f);
        Engine.Run(1);
        Assert.InRange(body.velocity.magnitude, 9.5f, 10f);
        // At 2 s the run is over: speed is close to 10 and the path is nearly level, as P1 and P2
        // lie at the same height.
        Assert.True(body.velocity.y > -1f);

        // The run is over without the body ever leaving: touching the slide again starts a new run.
        body.position = new Vector3(0, -3.1f, 4);
        body.velocity = new Vector3(0, 0, 4);
        Engine.Contact(body.GetComponent<Collider>(), slideObject.GetComponent<Collider>());
        Engine.Run(1);
        // The same 9 after 1 s shows that the second run starts again from the body's 4.
        Assert.InRange(body.velocity.magnitude, 8.6f, 9.4f);
    }

    [Fact]
    public void AnActivatedLauncherFiresAtItsRpmWithTheSpreadTheCarriersVelocityAndTheMuzzleEffect()
    {
        World.New();
        Rigidbody carrier = new GameObject("Carrier", typeof(Rigidbody)).GetComponent<Rigidbody>();
        carrier.useGravity = false;
        carrier.velocity = new Vector3(2, 0, 0);
        Transform muzzle = Child("Muzzle", carrier.transform, new Vector3(0, 0, 1)).transform;
        GameObject flash = new GameObject("Flash", typeof(ParticleSystem));
        ParticleSystem.MainModule main = flash.GetComponent<ParticleSystem>().main;
        main.loop = false;
        main.duration = 0.05f;
        Launcher launcher = carrier.gameObject.AddComponent<Launcher>();
        Loader loader = new Loader();
        launcher.loader = loader;
        launcher.muzzle = muzzle;
        launcher.rpm = 600;
        launcher.muzzleVelocity = 100;
        Engine.SetField(launcher, "efx", flash);
        // The launcher is not yet activated, so 0.2 s fires nothing.
        Engine.Run(0.2f);
        Assert.Empty(loader.rounds);

        launcher.Activated = true;
        World.Printed();
        Engine.Run(0.5f);
        // 600 rpm is 10 rounds a second, so 0.5 s gives 5, or 6 depending on when the first shot
        // falls.
        Assert.InRange(loader.rounds.Count, 5, 6);
        Assert.Equal(1, muzzle.childCount);
        // The 0.05 s flash ends before the next shot 0.1 s later, so a single copy under the
        // muzzle plays again for every round, with one print each.
        Assert.Equal(loader.rounds.Count, World.Printed().Split("Flash(Clone) plays").Length - 1);
        foreach (Rigidbody round in loader.rounds)
        {
            Assert.InRange(Vector3.Angle(round.transform.forward, Vector3.forward), 0, 3 * 1.42f);
            // Taking away 100 along the round's own forward leaves 2 in x, the carrier's velocity
            // added to each round.
            Assert.Equal(2f, (round.velocity - round.transform.forward * 100).x, 3);
        }
        // More than one distinct direction shows that the spread differs from round to round.
        Assert.True(loader.rounds.Select(r => r.transform.forward).Distinct().Count() > 1);

        // A flash longer than the wait between shots is still playing at the next shot: no copy is added.
        ParticleSystem.MainModule copyMain = muzzle.GetChild(0).GetComponent<ParticleSystem>().main;
        copyMain.duration = 1;
        Engine.Run(0.5f);
        Assert.Equal(1, muzzle.childCount);
    }

    [Fact]
    public void UseRagDollBuildsTheJointsAndStopsTheAnimatorAndOffRemovesThem()
    {
        World.Boot();
        Player player = World.Player;
        player.jointManager.UseRagDoll = true;
        CharacterJoint[] joints = player.GetComponentsInChildren<CharacterJoint>();
        // Turning it on adds five joints, each linked to a body, gives the pelvis a mass of 10,
        // stops the animator and makes the root body kinematic.
        Assert.Equal(5, joints.Length);
        Assert.All(joints, joint => Assert.NotNull(joint.connectedBody));
        Assert.Equal(10f, player.transform.Find("Model/Pelvis").GetComponent<Rigidbody>().mass);
        Assert.False(player.GetComponentInChildren<Animator>(true).enabled);
        Assert.True(player.GetComponent<Rigidbody>().isKinematic);

        player.jointManager.UseRagDoll = false;
        // Turning it off removes the joints and every body except the root's and the ball's, and
        // it restores the animator and the root's physics.
        Assert.Empty(player.GetComponentsInChildren<CharacterJoint>());
        Assert.Single(player.GetComponentsInChildren<Rigidbody>(), body => body.name != "Ball");
        Assert.True(player.GetComponentInChildren<Animator>(true).enabled);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void StateCallbacksFireOnceAtTheirTimeAndTheOverCallbackOnce()
    {
        World.New();
        GameObject model = new GameObject("Model", typeof(Animator), typeof(AnimationMachineManager));
        AnimationStateMachine state = new AnimationStateMachine();
        Engine.SetField(state, "ID", 7);
        // State 7 lasts 1 s and is reached through the AnimationID parameter, so 0.5 is its
        // halfway point.
        model.GetComponent<Animator>().AddState("AnimationID", 7, 1f, state);
        AnimationMachineManager manager = model.GetComponent<AnimationMachineManager>();
        List<string> fired = new List<string>();
        manager.SetCallBack(0, 7, () => fired.Add("enter"));
        manager.SetCallBack(0.5f, 7, () => fired.Add("half"));
        manager.SetCallBack(-1f, 7, () => fired.Add("end"));
        manager.SetCallBack(0.5f, 8, () => fired.Add("other state"));
        model.GetComponent<Animator>().SetInteger("AnimationID", 7);
        Engine.Run(0.45f);
        // At 0.45 s only the callback at 0 has fired. By 0.55 s the halfway one has fired too. By
        // 2.05 s the -1 one has fired, none of them twice, and state 8's callback never fires
        // because that state is never entered.
        Assert.Equal(new[] { "enter" }, fired);
        Engine.Run(0.1f);
        Assert.Equal(new[] { "enter", "half" }, fired);
        Engine.Run(1.5f);
        Assert.Equal(new[] { "enter", "half", "end" }, fired);

        OnAnimationCallOverBack over = model.AddComponent<OnAnimationCallOverBack>();
        int overs = 0;
        over.SetCallBack(() => overs++);
        over.OnAnimationOver();
        // A second call does not repeat the callback.
        over.OnAnimationOver();
        Assert.Equal(1, overs);
    }

    [Fact]
    public void IKCtrlPinsTheRightHandToItsTargetWhileActive()
    {
        World.New();
        Transform target = Child("Target", null, new Vector3(1, 2, 3)).transform;
        GameObject body = new GameObject("Body", typeof(IKCtrl));
        IKCtrl ik = body.GetComponent<IKCtrl>();
        Animator animator = body.GetComponent<Animator>();
        ik.ikActive = true;
        ik.rightHandObj = target;
        Engine.Step();
        // One frame gives the right hand full weight and the target's world position; after
        // deactivation the next frame sets the rotation weight to 0.
        Assert.Equal(1f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
        Assert.Equal(target.position, animator.GetIKPosition(AvatarIKGoal.RightHand));
        ik.ikActive = false;
        Engine.Step();
        Assert.Equal(0f, animator.GetIKRotationWeight(AvatarIKGoal.RightHand));
    }

    [Fact]
    public void MeshTestCopiesTheMeshArraysAndWritesEditsBack()
    {
        World.New();
        GameObject go = new GameObject("Mesh", typeof(MeshFilter));
        go.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
        MeshTest test = go.AddComponent<MeshTest>();
        Engine.Step();
        // World.Get reads the component's vertices field, and the test edits that same array.
        Vector3[] vertices = World.Get<Vector3[]>(test, "vertices");
        Assert.Equal(3, vertices.Length);
        vertices[1] = Vector3.forward;
        Engine.Step();
        // After the next frame the edit shows in the filter's mesh, while the shared mesh keeps
        // Vector3.up; in Unity, MeshFilter.mesh is an instance kept apart from sharedMesh.
        Assert.Equal(Vector3.forward, go.GetComponent<MeshFilter>().mesh.vertices[1]);
        Assert.Equal(Vector3.up, go.GetComponent<MeshFilter>().sharedMesh.vertices[1]);
    }

    [Fact]
    public void TrenToolHidesTheMatchingChildrenAndPutsCopiesOfTheNewOneInTheirPlaces()
    {
        World.New();
        GameObject root = new GameObject("Root");
        GameObject holder = new GameObject("Holder");
        Child("old_a", root.transform, new Vector3(1, 0, 0));
        Child("keep", root.transform, new Vector3(2, 0, 0));
        Child("old_b", root.transform, new Vector3(3, 0, 0));
        GameObject replacement = new GameObject("Tree", typeof(BoxCollider));
        TrenTool tool = root.AddComponent<TrenTool>();
        Engine.SetField(tool, "old_", "old_");
        Engine.SetField(tool, "new_", replacement.transform);
        Engine.SetField(tool, "parent", holder.transform);
        tool.SetUp();
        // The children whose names match "old_" are hidden, and keep stays active.
        Assert.False(root.transform.Find("old_a").gameObject.activeSelf);
        Assert.True(root.transform.Find("keep").gameObject.activeSelf);
        // The copies are named in order of the matches, Tree_0 and Tree_1, placed under Holder at
        // the hidden children's positions, and they keep the replacement's BoxCollider.
        Assert.Equal(new[] { "Tree_0", "Tree_1" }, holder.transform.Cast<Transform>().Select(t => t.name));
        Assert.Equal(new Vector3(3, 0, 0), holder.transform.Find("Tree_1").position);
        Assert.NotNull(holder.transform.Find("Tree_1").GetComponent<BoxCollider>());
    }

    [Fact]
    public void CameraMoveOrbitsItsFocusAndChangeViewMirrorsTheYaw()
    {
        World.New();
        Transform focus = Child("Focus", null, new Vector3(0, 0, 5)).transform;
        CameraMove camera = new GameObject("Camera", typeof(CameraMove)).GetComponent<CameraMove>();
        camera.foucs = focus;
        Engine.Step();
        Vector3 look = focus.position + new Vector3(0, 1.2f, 1.2f);
        // The aim point is the focus plus (0, 1.2, 1.2), which is (0, 1.2, 6.2); the camera stands
        // 6.6 from it and faces it within 0.1 degrees.
        Assert.Equal(6.6f, Vector3.Distance(camera.transform.position, look), 3);
        Assert.True(Vector3.Angle(camera.transform.forward, look - camera.transform.position) < 0.1f);
        camera.ChangeView();
        Engine.Run(2);
        // Two seconds after ChangeView the yaw has settled at 35.
        Assert.Equal(35f, camera.angle.y, 3);
    }

    [Fact]
    public void EffectPlayPlaysItsSystemsAndCallsBackWhenTheLongestIsOver()
    {
        World.New();
        GameObject effect = new GameObject("Effect", typeof(EffectPlay), typeof(ParticleSystem));
        ParticleSystem.MainModule main = effect.GetComponent<ParticleSystem>().main;
        main.loop = false;
        main.duration = 1;
        main.startDelayMultiplier = 0.5f;
        GameObject child = Child("Looping", effect.transform, Vector3.zero);
        ParticleSystem.MainModule looping = child.AddComponent<ParticleSystem>().main;
        looping.duration = 9;
        EffectPlay play = effect.GetComponent<EffectPlay>();
        int over = 0;
        play.SetCallBack(() => over++);
        play.PlayEffect();
        Assert.True(child.GetComponent<ParticleSystem>().isPlaying);
        Engine.Run(1.4f);
        // The root system runs 1 s after a 0.5 s delay, so the callback comes between 1.4 and 1.6
        // s; the 9 s child is left looping and is not waited for.
        Assert.Equal(0, over);
        Engine.Run(0.2f);
        Assert.Equal(1, over);

        // A set resultTime takes the place of the measured length, so the next callback comes
        // within 0.35 s.
        play.resultTime = 0.3f;
        play.PlayEffect();
        Engine.Run(0.35f);
        Assert.Equal(2, over);
    }

    [Fact]
    public void UIManagerOpensClosesSortsFitsConvertsAndReportsToItsHooks()
    {
        World.Boot();
        UIManager ui = UIManager.Instance;
        Hooks hooks = new Hooks();
        ui.SetUIAction(hooks);
        Assert.False(ui.IsOpend("UI_Lose"));
        ui.GetUI("UI_Lose");
        Assert.True(ui.IsOpend("UI_Lose"));
        ui.CloseUI("UI_Lose");
        ui.CloseUI("NoSuchPanel");
        // Closing a panel name that does not exist raises no error and makes no hook call.
        Assert.False(ui.IsOpend("NoSuchPanel"));
        bool clicked = false;
        ui.ButttonDown("Skip", ok => clicked = ok);
        ui.Update_AD();
        // Opening and closing reach the hooks in order, and ButttonDown passes the click to the
        // hooks, whose true comes back to the caller.
        Assert.Equal(new[] { "open UI_Lose", "close UI_Lose", "click Skip", "ad" }, hooks.calls);
        Assert.True(clicked);

        string[] order = ui.transform.Cast<Transform>().Select(t => t.name).ToArray();
        Assert.Equal("UI_Lobby", order[0]);
        Assert.Equal("UI_Game", order[1]);
        // The panels sit under the manager in a fixed order: UI_Lobby first, UI_Game second and
        // UI_Loading fifth.
        Assert.Equal("UI_Loading", order[4]);

        GridLayoutGroup grid = ui.transform.Find("UI_Lobby/Levels").GetComponent<GridLayoutGroup>();
        Assert.Equal(new Vector2(120, 120), grid.cellSize);
        Assert.Equal(new Vector2(20, 20), grid.spacing);

        Camera camera = ui.Canvas.worldCamera;
        // A point straight ahead of the camera maps onto the manager's position, and a point 1000
        // to the right at depth 10 lands at x = 640, half of the 1280 canvas width.
        Assert.Equal(ui.transform.position, ui.ObjectWorldPosToUIWorldPos(new Vector3(0, 0, 10), camera));
        Assert.Equal(640f, ui.ObjectWorldPosToUIWorldPos(new Vector3(1000, 0, 10), camera).x, 3);
        // Pointer positions count from the bottom left, so (0, 360) is 0 − 640 = −640 and 360 −
        // 360 = 0 from the canvas centre.
        Assert.Equal(new Vector3(-640, 0, 0), ui.PointerPosToUIWorldPos(new Vector3(0, 360, 0)));
        Assert.Equal(new Vector3(1280, 720, 0), ui.GetCanvasSize());

        PointerEventData blank = null;
        ui.onClickBlank += data => blank = data;
        ui.OnPointerClick(new PointerEventData(EventSystem.current));
        Assert.NotNull(blank);

        Engine.HoldMouse(true);
        // A held mouse counts only while the pointer is over UI. With the pointer still over UI, a
        // touch that has just Began does not count, and a Moved touch does.
        Assert.False(ui.IsPointDownOnUI());
        Engine.pointerOverUI = true;
        Assert.True(ui.IsPointDownOnUI());
        Assert.True(ui.TouchUI());
        Engine.HoldMouse(false);
        Engine.SetTouches(new Touch { phase = TouchPhase.Began });
        Assert.False(ui.IsPointDownOnUI());
        Engine.SetTouches(new Touch { phase = TouchPhase.Moved });
        Assert.True(ui.IsPointDownOnUI());

        // The boot scene's manager loaded once more: the copy goes with its camera, the first stays.
        GameObject copy = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        Camera copyCamera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
        copy.GetComponent<Canvas>().worldCamera = copyCamera;
        copy.AddComponent<UIManager>();
        // == null is true for both because UnityEngine.Object equality treats a destroyed object
        // as null.
        Assert.True(copy == null && copyCamera == null);
        Assert.Same(ui, UIManager.Instance);
    }
}
