// Stand-in for Core GameKit's PoolBoss: spawns clones of a prefab (its children and components too), reusing
// despawned ones, and tracks them per prefab name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PoolItemInfo
{
    public List<Transform> SpawnedClones;
}

public static class PoolBoss
{
    static readonly Dictionary<string, List<Transform>> pools = new Dictionary<string, List<Transform>>();

    static List<Transform> Pool(string name)
    {
        if(!pools.TryGetValue(name, out List<Transform> pool)) pools[name] = pool = new List<Transform>();
        pool.RemoveAll(t => t == null);
        return pool;
    }

    public static Transform SpawnInPool(Transform prefab, Vector3 position, Quaternion rotation)
    {
        List<Transform> pool = Pool(prefab.name);
        Transform clone = pool.FirstOrDefault(t => !t.gameObject.activeSelf);
        if(clone is null) pool.Add(clone = Clone(prefab, null));
        clone.gameObject.SetActive(true);
        clone.position = position;
        clone.eulerAngles = rotation.eulerAngles;
        return clone;
    }

    public static void Despawn(Transform clone) => clone.gameObject.SetActive(false);

    public static PoolItemInfo PoolItemInfoByName(string name) =>
        new PoolItemInfo { SpawnedClones = Pool(name).Where(t => t.gameObject.activeSelf).ToList() };

    static Transform Clone(Transform original, Transform parent)
    {
        GameObject g = new GameObject(original.name);
        g.transform.SetParent(parent);
        g.transform.localPosition = original.localPosition;
        g.transform.localScale = original.localScale;
        g.SetActive(original.gameObject.activeSelf);
        foreach(Component c in original.gameObject.components) g.Attach(c.Copy());
        foreach(Transform child in original.children) Clone(child, g.transform);
        return g.transform;
    }
}
