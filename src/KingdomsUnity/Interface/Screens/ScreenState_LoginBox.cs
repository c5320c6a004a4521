/*
 * Shows the email and password login form with the logo, a language flag button and a cancel
 * button. EnterState wires each control's click handler and prefills saved credentials. A valid
 * submission hands the entered email and password to the profile login screen, and cancel returns
 * to the new-player screen. ExitState hides the controls and clears their click handlers.
 */
using AssetLoading;

using KingdomsUnity.Interface.TouchUIComponents;

using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

using UnityEngine;

using Stronghold.AuthClient;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
	public class ScreenState_LoginBox : ScreenState
	{
		string Email;
		string Password;

		TouchLoginBox m_loginbox;

		public ScreenState_LoginBox() : base () {}

		public override void EnterState(TouchInterfacePanel panel)
		{
			panel.shkLogo.Visible = true;
			
			enableControl(panel.languageButton);
			panel.languageButton.setClickDelegate(clickLanguage);
			panel.languageButton.ImageNorm = GFXLibrary.GetFlagImage(Program.mySettings.LanguageIdent);

			enableControl(panel.loginBox);
			m_loginbox = panel.loginBox;
			panel.loginBox.SetDelegate(login);
			
			// The saved password is prefilled only when a saved username exists, so an empty
			// username leaves both fields untouched.
			if(Program.mySettings.Username != string.Empty)
			{
				panel.loginBox.Email = Program.mySettings.Username;
				
				if(Program.mySettings.Password != string.Empty)
				{
					panel.loginBox.Password = Program.mySettings.Password;
				}
			}			
			
			enableControl(panel.cancelLoginButton);
			panel.cancelLoginButton.setClickDelegate(goBack);
		}

		void goBack()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_NewPlayer());
		}

		void clickLanguage()
		{
			// Language settings open through the nested state change rather than a plain
			// replacement of this screen.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_LanguageSettings());
		}
		
		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.loginBox.Visible = false;
			panel.shkLogo.Visible = false;
			panel.languageButton.setClickDelegate(null);
			panel.languageButton.Visible = false;
			panel.cancelLoginButton.setClickDelegate(null);
			panel.cancelLoginButton.Visible = false;
			panel.languageButton.Visible = false;
		}

		void login()
		{
			Email = m_loginbox.Email;
			Password = m_loginbox.Password;
			
			// An invalid form does nothing here: the form's own isValid decides, and this screen
			// shows no message.
			if(m_loginbox.isValid)
			{
            	InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_ProfileLogin(Email,Password));
			}
		}
        
	}
}
