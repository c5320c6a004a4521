/*
 * Shows a modal error popup with a title, a message and one button that logs the player out.
 * EnterState builds the popup and dims the screen behind it. The button forces a logout and then
 * switches the touch interface to the exit state given at construction. ExitState hides the popup
 * and restores input.
 */
using System;
using UnityEngine;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.TouchUIComponents;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_ErrorMessage : ScreenState
    {
        int m_errorCode;
        string errorTitle;
        string errorMessage;
        string buttonText;
        ScreenState m_exitState;

        public ScreenState_ErrorMessage(string title, string message, ScreenState exitState)
        {
            m_exitState = exitState;
            errorTitle = title;
            errorMessage = message;
            // The button text is fixed here rather than passed in, so every error popup offers the
            // same quit-to-login action.
            buttonText = CommonTypes.SK.Text("ConnectioError_logout", "Quit to Login Screen");
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            showPopup();
            panel.popupBgd.Visible = true;
            // The ignoreDXInput flag stays set while the popup is up and is cleared again in
            // ExitState.
            this.ignoreDXInput = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            Kingdoms.InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            this.ignoreDXInput = false;
            panel.popupBgd.Visible = false;
        }

        private void showPopup()
        {
            CSDControl panel = new CSDControl();

            CSDLabel title = CSDLabel.ButtonText();
            title.Alignment = CSD_Text_Alignment.TOP_LEFT;
            title.Width = InterfaceMgr.minButtonSize.Width * 6;
            title.Text = errorTitle;
            title.Size = title.TextSize;
            panel.addControl(title);

            CSDLabel message = CSDLabel.LabelText();
            message.Alignment = CSD_Text_Alignment.TOP_LEFT;
            message.Width = InterfaceMgr.minButtonSize.Width * 6;
            message.Text = errorMessage;
            message.Size = message.TextSize;
            message.Position = new Point(0, title.Rectangle.Bottom + InterfaceMgr.padding);
            panel.addControl(message);

            // The panel width is the wider of the message and the title plus one button width. The
            // height ends at the message's bottom edge, so the popup wraps both labels.
            panel.Size = new Size(Math.Max(message.Width, title.Width + InterfaceMgr.minButtonSize.Width), message.Rectangle.Bottom);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(panel, true);
            // With the close button hidden, the confirm button is the only control in the popup.
            popup.hideCloseButton();
            Kingdoms.CustomSelfDrawPanel.CSDButton confirm = popup.AddButton(onConfirm, buttonText);
        }

        private void onConfirm()
        {
            // The logout runs before the state change, so the exit state is entered after the
            // session has been dropped.
            Kingdoms.GameEngine.Instance.forceLogout();
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_exitState);
        }
    }
}
