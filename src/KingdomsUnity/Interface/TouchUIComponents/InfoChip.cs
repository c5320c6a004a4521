/*
 * Draws a chip from left, middle and right notification images, with a tinted icon square at the
 * left and a light, centred text label beside it. setText measures the text and sets the chip
 * width from it. resize then clears the controls and rebuilds the images and layout to fit that
 * width, choosing retina or standard images.
 */
using UnityEngine;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using System.Drawing;
using Kingdoms.Unity.Helper;

namespace KingdomsUnity.Interface.TouchUIComponents {
    class InfoChip : CSDHorzExtendingPanel {
        CSDImage icon = new CSDImage();
        CSDLabel label;

        public InfoChip(AssetLoading.BaseImage iconImage) {
            icon.Image = (UnityImage)iconImage;
            tint = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            icon.Colorise = AssetLoading.AssetLoader.styleManager.LightTextColor();
            label = CSDLabel.BodyText();
            label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            label.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            resize();
        }

        private void resize() {
            clearControls();
            if (!PlatformSettings.RetinaDisplay)
                Create(GFXLibrary.TouchNotification_Left, GFXLibrary.TouchNotification_Mid, GFXLibrary.TouchNotification_Right);
            else
                Create(GFXLibrary.TouchNotificationx2_Left, GFXLibrary.TouchNotificationx2_Mid, GFXLibrary.TouchNotificationx2_Right);

            // The height comes from the left image. The icon is a square filling that height less
            // a border top and bottom: for height 40 and border 4, a 32x32 icon at (4,4).
            Height = Left.Height;

            int iconWidth = Height - InterfaceMgr.border - InterfaceMgr.border;
            icon.Size = new Size(iconWidth, iconWidth);
            icon.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
            // The label takes the width right of the icon, less two borders.
            label.Size = new Size(Width - icon.Rectangle.Right - InterfaceMgr.border - InterfaceMgr.border, iconWidth);
            label.Position = new Point(icon.Rectangle.Right + InterfaceMgr.border, InterfaceMgr.border);
            addControl(label);
            addControl(icon);
        }

        public void setText(string text) {
            label.Text = text;
            // The label is widened before TextSize is read, so an earlier narrow width does not
            // cap the measurement. For border 4, icon 32 and text 50, Width = 4+32+4+50+4 = 94.
            label.Width = 1000;
            Width = InterfaceMgr.border + icon.Width + InterfaceMgr.border + label.TextSize.Width + InterfaceMgr.border;
            resize();
        }
    }
}
