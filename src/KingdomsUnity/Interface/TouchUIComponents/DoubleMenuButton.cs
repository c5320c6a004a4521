/*
 * A rounded, tinted button with an icon on the left and a centred text label, used as a menu
 * entry. Its child controls are laid out only when Size is assigned through this class, so a size
 * needs to be set after construction for the icon and label to be placed. EnableButton and
 * DisableButton switch clicking on and off, and restore or dim the button, icon and label
 * together.
 */
using System;
using System.Linq;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;
using UnityImage = Kingdoms.UnityImage;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class DoubleMenuButton : CSDExtendingPanel
    {
        private CSDImage image;
        private CSDLabel label;

        public DoubleMenuButton(BaseImage icon, string text, CSDControl.CSD_ClickDelegate clickDelegate)
        {
            animationType = ButtonAnimationTypes.EASE;
            setClickDelegate(clickDelegate);
            CreateRounded();
            tint = AssetLoader.styleManager.ButtonNormalColor();

            image = new CSDImage();
            image.Image = (UnityImage)icon;
            addControl(image);
            
            label = CSDLabel.ButtonText();
            label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            label.SetColor(AssetLoader.styleManager.LightTextColor());
            label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            label.Text = text;
            addControl(label);
        }

        /// <summary>
        /// Declared without override, this setter hides the base Size, so only assignments made
        /// through a DoubleMenuButton reference re-run updateSize.
        /// </summary>
        public Size Size
        {
            set
            {
                base.Size = value;
                updateSize();
            }
        }

        public void EnableButton()
        {
            Enabled = true;
            Alpha = 1;
            image.Alpha = 1;
            label.SetColor(AssetLoader.styleManager.LightTextColor());
        }

        public void DisableButton()
        {
            Enabled = false;
            // The disabled state uses quarter alpha on both the button and the icon and a dark
            // grey label.
            Alpha = 0.25f;
            image.Alpha = 0.25f;
            label.SetColor(ARGBColors.DarkGray);
        }
        
        public void ChangeText(string text)
        {
            label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            label.Text = text;
            // Fits the new text within the label's current size, which updateSize set.
            label.FitTextInSize();
        }
        
        private void updateSize()
        {
            // The icon side is the smaller of the height less four borders and 1.25 minimum button
            // heights; e.g. height 80, border 5 and a minimum height of 40 give min(60, 50) = 50.
            int imageSize = Math.Min(Height - InterfaceMgr.border * 4, (int)(InterfaceMgr.minButtonSize.Height * 1.25f));
            image.Size = new Size(imageSize, imageSize);
            image.Position = new Point(InterfaceMgr.border * 2, Height / 2 - image.Height / 2);
            label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            // The label fills the width to the right of the icon less three borders, and the full
            // height less one border at the top and one at the bottom.
            label.Size = new Size(Width - image.Rectangle.Right - InterfaceMgr.border * 3, Height - InterfaceMgr.border * 2);
            label.Position = new Point(image.Rectangle.Right + InterfaceMgr.border, InterfaceMgr.border);
            label.FitTextOnRow();
        }
    }
}
