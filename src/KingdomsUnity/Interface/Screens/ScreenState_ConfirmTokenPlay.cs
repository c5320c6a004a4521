/*
 * Asks the player to confirm playing a premium token of the type given as an int, in a popup with
 * a single Play Premium Token button. The popup text depends on whether a premium token is already
 * in play. If one is, the text asks about extending it. Otherwise it names the token type and says
 * the token affects only the current world. Confirming hides the popup, looks up the user's token
 * of that type and plays it through the premium token manager. The callback then alerts the result
 * and taps out of the menu.
 */
using CommonTypes;
using static CommonTypes.CardTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using Stronghold.AuthClient;
using System;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ConfirmTokenPlay : ScreenState
	{
        int m_token;
		
		public ScreenState_ConfirmTokenPlay(int token)
		{
            m_token = token;
		}


		#region ScreenState overrides

		public override void EnterState(TouchInterfacePanel panel)
		{
            // Resets the shared purchase multiple, which ExitState also resets. The popup here
            // does not display it.
            InterfaceMgr.Instance.BuyOfferMultiple = 1;

			showPopup();
			panel.popupBgd.Visible = true;
			this.ignoreDXInput = true;
		}


		void showPopup()
		{
			CSDControl popupGroup = new CSDControl();			
			CSDLabel message = CSDLabel.ButtonText();
			message.Alignment = CSD_Text_Alignment.TOP_LEFT;
			message.Width = InterfaceMgr.minButtonSize.Width*6;

            string resourceKey = string.Empty;
            double cost = 0;

            // Maps the token type to the resource key that names it. Any value other than the
            // three handled types throws, so this screen must be built with one of those.
            switch (m_token)
            {
                case (int)PremiumToken.TokenType.Token_RandomCard:
                    resourceKey = "TOOLTIPS_QUEST_REWARD_PREMIUM_CARD";
                    break;
                case (int)PremiumToken.TokenType.Token_7Day:
                    resourceKey = "PremiumCardsPanel_7day";
                    cost = 30;
                    break;
                case (int)PremiumToken.TokenType.Token_30Day:
                    resourceKey = "PremiumCardsPanel_30day";
                    cost = 100;
                    break;
                default:
                    throw new Exception("invalid premium token type");
            }

            System.DateTime now = VillageMap.getCurrentServerTime();


            // When a token is already in play, the extend question replaces the whole text, and
            // the token name from resourceKey is not shown.
            if (GameEngine.Instance.premiumTokenManager.PremiumInPlay)
            {
                message.Text = SK.Text("PremiumCardsPanel_ExtendToken", "You currently have a Premium Token in play, do you wish to extend this by playing another Token?");
            }
            else
            {
                // Here SK.Text gets only the key, with no fallback text.
                message.Text = SK.Text(resourceKey) + Environment.NewLine + Environment.NewLine + SK.Text("PremiumCardsPanel_PlayToken", "You are about to play this Premium Token. This Premium Token will only affect the current game world.") + Environment.NewLine + Environment.NewLine + SK.Text("PremiumCardsPanel_PlayToken2", "Are you sure you wish to play this Token?");
            }

			message.Size = message.TextSize;
			popupGroup.addControl(message);

			// The group is sized to the message alone, since this popup has no count control.
			popupGroup.Size = new Size(message.Width, message.Rectangle.Bottom);
			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupGroup,true);
			
			CustomSelfDrawPanel.CSDButton yesButton = popup.AddButton(this.onConfirmPlayToken, SK.Text("PremiumCardsPanel_PlayToken_Header", "Play Premium Token"));
		}

		#region button handlers
		void onConfirmPlayToken()
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();

            // The int type is resolved to the player's token object of that type just before it is
            // played.
            PremiumToken token = GameEngine.Instance.premiumTokenManager.getUserTokenOfType(m_token);

            GameEngine.Instance.premiumTokenManager.PlayToken(token, onPlayToken);
        }

        void onPlayToken(ICardsProvider provider, ICardsResponse response)
        {
			// Only SuccessCode 1 counts as success. Any other code is appended to the error text.
			if (response.SuccessCode != 1)
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ErrorPlayingToken", "Error playing token") + " " + response.SuccessCode);
			}
			else
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_PlayedTokenSuccessfully", "Played token successfully"));
			}
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

		#endregion

		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            // Leaves the shared multiple at 1 when this screen is left.
            InterfaceMgr.Instance.BuyOfferMultiple = 1;
			this.ignoreDXInput = false;
			panel.popupBgd.Visible = false;
		}

		#endregion

	}
}
