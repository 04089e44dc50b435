/*
 * Pools GameObjects by key so callers reuse deactivated instances instead of loading and
 * instantiating each time. GetPoolObj returns the first inactive instance for a key, reset to the
 * position recorded when that key's first instance was made; if none is free, it instantiates a
 * new one and appends it. JustPool preloads an inactive instance. An object is returned by calling
 * this class's Destroy, which only deactivates it, and the lists never shrink.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : Singleton<ObjectPoolManager>
{
    Dictionary<string, List<GameObject>> poolObj = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Holds the world position of each key's first instance right after parenting. Reused objects
    /// snap back to it, even if later instances were created under a different parent.
    /// </summary>
    Dictionary<string, Vector3> poolObjPos = new Dictionary<string, Vector3>();
    public GameObject GetPoolObj(string keyName, string path, Transform parent = null)
    {
        if (!poolObj.ContainsKey(keyName))
        {
            /*first object of this key: create it*/
            var go = NewInstantiate(keyName,path, parent);

            var newList = new List<GameObject>();
            newList.Add(go);
            poolObj.Add(keyName, newList);

            /*remember the initial position*/
            poolObjPos.Add(keyName, go.transform.position);

            return go;
        }

        for (int i = 0; i < poolObj[keyName].Count; i++)
        {
            // An object counts as free once it is itself inactive; one under a hidden parent is
            // still in use.
            if (!poolObj[keyName][i].activeSelf)
            {
                /*reset to the initial position*/
                poolObj[keyName][i].transform.position = poolObjPos[keyName];

                /*reactivate*/
                poolObj[keyName][i].SetActive(true);

                /*reuse the pooled object*/
                return poolObj[keyName][i];
            }
        }

        /*no free object: create a new one*/
        var item = NewInstantiate(keyName,path, parent);
        // There is no cap: a key's list grows by one whenever every instance in it is active.
        poolObj[keyName].Add(item);

        return item;
    }

    public void JustPool(string keyName, string path, Transform parent)
    {
        var go = NewInstantiate(keyName, path, parent);

        if (!poolObj.ContainsKey(keyName))
        {
            var newList = new List<GameObject>();

            newList.Add(go);

            poolObj.Add(keyName, newList);

            poolObjPos.Add(keyName, go.transform.position);
        }
        else
        {
            poolObj[keyName].Add(go);
        }

        go.SetActive(false);
    }

    /// <summary>
    /// Return to the object pool 
    /// </summary>
    /// <param name="target"></param>
    public void Destroy(GameObject target)
    {
        // Pooled objects must come back through here rather than Object.Destroy, since their
        // entries stay in the list and GetPoolObj reads each one's activeSelf.
        target.SetActive(false);
    }

    GameObject NewInstantiate(string keyName, string path, Transform parent = null)
    {
        // Example: keyName Bullet with an empty path loads Prefabs/Bullet, and path Enemy loads
        // Prefabs/Enemy/Bullet. A missing prefab makes Resources.Load return null and Instantiate
        // throw.
        GameObject prefab = path == string.Empty ? GetPrefab(null, keyName) : GetPrefabPass(null, keyName, path);

        GameObject instance = GameObject.Instantiate(prefab);

        // worldPositionStays false keeps the prefab's local position relative to parent, and a
        // null parent leaves the object at the scene root.
        if (path != null) instance.transform.SetParent(parent, false);

        return instance;
    }

    GameObject GetPrefab(GameObject prefab, string name)
    {
        var obj = prefab;

        if (prefab == null)
        {
            obj = Resources.Load("Prefabs/" + name) as GameObject;

            prefab = obj;
        }

        return obj;
    }

    GameObject GetPrefabPass(GameObject prefab, string name, string pass)
    {
        var obj = prefab;

        if (prefab == null)
        {
            obj = Resources.Load("Prefabs/" + pass + "/" + name) as GameObject;

            prefab = obj;
        }

        return obj;
    }
}
