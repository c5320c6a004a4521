/*
 * Shows a blocking error popup that tells the player to restart, and its only button quits the
 * application. The three strings are localized once in the constructor. EnterState builds the
 * popup and shows the popup background, and ExitState removes the popup and clears ignoreDXInput
 * again.
 */
using System;
using System.Linq;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using CommonTypes;

using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_FatalError : ScreenState
    {
        private string errorTitle;
        private string errorMessage;
        private string buttonText;

        public ScreenState_FatalError()
        {
            errorTitle = SK.Text("TOUCH_X_SHKError", "Stronghold Kingdoms has encountered an error");
            errorMessage = SK.Text("TOUCH_X_PleaseRestartApp", "Please restart the App and try again");
            buttonText = SK.Text("GENERIC_Close", "Close");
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
            CSDControl holder = new CSDControl();

            // Header/title
            CSDLabel header = CSDLabel.ButtonText();
            header.Alignment = CSD_Text_Alignment.TOP_LEFT;
            header.Width = InterfaceMgr.minButtonSize.Width * 6;
            header.Text = errorTitle;
            // The width is set first so the text can wrap within six button widths; the label is
            // then sized to fit its text.
            header.Size = header.TextSize;
            holder.addControl(header);

            CSDLabel messageText = CSDLabel.LabelText();
            messageText.Alignment = CSD_Text_Alignment.TOP_LEFT;
            messageText.Width = InterfaceMgr.minButtonSize.Width * 6;
            messageText.Text = errorMessage;
            messageText.Size = messageText.TextSize;
            messageText.Position = new Point(0, header.Rectangle.Bottom + InterfaceMgr.padding);
            holder.addControl(messageText);

            // The holder spans the wider of the two labels and ends at the bottom of the message.
            holder.Size = new Size(Math.Max(messageText.Width, header.Width), messageText.Rectangle.Bottom);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(holder, true);

            // Just single confirmation button
            popup.AddButton(onConfirm, buttonText);
        }

        private void onConfirm()
        {
            // Closes the app rather than moving to another screen state.
            UnityEngine.Application.Quit();
        }
    }
}
