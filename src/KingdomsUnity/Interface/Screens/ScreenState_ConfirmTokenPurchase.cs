/*
 * Asks the player to confirm buying one premium token of the given type, showing its name and a
 * crowns requirement above a Buy Token button. The token type picks both the name's resource key
 * and the crown cost shown. Confirming hides the popup and asks the premium token manager to buy
 * that type. The callback alerts success or failure and taps out of the menu. The shared
 * BuyOfferMultiple is set to 1 on entry and on exit.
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
    class ScreenState_ConfirmTokenPurchase : ScreenState
	{
        int m_token;
        int m_numPurchase;
		
		public ScreenState_ConfirmTokenPurchase(int token)
		{
            m_token = token;
		}


		#region ScreenState overrides

		public override void EnterState(TouchInterfacePanel panel)
		{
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

            // 7-day and 30-day tokens show costs of 30 and 100 crowns. The random card token keeps
            // the starting cost of 0. Any other value throws.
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

            // The text is the localized "Purchase" label, a colon, and the token name looked up by
            // key with no fallback.
            message.Text = SK.Text("TOUCH_X_PurchaseToken", "Purchase") + ": " + SK.Text(resourceKey);
            message.Size = message.TextSize;
			popupGroup.addControl(message);

			TouchResourceCircle crownCircle = new TouchResourceCircle(GameResource.CROWNS);
			// The crowns circle is centred under the message, one padding below it. The group's
			// height ends at the circle's bottom.
			crownCircle.Position = new Point(message.Width/2 - crownCircle.Width/2, message.Rectangle.Bottom + InterfaceMgr.padding);
			crownCircle.ShowRequirement(cost);
			popupGroup.addControl(crownCircle);

			popupGroup.Size = new Size(message.Width, crownCircle.Rectangle.Bottom);
			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupGroup,true);
			
			CustomSelfDrawPanel.CSDButton yesButton = popup.AddButton(this.onAccept, SK.Text("TOUCH_X_BuyToken", "Buy Token"));
		}

		#region button handlers
		void onAccept()
		{
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            // Only the token type is sent, and the outcome arrives in onBuyToken.
            GameEngine.Instance.premiumTokenManager.buyToken(m_token, onBuyToken);
        }

        void onBuyToken(ICardsProvider provider, ICardsResponse response)
        {
			// Only SuccessCode 1 counts as success. On failure the code is appended to the alert.
			if (response.SuccessCode != 1)
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_PurchaseFailed", "Purchase Failed") + " " + response.SuccessCode);
			}
			else
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_PurchaseSuccessful", "Purchase successful"));
			}
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
		#endregion

		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            // Leaves the shared multiple at 1 when this screen is left.
            InterfaceMgr.Instance.BuyOfferMultiple = 1;
			panel.popupBgd.Visible = false;
			this.ignoreDXInput = false;
		}
		#endregion

	}
}
