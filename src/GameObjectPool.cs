using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Copies of one prefab kept inactive until handed out; an active copy counts as in use.
/// </summary>
public class GameObjectPool
{
    private readonly GameObject prefab;
    private readonly Transform parent;
    private readonly List<GameObject> objects = new List<GameObject>();

    public List<GameObject> ActiveObjects
    {
        get
        {
            return objects.Where(pooledObject => pooledObject.activeSelf).ToList();
        }
    }

    /// <summary>
    /// The copies go into a new object with this name under parent.
    /// </summary>
    public GameObjectPool(string name, GameObject prefab, int size, Transform parent)
        : this(new GameObject(name), prefab, size, parent)
    {
    }

    /// <summary>
    /// The holder is placed under parent unless it is the parent itself, and the copies go into
    /// the holder.
    /// </summary>
    public GameObjectPool(GameObject holder, GameObject prefab, int size, Transform parent)
    {
        if (holder.transform != parent)
        {
            holder.transform.SetParent(parent, false);
        }

        this.prefab = prefab;
        this.parent = holder.transform;

        for (int i = 0; i < size; i++)
        {
            AddObject();
        }
    }

    /// <summary>
    /// Returns an inactive copy, still inactive; when every copy is in use the pool grows by one.
    /// </summary>
    public GameObject PopObject()
    {
        GameObject pooledObject = objects.FirstOrDefault(candidate => !candidate.activeSelf);

        if (pooledObject == null)
        {
            pooledObject = AddObject();
        }

        return pooledObject;
    }

    private GameObject AddObject()
    {
        GameObject pooledObject = Object.Instantiate(prefab, parent);
        pooledObject.SetActive(false);
        objects.Add(pooledObject);

        return pooledObject;
    }
}
