using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Faults mended in the first commit's code, each caught where the game reaches it.</summary>
public class FaultTests
{
    /// <summary>
    /// Holding for 1.05 s and then releasing brakes the spin with the player nearly upright, so the
    /// goal counts as a win.
    /// </summary>
    private static void WinRound()
    {
        World.Do("click UI_Lobby/Start", "press", "wait 1.05", "release", "goal");
    }

    [Fact]
    public void ASecondGoalInOneRoundRunsNoSuccessAgainAndTheWinStillComes()
    {
        World.Boot();
        WinRound();
        // This is a second goal in the same round. The win screen must still open within the 2.1 s
        // one goal needs.
        SceneInteractionManager.Instance.OnGoal();
        World.Do("wait 2.1");
        Assert.True(World.Open("UI_FinishWins"));
    }

    [Fact]
    public void AfterAReplayTheFireworksStillRunTheirWholeLengthBeforeTheWin()
    {
        World.Boot();
        WinRound();
        World.Do("wait 2.1", "click UI_FinishWins/Replay");
        WinRound();
        // The win screen opens between 1.5 and 2.1 s after the goal. So the fireworks timing
        // starts over on the replayed round instead of carrying over from the first.
        World.Do("wait 1.5");
        Assert.False(World.Open("UI_FinishWins"));
        World.Do("wait 0.6");
        Assert.True(World.Open("UI_FinishWins"));
    }

    [Fact]
    public void ALoadedPanelsRowsAndColumnsAreFittedToTheCanvas()
    {
        World.New();
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        // The canvas is kept inactive while it is built, so UIManager's setup runs only at
        // SetActive(true), once the panel and its button exist.
        canvas.SetActive(false);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(960, 540);
        canvas.GetComponent<Canvas>().worldCamera = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
        GameObject panel = new GameObject("UI_Lose", typeof(RectTransform), typeof(UI_Lose), typeof(HorizontalLayoutGroup));
        panel.transform.SetParent(canvas.transform);
        RectTransform button = new GameObject("Replay", typeof(RectTransform)).GetComponent<RectTransform>();
        button.SetParent(panel.transform);
        button.sizeDelta = new Vector2(300, 100);
        canvas.AddComponent<UIManager>();
        canvas.SetActive(true);
        // On the 960x540 canvas the 300x100 button must come out halved. The panel must also start
        // closed.
        Assert.Equal(new Vector2(150, 50), button.sizeDelta);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void ACanvasChildThatIsNoPanelIsPassedOverAndThePanelsAfterItAreRegisteredAndClosed()
    {
        World.New();
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        canvas.SetActive(false);
        canvas.GetComponent<Canvas>().worldCamera = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
        // Background carries no panel component and comes before UI_Lose. Stopping on it would
        // leave UI_Lose unregistered and open.
        new GameObject("Background", typeof(RectTransform), typeof(Image)).transform.SetParent(canvas.transform);
        GameObject panel = new GameObject("UI_Lose", typeof(RectTransform), typeof(UI_Lose));
        panel.transform.SetParent(canvas.transform);
        canvas.AddComponent<UIManager>();
        canvas.SetActive(true);
        Assert.DoesNotContain("[exception]", World.Printed());
        Assert.False(panel.activeSelf);
        Assert.Same(panel.GetComponent<UI_Lose>(), UIManager.Instance.GetUI("UI_Lose"));
    }
}
