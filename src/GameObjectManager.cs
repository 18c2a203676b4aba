/*
 * Reuses copies of one template GameObject through the AObjectManager base. CreatNew instantiates
 * the template, OnCreatObject activates the object the base passes in, and OnDestoryObject
 * deactivates it. The Creat overloads build on the base's parameterless Creat, first adding a
 * parent and then a world position.
 */
using UnityEngine;

/// <summary>
/// 对于要复用的GameObject的管理控制类
/// 可以限制最大数量
/// </summary>
internal class GameObjectManager : AObjectManager<GameObject>
{ 
    public static int indexManager;
    protected GameObject template = null;
    public GameObjectManager(GameObject template)
    {
        this.template = template;
    }

    /// <summary>
    /// 创建一个GameObject
    /// </summary>
    /// <param name="parent">父级对象</param>
    /// <returns>返回一个预制设置于参数的父级对象下的GameObject</returns>
    internal GameObject Creat(Transform parent)
    {
        GameObject temp = Creat();
        // SetParent keeps the world position here; the two-argument overload then overwrites it.
        temp.transform.SetParent(parent);
        return temp;
    }

    /// <summary>
    /// 创建一个GameObject
    /// </summary>
    /// <param name="parent">父级对象</param>
    /// <param name="position">此对象在世界坐标系下的位置</param>
    /// <returns>返回一个预制设置于参数的父级对象下的GameObject</returns>
    internal GameObject Creat(Transform parent, Vector3 position)
    {
        var temp = Creat(parent);
        // The position is set after parenting, so the given world position holds whatever the
        // parent's transform is.
        temp.transform.position = position;
        return temp;
    }
    protected override GameObject CreatNew()
    {
        return Object.Instantiate(template);
    }

    protected override void OnCreatObject(GameObject obj)
    {
        obj.SetActive(true);
    }

    protected override void OnDestoryObject(GameObject obj)
    {
        obj.SetActive(false);
    }
}
