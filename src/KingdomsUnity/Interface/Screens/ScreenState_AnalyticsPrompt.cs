/*
 * Asks the player once whether usage stats and bug reports may be sent, then moves on to the first
 * sign-in screen. EnterState builds a popup with a text label and two buttons. Accepting and
 * declining both record the choice, mark the prompt as seen and save the settings before calling
 * nextStep. Leaving the state hides the popup.
 */
using Kingdoms;
using CommonTypes;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;

using UnityEngine;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
	internal class ScreenState_AnalyticsPrompt : ScreenState
	{

		public ScreenState_AnalyticsPrompt() : base () {}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			showPopup();
		}

		void showPopup()
		{
			CSDControl container = new CSDControl();

			CSDLabel label = CSDLabel.ButtonText();
			label.Alignment = CSD_Text_Alignment.TOP_LEFT;
			label.Width = InterfaceMgr.minButtonSize.Width * 6;

            label.Text = SK.Text("STR_Misc_002","Stronghold Kingdoms would like to collect anonymous usage stats and bug reports");

			// Sizing the label to its measured text fixes its height, and the container below
			// copies that height, so this must run before the container is sized.
			label.Size = label.TextSize;

			container.addControl(label);

			// The container is the label's six minimum-button widths plus one micro icon width,
			// and exactly as tall as the label.
			container.Size = new Size(label.Width + InterfaceMgr.MicroIconSize.Width, label.Height);
			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(container,true);
			popup.AddButton(onAccept, SK.Text("STR_Misc_003","Ok!"));// accept button
            popup.AddButtonAlt(onDecline, SK.Text("STR_Misc_004","No thanks!"));
		}

		void onAccept()
		{
			// Both handlers save before changing state, so the choice and the seen flag persist
			// whichever button is pressed.
			Program.mySettings.SendAnalytics = true;
			Program.mySettings.SeenAnalyticsPrompt = true;
			Program.mySettings.Save();
			
			nextStep();
		}

		void onDecline()
		{
			Program.mySettings.SendAnalytics = false;
			Program.mySettings.SeenAnalyticsPrompt = true;
			Program.mySettings.Save();

			nextStep();
		}


		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();

		}
		
		void nextStep()
		{
			// A player who never logged in and has no guest ID (null or empty) goes to the
			// new-player screen. Anyone else goes straight to the login box, including a player
			// who never logged in but has a stored guest ID.
			if(Program.mySettings.NeverLoggedIn && (Program.mySettings.GuestID == null || Program.mySettings.GuestID.Length < 1))
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_NewPlayer());
			}
			else
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoginBox());
			}
		}
	}
}
