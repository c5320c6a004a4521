/*
 * Shows the card collection page, opened either on the main page or on a chosen card category. The
 * constructor stores a category id, and EnterState turns it into the shared current category and
 * subcategory of the cards menu before it fills the menu with this state's click handlers.
 * Clicking a category opens a nested copy of this state for that category, and clicking a card
 * opens the card viewer. On the main page, when the discard pile holds five or more cards, the
 * back state is swapped for a cash-in confirmation.
 */
using System;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_Cards : ScreenState
	{
		/// <summary>
		/// Category id this page opens on. Zero means the main card page, which is also the only
		/// case that can trigger the cash-in prompt.
		/// </summary>
		private int m_category;
		private int m_currentAnchor;
        CardsTileMenu cardsMenu;


		public ScreenState_Cards()
		{
			m_category = 0;
		}

		public ScreenState_Cards(int category)
		{
			m_category = category;
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
            cardsMenu = panel.cardsMenu;

            // Reset both statics first, so that an invalid category id leaves the menu on category
            // 0, subcategory 0.
            CardsTileMenu.CurrentCategory = 0;
            CardsTileMenu.CurrentSubCategory = 0;

            if (CardTypes.isValidCategory(m_category))
            {
                // Set up the major and minor categories
                if (CardTypes.isMajorCategory(m_category))
                {
                    CardsTileMenu.CurrentCategory = m_category;
                    CardsTileMenu.CurrentSubCategory = 0;
                }
                else 
                {
                    // A minor category is shown under its parent: the parent becomes the current
                    // category and the minor id becomes the subcategory.
                    CardsTileMenu.CurrentCategory = CardTypes.getParentMajorCategory(m_category);
                    CardsTileMenu.CurrentSubCategory = m_category;
                }
            }
            
            panel.cardsMenu.OnClickCard = viewCard;
            panel.cardsMenu.populateMenu(clickCategory);
            enableDockedMenu(panel.cardsMenu, true);
            
			panel.popupBgd.Visible = true;
			

            // IF total cards in discard is 5 or above AND you are trying to view the MAIN card page
            // THEN pose question to the player asking if they wish to cash in a set.
            if ((m_category == 0) && (GameEngine.Instance.cardsManager.numCardsInDiscardPile() >= 5))
            {
                ScreenState lastStateDown = this.GetPreviousState();
                
                UniversalDebugLog.Log("Backstate = " + lastStateDown.GetType());
                // Skip the wrap when the previous state already is a cash-in confirmation, so that
                // confirmations don't stack inside each other.
                if (!lastStateDown.GetType().Equals(typeof(ScreenState_ConfirmCashIn)))
                {
                    // Backing out of this page now goes through the confirmation. The confirmation
                    // gets the real previous state so it can return there afterwards.
                    this.SetBackState(new ScreenState_ConfirmCashIn(lastStateDown));
                }
            }
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
            panel.cardsMenu.Hide();
			panel.popupBgd.Visible = false;
			InterfaceMgr.Instance.closePopover();
		}



		private void viewCard()
		{
            // The cast takes for granted that the control that raised OnClickCard is a UICard.
            UICard card = (UICard)(CustomSelfDrawPanel.StaticClickedControl);


			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewCard(card.Definition.id));
		}

		private void clickCategory()
		{
			m_currentAnchor = 0;
		
			CustomSelfDrawPanel.CSDControl clickedControl = CustomSelfDrawPanel.StaticClickedControl;

			if (clickedControl != null)
			{
				// The clicked category button carries its category id in Data. The nested change
				// lets back return to the current page.
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Cards(clickedControl.Data));
			}
		}
		
	}
}
