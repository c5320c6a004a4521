/*
 * Shield images keep only a key of width, height and id, while the texture itself lives in a
 * static dictionary shared by all instances. GetShieldImage stores a texture under its key the
 * first time that key is seen and returns a new ShieldImage for it. The implicit conversions later
 * look that key up to produce a UnityImage, a Texture2D or a Texture. WorldMapShieldTexture
 * builds, once per instance, a padded copy with the shield centred. ClearCache replaces the
 * dictionary, after which existing ShieldImage objects resolve to nothing until their key is
 * stored again.
 */
using UnityEngine;
using System.Collections.Generic;

using Kingdoms;
using SysDrw = System.Drawing;
using AssetLoading;
/*
 * Based on BPImage in DPImageLoad - just holds
 * reference to id so that we can make a copy once
 * With different textures if need be
 */

namespace AssetLoading
{
    public class ShieldImage : BaseImage
    {
        /// <summary>
        /// Read only when WorldMapShieldTexture is first built; changing it afterwards does not
        /// alter the cached padded texture.
        /// </summary>
        public bool isPlayer = false;
        public const int DUMMY_ID = -99;
        private static Dictionary<ShieldImageType, UnityImage> shields = new Dictionary<ShieldImageType, UnityImage>();
        public ShieldImageType type;

        #region texture
        /// <summary>
        /// Per-instance cache that ClearCache does not touch, since ClearCache resets only the
        /// shared dictionary.
        /// </summary>
        private Texture2D worldMapShieldTexture = null;
        public Texture2D WorldMapShieldTexture
        {
            get
            {
                if (worldMapShieldTexture == null)
                {
                    Texture2D tex2d = this.UnityTexture2D;

                    //get oddly shaped, centered
                    int newWidth;
                    int newHeight;
                    if (isPlayer)
                    {
                        newWidth = Mathf.FloorToInt((float)2 * (float)tex2d.width); //guarantee even
                        newHeight = Mathf.FloorToInt((float)1.7777778f * (float)tex2d.height);
                    }
                    else
                    {
                        // Example: a 64-pixel-wide shield gives floor(64 × 1.28) = 81 columns, an
                        // odd margin of 17, so widthOffsetLeft becomes 8 and leftAdjust becomes -1
                        // below.
                        newWidth = Mathf.FloorToInt((float)1.28f * (float)tex2d.width); //guarantee even 80 to 64
                        newHeight = Mathf.FloorToInt((float)1.1428572f * (float)tex2d.height); //160 to 112
                    }

                    Texture2D newTexture = new Texture2D(newWidth, newHeight);

                    Color[] shieldPixels = tex2d.GetPixels();
                    // This array is taken from the new texture only for its size; the loops below
                    // write every index.
                    Color[] newPixels = newTexture.GetPixels();
                    int shieldWidth = tex2d.width;
                    int fallbackWidth = newTexture.width;
                    int shieldHeight = tex2d.height;
                    int fallbackHeight = newTexture.height;
                    int widthOffsetLeft = (fallbackWidth - shieldWidth) / 2;
                    int heightOffsetUp = (fallbackHeight - shieldHeight) / 2;

                    int leftAdjust = 0;
                    int bottomAdjust = 0;

                    if ((fallbackWidth - shieldWidth) % 2 != 0)
                    {
                        leftAdjust = -1;
                    }
                    if ((fallbackHeight - shieldHeight) % 2 != 0)
                    {
                        bottomAdjust = -1;
                    }

                    Color empty = new Color(0, 0, 0, 0);
                    for (int x = 0; x < fallbackWidth; x++)
                    {
                        for (int y = 0; y < fallbackHeight; y++)
                        {
                            int index = (x + y * fallbackWidth);
                            int current = (x - widthOffsetLeft + leftAdjust + (y - heightOffsetUp + bottomAdjust) * shieldWidth);
                            // Pixels inside the offset margins on any side stay transparent. So do
                            // positions whose computed source index falls outside the shield's
                            // pixel array.
                            if (x < widthOffsetLeft || y < heightOffsetUp ||
                                x >= (fallbackWidth - widthOffsetLeft) || y >= (fallbackHeight - heightOffsetUp))
                            {
                                newPixels[index] = empty;
                            }
                            else if (current >= 0 && current < shieldPixels.Length)
                            {
                                newPixels[index] = shieldPixels[current];
                            }
                            else
                            {
                                newPixels[index] = empty;
                            }


                        }
                    }
                    newTexture.SetPixels(newPixels);

                    newTexture.Apply();

                    worldMapShieldTexture = newTexture;

                }

                return worldMapShieldTexture;
            }
        }
        #endregion


