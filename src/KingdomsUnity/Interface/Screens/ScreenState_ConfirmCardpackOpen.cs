/*
 * Asks the player how many packs of one card offer to open, in a popup with a count bubble and +,
 * - and Open Packs buttons. The chosen count is kept in the shared
 * InterfaceMgr.Instance.OpenPackMultiple, which EnterState and ExitState both reset to 1 and the +
 * and - handlers keep within bounds. Open Packs hides the popup and asks the card pack manager to
 * open a pack of the offer. The reply callback either moves to a ScreenState_OpenPack showing the
 * returned cards or shows the server message, and taps out of the menu in both cases.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using Stronghold.AuthClient;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ConfirmCardpackOpen : ScreenState
	{
        int m_numPurchase;
        CardTypes.CardOffer m_offer;
        CircleTextOverlay count;
		
		public ScreenState_ConfirmCardpackOpen(CardTypes.CardOffer offer)
		{
            m_offer = offer;
		}


		#region ScreenState overrides

		public override void EnterState(TouchInterfacePanel panel)
		{
            // Reset before showPopup, which reads this value for the bubble's first text.
            InterfaceMgr.Instance.OpenPackMultiple = 1;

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
			message.Text = SK.Text("ConfirmOpenPack_HowMany", "How many packs of this type would you like to open?");
			message.Size = message.TextSize;
			popupGroup.addControl(message);

			count = new CircleTextOverlay();
			count.Text = InterfaceMgr.Instance.OpenPackMultiple.ToString();
			// Centres the bubble horizontally under the message, one padding below it.
			count.Position = new Point(message.Width/2 - count.Width/2, message.Rectangle.Bottom + InterfaceMgr.padding);
			popupGroup.addControl(count);

			// The group's height ends at the bubble's bottom, so the popup wraps both controls.
			popupGroup.Size = new Size(message.Width, count.Rectangle.Bottom);

			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupGroup,true);
			
			CustomSelfDrawPanel.CSDButton yesButton = popup.AddButton(this.onConfirmOpenPack, SK.Text("ConfirmOpenPack_OpenPacks", "Open Packs"));

			popup.AddButtonAlt(this.clickMore, "+");
			popup.AddButtonAlt(this.clickFewer, "-");
		}

		#region button handlers
		public void onConfirmOpenPack()
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            // Only the offer ID is passed here, and the result arrives later in onOpenPack.
            GameEngine.Instance.cardPackManager.TryOpenPack(m_offer.ID, onOpenPack);
		}

        void onOpenPack(ICardsResponse response)
        {
            // A SuccessCode of 1 is the only success. Any other code shows response.Message
            // instead.
            if (response.SuccessCode == 1)
            {
                UniversalDebugLog.Log(response.Strings);
                Dictionary<int, CardTypes.CardDefinition> cardsInResponse = GameEngine.Instance.cardPackManager.getCardsFromServerResponse(response.Strings);
				UICard[] cards = new UICard[cardsInResponse.Count];
                // The array is filled from its last slot backwards, so the cards end up in reverse
                // order of the dictionary's enumeration. With three entries, the first one lands
                // in cards[2] and the last in cards[0].
                int index = cardsInResponse.Count - 1;

                UniversalDebugLog.Log("cards in response: " + cards.Length);

                foreach(KeyValuePair<int, CardTypes.CardDefinition> card in cardsInResponse)
                {
                    List<int> ids = new List<int>();
                    ids.Add(card.Key);
					cards[index] = UICard.createCard( card.Value, 1);
                    index--;
                }
                
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_OpenPack(cards));
            }
            else
            {
                InterfaceMgr.Instance.showAlert(response.Message);
            }
            // Runs after both branches, including after the state change on success.
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

		void clickFewer()
		{
            // The pre-decrement writes the shared value before Math.Max clamps it, so the result
            // never stays below 1: from 1 it becomes 0 and is set back to 1.
            InterfaceMgr.Instance.OpenPackMultiple = Math.Max(--InterfaceMgr.Instance.OpenPackMultiple, 1);
			count.Text = InterfaceMgr.Instance.OpenPackMultiple.ToString();
		}

		void clickMore()
		{
            // The upper bound is the smaller of this owned pack count for the offer's category and
            // 10.
            int numOwned = GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory(m_offer.Category);

            // For example, owning 3 packs, a press at 3 steps to 4 and Math.Min(4, Math.Min(3,
            // 10)) puts it back to 3. Owning 20 packs, the cap is 10.
            InterfaceMgr.Instance.OpenPackMultiple = Math.Min(++InterfaceMgr.Instance.OpenPackMultiple, Math.Min(numOwned, 10));
			count.Text = InterfaceMgr.Instance.OpenPackMultiple.ToString();
		}
		#endregion

		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            // Leaves the shared count at 1 whichever way this screen is left.
            InterfaceMgr.Instance.OpenPackMultiple = 1;
			this.ignoreDXInput = false;
			panel.popupBgd.Visible = false;
		}

		#endregion

	}
}
