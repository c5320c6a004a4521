/*
 * Runs the popup that turns a logged-in guest account into a full account by collecting a
 * username, an email address and a password. EnterState opens the form only for a guest that is
 * logged in, has no authenticated email and has not already succeeded this session; otherwise it
 * shows an alert and leaves. Each edit re-checks the fields and updates the tick or cross icon
 * beside each one, and the username is also checked through the account's ValidateUsername
 * callback. Confirm re-checks the whole form and sends it with BeginRename. gotResponse then
 * either closes the menu or shows the server's message and re-enables Confirm.
 */
using System;
using System.Linq;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_SetUsernameAndEmail : ScreenState
    {
        TouchTextField usernameField;
        CSDLabel usernameLabel = CSDLabel.LabelText();
        TouchTextField emailField;
        CSDLabel emailLabel = CSDLabel.LabelText();
        TouchTextField passwordField;
        CSDLabel passwordLabel = CSDLabel.LabelText();
        TouchTickBox optinTickBox;
        CSDLabel signupinfo;
        CSDButton confirm;
        /// <summary>
        /// Placeholder text for a password; onChange treats a password field still equal to it as
        /// invalid.
        /// </summary>
        string passwordDefault = SK.Text("LOGIN_Password", "Password");

        /// <summary>
        /// The status icons start as crosses labelled Invalid; showPopup tints them, and setValid
        /// later swaps their image, label and colour.
        /// </summary>
        TouchSmallButton usernameValid = new TouchSmallButton(Kingdoms.GFXLibrary.TouchCross, SK.Text("TOUCH_X_Invalid", "Invalid"));
        TouchSmallButton emailValid = new TouchSmallButton(Kingdoms.GFXLibrary.TouchCross, SK.Text("TOUCH_X_Invalid", "Invalid"));
        TouchSmallButton passwordValid = new TouchSmallButton(Kingdoms.GFXLibrary.TouchCross, SK.Text("TOUCH_X_Invalid", "Invalid"));

        Kingdoms.GuestAccount account;

        /// <summary>
        /// This is static, so it outlives this state instance and stays set for the rest of the
        /// app's run once a change succeeds; EnterState then refuses to reopen the form.
        /// </summary>
        static bool HasChangedThisSession = false;

        public ScreenState_SetUsernameAndEmail()
        { }

        public override void EnterState(TouchInterfacePanel panel)
        {
            this.account = Kingdoms.GuestAccount.Instance;

            // All four conditions must hold for the form to show; a second attempt in the same
            // session takes the else branch.
            if (account.IsLoggedIn() && account.IsGuestAccount() && !account.IsEmailAuthenticated() && !HasChangedThisSession)
            {
                showPopup();
                panel.popupBgd.Visible = true;
                this.ignoreDXInput = true;
            }
            else
            {
                Kingdoms.InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_EmailChangeRestart", "Please restart the app to change your email address again"));
                Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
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

            CSDLabel headerText = CSDLabel.ButtonText();
            headerText.Alignment = CSD_Text_Alignment.TOP_LEFT;
            headerText.Width = 1024 * InterfaceMgr.UIScale;
            headerText.Text = SK.Text("TOUCH_X_SetUsername", "Set your user name and email address");
            headerText.Size = headerText.TextSize;
            panel.addControl(headerText);

            signupinfo = CSDLabel.LabelText();
            signupinfo.Text = SK.Text("TOUCH_Y_SIGNUP_1", "Complete your profile to be able to");
            signupinfo.Text += ":\n\r - ";
            signupinfo.Text += SK.Text("TOUCH_Y_SIGNUP_2", "Recover your account if you delete the app");
            signupinfo.Text += "\n\r - ";
            signupinfo.Text += SK.Text("TOUCH_Y_SIGNUP_3", "Access cross platform play with players on mature worlds!");
            signupinfo.Text += "\n\r - ";
            signupinfo.Text += SK.Text("TOUCH_Y_SIGNUP_4", "Get help by submitting support tickets");            
            // The width is seven button widths; the height is then reset to the text's measured
            // height so that every bullet line fits.
            signupinfo.Size = new Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.textFieldheight);
            signupinfo.Height = signupinfo.TextSize.Height;
            signupinfo.Position = new Point(0, headerText.Rectangle.Bottom + InterfaceMgr.padding);
            panel.addControl(signupinfo);

            usernameLabel.Size = new Size(InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.textFieldheight);
            usernameLabel.Position = new Point(0, signupinfo.Rectangle.Bottom + InterfaceMgr.padding);
            usernameLabel.Text = SK.Text("TOUCH_X_Username", "Username");
            usernameLabel.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
            panel.addControl(usernameLabel);

            usernameField = new TouchTextField(onChange, string.Empty);
            // For an account that can't be renamed, the username comes from RemoteServices and is
            // shown read-only.
            if (!Kingdoms.GuestAccount.Instance.IsRenameable())
            {
                usernameField.Text = Kingdoms.RemoteServices.Instance.UserName;
                usernameField.ReadOnly = true;
            }
            usernameField.Size = new Size(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.textFieldheight);
            usernameField.Position = new Point(usernameLabel.Rectangle.Right, signupinfo.Rectangle.Bottom  + InterfaceMgr.padding);
            panel.addControl(usernameField);

            usernameValid.SetColor(AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
            usernameValid.Position = new Point(usernameField.Rectangle.Right + InterfaceMgr.border, usernameField.Y);
            panel.addControl(usernameValid);

            emailLabel.Size = new Size(InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.textFieldheight);
            emailLabel.Position = new Point(0, usernameField.Rectangle.Bottom + InterfaceMgr.padding);
            emailLabel.Text = SK.Text("TOUCH_X_Email", "E-mail Address");
            emailLabel.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
            panel.addControl(emailLabel);

            emailField = new TouchTextField(onChange, string.Empty);
            // A non-renameable account gets the email pre-filled from the saved login name in
            // settings, and the field stays editable.
            if (!Kingdoms.GuestAccount.Instance.IsRenameable())
                emailField.Text = Kingdoms.Program.mySettings.Username;
            emailField.Size = new Size(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.textFieldheight);
            emailField.Position = new Point(emailLabel.Rectangle.Right, usernameField.Rectangle.Bottom + InterfaceMgr.padding);
            panel.addControl(emailField);

            emailValid.SetColor(AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
            emailValid.Position = new Point(emailField.Rectangle.Right + InterfaceMgr.border, emailField.Y);
            panel.addControl(emailValid);

            passwordLabel.Size = new Size(InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.textFieldheight);
            passwordLabel.Position = new Point(0, emailField.Rectangle.Bottom + InterfaceMgr.padding);
            passwordLabel.Text = SK.Text("LOGIN_Password", "Password");
            passwordLabel.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
            panel.addControl(passwordLabel);

            if (Kingdoms.GuestAccount.Instance.IsRenameable())
            {
                passwordField = new TouchTextField(onChange, string.Empty);
            }
            else
            {
                // Eight asterisks fill the locked password field. This passes formValid's 5-to-25
                // length check, even though BeginRename is later given an empty password for this
                // case.
                passwordField = new TouchTextField(onChange, "********");
                passwordField.PasswordField = true;
                passwordField.ReadOnly = true;
            }

            passwordField.Size = new Size(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.textFieldheight);
            passwordField.Position = new Point(passwordLabel.Rectangle.Right, emailField.Rectangle.Bottom + InterfaceMgr.padding);
            panel.addControl(passwordField);

            passwordValid.SetColor(AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
            passwordValid.Position = new Point(passwordField.Rectangle.Right + InterfaceMgr.border, passwordField.Y);
            panel.addControl(passwordValid);

            optinTickBox = new TouchTickBox(false);
            optinTickBox.Text = SK.Text("TOUCH_X_ReceiveNewsletter", "Receive Newsletter");
            optinTickBox.SetColor(AssetLoading.AssetLoader.styleManager.DarkTextColor());
            // The newsletter box is created unticked and then ticked, so opting in is the default.
            optinTickBox.Ticked = true;
            optinTickBox.Width = InterfaceMgr.minButtonSize.Width * 6;
            optinTickBox.Position = new Point(0, passwordField.Rectangle.Bottom);
            panel.addControl(optinTickBox);

            // The width is the larger of the email field's right edge and the header plus one
            // button width. The height is the tick box's bottom minus half a button height and the
            // padding.
            panel.Size = new Size(Math.Max(emailField.Rectangle.Right, headerText.Width + InterfaceMgr.minButtonSize.Width), optinTickBox.Rectangle.Bottom - (InterfaceMgr.minButtonSize.Height / 2) - InterfaceMgr.padding);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(panel, true);
            confirm = popup.AddButton(onConfirm, SK.Text("CastleMapPanel_Confirm", "Confirm"));

            // Locked fields show as valid from the start because nothing can change them; for a
            // renameable account all three icons begin as crosses.
            setValid(emailValid, !Kingdoms.GuestAccount.Instance.IsRenameable());
            setValid(passwordValid, !Kingdoms.GuestAccount.Instance.IsRenameable());
            setValid(usernameValid, !Kingdoms.GuestAccount.Instance.IsRenameable());
        }

        private void onChange(object sender, EventArgs e)
        {
            // An email counts as valid at three or more characters that include an @, so a@b
            // passes and ab fails.
            setValid(emailValid, emailField.Text.Length >= 3 && emailField.Text.Contains('@'));

            // Only renameable accounts re-check the password and username; locked accounts keep
            // the icons set when the popup opened.
            if (Kingdoms.GuestAccount.Instance.IsRenameable())
            {
                // The password must be 5 to 25 characters long and must differ from the
                // placeholder: abcd (4 characters) fails and hello (5) passes.
                setValid(passwordValid, passwordField.Text.Length >= 5 && passwordField.Text.Length <= 25 && passwordField.Text != passwordDefault);

                if (usernameField.Text.Length >= 3 && usernameField.Text.Length <= 32)
                {
                    // A name of 3 to 32 characters passes locally, and its icon then waits for
                    // ValidateUsername to report through onValidateUsername. A name outside that
                    // range is marked invalid at once, without that call.
                    Kingdoms.GuestAccount.Instance.ValidateUsername(usernameField.Text, onValidateUsername);
                }
                else
                {
                    onValidateUsername(false);
                }
            }
        }

        private void onValidateUsername(bool valid)
        {
            setValid(usernameValid, valid);
        }        

        /// <summary>
        /// Shared icon toggle. Valid shows a tick, OK and the confirm colour. Invalid shows a
        /// cross, Invalid and the normal colour, not the cancel colour used when the popup was
        /// built.
        /// </summary>
        private void setValid(TouchSmallButton icon, bool valid)
        {
            if (valid)
            {
                icon.ImageNorm = Kingdoms.GFXLibrary.TouchTick;
                icon.addLabel(SK.Text("GENERIC_OK", "OK"));
                icon.SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
            }
            else
            {
                icon.ImageNorm = Kingdoms.GFXLibrary.TouchCross;
                icon.addLabel(SK.Text("TOUCH_X_Invalid", "Invalid"));
                icon.SetColor(AssetLoading.AssetLoader.styleManager.ButtonNormalColor());
            }
        }

        /// <summary>
        /// The final check at Confirm time works on the field text, whatever the icons show. It
        /// adds game-string and not-all-spaces checks on the username but does not repeat the
        /// ValidateUsername check.
        /// </summary>
        private bool formValid()
        {
            return (usernameField.Text.Length >= 3 && usernameField.Text.Length <= 32 &&
                emailField.Text.Length >= 3 && emailField.Text.Contains('@') &&
                passwordField.Text.Length >= 5 && passwordField.Text.Length <= 25 &&
                StringValidation.isValidGameString(usernameField.Text) &&
                StringValidation.notAllSpaces(usernameField.Text));
        }

        private void onConfirm()
        {
            if (formValid())
            {
                Kingdoms.InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_Submitted", "Submitted"));

                // A locked account sends only the email and the opt-in, with an empty username and
                // password; a renameable account sends all three fields.
                if (!Kingdoms.GuestAccount.Instance.IsRenameable())
                {
                    Kingdoms.GuestAccount.Instance.BeginRename(string.Empty, emailField.Text, string.Empty, optinTickBox.Ticked, gotResponse);
                }
                else
                {
                    Kingdoms.GuestAccount.Instance.BeginRename(usernameField.Text, emailField.Text, passwordField.Text, optinTickBox.Ticked, gotResponse);
                }

                // Confirm stays disabled until gotResponse, which re-enables it only on failure,
                // so the button can't send a second request while one is pending.
                confirm.Enabled = false;
                Kingdoms.GameEngine.Instance.playInterfaceSound("RenameVillagePopup_rename");                
            }
            else
            {
                Kingdoms.InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_Invalid", "Invalid"));
            }
        }

        private void gotResponse(Kingdoms.GuestAccount.GuestNameChangeRequest req)
        {
            if (req.Success)
            {
                // Setting the static flag blocks this form for the rest of the session, as
                // EnterState checks.
                HasChangedThisSession = true;
                Kingdoms.Unity.Helper.KingdomsAnalytics.behaviour.logMajorEvent("EMAIL_PROVIDED");
                Kingdoms.InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_DetailsUpdated", "Details Updated"));
                Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
            else
            {
                // On failure the server's message is shown and the form stays open for another
                // try.
                Kingdoms.InterfaceMgr.Instance.showAlert(req.Message);
                confirm.Enabled = true;
            }
        }
    }
}
