/*
 * Builds a horizontally extending panel at minimum button height. The two constructors differ only
 * in width: three minimum button widths, or the width the caller gives. Both draw it either from
 * the rounded button images through CreateTouchscreenButtonHack or from the flat x2 button images
 * through CreateTouchscreenButton. Both then tint it with the style's dark text colour at 0.8
 * alpha.
 */
using System;
using System.Linq;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
    /// <summary>
    /// a horizontally extending touch panel, drawn rounded or flat
    /// </summary>
    public class TouchHorzExtendingPanel : CSDHorzExtendingPanel
    {
        /// <summary>
        /// the basic construction, three minimum button widths wide
        /// </summary>
        public TouchHorzExtendingPanel(bool rounded = false)
        {
            // For any non-negative button width, the Max always yields three widths: a 60 wide
            // button gives 180.
            Width = Math.Max(InterfaceMgr.minButtonSize.Width * 3, InterfaceMgr.minButtonSize.Width);
            Height = InterfaceMgr.minButtonSize.Height;

            if (rounded)
            {
                CreateTouchscreenButtonHack(GFXLibrary.touch_roundbtn_left, GFXLibrary.touch_roundbtn_mid, GFXLibrary.touch_roundbtn_right);
            }
            else
            {
                CreateTouchscreenButton(GFXLibrary.touch_btn_leftx2, GFXLibrary.touch_btn_midx2, GFXLibrary.touch_btn_rightx2);
            }
            tint = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            Alpha = 0.8f;
        }

        /// <summary>
        /// the basic construction with a given width
        /// </summary>
        public TouchHorzExtendingPanel(int width, bool rounded = false)
        {
            // The given width is used as is, with no minimum applied.
            Width = width;
            Height = InterfaceMgr.minButtonSize.Height;
            if (rounded)
            {
                CreateTouchscreenButtonHack(GFXLibrary.touch_roundbtn_left, GFXLibrary.touch_roundbtn_mid, GFXLibrary.touch_roundbtn_right);
            }
            else
            {
                CreateTouchscreenButton(GFXLibrary.touch_btn_leftx2, GFXLibrary.touch_btn_midx2, GFXLibrary.touch_btn_rightx2);
            }
            tint = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            Alpha = 0.8f;
        }
    }
}
