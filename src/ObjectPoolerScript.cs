/*
 * Keeps a shared list of inactive prefab copies that callers can reuse instead of instantiating
 * new ones. Awake stores the instance in the static field, and Start fills the list with
 * pooledAmount deactivated copies of each prefab. GetPooledObject returns the first inactive copy
 * whose name contains the requested text. When there is none, it can add a new copy of a prefab
 * whose name matches exactly.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolerScript : MonoBehaviour
{

    public static ObjectPoolerScript current;
    public GameObject[] prefabObjects;
    public int pooledAmount = 10;
    public bool willGrow = true;

    List<GameObject> pooledObjects;

    void  Awake ()
    {
        current = this;
    }
         
    void Start()
    {
        // The list exists only after Start has run; for example, with pooledAmount 10 and three
        // prefabs it holds 30 inactive objects.
        pooledObjects = new List<GameObject>();

        foreach(GameObject go in prefabObjects)
        {
            for (int i = 0; i < pooledAmount; i++)
            {
                AddObject(go);
            }
        }

    }

    void AddObject(GameObject prefab)
    {
        GameObject obj = Instantiate(prefab);
        obj.SetActive(false);
        pooledObjects.Add(obj);
    }

    public GameObject GetPooledObject(string _prefabName)
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // Unity names instantiated copies with a "(Clone)" suffix, so this is a substring test
            // rather than equality; an object that is not active in the hierarchy counts as free.
            if (pooledObjects[i].name.Contains(_prefabName) && !pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        if (willGrow)
        {
            foreach(GameObject go in prefabObjects)
            {
                // Growth needs the exact prefab name; if no prefab matches, or willGrow is false,
                // the method returns null.
                if (_prefabName == go.name)
                {
                    GameObject obj= Instantiate(go);
                    pooledObjects.Add(obj);
                    return obj;
                }
            }
 
        }

        return null;
    }
        

}
