using System.Collections.Generic;

/// <summary>
/// 对象池管理器基类<br/>
/// Creat hands out a released object before it makes a new one; DestoryObject keeps the object for reuse.
/// </summary>
public abstract class AObjectManager<T> : IObjectManager<T>
{
    /// <summary>
    /// 回收待复用的对象
    /// </summary>
    private Stack<T> released = new Stack<T>();

    /// <summary>
    /// Forgets every released object, so the next Creat makes a new one.
    /// </summary>
    public virtual void Init()
    {
        released.Clear();
    }

    public T Creat()
    {
        T obj = released.Count > 0 ? released.Pop() : CreatNew();
        OnCreatObject(obj);
        return obj;
    }

    public void DestoryObject(T obj)
    {
        OnDestoryObject(obj);
        released.Push(obj);
    }

    /// <summary>
    /// 创建一个新的对象
    /// </summary>
    protected abstract T CreatNew();

    /// <summary>
    /// 对象被取出时调用
    /// </summary>
    protected abstract void OnCreatObject(T obj);

    /// <summary>
    /// 对象被回收时调用
    /// </summary>
    protected abstract void OnDestoryObject(T obj);
}
