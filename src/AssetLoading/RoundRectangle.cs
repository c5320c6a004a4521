/*
 * Produces single-colour rounded-rectangle textures with clear corners, and caches each by size,
 * colour and radius. On a cache miss, GetRoundedRectangle renders and stores the texture. It then
 * returns a RoundRectangle that keeps only the key. Its conversions and properties look the cached
 * UnityImage up again through that key, and they yield a null UnityImage if that key was never
 * built.
 */
using System;
using System.Drawing;
using UnityEngine;
using System.Collections.Generic;
using Kingdoms;
namespace AssetLoading
{
    /// <summary>
    /// a rounded rectangle. behaves implicitly as a UnityImage when accessing internals.
    /// </summary>
    public class RoundRectangle : BaseImage
    {
        public RectType type;

        public RoundRectangle(RectType t)
        {
            type = t;
        }
        /// <summary>
        /// Shared by all instances, and created lazily by whichever of the conversion or the
        /// builder runs first.
        /// </summary>
        private static Dictionary<RectType, UnityImage> rects;
        //implicitly converts a roundrectangle to UnityImage so we can use this class when we want to use UnityImage functions.
        public static implicit operator UnityImage(RoundRectangle r)
        {
            UnityImage ret = null;
            if (rects == null)
                rects = new Dictionary<RoundRectangle.RectType, UnityImage>();
            if (rects.ContainsKey(r.type))
                ret = rects[r.type];
            return ret;
        }
        //implicit conversion of rectangle to texture2D for rawimage
        public static implicit operator UnityEngine.Texture2D(RoundRectangle r)
        {
            UnityImage asset = (UnityImage)r;
            return asset.UnityTexture2D;
        }
        public static implicit operator UnityEngine.Texture(RoundRectangle r)
        {
            UnityImage asset = (UnityImage)r;
            return asset.UnityTexture2D;
        }
        public override Rect uvArea
        {
            get
            {
                return type.rect;
            }
        }
        public override int Width
        {
            get
            {
                return Mathf.FloorToInt(type.Size.x);
            }
        }
        public override int Height
        {
            get
            {
                return Mathf.FloorToInt(type.Size.y);
            }
        }
        public override Texture2D UnityTexture2D
        {
            get
            {
                return (Texture2D)this;
            }
        }
        /// <summary>
        /// Cache key for rectangle textures. Equality compares size, colour and radius, and the
        /// hash is constant, so Equals alone separates keys.
        /// </summary>
        public class RectType
        {
            public RectType(Vector2 size, UnityEngine.Color fore, float radius)
            {
                Fore = fore;
                Radius = radius;
                Size = size;
            }
            public UnityEngine.Color Fore;
            public Vector2 Size;
            public float Radius;

            public Rect rect
            {
                get
                {
                    // The texture is never shared with other images, so the UV area is the whole
                    // unit square.
                    return new Rect(0, 0, 1, 1);
                }
            }

            public override bool Equals(object obj)
            {
                RectType t = obj as RectType;
                return (this.Size.Equals(t.Size)) && (this.Fore.Equals(t.Fore)) && (this.Radius == t.Radius);
            }
            public override int GetHashCode()
            {
                return 0;
            }
        }
        /// <summary>
        /// builds a rectangle with all rounded corners.
        /// </summary>
        public static RoundRectangle GetRoundedRectangle(Vector2 size, UnityEngine.Color fore, int radius, int AA_passes)
        {
            UnityImage ret = null;
            // The int radius is stored as a float. AA_passes is not in the key, so a cached
            // texture is returned whatever pass count is requested.
            RectType b = new RectType(size, fore, radius);
            if (rects == null)
                rects = new Dictionary<RoundRectangle.RectType, UnityImage>();
            if (rects.ContainsKey(b))
                ret = rects[b];
            else
            {
                Texture2D buddy = new Texture2D((int)size.x, (int)size.y);
                // The name carries only the size, so textures that differ in colour or radius can
                // share a name.
                buddy.name = "roundedRect" + size.x + "-" + size.y;
                int RADIUS = radius;
                // GetPixels lists rows from the bottom, so iy counts up from the bottom row.
                UnityEngine.Color[] Buddy_Pix = buddy.GetPixels();
                for (int i = 0; i < Buddy_Pix.Length; i++)
                {
                    int ix = i % buddy.width;
                    int iy = i / buddy.width;
                    // Each corner is a radius-by-radius square. Its pixels keep the colour only
                    // inside a circle centred at the square's inner corner. With radius 4, the
                    // lower-left square covers columns and rows 0 to 3, with the centre at (3,3).
                    if (ix < RADIUS && iy < RADIUS)
                    {
                        if (DynamicImageHelper.isInCircle(ix, iy, RADIUS - 1, RADIUS - 1, RADIUS))
                            Buddy_Pix[i] = fore;
                        else
                            Buddy_Pix[i] = UnityEngine.Color.clear;
                    }
                    else
                        if (ix < RADIUS && iy >= (buddy.height - RADIUS))
                    {
                        // Upper squares are the rows from height minus radius upward. For a
                        // 20-high texture with radius 4, that is rows 16 to 19, with the circle
                        // centred on row 16.
                        if (DynamicImageHelper.isInCircle(ix, iy, RADIUS - 1, buddy.height - RADIUS, RADIUS))
                            Buddy_Pix[i] = fore;
                        else
                            Buddy_Pix[i] = UnityEngine.Color.clear;
                    }
                    else
                            if (ix >= (buddy.width - RADIUS) && iy < RADIUS)
                    {
                        // Right-hand squares centre at column width minus radius, which is the
                        // first column of their square.
                        if (DynamicImageHelper.isInCircle(ix, iy, buddy.width - RADIUS, RADIUS - 1, RADIUS))
                            Buddy_Pix[i] = fore;
                        else
                            Buddy_Pix[i] = UnityEngine.Color.clear;
                    }
                    else
                                if (ix >= (buddy.width - RADIUS) && iy >= (buddy.height - RADIUS))
                    {
                        if (DynamicImageHelper.isInCircle(ix, iy, buddy.width - RADIUS, buddy.height - RADIUS, RADIUS))
                            Buddy_Pix[i] = fore;
                        else
                            Buddy_Pix[i] = UnityEngine.Color.clear;
                    }
                    else
                    {
                        // Everything outside the four corner squares is filled with the colour.
                        Buddy_Pix[i] = fore;
                    }
                }
                for (int i = 0; i < AA_passes; i++)
                {
                    // Passes run in turn on the same array before SetPixels writes it back.
                    DynamicImageHelper.AntiAliasAlpha(ref Buddy_Pix, 0, buddy.width, buddy.height);
                }
                buddy.SetPixels(Buddy_Pix);
                buddy.Apply();
                ret = new UnityImage(buddy);
                rects.Add(b, ret);
            }
            RoundRectangle rect = new RoundRectangle(b);
            return rect;
        }
    }
}
