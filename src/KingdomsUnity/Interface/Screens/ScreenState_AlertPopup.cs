/*
 * Shows a modal popup with a title, a message and one localized OK button, and moves the touch
 * interface to a caller-supplied screen state when OK is pressed. EnterState builds the popup,
 * shows the panel's popup background and sets ignoreDXInput. ExitState hides the overlay popup and
 * clears both again, so the two calls work as a pair.
 */
using System;
using Kingdoms;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    //generic alert popup
    public class ScreenState_AlertPopup : ScreenState
    {
        int m_errorCode;
        string errorTitle;
        String errorMessage;
        String buttonText;

        ScreenState m_exitState;

        /// <summary>
        /// The exit state is only stored here; onConfirm hands it to ChangeState when OK is
        /// pressed.
        /// </summary>
        public ScreenState_AlertPopup(string title, String message, ScreenState exitState)
        {
            errorTitle = title;
            errorMessage = message;
            buttonText = CommonTypes.SK.Text("GENERIC_OK", "OK");
            m_exitState = exitState;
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

        void showPopup()
        {
            CSDControl popup = new CSDControl();
            CSDLabel titleLabel = CSDLabel.ButtonText();
            titleLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
            titleLabel.Width = InterfaceMgr.minButtonSize.Width * 6;
            titleLabel.Text = errorTitle;
            titleLabel.Size = titleLabel.TextSize;
            popup.addControl(titleLabel);

            //build text label
            CSDLabel errorLabel = CSDLabel.LabelText();
            errorLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
            errorLabel.Width = InterfaceMgr.minButtonSize.Width * 6;
            errorLabel.Text = errorMessage;
            errorLabel.Size = errorLabel.TextSize;
            // The message sits one padding below the title's bottom edge.
            errorLabel.Position = new Point(0, titleLabel.Rectangle.Bottom + InterfaceMgr.padding);
            popup.addControl(errorLabel);

            // The width leaves room beside the title for one minimum button width. With
            // minButtonSize.Width 100, a 300-wide title and a 550-wide message, the width is
            // max(550, 400) = 550. The height ends at the message's bottom.
            popup.Size = new Size(System.Math.Max(errorLabel.Width, titleLabel.Width + InterfaceMgr.minButtonSize.Width), errorLabel.Rectangle.Bottom);
            TouchPopup container = InterfaceMgr. Instance.getTouchOverlay().GetPopup(popup, true);
            CSDButton okButton = container.AddButton(onConfirm, buttonText);
        }

        void onConfirm()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_exitState);
        }
    }
}
