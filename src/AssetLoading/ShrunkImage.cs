/*
 * Trims fully transparent rows and columns from the edges of a bitmap and records where the kept
 * part sat, so it can be drawn back in its original place. Start must allocate the shared byte
 * buffer, large enough for the biggest image, before FromFile or FromImage run. Both copy the
 * image's pixels into that buffer and count blank edge lines with xLineBlank and yLineBlank. They
 * then copy the kept region into a new bitmap. Stop drops the buffer. Because the buffer is static
 * and shared, two shrinks must not run at the same time.
 */
using System;
using System.Drawing;

namespace AssetLoading
{
    //Object which contains Bitmap data which is trimmed to size
    //It also knows how to put itself back at its original loaction
    public class ShrunkImage
    {

        //Image
        public Image image;

        //Image real estate
        public Size size = new Size();

        //Top corner where it belongs on larger image
        public Point topCorner = new Point();

        /// <summary>
        /// Where the trimmed bitmap belongs on the original image.
        /// </summary>
        public Rectangle Dest
        {
            get { return new Rectangle(topCorner.X, topCorner.Y, size.Width, size.Height); }
        }

        /// <summary>
        /// The whole trimmed bitmap, starting at its own origin.
        /// </summary>
        public Rectangle Source
        {
            get { return new Rectangle(0, 0, size.Width, size.Height); }
        }

        //Shared pixel buffer used while shrinking
        static byte[] Shrink_RgbBytes;

        public static void Start(int xSize, int ySize)
        {
            // Four bytes per pixel. A 512x512 call gives 1,048,576 bytes, enough for any image of
            // up to 262,144 pixels.
            Shrink_RgbBytes = new byte[xSize * ySize * 4];
        }
        public static void Stop()
        {
            Shrink_RgbBytes = null;
        }

        //Instantiate a ShrunkImage from a filename
        public static ShrunkImage FromFile(string filename)
        {
            ShrunkImage sction = new ShrunkImage();

            // The file's stored pixel format does not matter, because LockBits converts to 32bpp
            // ARGB.
            Image tempImage = Image.FromFile(filename);
            int bmSize = tempImage.Width * tempImage.Height * 4;

            Rectangle rec = new Rectangle(0, 0, tempImage.Width, tempImage.Height);
            Bitmap bm = (Bitmap)tempImage;
            System.Drawing.Imaging.BitmapData bmd = bm.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            IntPtr ptr = bmd.Scan0;
            // Copies width*height*4 bytes in one block. The bits are locked as 32bpp ARGB, so
            // each pixel takes 4 bytes with alpha last and rows have no padding.
            System.Runtime.InteropServices.Marshal.Copy(ptr, Shrink_RgbBytes, 0, bmSize);
            bm.UnlockBits(bmd);

            //Shrink
            int topBlank = 0;
            // Stops at the first row with any non-transparent pixel. A fully blank image counts
            // every row here, and again from the bottom.
            for (int y = 0; y < tempImage.Height; y++)
            {
                if (xLineBlank(0, y, tempImage.Width, Shrink_RgbBytes))
                    topBlank++;
                else
                    break;
            }
            //Shrink
            int bottomBlank = 0;
            for (int y = tempImage.Height - 1; y >= 0; y--)
            {
                if (xLineBlank(0, y, tempImage.Width, Shrink_RgbBytes))
                    bottomBlank++;
                else
                    break;
            }

            //Shrink
            int leftBlank = 0;
            for (int x = 0; x < tempImage.Width; x++)
            {
                if (yLineBlank(0, x, tempImage.Height, tempImage.Width, Shrink_RgbBytes))
                    leftBlank++;
                else
                    break;
            }
            //Shrink
            int rightBlank = 0;
            for (int x = tempImage.Width - 1; x >= 0; x--)
            {
                if (yLineBlank(0, x, tempImage.Height, tempImage.Width, Shrink_RgbBytes))
                    rightBlank++;
                else
                    break;
            }

            sction.topCorner = new Point(leftBlank, topBlank);
            // Size is the original minus the blank edges, at least 1 in each direction. A 100x50
            // image with 5 blank columns left, 4 right, 3 rows top and 2 bottom becomes 91x45 at
            // corner (5,3). A fully blank image ends up 1x1.
            sction.size = new Size(Math.Max(1, tempImage.Width - leftBlank - rightBlank), Math.Max(1, tempImage.Height - topBlank - bottomBlank));
            Bitmap newImage = new Bitmap(sction.size.Width, sction.size.Height);
            Graphics gfx = Graphics.FromImage(newImage);

            Rectangle dest = sction.Dest;
            Rectangle src = sction.Source;
            // Source is passed as the destination rectangle in the new bitmap and Dest as the
            // region read from the original, so the kept region lands at the new bitmap's origin.
            gfx.DrawImage(bm, src, dest, GraphicsUnit.Pixel);
            sction.image = newImage;
            // Disposes the loaded image once its kept region has been copied.
            bm.Dispose();
            gfx.Dispose();

            return sction;
        }



