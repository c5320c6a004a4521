/*
 * Builds a framed circular widget from two children: a clipped page container holding a
 * background, and a tinted frame image added after it. Pages go into the container, centred by
 * their current size. Text, icon and resource overlays are added to the frame control itself,
 * either centred or pushed past a chosen corner. The avatar variant is half again as tall as a big
 * button and uses a solid inset colour with the avatar frame. Otherwise the control is big-button
 * sized, with the style's dark tint and the circle frame.
 */
using System.Collections.Generic;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using KingdomsUnity.UnityHelpers;


namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
    public class CircleFrame : CSDImage
    {
        private CSDImage frame = new CSDImage();
        private CSDImage pageContainer = new CSDImage();
        /// <summary>
        /// Pages are kept in insertion order; getPage only reads the first.
        /// </summary>
        private List<CircleFramePage> pages = new List<CircleFramePage>();

        /// <summary>
        /// Static colours are read from the style manager once, when the class is first used.
        /// </summary>
        public static Color parentTileColor = AssetLoader.styleManager.DarkTextColor();

        /// <summary>
        /// Darker tint of the dark text colour, used as the avatar page background.
        /// </summary>
        public static Color widgetInsetColor = AssetLoading.AssetLoader.styleManager.DarkTextColor().DarkTint();

        /// <summary>
        /// This control will change even if you call it directly, just wrap another control round it
        /// </summary>
        /// <param name="frameTintColour">Tint applied to the frame</param>
        public CircleFrame(Color frameTintColour, bool avatar = false)
        {
            // Avatar height is 1.5 times the big button height with integer division, so 100
            // becomes 150 and 101 becomes 151.
            if (avatar)
            {
                Size = new Size(InterfaceMgr.bigButtonSize.Width, InterfaceMgr.bigButtonSize.Height + InterfaceMgr.bigButtonSize.Height / 2);

                pageContainer.Image = new BaseImage(widgetInsetColor.SysDrawToUnityColor());
                pageContainer.Size = Size;
                // The clip matches the control's own bounds, so pages larger than the frame are
                // cut at its edges.
                pageContainer.ClipRect = new Rectangle(0, 0, Width, Height);

                addControl(pageContainer);

                frame.Image = GFXLibrary.TouchAvatarFrame;
                frame.Size = Size;
                frame.Colorise = frameTintColour;

                addControl(frame);
            }
            else
            {
                Size = InterfaceMgr.bigButtonSize;

                // Non-avatar frames use the style's dark tint image as the page background.
                pageContainer.Image = AssetLoader.styleManager.DarkTint();
                pageContainer.Size = Size;
                pageContainer.ClipRect = new Rectangle(0, 0, Width, Height);

                addControl(pageContainer);

                frame.Image = GFXLibrary.TouchCircleFrame;
                frame.Size = Size;
                frame.Colorise = frameTintColour;

                addControl(frame);
            }
        }

        /// <summary>
        /// This control will change even if you call it directly, just wrap another control round it
        /// </summary>
        public CircleFrame(bool avatar = false)
        {
            // Same layout as the other constructor, except the frame is tinted with the style's
            // dark text colour instead of a caller's colour.
            if (avatar)
            {
                Size = new Size(InterfaceMgr.bigButtonSize.Width, InterfaceMgr.bigButtonSize.Height + InterfaceMgr.bigButtonSize.Height / 2);

                pageContainer.Image = new BaseImage(widgetInsetColor.SysDrawToUnityColor());
                pageContainer.Size = Size;
                pageContainer.ClipRect = new Rectangle(0, 0, Width, Height);

                addControl(pageContainer);

                frame.Image = GFXLibrary.TouchAvatarFrame;
                frame.Size = Size;
                frame.Colorise = AssetLoader.styleManager.DarkTextColor();

                addControl(frame);
            }
            else
            {
                Size = InterfaceMgr.bigButtonSize;

                pageContainer.Image = AssetLoader.styleManager.DarkTint();
                pageContainer.Size = Size;
                pageContainer.ClipRect = new Rectangle(0, 0, Width, Height);

                addControl(pageContainer);

                frame.Image = GFXLibrary.TouchCircleFrame;
                frame.Size = Size;
                frame.Colorise = AssetLoader.styleManager.DarkTextColor();

                addControl(frame);
            }
        }


        /// <summary>
        /// Resizes the frame and the clipped page container with it; pages keep their own size.
        /// </summary>
        public void SetSize(Size size)
        {
            // Size is set first because the clip rect below is built from this control's new Width
            // and Height.
            Size = size;
            pageContainer.Size = size;
            pageContainer.ClipRect = new Rectangle(0, 0, Width, Height);
            frame.Size = size;
        }

        public void addPage(CircleFramePage page)
        {
            pages.Add(page);

            // Centres the page by its current size, so size it before adding: a 100-wide container
            // and an 80-wide page give X 10. A later SetSize does not move pages already added.
            page.Position = new Point(pageContainer.Width / 2 - page.Width / 2, pageContainer.Height / 2 - page.Height / 2);

            pageContainer.addControl(page);
        }

        //Only have one page for the moment
        public CircleFramePage getPage()
        {
            // Returns the first page added, or null when none has been.
            if (pages.Count > 0)
            {
                return pages[0];
            }

            return null;
        }

        /// <summary>
        /// Returns the overlay so the caller can set its Text.
        /// </summary>
        public CircleTextOverlay addTextOverlay()
        {
            CircleTextOverlay textOverlay = new CircleTextOverlay();

            // Centres on the frame's size, which matches this control after the constructors and
            // SetSize.
            textOverlay.Position = new Point(frame.Width / 2 - textOverlay.Width / 2, frame.Height / 2 - textOverlay.Height / 2);

            addControl(textOverlay);

            return textOverlay;
        }

        public CircleTextOverlay addTextOverlay(InterfaceMgr.Corner corner)
        {
            CircleTextOverlay textOverlay = new CircleTextOverlay();

            // Corner positions overhang the frame by padding plus border sideways and by two
            // borders vertically. With padding 10 and border 5, TOPLEFT is (-15, -10) and
            // BOTTOMRIGHT is (Width - overlay width + 15, Height - overlay height + 10). A Corner
            // not listed leaves Position unset here.
            if (corner == InterfaceMgr.Corner.TOPLEFT)
            {
                textOverlay.Position = new Point(-InterfaceMgr.padding - InterfaceMgr.border, -InterfaceMgr.border - InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.TOPRIGHT)
            {
                textOverlay.Position = new Point(Width - textOverlay.Width + InterfaceMgr.padding + InterfaceMgr.border, -InterfaceMgr.border - InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.BOTTOMLEFT)
            {
                textOverlay.Position = new Point(-InterfaceMgr.padding - InterfaceMgr.border, Height - textOverlay.Height + InterfaceMgr.border + InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.BOTTOMRIGHT)
            {
                textOverlay.Position = new Point(Width - textOverlay.Width + InterfaceMgr.padding + InterfaceMgr.border, Height - textOverlay.Height + InterfaceMgr.border + InterfaceMgr.border);
            }

            // The overlay is a child of the frame control, not of the page container, so the
            // container's clip does not apply to it.
            addControl(textOverlay);

            return textOverlay;
        }

        public CircleIconOverlay addIconOverlay()
        {
            CircleIconOverlay iconOverlay = new CircleIconOverlay();

            iconOverlay.Position = new Point(frame.Width / 2 - iconOverlay.Width / 2, frame.Height / 2 - iconOverlay.Height / 2);

            addControl(iconOverlay);

            return iconOverlay;
        }

        //If top right, or bottom right we need to offset OUTSIDE the frame area							
        public CircleIconOverlay addIconOverlay(InterfaceMgr.Corner corner)
        {
            // Uses the same corner offsets as addTextOverlay.
            CircleIconOverlay iconOverlay = new CircleIconOverlay();

            //At anytime you could draw partially off screen edge when we clamp outside
            if (corner == InterfaceMgr.Corner.TOPLEFT)
            {
                iconOverlay.Position = new Point(-InterfaceMgr.padding - InterfaceMgr.border, -InterfaceMgr.border - InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.TOPRIGHT)
            {
                iconOverlay.Position = new Point(Width - iconOverlay.Width + InterfaceMgr.padding + InterfaceMgr.border, -InterfaceMgr.border - InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.BOTTOMLEFT)
            {
                iconOverlay.Position = new Point(-InterfaceMgr.padding - InterfaceMgr.border, Height - iconOverlay.Height + InterfaceMgr.border + InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.BOTTOMRIGHT)
            {
                iconOverlay.Position = new Point(Width - iconOverlay.Width + InterfaceMgr.padding + InterfaceMgr.border, Height - iconOverlay.Height + InterfaceMgr.border + InterfaceMgr.border);
            }

            addControl(iconOverlay);

            return iconOverlay;
        }

        public TouchResourceCircle addResourceOverlay(InterfaceMgr.Corner corner, GameResource resource)
        {
            // Same corner placement as the overlays, for a resource circle built from the given
            // resource.
            TouchResourceCircle resourceOverlay = new TouchResourceCircle(resource);

            //At anytime you could draw partially off screen edge when we clamp outside
            if (corner == InterfaceMgr.Corner.TOPLEFT)
            {
                resourceOverlay.Position = new Point(-InterfaceMgr.padding - InterfaceMgr.border, -InterfaceMgr.border - InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.TOPRIGHT)
            {
                resourceOverlay.Position = new Point(Width - resourceOverlay.Width + InterfaceMgr.padding + InterfaceMgr.border, -InterfaceMgr.border - InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.BOTTOMLEFT)
            {
                resourceOverlay.Position = new Point(-InterfaceMgr.padding - InterfaceMgr.border, Height - resourceOverlay.Height + InterfaceMgr.border + InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.BOTTOMRIGHT)
            {
                resourceOverlay.Position = new Point(Width - resourceOverlay.Width + InterfaceMgr.padding + InterfaceMgr.border, Height - resourceOverlay.Height + InterfaceMgr.border + InterfaceMgr.border);
            }

            addControl(resourceOverlay);

            return resourceOverlay;
        }
    }
}
