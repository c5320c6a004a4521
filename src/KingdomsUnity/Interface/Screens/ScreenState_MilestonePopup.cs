/*
 * Shows a milestone-completed popup as a screen state. Entering blocks direct input and escape,
 * shows the shared popup backdrop, and builds a content panel stacked top to bottom: the completed
 * title, a gold divider, the unlocked-abilities text, and one tick-box row per mini task. The
 * panel is wrapped in the touch overlay's popup with an OK button that taps out of the menu. When
 * the constructor flag asks for it, a second button switches to the milestones menu instead.
 * Leaving the state clears both input flags and hides the backdrop and the popup.
 */
using AssetLoading;
using CommonTypes;
using System.Drawing;

using UnityEngine;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_MilestonePopup : ScreenState
    {
        /// <summary>
        /// Milestone whose title, unlocked abilities and mini tasks fill the popup; it is read only
        /// by showPopup.
        /// </summary>
        MilestoneData m_milestoneData;
        /// <summary>
        /// When true, showPopup adds the alternate "Check Milestones" button next to OK.
        /// </summary>
        bool m_addMilestoneMenuBtn;
        
        public ScreenState_MilestonePopup(MilestoneData milestoneData, bool addMilestoneMenuBtn)
        {
            m_milestoneData = milestoneData;
            m_addMilestoneMenuBtn = addMilestoneMenuBtn;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // Direct input and escape are ignored while the popup is up, so only its buttons can
            // dismiss it; ExitState clears both flags again.
            ignoreDXInput = true;
            ignoreEscape = true;
            panel.popupBgd.Visible = true;

            showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            ignoreEscape = false;
            panel.popupBgd.Visible = false;

            // Hides the overlay popup that showPopup built through the same touch overlay.
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        void showPopup()
        {
            // Width is 500 scaled by UIScale; the height is set only after every task row is
            // placed, from the running yPos.
            CSDControl panel = new CSDControl();
            panel.Width = 500 * InterfaceMgr.UIScale;
           
            CSDLabel headingLbl = CSDLabel.HeaderText();
            headingLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            headingLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            headingLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            headingLbl.Text = m_milestoneData.CompletedTitle;
            headingLbl.Width = panel.Width;
            // The width is set before fitting so the title is fitted to the panel width, and its
            // height is then taken from the measured text.
            headingLbl.FitTextOnRow();
            headingLbl.Height = headingLbl.TextSize.Height;
            panel.addControl(headingLbl);

            CSDImage dividerBgd = new CSDImage();
            dividerBgd.Image = GFXLibrary.panel_black_mid_mid;
            dividerBgd.SetColor(ARGBColors.Gold);
            dividerBgd.Width = panel.Width;
            // The divider sits one border gap below the heading and spans the full panel width.
            dividerBgd.Y = headingLbl.Rectangle.Bottom + InterfaceMgr.border;
            panel.addControl(dividerBgd);

            CSDLabel unlockedLbl = CSDLabel.LabelText();
            unlockedLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            unlockedLbl.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Italic);
            unlockedLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            unlockedLbl.Text = m_milestoneData.UnlockedAbilities; 
            unlockedLbl.Width = panel.Width;
            unlockedLbl.Height = unlockedLbl.TextSize.Height;
            unlockedLbl.Position = new Point(0, dividerBgd.Rectangle.Bottom + InterfaceMgr.padding);
            panel.addControl(unlockedLbl);

            // yPos is the top of the next task row, starting two paddings below the
            // unlocked-abilities text.
            int yPos = unlockedLbl.Rectangle.Bottom + InterfaceMgr.padding*2;
            
            foreach (MilestoneTask task in m_milestoneData.MiniTasks)
            {
                CSDImage icon = new CSDImage();
                icon.Image = task.IsTaskComplete ? GFXLibrary.TouchTickboxTicked : GFXLibrary.TouchTickboxUnticked;
                // Tick boxes are 75% of the standard icon size, truncated to whole pixels.
                icon.Size = new System.Drawing.Size((int)(InterfaceMgr.IconSize.Width * 0.75f), (int)(InterfaceMgr.IconSize.Height * 0.75f));
                icon.Position = new Point(0, yPos);
                panel.addControl(icon);

                CSDLabel descLbl = CSDLabel.LabelText();
                descLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
                descLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Bold);
                descLbl.SetColor(AssetLoader.styleManager.LightTextColor());
                descLbl.Text = task.TaskDescription;
                descLbl.Width = descLbl.TextSize.Width;
                descLbl.Height = descLbl.TextSize.Height;
                // This centres the label vertically on its icon, since icon bottom minus half the
                // icon height is the icon's middle. For example, an icon at Y 100 and 30 tall has
                // its middle at 115, so a 20-tall label goes at Y 105.
                descLbl.Position = new Point(icon.Rectangle.Right + InterfaceMgr.padding, icon.Rectangle.Bottom - icon.Height/2 - descLbl.Height/2);
                panel.addControl(descLbl);

                // Rows advance by icon height plus one border, whatever the label's height.
                yPos = icon.Rectangle.Bottom + InterfaceMgr.border;
            }
            // With no mini tasks the panel ends two paddings below the unlocked-abilities label.
            panel.Height = yPos;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(panel, false);
            // The close button is hidden, so only the buttons added below dismiss the popup.
            popup.hideCloseButton();
            popup.SetColor(AssetLoader.styleManager.DarkTextColor());
            popup.addBorder(ARGBColors.Gold);

            popup.AddButton(closePopup, SK.Text("GENERIC_OK", "OK"));

            if (m_addMilestoneMenuBtn)
            {
                // This replaces the current state with the milestones menu and gives it the world
                // view as its back state, not this popup.
                popup.AddButtonAlt(delegate 
                {
                    ScreenState nextState = new ScreenState_MilestonesMenu();
                    nextState.SetBackState(new ScreenState_WorldNormal());
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextState);
                }, SK.Text("TOUCH_Z_CheckMilestones", "Check Milestones")); 
            }
        }

        void closePopup()
        {
            // The OK button leaves the popup through the touch interface's tap-out.
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
