/*
 * Reads named entries from a compiled .resources file and returns them as images, byte streams or
 * UV-sliced image sets. The constructor opens one reader and one enumerator, and every load method
 * shares them. Each load resets that enumerator, scans all entries, and compares a normalised form
 * of the requested name with each lowercased entry name. After Close, the load methods can no
 * longer be used.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using Kingdoms.Unity.Helper;

namespace AssetLoading
{
    public class ResourceLoader
    {
        //Resources holder
        private IResourceReader rr;
        /// <summary>
        /// Every load method shares this enumerator and resets it at its start, so two lookups on
        /// the same loader cannot interleave.
        /// </summary>
        private IDictionaryEnumerator en;

        //Open a ResourceLoader
        public ResourceLoader(string fileName)
        {
            Application.DoEvents();
            rr = new ResourceReader(fileName);
            en = rr.GetEnumerator();
        }

        public Image LoadImage(string resourceID)
        {
            // The requested name is normalised before matching. For example, "Icon-Big!.png"
            // becomes "icon_big_", and every occurrence of each extension is removed, not only a
            // trailing one.
            string key = resourceID.ToLowerInvariant();
            key = key.Replace('-', '_');
            key = key.Replace('!', '_');
            key = key.Replace(' ', '_');
            key = key.Replace(".png", string.Empty);
            key = key.Replace(".jpg", string.Empty);

            en.Reset();
            while (en.MoveNext())
            {
                string resourceName = ((string)en.Key).ToLowerInvariant();
                // The first matching entry wins, and no match returns null.
                if (resourceName == key)
                    return dupImage((Image)en.Value);
            }

            return null;
        }
        /// <summary>
        /// makes a clean copy of an image for use that is also sameformat
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public Image dupImage(Image i)
        {
            // Draws the image into a new 32bpp ARGB bitmap of the same size, then disposes the
            // source, so the caller owns only the returned copy.
            Bitmap b = new Bitmap(i.Width, i.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics gfx = Graphics.FromImage(b);
            Rectangle r = new Rectangle(0, 0, i.Width, i.Height);
            gfx.DrawImage(i, r, r, GraphicsUnit.Pixel);
            gfx.Dispose();
            i.Dispose();
            return b;
        }
        /// <summary>
        /// grab a UVX file
        /// </summary>
        /// <param name="resourceID"></param>
        /// <returns></returns>
        public MemoryStream LoadUVX(string resourceID)
        {
            string key = resourceID.ToLowerInvariant();
            key = key.Replace('-', '_');
            key = key.Replace('!', '_');
            key = key.Replace(' ', '_');
            key = key.Replace(".png", string.Empty);
            key = key.Replace(".jpg", string.Empty);

            en.Reset();
            while (en.MoveNext())
            {
                string resourceName = ((string)en.Key).ToLowerInvariant();
                if (resourceName == key)
                {
                    // Wraps the stored byte array. The name is normalised as for images, so .png
                    // and .jpg suffixes are stripped here too.
                    MemoryStream m = new MemoryStream((byte[])en.Value);

                    return m;
                }
            }

            return null;
        }

        public Stream LoadSFXMP3(string resourceID)
        {
            string key = resourceID.ToLowerInvariant();
            key = key.Replace('-', '_');
            key = key.Replace('!', '_');
            key = key.Replace(' ', '_');
            // Sound names drop .wav and .mp3 instead of the image extensions, so "Click-1.wav"
            // looks up "click_1".
            key = key.Replace(".wav", string.Empty);
            key = key.Replace(".mp3", string.Empty);

            en.Reset();
            while (en.MoveNext())
            {
                string resourceName = ((string)en.Key).ToLowerInvariant();
                if (resourceName == key)
                    return new MemoryStream((byte[])en.Value);
            }

            return null;
        }

        public ShrunkImage LoadShrunkImage(string resourceID)
        {
            // The image from LoadImage is already a copy, which matters because FromImage disposes
            // what it is given.
            Image tempImage = LoadImage(resourceID);
            return ShrunkImage.FromImage(tempImage);
        }

        //Load Image At UV Coordinates
        public Image[] LoadImagesFromUV(string resourceID)
        {
            string key = resourceID.ToLowerInvariant();
            // Only '-' and ".png" are normalised here. The image entry and a byte entry named with
            // a "_uv" suffix must both exist, so "map.png" needs "map" and "map_uv".
            key = key.Replace('-', '_');
            key = key.Replace(".png", string.Empty);

            en.Reset();
            String keyUV = key + "_uv";
            Image imgOne = null;
            byte[] bts = null;
            while (en.MoveNext())
            {
                // The scan does not stop early, so when names repeat, the last match of each kind
                // is kept.
                string resourceName = ((string)en.Key).ToLowerInvariant();
                if (resourceName == key)
                    imgOne = (Image)en.Value;
                else if (resourceName == keyUV)
                    bts = (byte[])en.Value;
            }
            if (bts != null && imgOne != null)
                return UVImageLoader.loadImagesFromUVResourceFile(bts, imgOne);

            return null;
        }

        public void Close()
        {
            if (rr != null)
            {
                rr.Close();
                en = null;
                rr = null;
                GarbageCollector.Collect(true);
            }
        }
    }
}