        /* clears all cached references to texture
         */
        public static void ClearCache()
        {
            // allow to be deref'd and consequently destroyed 
            // we keep (and have to) the textures in our shield images
            // because they are generated at runtime instead
            // of stored in bundles. Unity Resources API contains
            // them, so this clearing isn't quite as hacky as
            // I thought at first...
            shields = new Dictionary<ShieldImageType, UnityImage>();
        }


        public static implicit operator UnityImage(ShieldImage r)
        {
            UnityImage mytexture = null;
            try
            {
                //wrap in try/catch in case of race conditions / exceptions
                if (shields == null) shields = new Dictionary<ShieldImageType, UnityImage>();
                // Returns null when r is null or its key has no entry. A NullReferenceException
                // during the lookup yields BaseImage.Blank instead, which converts to the shared
                // one-pixel transparent fill.
                if (r != null && r.type!=null && shields.ContainsKey(r.type))
                    mytexture = shields[r.type];


            }
            catch (System.NullReferenceException)
            {
                return BaseImage.Blank;
            }
            return mytexture;
        }

        public static implicit operator Texture2D(ShieldImage r)
        {
            try
            {
                if (r == null)
                {
                    UniversalDebugLog.Log("Attempted implicit conversion of null shieldImage to texture2D");
                    return null;
                }
                UnityImage a = r;

                // If the key is missing, a is null and this line throws. The catch then returns a
                // newly allocated 15 by 15 texture, once for each such call.
                return a.UnityTexture2D;
            }
            catch (System.Exception)
            {
                UniversalDebugLog.Log("implicit conversion of null shieldImage to texture2D failed");
            }
            return new Texture2D(15,15);
        }

        public static implicit operator Texture(ShieldImage r)
        {
            try
            {
                if (r == null)
                {
                    UniversalDebugLog.Log("Attempted implicit conversion of null shieldImage to texture");
                    return null;
                }
                UnityImage a = r;
                return a.UnityTexture2D;
            }
            catch (System.Exception)
            {
                UniversalDebugLog.Log("implicit conversion of null shieldImage to texture failed");
            }
            return new Texture2D(15,15);
        }

        public ShieldImage(ShieldImageType t)
        {
            type = t;
        }
        /// <summary>
        /// Shield textures are always used whole, and Width and Height below come from the key
        /// rather than from the stored texture.
        /// </summary>
        public override UnityEngine.Rect uvArea { get { return new Rect(0, 0, 1, 1); } }

        public override int Width { get { return type.Width; } }
        public override int Height { get { return type.Height; } }


        public override Texture2D UnityTexture2D
        {
            get
            {
                // Goes through the implicit Texture2D operator above, so a missing key gives the
                // 15 by 15 placeholder rather than null.
                return this;
            }
        }
        /// <summary>
        /// Forwards to the cached shield image; false while nothing is cached for this key.
        /// </summary>
        public bool TextureChanged
        {
            get
            {
                UnityImage image = this;
                return image != null && image.TextureChanged;
            }
        }
        /* 
		 * use this if the shield might not exist
		 */
        public static ShieldImage GetShieldImage(int width, int height, int id, Texture2D tex)
        {
            UnityImage holder = null;
            ShieldImageType t = new ShieldImageType(width, height, id);
            if (shields == null) shields = new Dictionary<ShieldImageType, UnityImage>();
            // The first registration wins. After GetShieldImage(64, 64, 5, texA), a later call
            // with the same width, height and id but texB still resolves to texA, and texB is not
            // stored.
            if (shields.ContainsKey(t))
            {
                holder = shields[t];
            }
            else
            {
                shields.Add(t, new UnityImage(tex));
            }

            return new ShieldImage(t);
        }
        public class ShieldImageType
        {
            public int Width;
            public int Height;
            public int Id;
            public ShieldImageType(int w, int h, int i)
            {
                this.Width = w;
                this.Height = h;
                this.Id = i;
            }

            public override bool Equals(object obj)
            {
                ShieldImageType temp = obj as ShieldImageType;
                // Passing null or anything that is not a ShieldImageType leaves temp null, so this
                // line throws NullReferenceException rather than returning false.
                return this.Height == temp.Height && this.Width == temp.Width && this.Id == temp.Id;
            }
            /// <summary>
            /// A constant hash puts every key in one dictionary bucket, so each lookup compares
            /// against every cached key with Equals. Equal keys still get equal hashes, which the
            /// dictionary requires.
            /// </summary>
            public override int GetHashCode()
            {
                //just return 0 so that it uses the Equals above
                return 0;
            }
        }

    }
}
