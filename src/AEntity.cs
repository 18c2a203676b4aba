using UnityEngine;

/// <summary>
/// ## 实体 <br/>
/// 不要直接继承，要继承EntityCtrl的子类<br/>
///     此类为实体框架，可管理所有实体（怪物、子弹）的子类基类<br/>
/// 框架继承此类封装的功能如下：<br/>
///     1、被EntityManager管理需初始化（设置实体的初始状态）<br/>
///     2、被EntityManager管理的实体可能被EntityManager调整其挂载的父对象<br/>
///     3、被EntityManager管理的实体销毁时或者被EntityManager销毁时执行内部注销然后调用OnDestroyed()一次<br/>
///     4、被EntityManager管理的实体均有一个对其唯一的生命周期标识<br/>
///     5、被EntityManager管理的实体对象可以注销自己
/// </summary>
internal abstract class AEntity : MonoBehaviour
{
    private EntityManager entityManager = null;
    /// <summary>
    /// 实体对象初始化<br/>
    /// 不再使用MonoBehaviour自带的Awake()方法
    /// </summary>
    internal abstract void Init();

    /// <summary>
    /// 实体死亡时的回调（任何情况死亡都会调用此回调，但只会执行一次）
    /// </summary>
    internal abstract void OnDestroyed();
    /// <summary>
    /// 销毁实体（任何情况此实体不能再被调用）
    /// </summary>
    internal virtual void DestroyEntity()
    {
        // OnDestroyed runs first, while the entity still has its current parent, and only then is
        // the entity moved to the trash can and handed back to the manager.
        OnDestroyed();
        // SetManager must have been called before this, because with no manager set this line
        // throws.
        transform.SetParent(entityManager.TrashCan);
        entityManager.Destory(this);
    }
    internal void SetManager(EntityManager manager)
    {
        entityManager = manager;
    }
    internal EntityManager GetManager()
    {
        return entityManager;
    }
}
