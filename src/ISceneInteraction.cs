/// <summary>
/// A scene interaction lifecycle: register with a manager, initialise, and report success, failure
/// or completion.
/// </summary>
internal interface ISceneInteraction
{
    void SignInManager();

    void Init();

    void OnSuccess();

    void OnFail();

    void OnInteractionOver();
}
