using UnityEngine;

namespace DragonBones
{
    /// <summary>
    /// - The Unity texture atlas data.
    /// </summary>
    /// <version>DragonBones 3.0</version>
    /// <language>en_US</language>
    public class UnityTextureData : TextureData
    {
        /// <inheritDoc/>
        public UnityTextureData()
        {
        }
    }
}
