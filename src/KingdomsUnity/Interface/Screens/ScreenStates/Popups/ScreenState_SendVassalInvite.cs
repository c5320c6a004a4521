/*
 * Asks another player to become the current player's vassal. The constructor looks up the owner of
 * the other village. EnterState starts a user-data request if nothing is stored, and
 * PerFrameUpdate calls retrieveUserData every frame until it reports success, then builds the
 * popup once. Sending passes both village ids to the vassals manager and closes the menu at once,
 * and an alert is shown when the response callback runs.
 */
using System;
using System.Drawing;
using Kingdoms;
using static Kingdoms.WorldMap;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups
{
    class ScreenState_SendVassalInvite : ScreenState
    {
        int m_yourVillageID;
        int m_theirVillageID;
        int m_theirUserID;
        CachedUserInfo m_userInfo;
        bool m_loaded;

        public ScreenState_SendVassalInvite(int yourVillageID, int theirVillageID)
        {
            m_yourVillageID = yourVillageID;
            m_theirVillageID = theirVillageID;
            // The owner id is read only once, here, so the popup and the request use whoever owned
            // the village when the state was created.
            m_theirUserID = GameEngine.Instance.World.getVillageUserID(m_theirVillageID);
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            CachedUserInfo userInfo = Kingdoms.GameEngine.Instance.World.getStoredUserInfo(m_theirUserID);
            if (userInfo == null)
            {
                m_userInfo = new CachedUserInfo();
                m_userInfo.userID = m_theirUserID;
                VillageRolloverInfo VRI = null;
                Kingdoms.GameEngine.Instance.World.retrieveUserData(-1, m_theirUserID, ref VRI, ref m_userInfo, true, true);
            }
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            // m_loaded makes sure the popup is built only once; until then, each frame replaces
            // m_userInfo with a fresh object and asks again.
            if (!m_loaded)
            {
                m_userInfo = new CachedUserInfo();
                m_userInfo.userID = m_theirUserID;
                VillageRolloverInfo VRI = null;
                bool success = Kingdoms.GameEngine.Instance.World.retrieveUserData(-1, m_userInfo.userID, ref VRI, ref m_userInfo, true, true);

                if (success)
                {
                    UniversalDebugLog.Log("loaded");
                    showPopup(m_userInfo);
                    m_loaded = true;
                }
            }
        }

        private void showPopup(CachedUserInfo userInfo)
        {
            string theirVillageName = GameEngine.Instance.World.getVillageName(m_theirVillageID);
            string yourVillageName = GameEngine.Instance.World.getVillageName(m_yourVillageID);

            CSDControl panel = new CSDControl();
            // The panel has a fixed size of six button widths by two button heights, and the
            // labels below are sized to it rather than to their text.
            panel.Size = new Size(InterfaceMgr.minButtonSize.Width * 6, InterfaceMgr.minButtonSize.Height * 2);

            CSDLabel headerText = CSDLabel.HeaderText();
            headerText.Alignment = CSD_Text_Alignment.TOP_LEFT;
            headerText.Text = SK.Text("TOUCH_Z_VassalInvite", "Vassal Invitation");
            headerText.Size = new Size(panel.Width, headerText.TextSize.Height);
            panel.addControl(headerText);

            CSDLabel inviteText = CSDLabel.LabelText();
            inviteText.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            inviteText.Text = SK.Text("TOUCH_X_AskVassal", "Ask this Player to become your vassal?") + Environment.NewLine + Environment.NewLine;
            inviteText.Text += userInfo.userName + "(" + theirVillageName + ")";
            // The invite text takes the height left over after the header and the padding.
            inviteText.Size = new Size(panel.Width, panel.Height - headerText.Height - InterfaceMgr.padding);
            inviteText.Position = new Point(0, headerText.Rectangle.Bottom + InterfaceMgr.padding);
            panel.addControl(inviteText);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(panel, true);
            // With no close button, Send is the only action in the popup.
            popup.hideCloseButton();

            popup.AddButton(sendRequest, SK.Text("MarketTradeScreen_Send", "Send"));
        }

        private void sendRequest()
        {
            GameEngine.Instance.vassalsManager.AskSomeoneToBeYourVassal(m_yourVillageID, m_theirVillageID, gotResponse);
            // The menu closes without waiting for the reply, and the Invite Sent alert appears
            // whenever gotResponse runs.
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void gotResponse()
        {
            InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_InviteSent", "Invite Sent"));
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }
    }
}
