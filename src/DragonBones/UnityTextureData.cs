/*
 * Unity-side TextureData subclass that adds only an empty constructor.
 */
using UnityEngine;

namespace DragonBones
{
    /// <summary>
    /// Unity纹理数据。
    /// </summary>
    internal class UnityTextureData : TextureData
    {
        public UnityTextureData()
        {

        }
    }
}
