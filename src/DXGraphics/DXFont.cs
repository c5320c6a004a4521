/*
 * Describes a font by family, pixel height (default 18) and a weight scale, and declares a font
 * type with init, draw, measure and dispose calls, whose bodies as shown do no work.
 */
using System.Drawing;


namespace DXGraphics
{
    public class FontDesc
    {
        public string Family = string.Empty;
        public int Height = 18;

        public Weighting Weight
        {
            // An assigned weight is discarded; nothing stores or reads it.
            set {}
        }

        public enum Weighting
        {
            Light = 0,
            Normal = 1,
            Medium = 2,
            SemiBold = 3,
            Bold = 4,
        }
    }

    public class DXFont
    {

        public DXFont()
        {
        }

        public void initFont(SlimDX.Direct3D9.Device newDev, FontDesc myDesc)
        {
            
        }

        public void dispose()
        {
            
        }

        public void drawText(string text, float x, float y, Color col, bool centered)
        {
           
        }

        public Rectangle getTextSize(string text)
        {
            // Every string measures as an all-zero rectangle, so callers get zero width and
            // height.
            return new Rectangle();
        }
    }
}
