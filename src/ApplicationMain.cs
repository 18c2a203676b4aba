/*
 * Runs the game's flow as a state machine. The MonoBehaviour creates the machine in Start, begins
 * it with State_Load, and passes it the frame time on every Update. State_Load enters the scene
 * for the current level and shows the loading UI, then moves on to State_Game. State_Game sets up
 * the camera and gameplay, hooks GamePlay's success and fail delegates, and shows the lobby. A win
 * or loss moves to State_Result, whose win or lose screen either advances the level and reloads or
 * replays the level in State_Game. State_Load and State_Result close their UI in ExitState;
 * State_Game clears the gameplay delegates there.
 */
using StateMachines;
using UnityEngine;

/// <summary>
/// 游戏主类
/// </summary>
public class ApplicationMain : MonoBehaviour
{
    /// <summary>
    /// Created in Start. Update relies on it, and Unity runs Start before this component's first
    /// Update.
    /// </summary>
    private StateMachine stateMachine = null;

    void Start()
    {
        stateMachine = new StateMachine();
        stateMachine.StartStateMachine(new State_Load());
    }

    // Update is called once per frame
    void Update()
    {
        // Passes the frame's elapsed seconds on to the current state.
        stateMachine.Update(Time.deltaTime);
    }
}

internal class State_Result : AState
{
    /// <summary>
    /// Assigned just before stateMachine.ChangeState(this) so that NextState reports the follow-up
    /// state. It stays null until one of the GoNext methods runs.
    /// </summary>
    private AState nextState;
    public override IState NextState { get { return nextState; } }

    UI_FinishWins uI_win = null;
    UI_Lose ui_lose = null;
    bool isWin;
    /// <summary>
    /// result is true for a win, which picks the win screen in OpenResult.
    /// </summary>
    public State_Result(bool result, int gameId)
    {
        isWin = result;
    }

    public override void InitState()
    {
        OpenUI();
    }

    public override void UpdateState(float deltaTime)
    {

    }

    public override void ExitState()
    {
        CloseUi();
    }

    /// <summary>
    /// The win screen's first callback. LevelIndex is incremented before the new State_Load calls
    /// GetOnPlaySceneID, so the scene entered is the next level. The increment may roll over into
    /// the next area (see PublicInfos).
    /// </summary>
    private void GoNext_loading()
    {
        PublicInfos.Instance.LevelIndex++;
        GameSceneManager.Instance.ExitScene();
        nextState = new State_Load();
        stateMachine.ChangeState(this);
    }

    /// <summary>
    /// Replays in the already loaded scene: a new State_Game reinitialises gameplay without leaving
    /// the scene.
    /// </summary>
    private void GoNext_game()
    {
        nextState = new State_Game();
        stateMachine.ChangeState(this);
    }

    private void OpenUI()
    {
        OpenResult();
    }

    /// <summary>
    /// Only one of the two screens is opened here. PassLeve can later replace the lose screen with
    /// the win screen.
    /// </summary>
    private void OpenResult()
    {
        if (isWin)
        {
            uI_win = (UI_FinishWins)UIManager.Instance.GetUI("UI_FinishWins");
            uI_win.Init(GoNext_loading, GoNext_game);
        }
        else
        {
            ui_lose = (UI_Lose)UIManager.Instance.GetUI("UI_Lose");
            ui_lose.Init(GoNext_game, PassLeve);
        }
    }

    /// <summary>
    /// Both names are closed whichever screen is showing. This also covers the win screen that
    /// PassLeve opens after a loss.
    /// </summary>
    private void CloseUi()
    {
        CloseLose();
        CloseWins();
    }

    private void CloseLose()
    {
        UIManager.Instance.CloseUI("UI_Lose");
    }
    private void CloseWins()
    {
        UIManager.Instance.CloseUI("UI_FinishWins");
    }

    /// <summary>
    /// The lose screen's second callback. It closes the lose screen, sets GamePlay's RollCount to
    /// 100, and opens the win screen with the same callbacks a real win gets.
    /// </summary>
    private void PassLeve()
    {
        UIManager.Instance.CloseUI("UI_Lose");
        GamePlay.Instance.RollCount = 100;
        uI_win = (UI_FinishWins)UIManager.Instance.GetUI("UI_FinishWins");
        uI_win.Init(GoNext_loading, GoNext_game);
    }
}


