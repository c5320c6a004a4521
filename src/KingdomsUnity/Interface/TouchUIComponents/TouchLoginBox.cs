/*
 * Shows a touch sign-in panel with an email field, a masked password field and a sign-in button.
 * The constructor lays out the fields, derives the panel size from the password field, then rounds
 * the panel and places the button against its right edge. Each field holds a placeholder label
 * that onType hides once the field has text. Email and Password read and write the field text, and
 * SetDelegate attaches the sign-in handler.
 */
using System;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents {
    class TouchLoginBox : CSDExtendingPanel {

        private TouchTextField emailAddressField;
        private TouchTextField passwordField;

        private CSDLabel defaultEmail;
        private CSDLabel defaultPassword;

        private CSDButton loginButton;

        public TouchLoginBox() : base() {

            // Both fields share onType, and the extra true argument marks the password field.
            emailAddressField = new TouchTextField(onType, string.Empty);
            passwordField = new TouchTextField(onType, string.Empty, true);

            emailAddressField.Size = new Size(400 * InterfaceMgr.UIScale, InterfaceMgr.textFieldheight);
            passwordField.Size = new Size(400 * InterfaceMgr.UIScale, InterfaceMgr.textFieldheight);

            emailAddressField.Position = new Point(InterfaceMgr.padding + InterfaceMgr.padding, InterfaceMgr.padding + InterfaceMgr.padding);
            passwordField.Position = new Point(InterfaceMgr.padding + InterfaceMgr.padding, emailAddressField.Rectangle.Bottom + InterfaceMgr.padding);

            defaultEmail = CSDLabel.LabelText();
            defaultEmail.Text = SK.Text("LOGIN_Email", "Email Address");
            // The placeholder is a child of the field, so its position is relative to the field:
            // it is vertically centred at half the field height minus half the label height.
            defaultEmail.Position = new Point(InterfaceMgr.padding + InterfaceMgr.border / 2, (emailAddressField.Height / 2) - (defaultEmail.Height / 2));

            emailAddressField.addControl(defaultEmail);

            defaultPassword = CSDLabel.LabelText();
            defaultPassword.Text = SK.Text("LOGIN_Password", "Password");
            defaultPassword.Position = new Point(InterfaceMgr.padding + InterfaceMgr.border / 2, (passwordField.Height / 2) - (defaultPassword.Height / 2));

            passwordField.addControl(defaultPassword);

            // The panel is sized from the password field's edges plus double padding, with half a
            // minimum button height added at the bottom. Width must be set here because the
            // button's x position below is derived from it.
            Size = new Size(passwordField.Rectangle.Right + InterfaceMgr.padding + InterfaceMgr.padding, passwordField.Rectangle.Bottom + InterfaceMgr.padding + InterfaceMgr.padding + InterfaceMgr.minButtonSize.Height / 2);
            
            tint = AssetLoading.AssetLoader.styleManager.LightTextColor();

            CreateRounded();
            
            addControl(emailAddressField);
            addControl(passwordField);

            loginButton = CSDButton.StandardButton(InterfaceMgr.minButtonSize.Width * 2);
            // The button sits a double padding in from the panel's right edge and one padding
            // below the password field.
            loginButton.Position = new Point(
                Width - loginButton.Width - InterfaceMgr.padding - InterfaceMgr.padding,
                passwordField.Rectangle.Bottom + InterfaceMgr.padding
            );

            loginButton.Text.Text = SK.Text("TOUCH_X_SignIn", "Sign in");
            addControl(loginButton);

        }

        public string Email {
            get {
                return emailAddressField.Text;
            }
            set {
                emailAddressField.Text = value;
            }
        }

        public string Password {
            get {
                return passwordField.Text;
            }
            set {
                // Masking is forced on before any assigned password is shown.
                passwordField.TextBox.IsPassword = true;
                passwordField.Text = value;
            }
        }
        /// <summary>
        /// True only when both fields report valid.
        /// </summary>
        public bool isValid {
            get {
                return emailAddressField.IsValid && passwordField.IsValid;
            }
        }

        public void SetDelegate(CSDControl.CSD_ClickDelegate onSignInDelegate) {
            loginButton.setClickDelegate(onSignInDelegate);
        }

        /// <summary>
        /// Runs on edits to either field and refreshes both placeholders, each visible only while
        /// its own field is empty.
        /// </summary>
        private void onType(object sender, EventArgs e) {
            defaultEmail.Visible = emailAddressField.Text == String.Empty;
            defaultPassword.Visible = passwordField.Text == String.Empty;
        }

    }
}
