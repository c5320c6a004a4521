/*
 * Shows a vassal-request popup for one VassalRequestInfo. The constructor fixes the request and
 * whether the local player sent it. showPopup picks one of three layouts: an outgoing invite that
 * can only be cancelled, an incoming offer that warns about leaving the current liege lord, or a
 * plain incoming offer. Each button first sends its action to vassalsManager, passing gotResponse
 * as the completion callback, then hides the popup. gotResponse leaves the state.
 */
namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups
{
    using System;
    using System.Drawing;
    using System.Linq;
    using CommonTypes;
    using Kingdoms;
    using KingdomsUnity.Interface;
    using KingdomsUnity.Interface.Screens;
    using KingdomsUnity.Interface.TouchUIComponents;
    using static Kingdoms.CustomSelfDrawPanel;

    class ScreenState_VassalInvitePopup : ScreenState
    {
        /// <summary>
        /// Request being shown. Its village IDs are passed to the vassals manager and its user
        /// names appear in the text.
        /// </summary>
        private VassalRequestInfo m_request;
        /// <summary>
        /// True when the local player sent the request. This decides the first branch of showPopup.
        /// </summary>
        private bool m_sentByYou;

        public ScreenState_VassalInvitePopup(VassalRequestInfo request, bool sentByYou)
        {
            m_request = request;
            m_sentByYou = sentByYou;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;
            this.showPopup();
        }

        private void showPopup()
        {
            CSDControl control = new CSDControl();
            // Default container is 6 minimum button widths by 2 heights. The liege-lord warning
            // branch enlarges it to 3 heights.
            control.Size = new Size(InterfaceMgr.minButtonSize.Width * 6, InterfaceMgr.minButtonSize.Height * 2);

            CSDLabel header = CSDLabel.HeaderText();
            header.Alignment = CSD_Text_Alignment.TOP_LEFT;
            // Header spans the container width and is one text line tall. The body starts one
            // padding below it and fills the remaining height.
            header.Size = new Size(control.Width, header.TextSize.Height);

            control.addControl(header);

            CSDLabel body = CSDLabel.LabelText();
            body.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            body.Position = new Point(0, header.Rectangle.Bottom + InterfaceMgr.padding);

            control.addControl(body);

            int cardsUsed = GameEngine.Instance.cardsManager.numCardsInDiscardPile();

            // Current liege lord, if any. It counts only when non-null with a non-empty name,
            // which selects the warning layout for incoming offers.
            VassalInfo liegePromo = GameEngine.Instance.vassalsManager.GetLiegeLord();

            // The sender check comes first, so an outgoing request never shows the liege-lord
            // warning.
            if (m_sentByYou)
            {
                header.Text = SK.Text("TOUCH_Z_VassalInvite", "Vassal Invitation");
                body.Text = SK.Text("TOUCH_X_VassalYouAsked", "You asked this Player to become your vassal") + " : " + m_request.vassalUserName;
                body.Size = new Size(control.Width, control.Height - header.Height - InterfaceMgr.padding);

                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(control, true);
                popup.hideCloseButton();
                // An outgoing invite gets a single button, which withdraws it.
                popup.AddButtonAlt(new CSDControl.CSD_ClickDelegate(this.cancel), SK.Text("TOUCH_X_CancelVassalOffer", "Cancel Offer"));
            }
            else if (liegePromo != null && !string.IsNullOrEmpty(liegePromo.liegelordname))
            {
                // Taller container to fit the break-away warning plus the current and new liege
                // lord names.
                control.Size = new Size(InterfaceMgr.minButtonSize.Width * 6, InterfaceMgr.minButtonSize.Height * 3);

                header.Text = SK.Text("TOUCH_Z_LiegeLordOffer", "Liege Lord Offer");

                body.Text = SK.Text("VassalControlPanel_AcceptLiegeLordWarning", "Accepting a new Liege Lord will break you from your current Liege Lord and any troops stationed will be lost.") + System.Environment.NewLine + System.Environment.NewLine;
                body.Text += SK.Text("TOUCH_Z_CurrentLiegeLord", "Current Liege Lord") + ": " + liegePromo.liegelordname + System.Environment.NewLine + System.Environment.NewLine;
                body.Text += SK.Text("TOUCH_Z_NewLiegeLord", "New Liege Lord") + ": " + m_request.requesterUserName;
                body.Size = new Size(control.Width, control.Height - header.Height - InterfaceMgr.padding);

                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(control, true);
                popup.hideCloseButton();
                popup.AddButton(new CSDControl.CSD_ClickDelegate(this.acceptOffer), SK.Text("STR_Misc_003", "Ok!"));
                popup.AddButtonAlt(new CSDControl.CSD_ClickDelegate(this.declineOffer), SK.Text("TOUCH_X_DeclineVassalOffer", "Decline Offer"));
            }
            else
            {
                header.Text = SK.Text("TOUCH_Z_LiegeLordOffer", "Liege Lord Offer");

                body.Text = SK.Text("VassalControlPanel_AcceptLiegeLord", "Accept New Liege Lord?") + System.Environment.NewLine + System.Environment.NewLine;
                body.Text += m_request.requesterUserName;
                body.Size = new Size(control.Width, control.Height - header.Height - InterfaceMgr.padding);

                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(control, true);
                popup.hideCloseButton();
                popup.AddButton(new CSDControl.CSD_ClickDelegate(this.acceptOffer), SK.Text("STR_Misc_003", "Ok!"));
                popup.AddButtonAlt(new CSDControl.CSD_ClickDelegate(this.declineOffer), SK.Text("TOUCH_X_DeclineVassalOffer", "Decline Offer"));
            }
        }

        /// <summary>
        /// Accept and decline pass the requester's village ID first and the vassal's second. cancel
        /// passes them in the opposite order.
        /// </summary>
        private void acceptOffer()
        {
            GameEngine.Instance.vassalsManager.AcceptRequest(m_request.requesterVillageID, m_request.vassalVillageID, this.gotResponse);
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        /// <summary>
        /// Completion callback shared by accept, decline and cancel. It taps out of the menu to
        /// leave this state.
        /// </summary>
        private void gotResponse()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void cancel()
        {
            GameEngine.Instance.vassalsManager.CancelRequest(m_request.vassalVillageID, m_request.requesterVillageID, this.gotResponse);
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        private void declineOffer()
        {
            GameEngine.Instance.vassalsManager.DeclineRequest(m_request.requesterVillageID, m_request.vassalVillageID, this.gotResponse);
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        /// <summary>
        /// Hides the popup in case the state is left before any button was pressed.
        /// </summary>
        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }
    }
}
