/*
 * Shows a faction invitation as a popup with the faction's name and flag. It can be built from a
 * faction id, looked up among the world's pending invites, or from an invite object plus a flag
 * saying whether the player sent it. A sent application offers only Cancel, while a received one
 * offers Accept and Decline. Cancel and Decline both call declineClicked, Accept calls
 * acceptClicked, and either response closes the menu.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups
{
    class ScreenState_FactionInvitePopup : ScreenState
    {
        FactionInviteData m_request;
        bool m_sentByYou;

        public ScreenState_FactionInvitePopup(int factionID)
        {
            FactionInviteData[] invites = GameEngine.Instance.World.FactionInvites;
            // If several invites share the faction id, the last one in the array wins; with no
            // match, m_request stays null and EnterState shows an alert.
            foreach (FactionInviteData invite in invites)
            {
                if (invite.factionID == factionID)
                {
                    m_request = invite;
                }
            }

            // Invites looked up by id are always treated as received, so they get Accept and
            // Decline.
            m_sentByYou = false;
        }

        public ScreenState_FactionInvitePopup(FactionInviteData request, bool sentByYou)
        {
            m_request = request;
            m_sentByYou = sentByYou;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            // A missing invite closes the menu before any popup is built, so the button handlers
            // below never see a null request.
            if (m_request == null)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_InviteNotFound", "Invite not found"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }

            showPopup();
        }

        private void showPopup()
        {
            CSDControl panel = new CSDControl();

            CSDLabel headerText = CSDLabel.LabelText();
            headerText.Alignment = CSD_Text_Alignment.TOP_LEFT;
            headerText.Width = InterfaceMgr.minButtonSize.Width * 6;
            headerText.Height = InterfaceMgr.minButtonSize.Height;
            panel.addControl(headerText);

            int numCardsPlayerHas = GameEngine.Instance.cardsManager.numCardsInDiscardPile();

            VassalInfo VI = GameEngine.Instance.vassalsManager.GetLiegeLord();

            if (m_sentByYou)
            {
                FactionData fdata = GameEngine.Instance.World.getFaction(m_request.factionID);

                headerText.Text = SK.Text("TOUCH_X_ApplicationToJoin", "Application to join") + ": " + fdata.factionName; 
                // The panel is fitted to the header first and fitted again after the flag is
                // added, so it also covers the flag.
                panel.fitContents();

                CSDFactionFlagImage flag = new CSDFactionFlagImage();
                flag.createFromFlagData(fdata.flagData);
                panel.addControl(flag);
                flag.centerHorizontally(headerText.Rectangle.Bottom);
                panel.fitContents();


                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(panel, true);
                popup.AddButtonAlt(cancel, SK.Text("GENERIC_Cancel", "Cancel"));
            }
            else
            {
                FactionData fdata = GameEngine.Instance.World.getFaction(m_request.factionID);

                headerText.Text = SK.Text("TOUCH_X_ApplicationToJoin", "Application to join") + ": " + fdata.factionName;
                
                CSDFactionFlagImage flag = new CSDFactionFlagImage();
                flag.createFromFlagData(fdata.flagData);
                panel.addControl(flag);
                // This centres the flag under the header by hand: with a 600-wide header and a
                // 100-wide flag, x is 300 - 50 = 250.
                flag.Position = new Point(headerText.Width / 2 - flag.Width / 2, headerText.Rectangle.Bottom);

                panel.fitContents();


                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(panel, true);
                popup.AddButton(acceptOffer, SK.Text("GENERIC_Accept", "Accept"));
                popup.AddButtonAlt(cancel, SK.Text("GENERIC_Decline", "Decline"));
            }
        }

        private void acceptOffer()
        {
            GameEngine.Instance.factionManager.acceptClicked(m_request.factionID, gotResponse); 
        }

        /// <summary>
        /// The success flag is not checked; the menu closes whatever the outcome.
        /// </summary>
        private void gotResponse(bool success)
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void cancel()
        {
            GameEngine.Instance.factionManager.declineClicked(m_request.factionID, gotResponse); 
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }
    }
}
