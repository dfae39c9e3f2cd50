/*
 * Keeps inactive pooled objects in lists keyed by their Id and hands them out again. Push calls
 * OnPush and stores the object. PopOrCreate takes the first stored object with the prefab's Id,
 * calls OnCreate and drops the list once it is empty; when none is stored, it instantiates a copy
 * named after the prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager<T> where T : PoolObject
{
    private Dictionary<string, List<T>> objects;

    public PoolManager()
    {
        this.objects = new Dictionary<string, List<T>>();
    }

    public void Push(T value)
    {
        value.OnPush();
        string type = value.Id;

        if (!objects.ContainsKey(type))
        {
            objects.Add(type, new List<T>());
        }

        objects[type].Add(value);
    }

    public T PopOrCreate(T prefab)
    {
        T result;
        string type = prefab.Id;

        if (ValidateForPop(type))
        {
            result = objects[type][0];
            objects[type].Remove(result);
            result.OnCreate();

            if (objects[type].Count == 0)
            {
                objects.Remove(type);
            }
        }
        else
        {
            // New instances do not get OnCreate; only reused ones do.
            result = MonoBehaviour.Instantiate(prefab.gameObject).GetComponent<T>();
            result.name = prefab.name;
            return result;
        }

        return result;
    }

    public void ClearAll()
    {
        objects.Clear();
    }

    private bool ValidateForPop(string type)
    {
        return objects.ContainsKey(type) && objects[type].Count > 0;
    }
}
