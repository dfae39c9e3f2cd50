/*
 * Poolable component base: id groups interchangeable instances; PoolManager calls OnCreate on
 * reuse and OnPush on return.
 */
using UnityEngine;

public abstract class PoolObject : MonoBehaviour, IPoolObject
{
    [SerializeField]
    protected string id;

    public string Id
    {
        get
        {
            return id;
        }
    }

    public abstract void OnCreate();

    public abstract void OnPush();
}
