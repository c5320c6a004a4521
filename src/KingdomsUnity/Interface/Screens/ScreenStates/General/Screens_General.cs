/*
 * Screen states for converting a village's type. ScreenState_ConvertVillageMenu fills and docks
 * the conversion menu over a dimmed background and hides it on exit.
 * ScreenState_ConvertVillagePopup shows a Yes/No warning, and the warning adds the building count
 * when the village has buildings. Yes disables both buttons, sends ConvertVillage, and points
 * GameEngine's convertVillageCallback at finishConverting. convertVillageCallback handles the
 * server reply: it flushes and redownloads the village on success, and otherwise clears the engine
 * hook and replaces the popup with a wait time or an error.
 */
using System;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    public class ScreenState_ConvertVillageMenu : ScreenState
    {
        public ScreenState_ConvertVillageMenu()
            : base(false)
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // The menu is filled before it is docked, so it appears with current content.
            panel.convertVillageMenu.PopulateMenu();
            enableDockedMenu(panel.convertVillageMenu, true);
            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.convertVillageMenu.Hide();
            panel.popupBgd.Visible = false;
            // Also closes any popover opened from the menu.
            InterfaceMgr.Instance.closePopover();
        }
    }

    public class ScreenState_ConvertVillagePopup : ScreenState
    {
        int m_villageID;
        int m_villageType;
        KingdomsUnity.Interface.TouchUIComponents.TouchPopup popup;
        CSDButton yesButton;
        CSDButton noButton;

        public ScreenState_ConvertVillagePopup(int villageID, int villageType):base(true)
        {
            m_villageID = villageID;
            m_villageType = villageType;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
            // Escape cannot dismiss the dialog, so the player must answer with Yes or No.
            ignoreEscape = true;
            showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        /// <summary>
        /// Shows a confirmation dialog because we have to send a separate command and only when they confirm
        /// </summary>
        private void showPopup()
        {
            CSDLabel title = CSDLabel.LabelText();
            title.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            title.Alignment = CSD_Text_Alignment.CENTER_CENTER;

            VillageMap village = GameEngine.Instance.getVillage(m_villageID);
            // The building count picks which warning text is shown and is printed in the stronger
            // one.
            int buildingCount = village.countBuildings();

            if (buildingCount <= 0)
            {
                // We only need a simple warning!
                title.Text = SK.Text("BuyVillagePopup_Convert_Will_Destroy2", "Converting your village type will destroy all buildings in it and once converted it can not be reversed.")
                    + Environment.NewLine + Environment.NewLine
                    + SK.Text("BuyVillagePopup_Are_You_REALLY_Sure", "Are you REALLY sure you want to do this and that you have selected the correct village?")
                    + Environment.NewLine + Environment.NewLine
                    + SK.Text("BuyVillagePopup_To_Be_Converted", "The Village to be converted is : ")
                    + Environment.NewLine + Environment.NewLine + GameEngine.Instance.World.getVillageName(m_villageID);            
            }
            else
            {
                 // We need a REALLY strong warning!
                title.Text = SK.Text("BuyVillagePopup_Convert_Will_Destroy2", "Converting your village type will destroy all buildings in it and once converted it can not be reversed.")
                    + Environment.NewLine + Environment.NewLine
                    + SK.Text("BuyVillagePopup_Are_You_REALLY_Sure", "Are you REALLY sure you want to do this and that you have selected the correct village?")
                    + Environment.NewLine + Environment.NewLine
                    + SK.Text("BuyVillagePopup_To_Be_Converted", "The Village to be converted is : ")
                    + Environment.NewLine + Environment.NewLine + GameEngine.Instance.World.getVillageName(m_villageID)
                    + Environment.NewLine + Environment.NewLine + CommonTypes.SK.Text("BuyVillagePopup_Num_Buildings", "The number of buildings in this village : ") + buildingCount;
            }

            // Fixed 500 by 300 box scaled by UIScale, since the warning text is long.
            title.Size = new Size(500 * InterfaceMgr.UIScale, 300 * InterfaceMgr.UIScale);
            popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(title, false);
            // With the close button hidden, the No and Yes buttons are the only ways out.
            popup.hideCloseButton();
            noButton = popup.AddButton(closePopup, SK.Text("GENERIC_No", "No"));
            yesButton = popup.AddButton(convertVillage, SK.Text("GENERIC_Yes", "Yes"));
            // No goes in the bottom-right corner and Yes in the bottom-left, each inset by padding
            // from the side and by border from the bottom.
            noButton.Position = new Point(popup.Rectangle.Right - noButton.Width - InterfaceMgr.padding, popup.Rectangle.Bottom - noButton.Height - InterfaceMgr.border);
            yesButton.Position = new Point(popup.Rectangle.Left + InterfaceMgr.padding, popup.Rectangle.Bottom - yesButton.Height - InterfaceMgr.border);
        }

        private void closePopup()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void convertVillage()
        {
            // Both buttons are disabled so that a second request cannot be sent while waiting for
            // the reply.
            yesButton.Enabled = false;
            noButton.Enabled = false;
            RemoteServices.Instance.set_ConvertVillage_UserCallBack(convertVillageCallback);
            RemoteServices.Instance.ConvertVillage(m_villageID, m_villageType);

            // We need to wait for the village to refresh before closing the menu etc
            GameEngine.Instance.convertVillageCallback = finishConverting;
        }

        /// <summary>
        /// Clears the engine hook so that it fires once, then closes the menu.
        /// </summary>
        private void finishConverting()
        {
            GameEngine.Instance.convertVillageCallback = null;
            closePopup();
        }

        /// <summary>
        /// A non-negative villageID means the conversion went through: the cached village is
        /// flushed and redownloaded, and closing is left to the engine hook. A negative value means
        /// the type cannot be changed yet.
        /// </summary>
        private void convertVillageCallback(ConvertVillage_ReturnType returnData)
        {
            if (returnData.Success == true)
            {
                if (returnData.villageID >= 0)
                {
                    // Clean cache for this castle then (let the gamengine perform rest)
                    GameEngine.Instance.flushVillage(returnData.villageID);
                    GameEngine.Instance.downloadCurrentVillage();

                }
                else
                {
                    //you have to wait : 
                    GameEngine.Instance.convertVillageCallback = null;
                    // Only -2 shows a message; other negative values just clear the hook.
                    switch (returnData.villageID)
                    {
                        case -2:
                            // The remaining wait until nextTime at server time. For example, 1 day
                            // 3 h 5 min prints "01 days, 03 hrs, 05 mins", while 3 h 5 min prints
                            // "3 hrs, 05 mins".
                            TimeSpan timeToWaitFor = returnData.nextTime - VillageMap.getCurrentServerTime();
                            string time = string.Empty;

                            if (timeToWaitFor.Days > 0)
                            {
                                time = string.Format("{0:D2} " + CommonTypes.SK.Text("MENU_days", "days") + ", {1:D2} " + CommonTypes.SK.Text("MENU_hours_short", "hrs") + ", {2:D2} " + CommonTypes.SK.Text("MENU_minutes_short", "mins"), timeToWaitFor.Days, timeToWaitFor.Hours, timeToWaitFor.Minutes);
                            }
                            else
                            {
                                time = string.Format("{0:D1} " + CommonTypes.SK.Text("MENU_hours_short", "hrs") + ", {1:D2} " + CommonTypes.SK.Text("MENU_minutes_short", "mins"), timeToWaitFor.Hours, timeToWaitFor.Minutes);
                            }

                            CSDLabel title = CSDLabel.LabelText();
                            title.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
                            title.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                            title.Text = CommonTypes.SK.Text("MENU_Cannot_Change_Type", "You cannot change this Village's Type for") + " : " + Environment.NewLine + Environment.NewLine + time;
                            // The confirmation popup is hidden before the new message popup is
                            // opened, so only one is on screen; the same order is used in the
                            // failure branches below.
                            InterfaceMgr.Instance.getTouchOverlay().HidePopup();

                            popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(title, true);
                            popup.hideCloseButton();
                            break;
                        default: break;
                    }
                }
            }
            else
            {
                GameEngine.Instance.convertVillageCallback = null;
                // This error code gets its own message about incoming attacks; every other code is
                // turned into text by ErrorCodes.getErrorString.
                if ((int)returnData.m_errorCode == 137)
                {
                    // Incoming attacks! Ohmygawd!
                    CSDLabel title = CSDLabel.LabelText();
                    title.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
                    title.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                    title.Text = CommonTypes.SK.Text("MENU_Cannot_Change_Incoming_Attacks", "You cannot change your village type while you have incoming attacks");
                    InterfaceMgr.Instance.getTouchOverlay().HidePopup();

                    popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(title, true);
                    popup.hideCloseButton();
                }
                else
                {
                    // Show dat error
                    CSDLabel title = CSDLabel.LabelText();
                    title.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
                    title.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                    title.Text = CommonTypes.ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID);
                    InterfaceMgr.Instance.getTouchOverlay().HidePopup();

                    popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(title, true);
                    popup.hideCloseButton();
                }
            }
        }
    }
}
