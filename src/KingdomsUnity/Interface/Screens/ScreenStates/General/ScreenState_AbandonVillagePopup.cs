/*
 * Screen state that asks the player to confirm abandoning the village currently selected in
 * InterfaceMgr. EnterState shows a Yes/No popup naming that village; Yes sends the abandon request
 * and No closes the menu. The server's reply arrives in the static VillageAbandonCallback. On
 * abandonment it flushes village data and forces a full tick. If the server reports success with
 * nothing abandoned, it closes the menu, and on an error it swaps the popup for a message.
 * updateLastAttacker is registered as the world's villageLostCallback before the request; it moves
 * to the normal world view and unregisters itself.
 */
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using System;
using System.Drawing;
namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    public class ScreenState_AbandonVillagePopup : ScreenState
    {
        private CustomSelfDrawPanel.CSDButton yesButton;
        private CustomSelfDrawPanel.CSDButton noButton;

        public ScreenState_AbandonVillagePopup()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            // DX input and Escape are ignored while the popup is up. ExitState turns DX input back
            // on.
            ignoreDXInput = true;
            ignoreEscape = true;
            showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        private void showPopup()
        {
            CustomSelfDrawPanel.CSDLabel popupMessage = CustomSelfDrawPanel.CSDLabel.LabelText();
            popupMessage.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            popupMessage.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;

            // Read here for the message; abandonVillage reads OwnSelectedVillage again when Yes is
            // tapped.
            int selectedVillage = InterfaceMgr.Instance.OwnSelectedVillage;
            VillageMap village = GameEngine.Instance.getVillage(selectedVillage);
            int numberOfBuildings = village.countBuildings();

            // Both texts share the warning, the confirmation and the village name. Only a village
            // with at least one building adds the count line, so 3 buildings appends the label
            // followed by 3.
            if (numberOfBuildings <= 0)
            {
                popupMessage.Text = SK.Text("Abandon_Message", "You are about to Abandon this village. You will lose ownership of this village and once abandoned it can not be reversed.") + Environment.NewLine + Environment.NewLine +
                SK.Text("BuyVillagePopup_Are_You_REALLY_Sure", "Are you REALLY sure you want to do this and that you have selected the correct village?") + Environment.NewLine + Environment.NewLine +
                SK.Text("BuyVillagePopup_To_Be_Abandon", "The Village to be abandoned is : ") + Environment.NewLine + Environment.NewLine +
                GameEngine.Instance.World.getVillageName(selectedVillage);
            }
            else
            {
                popupMessage.Text = SK.Text("Abandon_Message", "You are about to Abandon this village. You will lose ownership of this village and once abandoned it can not be reversed.") + Environment.NewLine + Environment.NewLine +
                SK.Text("BuyVillagePopup_Are_You_REALLY_Sure", "Are you REALLY sure you want to do this and that you have selected the correct village?") + Environment.NewLine + Environment.NewLine +
                SK.Text("BuyVillagePopup_To_Be_Abandon", "The Village to be abandoned is : ") + Environment.NewLine + Environment.NewLine +
                GameEngine.Instance.World.getVillageName(selectedVillage) + Environment.NewLine + Environment.NewLine +
                SK.Text("BuyVillagePopup_Num_Buildings", "The number of buildings in this village : ") +
                numberOfBuildings;
            }

            // A fixed 500 by 300 box scaled by UIScale, so a scale of 2 gives 1000 by 600.
            popupMessage.Size = new Size(500 * InterfaceMgr.UIScale, 300 * InterfaceMgr.UIScale);
            TouchPopup popup_ = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupMessage, false);
            // With the close button hidden, No and Yes are the popup's only controls.
            popup_.hideCloseButton();

            // The buttons are kept in fields so they can be placed below and disabled once Yes is
            // tapped.
            noButton = popup_.AddButton(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(closePopup), SK.Text("GENERIC_No", "No"));
            yesButton = popup_.AddButton(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(abandonVillage), SK.Text("GENERIC_Yes", "Yes"));

            // No goes at the right, Yes at the left, each a padding in; both sit a border above the
            // bottom.
            noButton.Position = new Point(popup_.Rectangle.Right - noButton.Width - InterfaceMgr.padding, popup_.Rectangle.Bottom - noButton.Height - InterfaceMgr.border);
            // For example, a popup spanning x 100 to 700 with padding 10 puts Yes at x 110 and a
            // 150-wide No at x 540.
            yesButton.Position = new Point(popup_.Rectangle.Left + InterfaceMgr.padding, popup_.Rectangle.Bottom - yesButton.Height - InterfaceMgr.border);
        }

        private void abandonVillage()
        {
            // Registered before the request so that a reported loss reaches updateLastAttacker,
            // which clears the hook again.
            GameEngine.Instance.World.villageLostCallback = updateLastAttacker;
            // The reply type is VillageRename_ReturnType, so the handler is registered through the
            // VillageRename user callback setter.
            RemoteServices.Instance.set_VillageRename_UserCallBack(VillageAbandonCallback);
            RemoteServices.Instance.VillageAbandon(InterfaceMgr.Instance.OwnSelectedVillage);
            // Disabling both buttons stops a second request, or a No, while the first request is
            // pending.
            yesButton.Enabled = false;
            noButton.Enabled = false;
        }

        private static RemoteServices.VillageRename_UserCallBack er;

        /// <summary>
        /// Static, so it reads nothing from the instance; every step goes through the singletons.
        /// </summary>
        public static void VillageAbandonCallback(CommonTypes.VillageRename_ReturnType returnData)
        {
            if (returnData.Success)
            {
                if (returnData.abandoned)
                {
                    // A successful abandonment records the player's own name as last attacker with
                    // the current time, then flushes cached villages and forces a full tick.
                    GameEngine.Instance.World.newPlayer = false;
                    GameEngine.Instance.World.lastAttacker = RemoteServices.Instance.UserName;
                    GameEngine.Instance.World.lastAttackerLastUpdate = DateTime.Now;
                    GameEngine.Instance.flushVillages();
                    GameEngine.Instance.forceFullTick();
                }
                else
                {
                    // Nothing was abandoned, so the popup closes as No does.
                    InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                }
            }
            else
            {
                // Each error replaces the confirmation with a message popup, closed by a tap on the
                // background; the known ones have their own message.
                if (returnData.m_errorCode == CommonTypes.ErrorCodes.ErrorCode.ABANDONED_TOO_SOON)
                {
                    CustomSelfDrawPanel.CSDLabel popupMessage = CustomSelfDrawPanel.CSDLabel.LabelText();
                    popupMessage.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
                    popupMessage.Text = SK.Text("MENU_Abandon_Once_Week", "You can only abandon your village once a week");
                    InterfaceMgr.Instance.getTouchOverlay().HidePopup();
                    TouchPopup popup_ = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupMessage, true);
                    popup_.hideCloseButton();
                }
                else if (returnData.m_errorCode == CommonTypes.ErrorCodes.ErrorCode.CANT_ABANDON_WITH_INCOMING_ATTACKS)
                {
                    CustomSelfDrawPanel.CSDLabel popupMessage = CustomSelfDrawPanel.CSDLabel.LabelText();
                    popupMessage.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
                    popupMessage.Text = SK.Text("MENU_Abandon_Incoming", "You cannot abandon your village while you have incoming attacks");
                    InterfaceMgr.Instance.getTouchOverlay().HidePopup();
                    TouchPopup popup_ = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupMessage, true);
                    popup_.hideCloseButton();
                }
                else
                {
                    CustomSelfDrawPanel.CSDLabel popupMessage = CustomSelfDrawPanel.CSDLabel.LabelText();
                    popupMessage.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
                    // Any other code is turned into text by ErrorCodes.getErrorString, using both
                    // the code and the error ID.
                    popupMessage.Text = CommonTypes.ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID);
                    InterfaceMgr.Instance.getTouchOverlay().HidePopup();
                    TouchPopup popup_ = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupMessage, true);
                    popup_.hideCloseButton();
                }
            }
        }

        private void closePopup()
        {
            // No leaves through TapOutOfMenu, the same call used when the server reports that
            // nothing was abandoned.
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void updateLastAttacker(int numVillages)
        {
            // ChangeState replaces this popup with the normal world view. The hook is then cleared
            // so that a later village loss does not run this method again.
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
            GameEngine.Instance.World.updateLastAttackerInfo();
            GameEngine.Instance.World.villageLostCallback = null;
        }
    }
}
