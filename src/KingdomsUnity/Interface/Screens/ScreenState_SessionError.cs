/*
 * Shows a blocking connection-error popup, with title and message looked up from the error code.
 * Its only button forces a logout and opens the login box. One case skips the popup: code 0 on an
 * alternate-ruleset world with under five minutes of domination time left. There it alerts that
 * the world has ended and moves to the log-out state. The popup and its background are hidden on
 * exit.
 */
using System;
using System.Drawing;
using System.Linq;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;
using AssetLoading;
using KingdomsUnity.Interface.Screens.ScreenStates.Login;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_SessionError : ScreenState
    {
        private int m_errorCode;

        string errorTitle;
        string errorMessage;
        string buttonText;
        
        public ScreenState_SessionError(int errorCode)
        {
            m_errorCode = errorCode;

            // Text is resolved once, when the state is built, not when it is entered.
            errorTitle = GameEngine.GetConnectionErrorTitle(m_errorCode);
            errorMessage = GameEngine.GetConnectionErrorMessage(m_errorCode);
            buttonText = SK.Text("ConnectioError_logout", "Quit to Login Screen");
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // Code 0 on an alternate-ruleset world is taken as the world ending when domination
            // time is under five minutes. In that case the error popup is never built.
            if (m_errorCode == 0 && GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
            {
                if (GameEngine.Instance.getDominationTimeLeft().TotalMinutes < 5)
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_WorldHasEnded", "World has ended"));
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LogOutOfWorld());
                    return;
                } 
            }

            showPopup();

            panel.popupBgd.Visible = true;
            this.ignoreDXInput = true;
        }
        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();

            ignoreDXInput = false;

            panel.popupBgd.Visible = false;
        }

        private void showPopup()
        {
            CSDControl popupPanel = new CSDControl();

            CSDLabel titleLabel = CSDLabel.ButtonText();
            titleLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
            // The wide starting width only lets the title lay out. The next line then shrinks the
            // label to the size of its text.
            titleLabel.Width = 1024 * InterfaceMgr.UIScale;
            titleLabel.Text = errorTitle;
            titleLabel.Size = titleLabel.TextSize;
            popupPanel.addControl(titleLabel);

            

            CSDLabel errorLabel = CSDLabel.LabelText();
            errorLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
            errorLabel.Width = InterfaceMgr.minButtonSize.Width * 6;
            errorLabel.Text = errorMessage;
            errorLabel.Size = errorLabel.TextSize;
            errorLabel.Position = new System.Drawing.Point(0, titleLabel.Rectangle.Bottom + InterfaceMgr.padding);
            popupPanel.addControl(errorLabel);                        

            // The panel is as wide as the wider of two values: the message width, or the title
            // width plus one button width. A 600-wide message and a 400-wide title with 100-wide
            // buttons give 600.
            popupPanel.Size = new Size(Math.Max(errorLabel.Width, titleLabel.Width + InterfaceMgr.minButtonSize.Width), errorLabel.Rectangle.Bottom);
            
            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupPanel, false);

            // With the close button hidden, the added button is the only way out of the popup.
            popup.hideCloseButton();
            
            CSDButton closeButton = popup.AddButton(new CSDControl.CSD_ClickDelegate(onConfirm), buttonText);

        }


        private void onConfirm()
        {
            // Logs out before the login screen is shown.
            GameEngine.Instance.forceLogout();
            
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoginBox());
        }
    }
}
