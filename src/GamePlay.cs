/*
 * Counts the player's rolls by adding up how far the player turns each frame, and every full 360
 * degrees becomes one roll that plays a sound and updates the game UI. GameInit resets the
 * counting and registers the player's game-over callback, GameStart opens the UI, and OnGameOver
 * stops counting, closes the UI and raises Successful or fail with the current area ID.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour, IGame
{

    private static GamePlay instance;
    public static GamePlay Instance
    {
        get
        {
            return instance;
        }
    }

    [SerializeField]
    private Player player;
    private UI_Game ui_game;

    public static GameStatic Successful;
    public static GameStatic fail;

    public delegate void GameStatic(int gameID);

    private int rollCount = 1;

    public int RollCount
    {
        get { return rollCount; }
        set
        {
            // Sound and the UI update happen only when the value actually changes to a nonzero
            // count, so the reset to 0 in GameInit stays silent.
            if (rollCount != value)
            {
                rollCount = value;
                if (value != 0)
                {
                    if (SoundManager.Instance != null)
                    {
                        SoundManager.Instance.Play(AudioClipType.Roll, player.transform.position);
                    }
                    if (ui_game != null)
                    {
                        ui_game.OnComboAdd(RollCount);
                    }
                }


            }

        }



    }

    private bool isStartCountRot = false;
    private float rotCount = 0f;
    private Quaternion lastFrameRot;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (isStartCountRot)
        {
            // Quaternion.Angle is never negative, so turning back and forth also adds up; at 370
            // degrees one roll is counted and 10 degrees carry over.
            rotCount += Quaternion.Angle(lastFrameRot, player.transform.rotation);
            lastFrameRot = player.transform.rotation;
            if (rotCount >= 360f)
            {
                rotCount -= 360f;
                RollCount++;
            }
        }
    }

    public void GameInit()
    {
        rotCount = 0f;
        // Captured before counting starts, so the first frame measures only the turning done since
        // init.
        lastFrameRot = player.transform.rotation;
        isStartCountRot = true;
        RollCount = 0;
        player.Init();
        player.SetPlayerOver(OnGameOver);

        SceneInteractionManager.Instance.Init();
    }

    public void GameReborn()
    {
    }

    public void GameRestart()
    {
    }

    public void GameStart()
    {
        OpenUi();
    }

    public void OnGameOver(bool result)
    {
        isStartCountRot = false;
        CloseUi();
        if (result)
        {
            Successful(PublicInfos.Instance.AreaID);
        }
        else
        {
            fail(PublicInfos.Instance.AreaID);
        }
    }


    /// 打开游戏过程中产生的UI；
    private void OpenUi()
    {
        OpenGame();
    }

    private void OpenGame()
    {
        ui_game = (UI_Game)UIManager.Instance.GetUI("UI_Game");
        ui_game.Init();
        ui_game.OpenTips(true);
        // The player's jump callback hides the start tips.
        player.SetOnPlayerJump(ui_game.CloseTips);
    }

    private void CloseUi()
    {
        CloseGame();
    }

    private void CloseGame()
    {
        UIManager.Instance.CloseUI("UI_Game");
        ui_game = null;
    }
}
