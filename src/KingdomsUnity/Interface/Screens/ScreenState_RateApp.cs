/*
 * Runs a short rating flow on touch devices. An opening question leads either to a rate prompt or
 * to a feedback form. Two PlayerPrefs integers carry the state: a prompt count and a disabled
 * flag. EnterState seeds the count from the rank given to the constructor, and the button handlers
 * update the two values. The decline, rate and send-feedback handlers set the disabled flag, while
 * the 'later' choice only closes. Each handler hides the current popup before building the next
 * one, and onClose leaves the menu through TapOutOfMenu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms.Unity.Helper;
using Stronghold.AuthClient;
using KingdomsUnity;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.GameWorld;

namespace KingdomsUnity.Interface.Screens
{
	internal class ScreenState_RateApp : ScreenState
	{
		/// <summary>
		/// Player rank passed in at construction; only EnterState reads it, to pick the stored
		/// prompt count.
		/// </summary>
		private int m_Rank;
		
		/// <summary>
		/// Count at which prompting counts as used up: ExitState disables prompts when the count
		/// equals it, and onLike drops the 'later' option once the count reaches it.
		/// </summary>
		public const int MAX_PROMPTS = 3;
		/// <summary>
		/// Rank thresholds are checked from the highest down in EnterState; reaching 5, 8 or 16
		/// stores a prompt count of 1, 2 or 3.
		/// </summary>
		public const int PROMPT_RANK_1 = 5;
		public const int PROMPT_RANK_2 = 8;
		public const int PROMPT_RANK_3 = 16;

		/// <summary>
		/// Built by onDislike and read by onSendFeedback, so it is null until the dislike popup has
		/// been shown.
		/// </summary>
		TouchUIComponents.TouchTextField feedbackBox;

		public ScreenState_RateApp(int rank)
		{
			m_Rank = rank;
		}

		public override void EnterState(TouchInterfacePanel panel)
		{			
			// Example: rank 10 fails the 16 test and passes the 8 test, so the count becomes 2; a
			// rank below 5 leaves any count stored earlier untouched.
			if (m_Rank >= PROMPT_RANK_3)
				PlayerPrefs.SetInt("MYSETTINGS_RatingPromptCount", MAX_PROMPTS);
			else if (m_Rank >= PROMPT_RANK_2)
				PlayerPrefs.SetInt("MYSETTINGS_RatingPromptCount", 2);
			else if (m_Rank >= PROMPT_RANK_1)
				PlayerPrefs.SetInt("MYSETTINGS_RatingPromptCount", 1);

			showPopup();
			panel.popupBgd.Visible = true;
			ignoreDXInput = true;
		}
		
		public override void ExitState(TouchInterfacePanel panel)
		{
			// GetInt yields 0 for a key never set, so only a stored count of exactly 3 disables
			// prompts here.
			if (PlayerPrefs.GetInt("MYSETTINGS_RatingPromptCount") == MAX_PROMPTS)
            {
                stopFuturePrompts();
            }

			// Hides both transition and popup, so leaving from any of the three popups clears the
			// overlay.
			InterfaceMgr.Instance.getTouchOverlay().hideTransition();
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
			panel.popupBgd.Visible = false;
			ignoreDXInput = false;
		}

		private void showPopup()
		{
			CSDControl csd = new CSDControl();

			CSDLabel unacceptableLabel = CSDLabel.ButtonText();
			unacceptableLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
			unacceptableLabel.Width = InterfaceMgr.minButtonSize.Width * 6;
			csd.addControl(unacceptableLabel);
			unacceptableLabel.Text = SK.Text("TOUCH_RateInitial", "Are you enjoying Stronghold Kingdoms, my lord?");
			unacceptableLabel.Height = unacceptableLabel.TextSize.Height;

			// Container is fixed at nine minimum button widths by one button height, around a
			// label six widths wide whose height follows its measured text.
			csd.Size = new Size(InterfaceMgr.minButtonSize.Width * 9, InterfaceMgr.minButtonSize.Height);
			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(csd, true);
			popup.AddButtonAlt(onDislike, SK.Text("GENERIC_No", "No"));
			popup.AddButton(onLike, SK.Text("TOUCH_RateInitial_Yes", "I am!"));
		}

		private void stopFuturePrompts()
        {
            PlayerPrefs.SetInt("MYSETTINGS_RatingPromptDisabled", 1);
        }

		private void onLike()
		{
			// Clears the question popup and its transition before the follow-up popup is built the
			// same way.
			InterfaceMgr.Instance.getTouchOverlay().hideTransition();
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();

            CSDControl csd = new CSDControl();

			CSDLabel unacceptableLabel = CSDLabel.ButtonText();
			unacceptableLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
			unacceptableLabel.Width = InterfaceMgr.minButtonSize.Width * 6;
			csd.addControl(unacceptableLabel);
			unacceptableLabel.Text = SK.Text("TOUCH_RatePrompt", "Great! Do you wish to rate us now?");
			unacceptableLabel.Height = unacceptableLabel.TextSize.Height;

			csd.Size = new Size(InterfaceMgr.minButtonSize.Width * 9, InterfaceMgr.minButtonSize.Height);
			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(csd, true);
			popup.AddButtonAlt(onDecline, SK.Text("GENERIC_No", "No"));
			// 'Later' is offered only while prompts remain; at a count of 3 the disabled flag is
			// set at once, before any button is tapped.
			if (PlayerPrefs.GetInt("MYSETTINGS_RatingPromptCount") < MAX_PROMPTS)
            {
			    popup.AddButtonAlt(onClose, SK.Text("TOUCH_Rate_Later", "When I become a knight"));
            }
            else
            {
                stopFuturePrompts();
            }

			popup.AddButton(onRate, SK.Text("TOUCH_Rate_AtOnce", "At once!"));

			InterfaceMgr.Instance.getTouchOverlay().showTransition();

            // Logged when the follow-up popup appears, whichever button is tapped afterwards.
            KingdomsAnalytics.behaviour.logEvent("rate_like");
        }
		
		private void onDislike()
		{
			InterfaceMgr.Instance.getTouchOverlay().hideTransition();
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();

			// Stores a count above MAX_PROMPTS; ExitState's equality test does not match 10, so
			// this popup's two buttons set the disabled flag themselves, through onDecline and
			// onSendFeedback.
			PlayerPrefs.SetInt("MYSETTINGS_RatingPromptCount", 10);

            CSDControl csd = new CSDControl();

			CSDLabel unacceptableLabel = CSDLabel.ButtonText();
			unacceptableLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
			unacceptableLabel.Width = InterfaceMgr.minButtonSize.Width * 7;
			csd.addControl(unacceptableLabel);
			unacceptableLabel.Text = SK.Text("TOUCH_FeedbackPrompt", "How can we make the game better?");
			unacceptableLabel.Height = unacceptableLabel.TextSize.Height;

            // Created with no change handler and empty text, placed directly under the label at
            // the label's width and 300 units tall scaled by UIScale; fitContents then sizes the
            // container around both controls.
            feedbackBox = new TouchTextField(null, string.Empty);
            feedbackBox.Position = new Point(unacceptableLabel.X, unacceptableLabel.Rectangle.Bottom);
            feedbackBox.Size = new Size(unacceptableLabel.Width, 300 * InterfaceMgr.UIScale);
            csd.addControl(feedbackBox);
            
            csd.fitContents();
			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(csd, true);
			popup.AddButtonAlt(onDislikeNoFeedback, SK.Text("GENERIC_Close", "Close"));
			popup.AddButton(onSendFeedback, SK.Text("TOUCH_Rate_Send", "Send Feedback"));

			InterfaceMgr.Instance.getTouchOverlay().showTransition();
        }

        private void onDislikeNoFeedback()
        {
            KingdomsAnalytics.behaviour.logEvent("rate_dislike", "no_feedback");
            onDecline();
        }

		private void onRate()
		{
			// Only non-Android platforms open the store link; on Android the method still disables
			// prompts and closes.
			if (Application.platform != RuntimePlatform.Android)
			{
				Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
			}
			stopFuturePrompts();
			onClose();
		}

		private void onSendFeedback()
        {
            KingdomsAnalytics.behaviour.logEvent("rate_dislike", "feedback");

            string feedback = feedbackBox.Text;
            // Text of zero or one character is not sent, though prompts are still disabled below.
            if (feedback.Length > 1)
            {
                // Caps the message at 512 characters: 600 characters keep the first 509 plus
                // "...", giving 512.
                if (feedback.Length > 512)
                {
                    feedback = feedback.Remove(509);
                    feedback += "...";
                }
                XmlRpcGuestRequest request = new XmlRpcGuestRequest();
                // Default Guid strings contain hyphens; removing them leaves the 32 hex digits for
                // both IDs.
                request.UserGUID = RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty); ;
                request.SessionID = RemoteServices.Instance.SessionGuid.ToString().Replace("-", string.Empty);
                request.FeedbackMessage = feedback;

                XmlRpcGuestProvider provider = XmlRpcGuestProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
                // The call returns before the reply; SendFeedbackResponse closes the screen when
                // the reply arrives.
                provider.SendUserFeedback(request, SendFeedbackResponse, null);
            }

            stopFuturePrompts();
        }

        /// <summary>
        /// The response is not inspected, so success and failure both close the screen.
        /// </summary>
        private void SendFeedbackResponse(IGuestProvider sender, IGuestResponse response)
        {
            onClose();
        }

		private void onDecline()
		{
			// Reached from 'No' in the rate popup and, through onDislikeNoFeedback, from Close in
			// the feedback popup.
			stopFuturePrompts();
			onClose();
		}

		private void onClose()
        {
            // Leaves the menu through the touch interface instead of changing state directly.
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }	
	}
}
