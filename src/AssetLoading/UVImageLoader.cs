/*
 * Cuts a sprite sheet into separate 32-bit ARGB bitmaps, one per area that UVSpriteLoaderOriginal
 * reads from the UV XML. The path entry resolves the texture named in the XML against the .uv
 * file's directory. The byte entry uses an image the caller has already loaded. For each area, the
 * rectangle at xOfset/yOfset with its width and height is drawn at the origin of a new bitmap of
 * the same size. The source bitmap is disposed before returning.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace AssetLoading
{
    public class UVImageLoader
    {
		public UVImageLoader()
		{
		}

		/// <summary>
		/// returns array of images from uv
		/// </summary>
        public static Image[] loadImagesFromUV(string filename)
        {
            UVSpriteLoaderOriginal upload = new UVSpriteLoaderOriginal();
            // Returns an empty string if the XML cannot be read. The bitmap path then becomes the
            // directory plus "\\", and FromFile throws.
            string texpath = upload.loadUVData(filename);

            string dirname = Path.GetDirectoryName(filename);
            
            Bitmap bitmap = (Bitmap)Bitmap.FromFile(dirname + "\\" + texpath);   // Get a Bitmap from a .bmp image file.
            Graphics ScreenImage = Graphics.FromImage(bitmap);

            ArrayList spriteList = upload.getSpriteList();
            List<Image> ReturnValue = new List<Image>();
            foreach (TextureAreaDataOriginal t in spriteList)
            {
                // A width or height of 0 makes the Bitmap constructor throw ArgumentException.
                Bitmap sprite = new Bitmap(t.width, t.height, PixelFormat.Format32bppArgb);
                Graphics graphics = Graphics.FromImage(sprite);
                // For example, xOfset 32, yOfset 0 and size 16×16 copy source pixels x 32–47, y
                // 0–15 to 0–15 in the sprite.
                Rectangle cropRect = new Rectangle(t.xOfset, t.yOfset, t.width, t.height);
                Rectangle destRect = new Rectangle(0, 0, t.width, t.height);
                graphics.DrawImage(bitmap, destRect, cropRect, GraphicsUnit.Pixel);
                graphics.Dispose();
                Image image = (Image)sprite;
                ReturnValue.Add(image);
            }
            ScreenImage.Dispose();
            bitmap.Dispose();
            return ReturnValue.ToArray();
        }
        public static Image[] loadImagesFromUVResourceFile(byte[] uv, Image sourceImage)
        {
            UVSpriteLoaderOriginal upload = new UVSpriteLoaderOriginal();
            // If parsing fails, UVData stays as the loader's empty default, and no sprites are
            // returned.
            upload.loadUVData(uv);

            // The cast throws InvalidCastException when the image is not a Bitmap.
            Bitmap bitmap = (Bitmap)sourceImage;
            Graphics ScreenImage = Graphics.FromImage(bitmap);

            ArrayList spriteList = upload.getSpriteList();
            List<Image> ReturnValue = new List<Image>();
            foreach (TextureAreaDataOriginal t in spriteList)
            {
                Bitmap sprite = new Bitmap(t.width, t.height, PixelFormat.Format32bppArgb);
                Graphics graphics = Graphics.FromImage(sprite);
                Rectangle cropRect = new Rectangle(t.xOfset, t.yOfset, t.width, t.height);
                Rectangle destRect = new Rectangle(0, 0, t.width, t.height);
                graphics.DrawImage(bitmap, destRect, cropRect, GraphicsUnit.Pixel);
                graphics.Dispose();
                Image image = (Image)sprite;
                ReturnValue.Add(image);
            }
            ScreenImage.Dispose();
            // Disposes the image the caller passed in, so the caller must not use it afterwards.
            bitmap.Dispose();
            return ReturnValue.ToArray();
        }
    }
}
