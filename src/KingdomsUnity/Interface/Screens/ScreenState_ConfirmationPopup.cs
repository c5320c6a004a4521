/*
 * Generic confirmation screen: the constructor stores a title, a message and a callback with an
 * "OK" label, and EnterState builds a popup with a single button. Pressing the button runs the
 * callback and then leaves the menu; ExitState hides the popup and the dimmed background and turns
 * input back on.
 */
using System;
using CommonTypes;
using System.Drawing;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
    public delegate void OnConfirmDelegate();

    /// <summary>
    /// Any caller can show a one-button confirmation by passing its own handler; the handler runs
    /// only when the player presses the button, not when the popup is dismissed in other ways.
    /// </summary>
    public class ScreenState_ConfirmationPopup : ScreenState
    {
        int m_errorCode;
        string errorTitle;
        string errorMessage;
        string buttonText;
        OnConfirmDelegate m_onConfirm;

        public ScreenState_ConfirmationPopup(string title, string message, OnConfirmDelegate OnConfirm)
        {            
            errorTitle = title;
            errorMessage = message;
            buttonText = SK.Text("GENERIC_OK", "OK");
            m_onConfirm = OnConfirm;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            showPopup();
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            ignoreDXInput = false;
            panel.popupBgd.Visible = false;
        }

        private void showPopup()
        {
            CSDControl popup = new CSDControl();
            CSDLabel instructions = CSDLabel.ButtonText();
            instructions.Alignment = CSD_Text_Alignment.TOP_LEFT;
            instructions.Width = InterfaceMgr.minButtonSize.Width * 6;
            instructions.Text = errorTitle;
            // Each label is sized to its measured text, so the popup grows with long titles or
            // messages.
            instructions.Size = instructions.TextSize;
            popup.addControl(instructions);

            CSDLabel message = CSDLabel.LabelText();
            message.Alignment = CSD_Text_Alignment.TOP_LEFT;
            message.Width = InterfaceMgr.minButtonSize.Width * 6;
            message.Text = errorMessage;
            message.Size = message.TextSize;
            message.Position = new Point(0, instructions.Rectangle.Bottom + InterfaceMgr.padding);
            popup.addControl(message);
            
            // The width is the larger of the message width and the title width plus one button
            // width, which leaves room beside the title; the height ends at the bottom of the
            // message.
            popup.Size = new Size(Math.Max(message.Width, instructions.Width + InterfaceMgr.minButtonSize.Width),
                               message.Rectangle.Bottom);

            TouchPopup touchPopup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popup, true);
            CSDButton okButton = touchPopup.AddButton(onConfirm, buttonText);
        }

		/// <summary>
		/// The stored delegate runs before the menu closes, so it can still act on the current
		/// screen; a null OnConfirm would throw here.
		/// </summary>
		private void onConfirm()
		{
            m_onConfirm.Invoke();
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
