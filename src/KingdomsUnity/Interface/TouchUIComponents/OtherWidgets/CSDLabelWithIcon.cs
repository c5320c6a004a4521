/*
 * Shows a small icon with a white body-text label to its right. Changes to the alignment, icon,
 * text or size re-run resize, which lays out both children within the control's width.
 */
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;


namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
    internal class CSDLabelWithIcon : CSDControl
    {
        private CSDLabel label = CSDLabel.BodyText();
        private CSDImage icon = new CSDImage();
        private CSD_Text_Alignment m_alignment = CSD_Text_Alignment.CENTER_LEFT;

        public CSDLabelWithIcon()
        {
            label.Color = ARGBColors.White;
            label.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.BodyTextSize(), FontStyle.Regular);

            addControl(label);
            addControl(icon);
        }

        public CSD_Text_Alignment Alignment
        {
            get
            {
                return m_alignment;
            }
            set
            {
                m_alignment = value;
                resize();
            }
        }


        public UnityImage Icon
        {
            get
            {
                return icon.Image;
            }
            set
            {
                icon.Image = value;
                resize();
            }
        }

        /// <summary>
        /// Declared with new, so code holding this control as a CSDControl reaches the base Text,
        /// not the label.
        /// </summary>
        new public string Text
        {
            get
            {
                return label.Text;
            }
            set
            {
                label.Text = value;
                resize();
            }
        }

        public override Size Size
        {
            set
            {
                base.Size = value;
                resize();
            }
            get
            {
                return base.Size;
            }
        }

        public Size TextSize
        {
            get
            {
                return label.TextSize;
            }
        }

        private void resize()
        {
            icon.Size = InterfaceMgr.MicroIconSize;

            icon.Position = new Point(0, 0);
            label.X = icon.Width + InterfaceMgr.border;
            // The label first gets the width left beside the icon and a tall height, so its text
            // is measured within that width; it then shrinks to the measured size.
            label.Size = new Size(Width - label.X, 200); //hack size because it will get correctly resized after
            label.Size = label.TextSize; //make sure it's proper size or else it won't be centered correctly
            label.Y = icon.Height / 2 - label.Height / 2;

            //Aligns the icon + text in the center of the rect
            if (Alignment == CSD_Text_Alignment.CENTER_CENTER)
            {
                // The label's right edge equals icon width plus border plus text width, so this
                // centres the pair. Example: a 200-wide control, 20-wide icon, border 5 and
                // 50-wide text give icon X 63 and label X 88.
                int powerText = label.Rectangle.Right;
                icon.X = Width / 2 - powerText / 2;
                label.X = icon.Rectangle.Right + InterfaceMgr.border;
            }
            else
            {
                // Every other alignment puts the icon at the left edge.
                icon.X = 0;
                label.X = icon.Rectangle.Right + InterfaceMgr.border;
            }
        }
    }
}
