/// <summary>
/// 场景状态
/// </summary>
internal enum SceneState
{
    /// <summary>
    /// None is the default value of the scene state.
    /// </summary>
    None,
    Idel,
    Succesful
}
