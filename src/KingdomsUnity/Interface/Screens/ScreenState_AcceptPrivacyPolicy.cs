/*
 * Shows a blocking popup that asks the player to accept updated Terms of Use and Privacy Policy,
 * and routes the player onward once the profile server confirms acceptance. EnterState builds the
 * popup and turns off direct input and Escape, and ExitState restores both and hides the popup.
 * Accept sends an XML-RPC request carrying the profile-site user and session GUIDs. acceptCallback
 * then picks the next screen from the two constructor values: the advent calendar, an automatic
 * world login, or the world picker. Decline replaces the popup's contents with a reminder and a
 * Back button, and the two blue links open the policy pages in a browser.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using Stronghold.AuthClient;

namespace KingdomsUnity.Interface.Screens
{
	internal class ScreenState_AcceptPrivacyPolicy : ScreenState
	{
		/// <summary>
		/// Both values are only stored here and are read after a successful accept to choose the
		/// following screen; a world ID of 0 means there is no world to join.
		/// </summary>
		public ScreenState_AcceptPrivacyPolicy(bool showAdventCalendar, int autoJoinWorldID)
		{
			this.m_showAdventCalendar = showAdventCalendar;
			this.m_autoJoinWorldID = autoJoinWorldID;
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			base.ignoreDXInput = true;
			base.ignoreEscape = true;
			// Cleared on every entry so a flag left set from an earlier entry cannot block the
			// Accept button.
			this.m_isWaitingForResponse = false;
			this.showPopup();
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			base.ignoreDXInput = false;
			base.ignoreEscape = false;
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
		}

		private void showPopup()
		{
			CustomSelfDrawPanel.CSDControl csdcontrol = new CustomSelfDrawPanel.CSDControl();
			csdcontrol.Width = (int)(450f * InterfaceMgr.UIScale);
			CustomSelfDrawPanel.CSDLabel csdlabel = CustomSelfDrawPanel.CSDLabel.ButtonText();
			csdlabel.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
			csdlabel.SetColor(AssetLoader.styleManager.DarkTextColor());
			csdlabel.Text = SK.Text("TOUCH_Z_NewPrivacyPolicy", "We have updated our Terms of Use and Privacy Policy.  You must accept our updated Terms of Use and Privacy Policy to continue playing Stronghold Kingdoms.");
			csdlabel.Width = csdcontrol.Width;
			// The message spans the full popup width and takes the height of its rendered text,
			// and every control below is positioned from its bottom edge.
			csdlabel.Height = csdlabel.TextSize.Height;
			csdcontrol.addControl(csdlabel, -1);
			CustomSelfDrawPanel.CSDLabel csdlabel2 = CustomSelfDrawPanel.CSDLabel.ButtonText();
			csdlabel2.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
			csdlabel2.SetColor(ARGBColors.Blue);
			csdlabel2.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.openTermsOfService));
			csdlabel2.Text = SK.Text("TOUCH_Z_TermsOfUse", "Terms of Use");
			csdlabel2.Height = csdlabel2.TextSize.Height;
			csdlabel2.Width = csdlabel2.TextSize.Width;
			// Centres the link horizontally: with a 450 wide popup and a 90 wide label, X is 225 -
			// 45 = 180.
			csdlabel2.Position = new Point(csdcontrol.Width / 2 - csdlabel2.Width / 2, csdlabel.Rectangle.Bottom + InterfaceMgr.padding * 3);
			csdcontrol.addControl(csdlabel2, -1);
			// A blue-tinted strip as wide as the link text and three quarters of the image's own
			// height sits directly under the link, drawn as an underline; the privacy link below
			// gets the same treatment.
			CustomSelfDrawPanel.CSDImage csdimage = new CustomSelfDrawPanel.CSDImage();
			csdimage.Image = GFXLibrary.panel_black_mid_mid;
			csdimage.SetColor(ARGBColors.Blue);
			csdimage.Width = csdlabel2.Width;
			csdimage.Height = (int)((float)csdimage.Height * 0.75f);
			csdimage.Position = new Point(csdlabel2.Rectangle.Left, csdlabel2.Rectangle.Bottom);
			csdcontrol.addControl(csdimage, -1);
			CustomSelfDrawPanel.CSDLabel csdlabel3 = CustomSelfDrawPanel.CSDLabel.ButtonText();
			csdlabel3.SetColor(ARGBColors.Blue);
			csdlabel3.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.openPrivacyPolicy));
			csdlabel3.Text = SK.Text("MENU_Privacy", "Privacy Policy");
			csdlabel3.Height = csdlabel3.TextSize.Height;
			csdlabel3.Width = csdlabel3.TextSize.Width;
			csdlabel3.Position = new Point(csdcontrol.Width / 2 - csdlabel3.Width / 2, csdlabel2.Rectangle.Bottom + InterfaceMgr.padding);
			csdcontrol.addControl(csdlabel3, -1);
			CustomSelfDrawPanel.CSDImage csdimage2 = new CustomSelfDrawPanel.CSDImage();
			csdimage2.Image = GFXLibrary.panel_black_mid_mid;
			csdimage2.SetColor(ARGBColors.Blue);
			csdimage2.Width = csdlabel3.Width;
			csdimage2.Height = (int)((float)csdimage2.Height * 0.75f);
			csdimage2.Position = new Point(csdlabel3.Rectangle.Left, csdlabel3.Rectangle.Bottom);
			csdcontrol.addControl(csdimage2, -1);
			// Content height is set before the buttons are created because both buttons take their
			// vertical position from this bottom edge.
			csdcontrol.Height = csdlabel3.Rectangle.Bottom + InterfaceMgr.padding;
			// Each button is half the width minus half a padding, and Accept starts one padding
			// right of Decline, so the pair fills the width: with width 450 and padding 10, each
			// is 220 wide and Accept runs from 230 to 450.
			CustomSelfDrawPanel.CSDButton csdbutton = CustomSelfDrawPanel.CSDButton.StandardButton(csdcontrol.Width / 2 - InterfaceMgr.padding / 2, InterfaceMgr.minButtonSize.Height);
			csdbutton.SetColor(AssetLoader.styleManager.ButtonCancelColor());
			csdbutton.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
			csdbutton.Text.Text = SK.Text("GENERIC_Decline", "Decline");
			csdbutton.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.declineNewPolicy));
			csdbutton.Position = new Point(0, csdcontrol.Rectangle.Bottom + csdbutton.Height / 3);
			csdcontrol.addControl(csdbutton, -1);
			CustomSelfDrawPanel.CSDButton csdbutton2 = CustomSelfDrawPanel.CSDButton.StandardButton(csdcontrol.Width / 2 - InterfaceMgr.padding / 2, InterfaceMgr.minButtonSize.Height);
			csdbutton2.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
			csdbutton2.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
			csdbutton2.Text.Text = SK.Text("GENERIC_Accept", "Accept");
			csdbutton2.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.acceptNewPolicy));
			csdbutton2.Position = new Point(csdbutton.Rectangle.Right + InterfaceMgr.padding, csdcontrol.Rectangle.Bottom + csdbutton.Height / 3);
			csdcontrol.addControl(csdbutton2, -1);
			// Kept in m_popup so declineNewPolicy can clear and refill the same popup; the close
			// button is hidden, which leaves Decline and Accept as the visible choices.
			this.m_popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(csdcontrol, false);
			this.m_popup.hideCloseButton();
		}

		private void acceptNewPolicy()
		{
			// Taps while a request is outstanding are ignored; acceptCallback clears the flag
			// again whatever the outcome.
			if (this.m_isWaitingForResponse)
			{
				return;
			}
			this.m_isWaitingForResponse = true;
			// The provider targets the profile server's login address, and the request identifies
			// the player by the profile-site GUIDs held in RemoteServices; the reply arrives in
			// acceptCallback.
			XmlRpcNewPolicyProvider xmlRpcNewPolicyProvider = XmlRpcNewPolicyProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
			XmlRpcNewPolicyRequest xmlRpcNewPolicyRequest = new XmlRpcNewPolicyRequest();
			xmlRpcNewPolicyRequest.UserGUID = RemoteServices.Instance.UserGuidProfileSite;
			xmlRpcNewPolicyRequest.SessionGUID = RemoteServices.Instance.SessionGuidProfileSite;
			xmlRpcNewPolicyProvider.AcceptNewTermsPolicy(xmlRpcNewPolicyRequest, new NewTermsPolicy_EndResponseDelegate(this.acceptCallback), null);
		}

		private void acceptCallback(INewPolicyProvider sender, INewPolicyResponse response)
		{
			this.m_isWaitingForResponse = false;
			int? successCode = response.SuccessCode;
			// Only a SuccessCode of exactly 1 counts as accepted. A null code gives 0 from
			// GetValueOrDefault and, like 0 or 2, goes to the error alert.
			if (successCode.GetValueOrDefault() == 1 && successCode != null)
			{
				// The advent calendar comes first but is skipped for new players; it receives the
				// world ID so it can continue to the same destination afterwards.
				if (this.m_showAdventCalendar && !Program.mySettings.IsNewPlayer)
				{
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_AdventCalendar(this.m_autoJoinWorldID));
					return;
				}
				// Any non-zero ID, negative ones included, logs straight into that world; 0 falls
				// through to the world picker.
				if (this.m_autoJoinWorldID != 0)
				{
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.ScreenState_LogInToWorld(this.m_autoJoinWorldID, true));
					return;
				}
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.General.ScreenState_PickWorld());
				return;
			}
			else
			{
				// On failure the popup stays open and the waiting flag is already cleared, so the
				// player can tap Accept again.
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_ERROR_AcceptTermsPolicy", "Could not accept the New Terms & Policy. Please try again."));
			}
		}

		private void declineNewPolicy()
		{
			// The existing popup content is cleared and a narrower reminder is built in its place,
			// then shown through a fresh popup from the overlay.
			this.m_popup.clearControls();
			CustomSelfDrawPanel.CSDControl csdcontrol = new CustomSelfDrawPanel.CSDControl();
			csdcontrol.Width = (int)(400f * InterfaceMgr.UIScale);
			CustomSelfDrawPanel.CSDLabel csdlabel = CustomSelfDrawPanel.CSDLabel.ButtonText();
			csdlabel.SetColor(AssetLoader.styleManager.DarkTextColor());
			csdlabel.Text = SK.Text("TOUHC_Z_DeclinedPolicyText", "You need to accept our Terms of Use and Privacy Policy in order to play Stronghold Kingdoms.");
			csdlabel.Width = csdcontrol.Width;
			csdlabel.Height = csdlabel.TextSize.Height;
			csdcontrol.addControl(csdlabel, -1);
			csdcontrol.Height = csdlabel.Rectangle.Bottom + InterfaceMgr.padding;
			CustomSelfDrawPanel.CSDButton csdbutton = CustomSelfDrawPanel.CSDButton.StandardButton(csdcontrol.Width / 2 - InterfaceMgr.padding / 2, InterfaceMgr.minButtonSize.Height);
			csdbutton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			csdbutton.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
			csdbutton.Text.Text = SK.Text("FORUMS_Back", "Back");
			// Back is wired to the touch interface's RestartCurrentState rather than to a method
			// of this class.
			csdbutton.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState));
			csdbutton.Position = new Point(csdcontrol.Width / 2 - csdbutton.Width / 2, csdcontrol.Rectangle.Bottom + csdbutton.Height / 3);
			csdcontrol.addControl(csdbutton, -1);
			this.m_popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(csdcontrol, false);
			this.m_popup.hideCloseButton();
		}

		private void openPrivacyPolicy()
		{
			this.tryOpenURL(URLs.PrivacyPolicy);
		}

		private void openTermsOfService()
		{
			this.tryOpenURL(URLs.TermsAndConditions);
		}

		/// <summary>
		/// Any exception from Application.OpenURL is logged and reported to the player with an
		/// alert instead of escaping the click handler.
		/// </summary>
		private void tryOpenURL(string url)
		{
			try
			{
				global::UnityEngine.Application.OpenURL(url);
			}
			catch (Exception ex)
			{
				UniversalDebugLog.Log(ex.Message);
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_CantOpenBrowser", "Couldn't open your browser"));
			}
		}

		private TouchPopup m_popup;

		private bool m_showAdventCalendar;

		private int m_autoJoinWorldID;

		/// <summary>
		/// True from the moment Accept sends a request until acceptCallback runs.
		/// </summary>
		private bool m_isWaitingForResponse;
	}
}
