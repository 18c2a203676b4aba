/// <summary>
/// A save contract that writes state to a string, loads it back from one, or removes it.
/// </summary>
public interface ISaveData
{
    string WriteSave();

    void LoadSave(string Data);

    void RemoveSave();
}
