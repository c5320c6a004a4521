/*
 * Shows a popup announcing that an update is needed, whose only button opens the platform's app
 * store. The constructor localises the title and message once. EnterState shows the popup over the
 * background, and ExitState hides both again.
 */
using System;
using System.Drawing;
using System.Linq;
using UnityEngine;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using Stronghold.AuthClient;
using KingdomsUnity;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.GameWorld;

namespace KingdomsUnity.Interface.Screens
{
	public class ScreenState_UpdateRequired : ScreenState
	{
		private int m_errorCode;
		private string errorTitle;
		private string errorMessage;
		
		public ScreenState_UpdateRequired()
		{
			errorTitle = SK.Text("UNITY_UpdateAvailable", "Update Available!");
			errorMessage = SK.Text("UNITY_DownloadNewApp", "Please download the latest update via the App Store");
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
			CSDControl csd = new CSDControl();

			CSDLabel titleLabelText = CSDLabel.ButtonText();
			titleLabelText.Alignment = CSD_Text_Alignment.TOP_LEFT;
			titleLabelText.Width = InterfaceMgr.minButtonSize.Width * 6;
			titleLabelText.Text = errorTitle;
			titleLabelText.Size = titleLabelText.TextSize;
			csd.addControl(titleLabelText);
			
			CSDLabel messageLabelText = CSDLabel.LabelText();
			messageLabelText.Alignment = CSD_Text_Alignment.TOP_LEFT;
			messageLabelText.Width = InterfaceMgr.minButtonSize.Width * 6;
			messageLabelText.Text = errorMessage;
			messageLabelText.Size = messageLabelText.TextSize;
			messageLabelText.Position = new Point(0, titleLabelText.Rectangle.Bottom + InterfaceMgr.padding);
			csd.addControl(messageLabelText);
			// Width is the message width or the title width plus one minimum button width,
			// whichever is larger; the height ends at the message's bottom.
			csd.Size = new Size(Math.Max(messageLabelText.Width, titleLabelText.Width + InterfaceMgr.minButtonSize.Width),
								messageLabelText.Rectangle.Bottom);
			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(csd, false);
			// With the close button hidden, the store button added below is the only button.
			popup.hideCloseButton();
			// Android opens the Play Store link; every other platform opens the App Store link.
			if (Application.platform == RuntimePlatform.Android)
				popup.AddButton(openPlayStore, SK.Text("Touch_GoToStore", "Go To Store"));
			else
				popup.AddButton(openAppStore, SK.Text("Touch_GoToStore", "Go To Store"));
		}

		/// <summary>
		/// Opening the store does not change screen state, so the popup is still shown when the
		/// player comes back.
		/// </summary>
		private void openAppStore()
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
		}

		private void openPlayStore()
		{
			Application.OpenURL("market://details?id=YOUR_PACKAGE_NAME");
		}

		private void closeClick()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoginDebugMenu());
		}
	}
}
