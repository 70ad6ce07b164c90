/*
 * Caches sprites by resource path in one static dictionary shared by every caller, loading each
 * from Resources the first time it is requested.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PSD资源管理器
/// </summary>
public class SpriteManager : MonoBehaviour
{
    /// <summary>
    /// 装数据的容器
    /// </summary>
    private static Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// PSD列表文件名
    /// </summary>
    public const string FileName = "SpriteList";

    /// <summary>
    /// 文件(夹)过滤器。
    /// </summary>
    public const string Filter = "jpg|png";

    /// <summary>
    /// 加载PSD
    /// </summary>
    public static Sprite Load(string path)
    {
        // A null load result is stored as well, so a missing sprite path is looked up only once
        // and keeps returning null.
        if (!Sprites.ContainsKey(path))
        {
            Sprites[path] = Resources.Load<Sprite>(path);
        }
        return Sprites[path];
    }
}
