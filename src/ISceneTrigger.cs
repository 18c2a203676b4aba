/// <summary>
/// A scene trigger exposes Setup for preparation and OnTrigger for firing.
/// </summary>
internal interface ISceneTrigger
{
    void OnTrigger();

    void Setup();
}
