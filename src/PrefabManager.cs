/*
 * Caches prefab GameObjects by resource path in one static dictionary shared by every caller. Load
 * fills the cache lazily from Resources, New instantiates a copy of the cached prefab, and
 * SetPrefabs stores an object under a path in advance so Load returns it without touching
 * Resources.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Prefabs管理器
/// </summary>
public class PrefabManager : MonoBehaviour
{
    /// <summary>
    /// Prefab列表文件名
    /// </summary>
    public const string FileName = "PrefabList";

    /// <summary>
    /// 文件(夹)过滤器。
    /// </summary>
    public const string Filter = "prefab";

    /// <summary>
    /// 装数据的容器
    /// </summary>
    private static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    /// <summary>
    /// 加载Prefab
    /// </summary>
    public static GameObject Load(string path)
    {
        // A null result from Resources.Load is cached as well, so a missing path is looked up only
        // once and returns null from then on.
        if (!Prefabs.ContainsKey(path))
        {
            Prefabs[path] = Resources.Load<GameObject>(path);
        }
        return Prefabs[path];
    }

    /// <summary>
    /// 复制Prefab, 并返回Instance
    /// </summary>
    public static GameObject New(string path)
    {
        return Instantiate(Load(path));
    }

    /// <summary>
    /// 预加载Prefab, 需自己从资源包提取。
    /// </summary>
    public static void SetPrefabs(string path, GameObject gameObject)
    {
        // Overwrites any entry already cached for this path, including one Load filled earlier.
        Prefabs[path] = gameObject;
    }
}
