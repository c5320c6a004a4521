/*
 * Runs the forgotten-password popup. The player enters an e-mail address, the code checks its
 * shape on every change, and Reset Password posts it to the profile web server's signup API. Both
 * buttons are disabled while the request is outstanding and come back on a failed or unparsed
 * reply. On success the menu is closed and an alert names the address the link was sent to. The
 * fields hold popup controls so the change handler and the HTTP callbacks can update them after
 * showPopup returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using WelneVan.Unity.HTTP;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using UnityEngine;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.Screens
{
	public class ScreenState_ForgottenPassword : ScreenState
	{
		private string m_initialEmail;
		TouchTextField emailField;
		CSDImage emailValid;
		CSDButton forgotPasswordBtn;
		CSDButton closeBtn;
		
		public ScreenState_ForgottenPassword(string initialEmail)
		{
			m_initialEmail = initialEmail;
		}
		public override void EnterState(TouchInterfacePanel panel)
		{
			ignoreDXInput = true;
			ignoreEscape = true;

			showPopup();
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			ignoreDXInput = false;
			ignoreEscape = false;
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
		}

		private void showPopup()
		{
			CSDControl controls = new CSDControl();
			
			CSDLabel cancelMessage = CSDLabel.HeaderText();
			cancelMessage.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			cancelMessage.Font = FontManager.GetFont("Arial",AssetLoader.styleManager.HeaderTextSize(),FontStyle.Regular); 
			cancelMessage.Text = SK.Text("LOGIN_ForgottenPassword","Forgotten Password");
			cancelMessage.Size = new Size(cancelMessage.TextSize.Width, cancelMessage.TextSize.Height);
			controls.addControl (cancelMessage);
			
			// Popup width comes from the header: its text width plus six paddings. The description
			// width and e-mail field width are derived from it.
			controls.Width = cancelMessage.Width + InterfaceMgr.padding * 6;
			
			
			CSDLabel descriptionLbl = CSDLabel.LabelText ();
			descriptionLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			descriptionLbl.Text = SK.Text("TOUCH_Z_ResetPasswordDescr","A link to reset your password will be sent to the following e-mail address")+": ";
			descriptionLbl.Width = controls.Width;
			descriptionLbl.Height = descriptionLbl.TextSize.Height;
			controls.addControl (descriptionLbl);
			descriptionLbl.centerHorizontally(cancelMessage.Rectangle.Bottom + InterfaceMgr.padding);
			
			emailField = new TouchTextField(onChange, SK.Text("LOGIN_Email","Email Address"), false);
			// The field is 80% of the popup width: 400 wide content gives a 320 wide field.
			emailField.Size = new Size((int)(controls.Width/1.25f),InterfaceMgr.minButtonSize.Height);
			emailField.Position = new Point(0,descriptionLbl.Rectangle.Bottom + InterfaceMgr.padding);
			emailField.Text = m_initialEmail;
			controls.addControl (emailField);
			
			controls.Height = emailField.Rectangle.Bottom + InterfaceMgr.padding;

			// The prefilled address is checked once here; if it fails, the field is emptied after
			// the tick or cross has been set up.
			bool valid = isEmailValid();
			
			emailValid = new CSDImage();
			emailValid.Image = valid ? GFXLibrary.TouchTick : GFXLibrary.TouchCross;
			emailValid.SetColor(valid ? AssetLoader.styleManager.ButtonConfirmColor() : AssetLoader.styleManager.ButtonCancelColor());
			emailValid.Size = InterfaceMgr.minButtonSize;
			emailValid.Position = new Point(emailField.Rectangle.Right + InterfaceMgr.padding, emailField.Rectangle.Top + emailField.Height/2 - emailField.Height/2);
			emailValid.Visible = !String.IsNullOrEmpty(emailField.Text);
			
			controls.addControl (emailValid);
			
			if (!valid)
			{
				emailField.Text = String.Empty;
			}

			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(controls, false);
			popup.hideCloseButton();
			closeBtn = popup.AddButtonAlt (closePopup, SK.Text("GENERIC_Close", "Close"));
			forgotPasswordBtn = popup.AddButton (forgotPassword, SK.Text("TOUCH_Z_ResetPassword", "Reset Password"));
			// Reset Password starts disabled even when the prefilled address is valid; onChange
			// enables it once the text passes isEmailValid.
			forgotPasswordBtn.Enabled = false;

		}
		
		private bool isEmailValid()
		{
			return (emailField.Text.Length >= 4 && 
			        emailField.Text.Contains("@") && 
			        emailField.Text.LastIndexOf('@') < emailField.Text.LastIndexOf('.') &&
			        emailField.Text.LastIndexOf('.') < emailField.Text.Length - 1);
		}
		
		private void onChange (object sender, EventArgs e)
		{
			bool valid = isEmailValid();
			forgotPasswordBtn.Enabled = valid;
			emailValid.Image = valid ? GFXLibrary.TouchTick : GFXLibrary.TouchCross;
			emailValid.SetColor(valid ? AssetLoader.styleManager.ButtonConfirmColor() : AssetLoader.styleManager.ButtonCancelColor());
			emailValid.Size = InterfaceMgr.minButtonSize;

			// The tick or cross is hidden while the field is empty.
			emailValid.Visible = !String.IsNullOrEmpty(emailField.Text);
		}
		
		private void closePopup()
		{
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}
		
		private void forgotPassword()
		{
			// Both buttons stay disabled until onInitialCallback or ParseResponse turns them back
			// on.
			forgotPasswordBtn.Enabled = false;
			closeBtn.Enabled = false;
			
			Dictionary<string,string> postData = new Dictionary<string,string>();
			postData.Add("interface", "ISignup_PasswordChange");							
			// The request body is a JSON string built by concatenating the field's text, sent
			// under the ISignup_PasswordChange interface name.
			postData.Add("data","{ \"Email\" : \"" + emailField.Text + "\", \"lang\" : \"" +RemoteServices.Instance.SessionGuidProfileSite+ "\" }");
			
			RPCGlobals.HTTP.beginPostRequest(URLs.ProfileProtocol+"://"+URLs.ProfileServerAddressWeb+"/kingdoms/newsignup/api/", onInitialCallback, postData);
			return;
		}
		
		private void onInitialCallback(global::WelneVan.Unity.HTTP.Response response)
		{
			// When there is no response or a non-200 status, the buttons are re-enabled and
			// the method returns.
			if (response == null || response.status != 200)
			{
				forgotPasswordBtn.Enabled = true;
				closeBtn.Enabled = true;
				return;
			}
			ParseResponse(response);
		}
		
		
		private void ParseResponse(global::WelneVan.Unity.HTTP.Response response)
		{
			bool success = false;
			try
			{
				Dictionary<string,object> response_json = (Dictionary<string,object>)Program.billingBehaviour.ParseJSON(response.Text);
				// success is true only when the reply's success value converts to 1; if parsing
				// fails or that key is missing, it stays false and the reply is handled like an
				// unknown address.
				success = (Convert.ToInt32(response_json["success"]) == 1)?true:false;
				string message = Convert.ToString(response_json["message"]);
				
				Debug.LogWarning("Forgot Password Success: " + success);
				Debug.LogWarning("Forgot Password Outcome: " + message);
				
			}
			catch (Exception ex)
			{
				Debug.LogError("Unable to parse forgot password response: " + ex.Message);
			}

			// On success the menu is left first and the alert shows the address read from the
			// field; otherwise both buttons come back so the player can edit and retry.
			if (success)
			{
				closePopup();
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_ResetLinkSent", "A link to reset your password was sent to")+": " + emailField.Text);
			}
			else
			{
				forgotPasswordBtn.Enabled = true;
				closeBtn.Enabled = true;
				
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_ResetLinkFail", "The e-mail address was not found, please try again."));
			}
		}
	}
}
