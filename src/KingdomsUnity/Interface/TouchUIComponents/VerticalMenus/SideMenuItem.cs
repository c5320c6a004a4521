/*
 * A single row control for the vertical side menus. It has a rounded, tinted background panel, an
 * icon on the left, an action icon on the right that stays hidden until ActionImage is set, and a
 * label filling the space between the two. The constructor and the Size setter lay out the
 * children the same way, so resizing a row re-flows its contents. Highlighting swaps the label's
 * font style, the action icon's colour and the panel's opacity. SideNavItem adds a right arrow as
 * the action image and a font-size setter.
 */
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    public class SideMenuItem : CSDControl
    {
        protected CSDImage icon = new CSDImage();
        protected CSDLabel label = CSDLabel.ButtonText();
        protected CSDImage actionIcon =  new CSDImage();
        protected CSDExtendingPanel panel = new CSDExtendingPanel();

        /// <summary>
        /// Starts false. The constructor's panel alpha of 0.6 matches the unhighlighted look, but
        /// it does not set the underline font that IsHighlighted = false applies.
        /// </summary>
        bool highlighted;

        public SideMenuItem()
        {
            // The panel takes the row's size at construction. The Size setter resizes it again and
            // rounds its corners.
            panel.Size = Size;
            panel.Position = System.Drawing.Point.Empty;
            panel.tint = AssetLoader.styleManager.ButtonNormalColor();
            panel.Alpha = 0.6f;
            this.addControl(panel);
            
            this.Icon = GFXLibrary.TouchCross;
            this.icon.SetColor(AssetLoader.styleManager.LightTextColor());
            this.addControl(this.icon);
            this.icon.centerVertically(InterfaceMgr.padding);

            this.actionIcon.Image = (UnityImage)GFXLibrary.TouchArrowUp;
            // Alpha 120 of 255 dims the arrow. The same value is used in ActionImage and in the
            // unhighlighted state.
            this.actionIcon.SetColor(System.Drawing.Color.FromArgb(120, AssetLoader.styleManager.DarkTextColor()));
            this.actionIcon.Size = InterfaceMgr.IconSize;
            this.addControl(this.actionIcon);
            this.actionIcon.centerVertically(Width - actionIcon.Width - InterfaceMgr.padding);
            this.actionIcon.Visible = false;

            this.addControl(this.label);
            this.label.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            this.label.Color = AssetLoader.styleManager.LightTextColor();
            // The label spans from the icon's right edge to the action icon's left edge. For
            // example, an icon ending at 60 and an action icon starting at 300 give a width of 240
            // before padding is taken off. The label then starts at icon right plus padding.
            this.label.Size = new Size(( this.actionIcon.Rectangle.Left - this.icon.Rectangle.Right), this.Height);
            this.label.subtractPadding();
            this.label.centerVertically((icon.Rectangle.Right + InterfaceMgr.padding));
            this.label.Text = "Label";

            this.isAnimated = true;
        }

        /// <summary>
        /// Clears the other delegate on the action icon, so only the plain click or the
        /// confirmation handler is active. confirmationText is used only when needsConfirmation is
        /// true.
        /// </summary>
        public void setActionDelegate(CSDControl.CSD_ClickDelegate callback, bool needsConfirmation = false , string confirmationText = "")
        {
            if (needsConfirmation)
            {
                actionIcon.setClickDelegate(null);
                actionIcon.setConfirmationDelegate(callback, confirmationText);
            }
            else
            {
                actionIcon.setConfirmationDelegate(null);
                actionIcon.setClickDelegate(callback);
            }
            
        }

        public AssetLoading.BaseImage Icon
        {
            set
            {
                // The cast throws InvalidCastException if the image is a BaseImage that is not a
                // UnityImage. Each new image is resized to InterfaceMgr.IconSize.
                this.icon.Image = (UnityImage)value;
                this.icon.Size = InterfaceMgr.IconSize;
            }
        }

        public string Text
        {
            get
            {
                return this.label.Text;
            }
            set
            {
                this.label.Text = value;
            }
        }

        public UnityImage ActionImage
        {
            get
            {
                return this.actionIcon.Image;
            }
            // Setting an image also makes the action icon visible, resets it to the dim colour and
            // pins it to the right padding. It therefore replaces any colour set earlier through
            // ActionColour or IsHighlighted.
            set
            {
                this.actionIcon.Image = value;
                this.actionIcon.SetColor(System.Drawing.Color.FromArgb(120, AssetLoader.styleManager.DarkTextColor()));
                this.actionIcon.Size = InterfaceMgr.IconSize;
                this.actionIcon.centerVertically(Width - actionIcon.Width - InterfaceMgr.padding);
                
                actionIcon.Visible = true;
            }
        }

        public System.Drawing.Color ActionColour
        {
            get
            {
                // If the action icon is null, the getter reports Black and the setter does
                // nothing.
                if (actionIcon != null)
                    return actionIcon.GetColor();

                return System.Drawing.Color.Black;
            }
            set
            {
                if (actionIcon != null)
                    this.actionIcon.SetColor(value);
            }
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // base.Size must be set first, because Width and Height below read it. The action
                // icon must be placed before the label is sized, since the label width is taken
                // from actionIcon.Rectangle.Left.
                base.Size = value;
                
                this.panel.Size = value;
                this.panel.CreateRounded();
                
                this.icon.centerVertically(InterfaceMgr.padding);
                this.actionIcon.centerVertically(Width - actionIcon.Width - InterfaceMgr.padding);
                this.label.Size = new Size((actionIcon.Rectangle.Left - icon.Rectangle.Right), Height);
                this.label.subtractPadding();
                this.label.centerVertically((icon.Rectangle.Right + InterfaceMgr.padding));
            }
        }

        /// <summary>
        /// Shrinks the label's font until its text fits on one row.
        /// </summary>
        public void FitTextOnRow()
        {
            this.label.FitTextOnRow();
        }

        /// <summary>
        /// The label takes the room of the hidden action icon too, up to the row's right padding.
        /// </summary>
        public void SetLabelMaxWidth()
        {
            // For example, a row width of 400, a label X of 70 and padding 10 give a width of 320.
            this.label.Width = Width - this.label.X - InterfaceMgr.padding;
        }

        /// <summary>
        /// The label spans the whole row, its text centred.
        /// </summary>
        public void CentreLabel()
        {
            this.label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            this.label.Size = Size;
            this.label.Position = System.Drawing.Point.Empty;
        }

        
        /// <summary>
        /// The setter applies its styling even if the value has not changed. true gives regular
        /// text, a light action icon and an opaque panel. false gives underlined text, a dimmed
        /// icon and 0.6 panel alpha.
        /// </summary>
        public virtual bool IsHighlighted
        {
            get
            {
                return this.highlighted;
            }
            set
            {
                if (value)
                {
                    this.label.Font = Kingdoms.FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), System.Drawing.FontStyle.Regular);
                    this.actionIcon.SetColor(AssetLoader.styleManager.LightTextColor());
                    this.panel.Alpha = 1.0f;
                }
                else
                {
                    this.label.Font = Kingdoms.FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), System.Drawing.FontStyle.Underline);
                    this.actionIcon.SetColor(System.Drawing.Color.FromArgb(120, AssetLoader.styleManager.DarkTextColor()));
                    this.panel.Alpha = 0.6f;
                }
                this.highlighted = value;
            }
        }

        /// <summary>
        /// Reads and writes only the background panel's opacity. The icon and label are not
        /// affected.
        /// </summary>
        public float Alpha
        {
            get
            {
                return panel.Alpha;
            }
            set
            {
                panel.Alpha = value;
            }
        }

        /// <summary>
        /// Tints only the background panel, not the icon or the label.
        /// </summary>
        public override void SetColor(System.Drawing.Color c)
        {
            if (panel != null)
                panel.tint = c;
        }
    }



    /// <summary>
    /// A menu row that always shows a right arrow as its action image, set through ActionImage,
    /// which also makes it visible.
    /// </summary>
    public class SideNavItem : SideMenuItem
    {
        public SideNavItem()
            : base()
        {
            ActionImage = (UnityImage)GFXLibrary.TouchArrowRight;
        }

        /// <summary>
        /// The setter always uses the Regular style, so it removes the underline that IsHighlighted
        /// = false applies.
        /// </summary>
        public int FontSize
        {
            get
            {
                return label.Font.font.fontSize;
            }
            set
            {
                this.label.Font = Kingdoms.FontManager.GetFont("Arial", value, System.Drawing.FontStyle.Regular);
            }
        }
        
    }
}
