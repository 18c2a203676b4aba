/*
 * A factory that creates entities by ID at a position and angle vector, lists them all, and
 * recycles them.
 */
using UnityEngine;

internal interface IEntityFactory
{
    AEntity CreatEntity(int ID, Vector3 pos, Vector3 angle);

    AEntity[] GetAllEntity();

    /// <summary>
    /// 回收所有对象
    /// </summary>
    void Recycle();
}