/// <summary>
/// The first state, and also the state entered after each level advance. It loads the scene that
/// PublicInfos selects from the current area and level index.
/// </summary>
internal class State_Load : AState
{
    private AState nextState;
    public override IState NextState { get { return nextState; } }

    UI_Loading uI_Loading = null;
    public override void InitState()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.Init();
        // The scene load starts before the loading UI is opened.
        LoadScene();
        OpenUi();
    }

    public override void UpdateState(float deltaTime)
    {

    }

    public override void ExitState()
    {
        CloseUi();
    }

    public void LoadScene()
    {
        // EnterScene returns an AsyncOperation. Subscribing to its completed event makes the end
        // of the load trigger the move to State_Game.
        GameSceneManager.Instance.EnterScene(PublicInfos.Instance.GetOnPlaySceneID()).completed += OnScenLoadDone;
    }
    public void OnScenLoadDone(AsyncOperation a)
    {
        GoNext();
    }

    public void OpenUi()
    {
        OpenLoading();
    }

    private void OpenLoading()
    {
        uI_Loading = (UI_Loading)UIManager.Instance.GetUI("UI_Loading");
        // The loading UI also receives GoNext, so either the UI or the finished load can move the
        // machine on.
        uI_Loading.Init(GoNext);
    }

    private void CloseUi()
    {
        CloseLoading();
    }

    private void CloseLoading()
    {
        UIManager.Instance.CloseUI("UI_Loading");
    }
    private void GoNext()
    {
        nextState = new State_Game();
        stateMachine.ChangeState(this);
    }
}

/// <summary>
/// The play state. It stays active until GamePlay reports success or failure, or until the Space
/// shortcut advances the level.
/// </summary>
internal class State_Game : AState
{
    private AState nextState;
    public override IState NextState { get { return nextState; } }
    UI_Lobby ui_lobby = null;

    UI_FinishWins uI_win = null;
    public override void InitState()
    {
        CameraMove.Instance.Init();
        // The callbacks are placed on GamePlay's static delegates before GameInit, so a result
        // reported at any point reaches this instance. ExitState clears them so that a replaced
        // state is not called.
        GamePlay.Successful = GameFinilshCallBack;
        GamePlay.fail = GameFailCallback;
        GamePlay.Instance.GameInit();
        OpenUi();
    }

    public void GameStart()
    {
        GamePlay.Instance.GameStart();
    }

    private void OpenUi()
    {
        OpenLobby();
    }

    private void OpenLobby()
    {
        ui_lobby = (UI_Lobby)UIManager.Instance.GetUI("UI_Lobby");
        // The lobby receives GameStart and CloseLobby, so the lobby decides when play begins.
        ui_lobby.Init(GameStart, CloseLobby);
    }

    private void CloseLobby()
    {
        UIManager.Instance.CloseUI("UI_Lobby");
    }


    public void GameFailCallback(int GameID)
    {
        GoNext(false, GameID);
    }
    public void GameFinilshCallBack(int GameID)
    {
        GoNext(true, GameID);
    }

    /// <summary>
    /// Pressing Space calls PassLeve, which shows the win screen without finishing the level.
    /// </summary>
    public override void UpdateState(float deltaTime)
    {
        //进入游戏才进行 进入后开始
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PassLeve();
        }
    }
    private void PassLeve()
    {
        UIManager.Instance.CloseUI("UI_Lose");
        GamePlay.Instance.RollCount = 100;
        uI_win = (UI_FinishWins)UIManager.Instance.GetUI("UI_FinishWins");
        // Passes null as the second callback, so the win screen opened here has no replay action.
        uI_win.Init(GoNext_loading, null);
    }

    /// <summary>
    /// Closes the win screen and the game UI here because this state's ExitState closes no UI. It
    /// then advances the level the same way State_Result does.
    /// </summary>
    private void GoNext_loading()
    {
        UIManager.Instance.CloseUI("UI_FinishWins");
        UIManager.Instance.CloseUI("UI_Game");
        PublicInfos.Instance.LevelIndex++;
        GameSceneManager.Instance.ExitScene();
        nextState = new State_Load();
        stateMachine.ChangeState(this);
    }
    public override void ExitState()
    {
        GamePlay.Successful = null;
        GamePlay.fail = null;
    }

    /// <summary>
    /// result is true for success. GameID is passed on to State_Result.
    /// </summary>
    private void GoNext(bool result, int GameID)
    {
        nextState = new State_Result(result, GameID);
        stateMachine.ChangeState(this);
    }

}
