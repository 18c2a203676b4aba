using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ## 实体管理器<br/>
/// Makes entities from one template and pools them: a destroyed entity waits, hidden under TrashCan, until
/// Creat hands it out again.
/// </summary>
internal class EntityManager : IEntityManager<AEntity>
{
    private AEntity template;
    private Stack<AEntity> pool = new Stack<AEntity>();
    private Transform trashCan;

    /// <summary>
    /// The template may be null for a manager that is never asked to create.
    /// </summary>
    public EntityManager(AEntity template)
    {
        this.template = template;
    }

    /// <summary>
    /// 回收站：隐藏的对象，被销毁的实体挂在其下等待复用
    /// </summary>
    public Transform TrashCan
    {
        get
        {
            if (trashCan == null)
            {
                GameObject can = new GameObject("TrashCan");
                can.SetActive(false);
                trashCan = can.transform;
            }
            return trashCan;
        }
    }

    public AEntity Creat()
    {
        return Creat(null);
    }

    public AEntity Creat(Transform parent)
    {
        AEntity entity = pool.Count > 0 ? pool.Pop() : Object.Instantiate(template);
        entity.transform.SetParent(parent);
        entity.SetManager(this);
        entity.Init();
        entity.gameObject.SetActive(true);
        return entity;
    }

    public AEntity Creat(Transform parent, Vector3 position, Vector3 angles)
    {
        AEntity entity = Creat(parent);
        entity.transform.position = position;
        entity.transform.eulerAngles = angles;
        return entity;
    }

    public void Destory(AEntity entity)
    {
        pool.Push(entity);
    }
}
