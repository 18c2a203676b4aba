/// <summary>
/// A generic manager contract with Init, creation of T objects, and their destruction.
/// </summary>
public interface IObjectManager<T>
{
    void Init();

    T Creat();

    void DestoryObject(T obj);
}
