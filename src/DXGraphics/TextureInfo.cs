/*
 * Holds per-texture data (image filename, optional sprite file, image information, Unity texture,
 * sprite flag, loader and stream) and a colour holder with float channels.
 */
using System.IO;
using KingdomsUnity.UnityHelpers.DXClasses;
using UnityEngine;
using AssetLoading;

namespace DXGraphics
{
    public class TextureInfo
    {
        public string imageFilename;
        public string spritesFile = string.Empty;
        public ImageInformation imageinfo;

        public Texture imageTexture;
        public bool isSprites;

        public UVSpriteLoader spriteLoader = null;

        public MemoryStream ms;
    }

    public class FastTriangleColour
    {
        public float a, r, g, b;

        public FastTriangleColour()
        {
        }

        public void setColour(System.Drawing.Color c)
        {
            // Each channel byte from 0 to 255 maps to 0 to 1; 128 becomes about 0.502.
            a = (float)c.A / 255f;
            r = (float)c.R / 255f;
            g = (float)c.G / 255f;
            b = (float)c.B / 255f;
        }

    }
}
