/*
 * Reuses game objects loaded from Resources, keyed by resource path. Load hands out a free object
 * for the path or instantiates a new inactive one; Init activates it; DestroyToPool deactivates it
 * and files it as free again. Objects taken from a free list are marked as recycled so that Init
 * reruns their scripts' InitAgain. Reset forgets all bookkeeping without destroying anything.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Pool
{
    static Dictionary<GameObject, string> m_Paths = new Dictionary<GameObject, string>();
    static Dictionary<string, List<GameObject>> m_FreeObjects = new Dictionary<string, List<GameObject>>();
    static List<GameObject> m_Recycled = new List<GameObject>();

    public static GameObject Load(string path)
    {
        List<GameObject> free = GetFreeObjects(path);
        // A free entry whose object has been destroyed compares equal to null and is dropped,
        // until a live one is found or the list is empty.
        while (free.Count > 0)
        {
            GameObject obj = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            if (obj != null)
            {
                m_Recycled.Add(obj);
                return obj;
            }
        }

        GameObject newObj = Object.Instantiate(Resources.Load<GameObject>(path)) as GameObject;
        newObj.SetActive(false);
        m_Paths[newObj] = path;
        return newObj;
    }

    // Activates the object; a new one runs Init from Start, a recycled one runs it here.
    public static bool Init(GameObject obj)
    {
        obj.SetActive(true);
        if (!m_Recycled.Remove(obj))
            return false;

        foreach (BaseScript script in obj.transform.GetComponentsInChildren<BaseScript>())
        {
            script.InitAgain();
        }
        return true;
    }

    public static void DestroyToPool(GameObject obj)
    {
        string path;
        m_Paths.TryGetValue(obj, out path);
        List<GameObject> free = path == null ? null : GetFreeObjects(path);
        // An object that is already free is not released a second time, so DestroyOnce runs only
        // once per handout.
        if (obj == null || free != null && free.Contains(obj))
            return;

        foreach (BaseScript script in obj.transform.GetComponentsInChildren<BaseScript>())
        {
            script.DestroyOnce();
        }
        obj.SetActive(false);

        // An object the pool did not load cannot be handed out again.
        if (free == null)
            Object.Destroy(obj);
        else
            free.Add(obj);
    }

    public static void Reset()
    {
        m_Paths.Clear();
        m_FreeObjects.Clear();
        m_Recycled.Clear();
    }

    static List<GameObject> GetFreeObjects(string path)
    {
        List<GameObject> free;
        if (!m_FreeObjects.TryGetValue(path, out free))
        {
            free = new List<GameObject>();
            m_FreeObjects.Add(path, free);
        }
        return free;
    }
}
