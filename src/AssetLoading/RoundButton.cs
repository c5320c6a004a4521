/*
 * Builds two-colour button textures in memory and caches them by size and colours, so equal
 * requests share one texture. On a cache miss, GetRoundButtonTexture renders and stores the
 * texture. It then returns a RoundButton that holds only the key. The implicit conversions and the
 * size and UV properties read the cached UnityImage back through that key.
 */
using System;
using System.Drawing;
using UnityEngine;
using System.Collections.Generic;
using Kingdoms;
namespace AssetLoading
{
    /// <summary>
    /// holds graphics and logic data for a round button
    /// </summary>
    public class RoundButton : BaseImage
    {
        public RoundButton(ButtonType t)
        {
            type = t;
        }
        public ButtonType type;
        public GUIStyle textStyle;
        public string text;
        /// <summary>
        /// implicitly converts a round button into UnityImage for using unityImage functions
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static implicit operator UnityImage(RoundButton b)
        {
            UnityImage ret = null;
            // Both this conversion and GetRoundButtonTexture create the cache lazily, because
            // either may run first. A key that is not cached gives null.
            if (buttons == null)
                buttons = new Dictionary<ButtonType, UnityImage>();
            if (buttons.ContainsKey(b.type))
                ret = buttons[b.type];
            return ret;
        }
        //implicit conversion of button to texture2D for rawimage
        public static implicit operator UnityEngine.Texture2D(RoundButton b)
        {
            UnityImage asset = (UnityImage)b;
            return asset.UnityTexture2D;
        }
        public static implicit operator UnityEngine.Texture(RoundButton b)
        {
            UnityImage asset = (UnityImage)b;
            return asset.UnityTexture2D;
        }
        /// <summary>
        /// Cache key. Two instances are equal when size, foreground and background colours all
        /// match.
        /// </summary>
        public class ButtonType
        {
            public UnityEngine.Color Fore;
            public UnityEngine.Color Back;
            public Vector2 Size;
            public ButtonType(Vector2 size, UnityEngine.Color fore, UnityEngine.Color back)
            {
                Fore = fore;
                Back = back;
                Size = size;
            }

            public Rect rect
            {
                get
                {
                    // Each button owns a whole texture, so its UV area always spans all of it.
                    return new Rect(0, 0, 1, 1);
                }
            }

            public override bool Equals(object obj)
            {
                ButtonType t = obj as ButtonType;
                return (this.Size.Equals(t.Size)) && (this.Fore.Equals(t.Fore)) && (this.Back.Equals(t.Back));
            }
            public override int GetHashCode()
            {
                // A constant hash puts every key in one bucket, which leaves Equals to tell keys
                // apart.
                return 0;
            }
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
                // Goes through the implicit conversion to Texture2D, which returns the cached
                // texture rather than building a new one.
                return (Texture2D)this;
            }
        }
        /// <summary>
        /// cache our buttons for reuse rather than regen
        /// </summary>
        private static Dictionary<ButtonType, UnityImage> buttons;


        /// <summary>
        /// Builds a simple colour 2d button with a rounded border
        /// </summary>
        /// <returns></returns>
        public static RoundButton GetRoundButtonTexture(ButtonType b)
        {
            return GetRoundButtonTexture(b.Size, b.Fore, b.Back, 0);
        }
        public static RoundButton GetRoundButtonTexture(Vector2 size, UnityEngine.Color fore, UnityEngine.Color back, int AA_passes)
        {
            UnityImage ret = null;
            ButtonType b = new ButtonType(size, fore, back);
            if (buttons == null)
                buttons = new Dictionary<ButtonType, UnityImage>();
            // AA_passes is not part of the key. Once a size and colour pair is cached, later calls
            // return that texture whatever pass count they ask for.
            if (buttons.ContainsKey(b))
                ret = buttons[b];
            else
            {
                Texture2D buddy = new Texture2D((int)size.x, (int)size.y);
                // Both corner circles use half the texture height, by integer division, as their
                // radius. A 120x40 button gets radius 20, with centres at x 20 and x 100, both at
                // y 20.
                int RADIUS = buddy.height / 2;
                UnityEngine.Color[] Buddy_Pix = buddy.GetPixels();
                for (int i = 0; i < Buddy_Pix.Length; i++)
                {
                    // Pixels are listed row by row from the bottom, so i=250 in a 100-wide texture
                    // is column 50, row 2.
                    int ix = i % buddy.width;
                    int iy = i / buddy.width;
                    // Row 0, the bottom row, always gets the background colour.
                    if (iy == 0)
                    {
                        Buddy_Pix[i] = back;
                    }
                    else
                        if (DynamicImageHelper.isInMiddle(ix, RADIUS, buddy))
                        Buddy_Pix[i] = fore;
                    else if (DynamicImageHelper.isInCircle(ix, iy, RADIUS, buddy.height - RADIUS, RADIUS)
                                     || DynamicImageHelper.isInCircle(ix, iy, buddy.width - RADIUS, buddy.height - RADIUS, RADIUS))
                        Buddy_Pix[i] = fore;
                    else
                        Buddy_Pix[i] = back;
                }
                for (int i = 0; i < AA_passes; i++)
                {
                    // Passes run in turn on the same array before SetPixels writes it to the
                    // texture.
                    DynamicImageHelper.AntiAliasAlpha(ref Buddy_Pix, 0, buddy.width, buddy.height);
                }
                buddy.SetPixels(Buddy_Pix);
                // Apply uploads the edited pixels. The texture is then wrapped and cached under
                // the new key.
                buddy.Apply();
                ret = new UnityImage(buddy);
                buttons.Add(b, ret);
            }
            RoundButton button = new RoundButton(b);
            return button;
        }
    }
}
