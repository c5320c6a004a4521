/*
 * Holds a sprite's attached label: its text, colour, offset and flags for centring and staying
 * visible, defaulting to empty white text at zero offset.
 */
using System.Drawing;
using System.Drawing.Text;

namespace DXGraphics
{
    public class SpriteText
    {


        public bool m_attachedTextCentered = false;
        public bool m_attackedTextKeepVisible = false;
        public string m_attachedText = string.Empty;
        public System.Drawing.PointF m_attachedTextOffset = new System.Drawing.Point(0, 0);
        public System.Drawing.Color m_attachedTextColor = ARGBColors.White;

        public SpriteText()
        {
            //intentionally left blank
        }

      
    }
}