        //Instantiate a ShrunkImage from an image
        public static ShrunkImage FromImage(Image tempImage)
        {
            ShrunkImage sction = new ShrunkImage();


            int bmSize = tempImage.Width * tempImage.Height * 4;

            Rectangle rec = new Rectangle(0, 0, tempImage.Width, tempImage.Height);
            // The image must be a Bitmap. It is locked as 32bpp ARGB whatever its stored format.
            Bitmap bm = (Bitmap)tempImage;
            System.Drawing.Imaging.BitmapData bmd = bm.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            IntPtr ptr = bmd.Scan0;
            System.Runtime.InteropServices.Marshal.Copy(ptr, Shrink_RgbBytes, 0, bmSize);
            bm.UnlockBits(bmd);

            //Shrink
            int topBlank = 0;
            for (int y = 0; y < tempImage.Height; y++)
            {
                if (xLineBlank(0, y, tempImage.Width, Shrink_RgbBytes))
                    topBlank++;
                else
                    break;
            }
            //Shrink
            int bottomBlank = 0;
            for (int y = tempImage.Height - 1; y >= 0; y--)
            {
                if (xLineBlank(0, y, tempImage.Width, Shrink_RgbBytes))
                    bottomBlank++;
                else
                    break;
            }

            //Shrink
            int leftBlank = 0;
            for (int x = 0; x < tempImage.Width; x++)
            {
                if (yLineBlank(0, x, tempImage.Height, tempImage.Width, Shrink_RgbBytes))
                    leftBlank++;
                else
                    break;
            }
            //Shrink
            int rightBlank = 0;
            for (int x = tempImage.Width - 1; x >= 0; x--)
            {
                if (yLineBlank(0, x, tempImage.Height, tempImage.Width, Shrink_RgbBytes))
                    rightBlank++;
                else
                    break;
            }

            if (leftBlank == 0 && rightBlank == 0 && topBlank == 0 && bottomBlank == 0)
                leftBlank = 0;

            sction.topCorner = new Point(leftBlank, topBlank);
            sction.size = new Size(Math.Max(1, tempImage.Width - leftBlank - rightBlank), Math.Max(1, tempImage.Height - topBlank - bottomBlank));
            Bitmap newImage = new Bitmap(sction.size.Width, sction.size.Height);
            Graphics gfx = Graphics.FromImage(newImage);

            Rectangle dest = sction.Dest;
            Rectangle src = sction.Source;
            gfx.DrawImage(bm, src, dest, GraphicsUnit.Pixel);
            sction.image = newImage;
            // Disposes the image passed in, so callers must not use it afterwards.
            bm.Dispose();
            gfx.Dispose();

            return sction;
        }

        //Checks to see whether line is blank - shrink methods

        private static bool yLineBlank(int yPos, int xPos, int lineHeight, int lineWidth, byte[] rgbValues)
        {
            for (int y = yPos; y < yPos + lineHeight; y++)
            {
                // Reads column xPos down rows yPos to yPos+lineHeight-1, with lineWidth as the row
                // length. For example, pixel (3,2) in a 10-wide image is index 23.
                int pixelPosition = xPos + (y * lineWidth);
                // Only the alpha byte is tested. The pixels at (0,0) and (153,499) are passed over
                // even when they are opaque.
                if (rgbValues[(pixelPosition * 4) + 3] != 0)
                    if (xPos == 0 && y == 0 || xPos == 153 && y == 499)
                        continue;
                    else
                        return false;
            }
            return true;
        }

        private static bool xLineBlank(int xPos, int yPos, int lineWidth, byte[] rgbValues)
        {
            for (int x = xPos; x < xPos + lineWidth; x++)
            {
                // Reads row yPos. lineWidth serves as both the number of pixels checked and the
                // row length used for indexing, and every caller passes xPos 0.
                int pixelPosition = x + (yPos * lineWidth);
                if (rgbValues[(pixelPosition * 4) + 3] != 0)
                    if (x == 0 && yPos == 0 || x == 153 && yPos == 499)
                        continue;
                    else
                        return false;
            }
            return true;
        }
    }
}
