/// <summary>
/// 游戏调用声明周期
/// </summary>
public interface IGame
{
    /// <summary>
    /// Lifecycle hooks; GameReborn is separate from GameRestart.
    /// </summary>
    void GameInit();

    void GameStart();

    void GameRestart();

    void GameReborn();
}
