/*
 * A touch-screen control that shows a journey between two villages: a framed village icon for each
 * end, their names, an arrow between them and a time badge on the arrow. Either constructor
 * funnels into init, which builds the child controls, lays them out vertically or horizontally and
 * finally sizes the whole control to fit. Tapping a frame reads the village ID stored in that
 * frame's Data and switches the touch interface to a find-on-map state for that village. SetTime,
 * SetDate and AddText each overwrite the same time badge text, so whichever is called last wins.
 */
using System;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.World;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class JourneyIndicator : CSDImage
    {
        /// <summary>
        /// This is a control that looks like a part of the Map Movement window that the desktop has.
        /// it's the icons with the frames and the text and the arrow pointing downwards inside of it
        /// </summary>

        #region member variables
        
        CSDImage m_fromFrame = new CSDImage();
        CSDImage m_toFrame = new CSDImage();

        CSDImage m_fromIcon = new CSDImage();
        CSDImage m_toIcon = new CSDImage();
        CSDImage m_arrowImage = new CSDImage();
        CSDImage m_directionIndicator = new CSDImage();
        CSDLabel m_fromLabel = CSDLabel.LabelText();
        CSDLabel m_toLabel = CSDLabel.LabelText();

        protected CSDButton m_timeLabel = new CSDButton();

        /// <summary>
        /// Chooses the layout in init: VERTICAL stacks from-frame, arrow and to-frame top to
        /// bottom, while HORIZONTAL places them left to right.
        /// </summary>
        public enum style { VERTICAL, HORIZONTAL };

        #endregion

        #region init method

        /// <summary>
        /// Resolves display names from the world by ID, falling back to getVillageName whenever
        /// getVillageNameOrType returns an empty string.
        /// </summary>
        public JourneyIndicator(int fromVillageID, int toVillageID, style indicatorStyle, int size)
		{
            string fromName = GameEngine.Instance.World.getVillageNameOrType(fromVillageID);
            if (fromName == string.Empty)
            {
                fromName = GameEngine.Instance.World.getVillageName(fromVillageID);
            }

            string toName = GameEngine.Instance.World.getVillageNameOrType(toVillageID);
            if (toName == string.Empty)
            {
                toName = GameEngine.Instance.World.getVillageName(toVillageID);
            }

            init(fromName, fromVillageID, toName, toVillageID, indicatorStyle, size); 
		}

        /// <summary>
        /// Takes the display names as given, with no world lookup, so the caller decides what text
        /// appears under each frame.
        /// </summary>
        public JourneyIndicator(string fromName, int fromVillageID, string targetName, int toVillageID, style indicatorStyle, int size)
        {
            init(fromName, fromVillageID, targetName, toVillageID, indicatorStyle, size);
        }

        /// <summary>
        /// only have 1 peice of code is a hack so that we have a Journey indicator created with the To Village as being this village
        /// this is for the case were the player is returning to their village.
        /// </summary>
        public void init(string fromName, int fromVillageID, string targetName, int toVillageID, style indicatorStyle, int size)
        {
            // set up the arrow image
            m_arrowImage.Image = AssetLoader.styleManager.ButtonNormal();
            addControl(m_arrowImage);


            // set up the to and from frames
            m_fromFrame.Image = GFXLibrary.TouchResourceCircle;
            m_fromFrame.Colorise = AssetLoader.styleManager.ButtonNormalColor();
            m_fromFrame.Size = InterfaceMgr.minButtonSize;
            // The village ID rides on the frame's Data so that the shared clickOnTarget handler
            // can tell which end was tapped.
            m_fromFrame.Data = fromVillageID;
            m_fromFrame.setClickDelegate(new CSDControl.CSD_ClickDelegate(clickOnTarget));
            addControl(m_fromFrame);

            m_toFrame.Image = GFXLibrary.TouchResourceCircle;
            m_toFrame.Colorise = AssetLoader.styleManager.ButtonNormalColor();
            m_toFrame.Size = InterfaceMgr.minButtonSize;
            m_toFrame.Data = toVillageID;
            m_toFrame.setClickDelegate(new CSDControl.CSD_ClickDelegate(clickOnTarget));
            addControl(m_toFrame);

            int fromSize = GameEngine.Instance.World.getVillageSize(fromVillageID);
            m_fromIcon.Image = GFXLibrary.GetVillageMapIcon(fromSize);
            m_fromIcon.Size = InterfaceMgr.IconSize;
            m_fromFrame.addControl(m_fromIcon);
            // Centring happens after the icon is added to the frame, so the frame is its parent
            // when it is centred.
            m_fromIcon.centerOnParent();


            int toSize = GameEngine.Instance.World.getVillageSize(toVillageID);
            m_toIcon.Image = GFXLibrary.GetVillageMapIcon(toSize);
            m_toIcon.Size = InterfaceMgr.IconSize;
            m_toFrame.addControl(m_toIcon);
            m_toIcon.centerOnParent();

            // set up the column text for the from column
            m_fromLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
            // The width comes from this control's Width as it stands during init, before Size is
            // set at the end; the horizontal layout later replaces it with the arrow length.
            m_fromLabel.Size = new System.Drawing.Size(Width - InterfaceMgr.padding - InterfaceMgr.padding, (int)AssetLoader.styleManager.LabelTextSize());
            m_fromLabel.Color = AssetLoader.styleManager.DarkTextColor();
            addControl(m_fromLabel);

            m_directionIndicator.Colorise = AssetLoader.styleManager.ButtonNormalColor();
            // The direction indicator and the time badge are children of the arrow, so the
            // positions given to them later are relative to the arrow, not to this control.
            m_arrowImage.addControl(m_directionIndicator);

            m_timeLabel.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.TimeIcon);
            m_arrowImage.addControl(m_timeLabel);

            // set up the column text for the to column
            m_toLabel.Alignment = CSD_Text_Alignment.TOP_RIGHT;
            m_toLabel.Size = new System.Drawing.Size(Width - InterfaceMgr.padding - InterfaceMgr.padding, (int)AssetLoader.styleManager.LabelTextSize());
            m_toLabel.Color = AssetLoader.styleManager.DarkTextColor();
            addControl(m_toLabel);
            
            // If the style matches neither branch, no positions are set, but Size is still
            // computed from the to-frame and to-label.
            if (indicatorStyle == style.VERTICAL)
            {
                // size our arrow
                m_arrowImage.Size = new System.Drawing.Size(InterfaceMgr.padding, size);

                // set the down arrow (taking it from the top corner
                m_directionIndicator.Image = GFXLibrary.TouchArrowDown;

                // set the position of the two icons.
                m_fromFrame.Position = new System.Drawing.Point(Width / 2 - m_fromFrame.Width / 2, InterfaceMgr.padding); // should be top center
                m_fromLabel.Position = new System.Drawing.Point(InterfaceMgr.padding, m_fromFrame.Rectangle.Bottom);
                // The x offset uses only the frame's width, measured from this control's left
                // edge, and the y starts one padding below the from-label.
                m_arrowImage.Position = new System.Drawing.Point(m_fromFrame.Width / 2 - m_arrowImage.Width / 2, m_fromLabel.Rectangle.Bottom + InterfaceMgr.padding);
                m_toFrame.Position = new System.Drawing.Point(Width / 2 - m_toFrame.Width / 2, m_arrowImage.Rectangle.Bottom + InterfaceMgr.padding);
                m_toLabel.Position = new System.Drawing.Point(InterfaceMgr.padding, m_toFrame.Rectangle.Bottom);

                m_fromLabel.Text = fromName;
                // The text is set before the height is shrunk to TextSize, because the measured
                // size depends on the text.
                m_fromLabel.Height = m_fromLabel.TextSize.Height;
                m_toLabel.Text = targetName;
                m_toLabel.Height = m_toLabel.TextSize.Height;

                 m_timeLabel.Position = new System.Drawing.Point(m_arrowImage.Width / 2 - m_timeLabel.Width / 2,
                                                                 m_arrowImage.Height / 2 - m_timeLabel.Height / 2); // center to the ge
            }
            else if (indicatorStyle == style.HORIZONTAL)
            {
                // size our arrow
                m_arrowImage.Size = new System.Drawing.Size(size, InterfaceMgr.padding);

                // set the position of the two icons.
                m_fromFrame.Position = new System.Drawing.Point(0, 0);    // top left
                // The arrow begins at the horizontal centre of the from-frame and is vertically
                // centred on it; with a 64-pixel frame and padding 10 it sits at (32, 27).
                m_arrowImage.Position = new System.Drawing.Point(m_fromFrame.Width / 2, m_fromFrame.Height / 2 - m_arrowImage.Height / 2);


                // set the right arrow maintaining it's shape
                m_directionIndicator.Image = GFXLibrary.PopoverArrowRight;
                // Centres the right-pointing arrowhead within the arrow's bounds, keeping the
                // image's own size.
                m_directionIndicator.Position = new System.Drawing.Point(m_arrowImage.Width / 2 - m_directionIndicator.Width / 2,
                                                                         m_arrowImage.Height / 2 - m_directionIndicator.Height / 2);


                m_fromLabel.Width = m_arrowImage.Width;
                m_toLabel.Width = m_arrowImage.Width;

                // move the labels around

                m_fromLabel.Position = new System.Drawing.Point(0, m_fromFrame.Rectangle.Bottom + InterfaceMgr.padding);
                // Centres the to-frame on the arrow's right end: with the arrow at x 32 and size
                // 200, its right edge is 232, so a 64-wide frame goes to x 200.
                m_toFrame.Position = new System.Drawing.Point(m_arrowImage.Rectangle.Right - m_toFrame.Width / 2, 0);
                // Right-aligns the to-label with the to-frame, since both labels are as wide as
                // the arrow.
                m_toLabel.Position = new System.Drawing.Point(m_toFrame.Rectangle.Right - m_toLabel.Width,
                                                              m_toFrame.Rectangle.Bottom + InterfaceMgr.padding);

                m_fromLabel.Text = fromName;
                m_fromLabel.Height = m_fromLabel.TextSize.Height;
                m_toLabel.Text = targetName;
                m_toLabel.Height = m_toLabel.TextSize.Height;

                m_timeLabel.Position = new System.Drawing.Point(m_arrowImage.Width / 2 - m_timeLabel.Width / 2,
                                                                m_arrowImage.Height / 2 - m_timeLabel.Height / 2);

            }

            // The final size runs from the origin to the to-frame's right edge and the to-label's
            // bottom; in the horizontal example above that gives a width of 264.
            Size = new System.Drawing.Size(m_toFrame.Rectangle.Right, m_toLabel.Rectangle.Bottom);

        }

        #endregion

        #region functionality

        void clickOnTarget()
        {
            // The handler takes no arguments, so it reads the tapped control from the panel's
            // static clicked-control field; a null control or a Data of zero or less does nothing.
            CSDControl control = Kingdoms.CustomSelfDrawPanel.StaticClickedControl;
            if (control != null && control.Data > 0)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FindOnMap(control.Data));
            }
        }

        public void SetTime(double seconds)
        {
            // The double is cast to int, so fractional seconds are dropped before formatting.
            m_timeLabel.Text.Text = VillageMap.createBuildTimeString((int)seconds);
        }

        public void SetDate(DateTime time)
        {
            // Puts the short date on one line and the long time on the next, separated by "\n\r".
            m_timeLabel.Text.Text = time.ToShortDateString() + "\n\r" + time.ToLongTimeString();
        }

        public void AddText(string text)
        {
            // Replaces any time or date previously shown with arbitrary text.
            m_timeLabel.Text.Text = text;
        }

        #endregion
    }
}
