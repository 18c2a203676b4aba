/*
 * A generic entity lifecycle: create with an optional parent, position and angles, and destroy.
 */
using UnityEngine;

internal interface IEntityManager<T>
{
    T Creat();

    T Creat(Transform parent);
    T Creat(Transform parent, Vector3 position, Vector3 angles);

    void Destory(T entity);
}
