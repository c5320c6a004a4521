using AssetLoading;
/// <summary>
/// encapsulates a sprite object in a static context
/// </summary>
using UnityEngine;

namespace DXGraphics
{
    /// <summary>
    /// Data holder with no behaviour of its own.
    /// </summary>
    public class StaticSprite
    {
        public GameObject GameObject; // unity game object in the scene
        public int Type;
        public bool InScene;
        public float height;
        public float width;
        public float u0, v0, u1, v1; // unity uv
        public int textureID; // unity TextureID
        public int SpriteID; // id in GFXLibrary
        public float scale;
        public float worldX;
        public float worldY;

        public StaticSprite()
        {
        }
    }
}
