/*
 * Asks the player how many packs of one card offer to buy, in a popup with a count bubble and +10,
 * +1, -1 and Buy Offer buttons. The count is kept in the shared
 * InterfaceMgr.Instance.BuyOfferMultiple. It is reset to 1 on entry and exit and held between 1
 * and 100 by the step handlers. Buy Offer hides the popup and passes the whole offer to the card
 * pack manager's PurchasePack. The callback then alerts success or failure and taps out of the
 * menu.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using Stronghold.AuthClient;
using System;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ConfirmCardpackPurchase : ScreenState
	{
        int m_numPurchase;
        CardTypes.CardOffer m_offer;
        CircleTextOverlay count;
		
		public ScreenState_ConfirmCardpackPurchase(CardTypes.CardOffer offer)
		{
            m_offer = offer;
		}


		#region ScreenState overrides

		public override void EnterState(TouchInterfacePanel panel)
		{
            // Reset before showPopup, which reads this value for the bubble's first text.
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
			message.Text = SK.Text("ConfirmBuyOffer_PleaseConfirm", "Please Confirm how many of this type of card pack you want to buy.");
			message.Size = message.TextSize;
			popupGroup.addControl(message);

			count = new CircleTextOverlay();
			count.Text = InterfaceMgr.Instance.BuyOfferMultiple.ToString();
			count.Position = new Point(message.Width/2 - count.Width/2, message.Rectangle.Bottom + InterfaceMgr.padding);
			popupGroup.addControl(count);

			popupGroup.Size = new Size(message.Width, count.Rectangle.Bottom);
			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupGroup,true);
			
			CustomSelfDrawPanel.CSDButton yesButton = popup.AddButton(this.onAccept, SK.Text("ConfirmBuyOffer_BuyOffer", "Buy Offer"));

            // The buttons are added in the order +10, +1, -1. Each handler rewrites the bubble
            // text right after changing the count.
            popup.AddButtonAlt(this.clickEvenMore, "+10");
            popup.AddButtonAlt(this.clickMore, "+1");
            popup.AddButtonAlt(this.clickFewer, "-1");
		}

		#region button handlers
		void onAccept()
		{
            buyPackAfterConfirmation(m_offer);
        }

		/// <summary>
		/// Hides the popup first, then starts the purchase. The outcome is handled in
		/// onBuyPackResponse.
		/// </summary>
		void buyPackAfterConfirmation(CardTypes.CardOffer offer)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            GameEngine.Instance.cardPackManager.PurchasePack(offer, onBuyPackResponse);
        }

        void onBuyPackResponse(ICardsResponse response)
        {
			// Only SuccessCode 1 counts as success. On failure the numeric code is appended to the
			// alert text.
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

		void clickFewer()
		{
            // Pre-decrement, then clamp: from 1 the count goes to 0 and is set back to 1.
            InterfaceMgr.Instance.BuyOfferMultiple = Math.Max(--InterfaceMgr.Instance.BuyOfferMultiple, 1);
			count.Text = InterfaceMgr.Instance.BuyOfferMultiple.ToString();
		}

		void clickMore()
		{
            // The upper limit is 100: a press at 100 gives 101, which is clamped back to 100.
            InterfaceMgr.Instance.BuyOfferMultiple = Math.Min(++InterfaceMgr.Instance.BuyOfferMultiple, 100);
			count.Text = InterfaceMgr.Instance.BuyOfferMultiple.ToString();
		}

		void clickEvenFewer()
		{
            // Steps of 10 clamp at the lower bound. From 6 this gives Math.Max(-4, 1) = 1.
            InterfaceMgr.Instance.BuyOfferMultiple = Math.Max(InterfaceMgr.Instance.BuyOfferMultiple-10, 1);
			count.Text = InterfaceMgr.Instance.BuyOfferMultiple.ToString();
		}

		void clickEvenMore()
		{
            // From 95 this gives Math.Min(105, 100) = 100.
            InterfaceMgr.Instance.BuyOfferMultiple = Math.Min(InterfaceMgr.Instance.BuyOfferMultiple+10, 100);
			count.Text = InterfaceMgr.Instance.BuyOfferMultiple.ToString();
		}
		#endregion

		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            // Leaves the shared count at 1 whichever way this screen is left.
            InterfaceMgr.Instance.BuyOfferMultiple = 1;
			this.ignoreDXInput = false;
			panel.popupBgd.Visible = false;
		}

		#endregion

	}
}
