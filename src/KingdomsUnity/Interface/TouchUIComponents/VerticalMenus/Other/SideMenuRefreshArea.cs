/*
 * A pullable strip built on SideMenuItem. Both icons are hidden, the panel is half transparent,
 * and the label sits at the bottom. The owner reports the current pull distance to HandlePull,
 * which recolours the strip past one minimum button height. On release it calls Trigger, which
 * runs the stored delegate past two heights.
 */
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using Kingdoms;

using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.Other
{
    public class SideMenuRefreshArea : SideMenuItem
    {
        /// <summary>
        /// Set through SetReleaseDelegate. It may stay null, in which case Trigger does nothing.
        /// </summary>
        private CSDControl.CSD_ClickDelegate onRelease;

        public SideMenuRefreshArea()
            : base()
        {
            SetColor(AssetLoader.styleManager.ButtonCancelColor());
            this.Alpha = 0.5f;
            this.label.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            this.icon.Visible = false;
            this.actionIcon.Visible = false;
        }

        public void SetReleaseDelegate(CSDControl.CSD_ClickDelegate releaseDelegate)
        {
            this.onRelease = releaseDelegate;
        }


        /// <summary>
        /// With minButtonSize.Height 40, a pull of 81 or more fires the delegate and 80 does not.
        /// Pulls from 41 to 80 change the colour in HandlePull but fire nothing on release.
        /// </summary>
        public void Trigger(int distancePulled)
        {
            if (distancePulled > InterfaceMgr.minButtonSize.Height * 2)
            {
                if (onRelease != null)
                    onRelease();
            }
        }

        /// <summary>
        /// Strictly greater than one minimum button height turns the strip light; anything else
        /// restores the cancel colour, so pulling back undoes the change.
        /// </summary>
        public void HandlePull(int distancePulled)
        {
            if (distancePulled > InterfaceMgr.minButtonSize.Height)
            {
                SetColor(AssetLoader.styleManager.LightTextColor());
            }
            else
            {
                SetColor(AssetLoader.styleManager.ButtonCancelColor());
            }
        }

        /// <summary>
        /// Moves the label text to the top edge instead of the bottom.
        /// </summary>
        public void setToLower()
        {
            this.label.Alignment = CSD_Text_Alignment.TOP_CENTER;
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
            // Repeats the base class layout of icon, action icon and label for the new size. The
            // background panel is not resized or re-rounded here.
            set
            {
                base.Size = value;
                this.icon.centerVertically(InterfaceMgr.padding);
                this.actionIcon.centerVertically(Width - actionIcon.Width - InterfaceMgr.padding);
                this.label.Size = new Size((actionIcon.Rectangle.Left - icon.Rectangle.Right), Height);
                this.label.subtractPadding();
                this.label.centerVertically((icon.Rectangle.Right + InterfaceMgr.padding));
            }
        }
      
    }
}
