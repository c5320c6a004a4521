/*
 * Wraps a Unity texture, optionally limited to a pixel rectangle inside it, and converts that
 * rectangle to normalised UV coordinates. Width and height report the rectangle when one is set,
 * and the whole texture otherwise. Replacing the texture sets a change flag. Static helpers build
 * textures with their colour channels set, and turn 0-255 colour values into Unity's 0-1 range.
 */
using AssetLoading;
using System.Drawing;
using UnityEngine;
using Color = UnityEngine.Color;

using Kingdoms;
namespace Kingdoms
{
    /// <summary>
    /// wraps a unity texture, optionally restricted to a pixel sub-area
    /// </summary>
    public class UnityImage
    {

        private Texture2D InternalTexture2Dimage;
        /// <summary>
        /// Set when a non-null texture is replaced by a different one. The first assignment does
        /// not set it, and nothing in this class clears it.
        /// </summary>
        public bool TextureChanged;
        /// <summary>
        /// A zero rectangle, which the single-argument constructor leaves in place, means the whole
        /// texture.
        /// </summary>
        private Rectangle m_uvArea;
        public UnityImage(Texture2D texture2D)
        {
            UnityTexture2D = texture2D;
        }
        public UnityImage(Texture2D texture2D, Rectangle uvArea)
        {
            this.UnityTexture2D = texture2D;
            this.m_uvArea = uvArea;
        }

        public UnityEngine.Rect uvArea
        {
            get
            {
                if (m_uvArea.IsEmpty)
                    return new Rect(0, 0, 1, 1);
                // Pixel values are divided by the texture size, with Y flipped from the top. For a
                // 256x256 texture, area (64,32,128,64) gives (0.25, 0.875, 0.5, 0.25).
                Rect r = new Rect((float)m_uvArea.X / (float)UnityTexture2D.width,
                                     (float)(UnityTexture2D.height - m_uvArea.Y) / (float)UnityTexture2D.height,
                                     (float)m_uvArea.Width / (float)UnityTexture2D.width,
                                     (float)m_uvArea.Height / (float)UnityTexture2D.height);
                return r;
            }
        }
        public Texture2D UnityTexture2D
        {
            get { return InternalTexture2Dimage; }
            set
            {
                if (InternalTexture2Dimage != null && value != InternalTexture2Dimage)
                    TextureChanged = true;
                InternalTexture2Dimage = value;
            }
        }
        /// <summary>
        /// Reports the sub-area size when one is set, otherwise the size of the whole texture.
        /// Setting it resizes the whole texture, whose pixels are then undefined.
        /// </summary>
        public int Width
        {
            get
            {
                if (!m_uvArea.IsEmpty)
                    return m_uvArea.Width;
                return UnityTexture2D.width;
            }
            // Resizes the whole texture and keeps its height. The pixel sub-area is not changed.
            set { UnityTexture2D.Resize(value, UnityTexture2D.height); }
        }
        public int Height
        {
            get
            {
                if (!m_uvArea.IsEmpty)
                    return m_uvArea.Height;
                return UnityTexture2D.height;
            }
            set { UnityTexture2D.Resize(UnityTexture2D.width, value); }
        }

        public System.Drawing.Size Size
        {
            get { return new System.Drawing.Size(Width, Height); }
            set { UnityTexture2D.Resize(value.Width, value.Height); }
        }

        public static Texture2D CreatPlainOneColourTexture(int width, int height, Color colour)
        {
            Texture2D cat = new Texture2D(width, height);
            Color[] pixels = cat.GetPixels();
            for (int i = 0; i < pixels.Length; i++)
            {
                // Only r, g and b are copied, so each pixel keeps the alpha that GetPixels
                // returned.
                pixels[i].r = colour.r;
                pixels[i].g = colour.g;
                pixels[i].b = colour.b;



            }

            // Apply uploads the array that SetPixels wrote.
            cat.SetPixels(pixels);
            cat.Apply();

            return cat;

        }

        public static Texture2D CreateGradientTexture(int width, int height, Color colourOne, Color colourTwo)
        {
            Texture2D cat = new Texture2D(width, height);
            for (int i = 0; i < cat.GetPixels().Length; i++)
            {
                cat.GetPixels()[i].r = colourOne.r;
                cat.GetPixels()[i].g = colourOne.g;
                cat.GetPixels()[i].b = colourOne.b;

            }

            cat.Apply();

            return cat;

        }

        public static Color ColourUnityConverter(float r, float g, float b)
        {
            // Each channel is divided by 255, so (255, 128, 0) becomes about (1, 0.502, 0), with
            // alpha left at 1.
            float red = r / 255;
            float green = g / 255;
            float blue = b / 255;

            return new Color(red, green, blue);
        }

        public static Color ColourUnityConverter(float r, float g, float b, float a)
        {
            float red = r / 255;
            float green = g / 255;
            float blue = b / 255;
            float alpha = a;
            // Alpha above 1 is read as 0-255 and scaled, while 1 or below counts as already
            // normalised. So 128 gives about 0.502, and 0.5 stays 0.5.
            if (alpha > 1F)
                alpha = a / 255;
            return new Color(red, green, blue, alpha);
        }

        public static Color ColourUnityConverter(System.Drawing.Color c)
        {
            float red = c.R / 255F;
            float green = c.G / 255F;
            float blue = c.B / 255F;
            // The byte alpha follows the same rule, so an A of 0 or 1 passes through unchanged and
            // values from 2 to 255 are divided by 255.
            float alpha = (float)c.A;
            if (alpha > 1F)
                alpha = c.A / 255F;
            return new Color(red, green, blue, alpha);
        }
    }
}
