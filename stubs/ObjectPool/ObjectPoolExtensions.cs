// Stand-in for the object pool asset's extension methods (Spawn, Recycle). Spawn gives an active
// copy of the prefab at the given position and rotation, reusing a recycled copy of the same
// prefab when one is free; Recycle deactivates an object for reuse.
using System.Collections.Generic;
using ReferenceEqualityComparer = System.Collections.Generic.ReferenceEqualityComparer;
using UnityEngine;

public static class ObjectPoolExtensions
{
    // prefab -> its free (recycled) copies; copy -> the prefab it was made from
    private static readonly Dictionary<GameObject, List<GameObject>> s_Free = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
    private static readonly Dictionary<GameObject, GameObject> s_PrefabOf = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        return Spawn(prefab, position, prefab.transform.rotation);
    }

    public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        GameObject key = prefab.gameObject;
        List<GameObject> free;
        if (s_Free.TryGetValue(key, out free))
        {
            while (free.Count > 0)
            {
                GameObject copy = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
                if (copy == null)
                {
                    continue; // destroyed meanwhile
                }
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                copy.SetActive(true);
                return copy.GetComponent<T>();
            }
        }
        T spawned = Object.Instantiate(prefab, position, rotation);
        spawned.gameObject.SetActive(true);
        s_PrefabOf[spawned.gameObject] = key;
        return spawned;
    }

    public static void Recycle(this GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject prefab;
        if (s_PrefabOf.TryGetValue(obj, out prefab))
        {
            List<GameObject> free;
            if (!s_Free.TryGetValue(prefab, out free))
            {
                free = new List<GameObject>();
                s_Free[prefab] = free;
            }
            if (!free.Contains(obj))
            {
                free.Add(obj);
            }
        }
        obj.SetActive(false);
    }
}
