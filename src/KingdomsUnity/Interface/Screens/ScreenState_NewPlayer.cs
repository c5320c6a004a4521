/*
 * Asks a new touch user whether they have played before, and sends them either to guest account
 * creation or to the login box. EnterState shows a popup with its close button hidden, so the user
 * has to pick one of its two buttons. It also enables the language button, which opens language
 * settings as a nested state. ExitState hides that button and the popup.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    internal class ScreenState_NewPlayer : ScreenState
    {
        public ScreenState_NewPlayer()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            showPopup();

            enableControl(panel.languageButton);
            panel.languageButton.setClickDelegate(clickLanguage);
            // The button shows the flag of the language currently saved in settings.
            panel.languageButton.ImageNorm = GFXLibrary.GetFlagImage(Program.mySettings.LanguageIdent);
        }

        private void showPopup()
        {
            CSDControl contents = new CSDControl();

            CSDLabel label = CSDLabel.ButtonText();
            label.Alignment = CSD_Text_Alignment.TOP_LEFT;
            // The label is eight minimum button widths wide, and its size is then taken from the
            // measured text.
            label.Width = InterfaceMgr.minButtonSize.Width * 8;
            label.Text = SK.Text("TOUCH_X_PlayedBefore", "Have you played Stronghold Kingdoms before?");
            label.Size = label.TextSize;

            contents.Size = label.Size;
            // The container is as large as the text plus one icon width.
            contents.Width = contents.Width + InterfaceMgr.IconSize.Width;
            contents.addControl(label);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(contents, false);
            popup.hideCloseButton();
            popup.AddButton(guestLogin, SK.Text("TOUCH_X_IAmANewPlayer", "I am a new player"));
            popup.AddButtonAlt(normalLogin, SK.Text("TOUCH_X_IHaveAnAccount", "I have an account"));
        }

        private void guestLogin()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CreatingGuestAccount());
        }

        private void normalLogin()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoginBox());
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.languageButton.Visible = false;

            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        private void clickLanguage()
        {
            // The language screen is nested, so this screen stays underneath it and is not
            // replaced.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_LanguageSettings());
        }
    }
}
