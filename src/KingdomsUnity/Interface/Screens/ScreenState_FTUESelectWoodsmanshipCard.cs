/*
 * Tutorial step that opens the cards menu filtered to the woodsmanship card, type 769, points at
 * it and shows the tutorial guy. Tapping a card that the card manager still has leads to the
 * play-card step for 769, which then moves to the popularity panel step. If the card cannot be
 * played on entry, an alert is shown and the tutorial goes straight to the popularity panel step.
 * ExitState clears the search filter and hides the menu, the backdrop and the tutorial guy.
 */
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
	//////////////////////////////////////////////////////////////////
	class ScreenState_FTUESelectWoodsmanshipCard : ScreenState
	{
		private string m_searchString;


		///////////////////////////
		public ScreenState_FTUESelectWoodsmanshipCard() 
		{
			// These settings are static, so the reset applies to the shared cards menu as soon as
			// the state is created, before EnterState.
			CardsTileMenu.CurrentCategory = 0;
			CardsTileMenu.CurrentSubCategory = 0; 
			m_searchString = "woodsmanship";
		}


		///////////////////////////
		public override void EnterState(TouchInterfacePanel panel)
		{
			if(!GameEngine.Instance.cardsManager.HasCardAndCanPlayIt(769))
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_CardHasAlreadyBeenPlayed", "Card has already been played"));
				playedCard();
				return;
			}

			panel.cardsMenu.SearchString = m_searchString;

			panel.cardsMenu.OnClickCard = new CSD_ClickDelegate(clickOnCard);
			panel.cardsMenu.tutorialShowOneCard(769);

			enableDockedMenu(panel.cardsMenu, true);
			panel.popupBgd.Visible = true;

			// Same target box as the castle-designer step: one card-art size, centred on the menu
			// width.
			Rectangle pointHereRect = new Rectangle(panel.cardsMenu.Width/2 - InterfaceMgr.CardArtSize.Width/2,panel.Height - panel.cardsMenu.Height + InterfaceMgr.padding,InterfaceMgr.CardArtSize.Width,InterfaceMgr.CardArtSize.Height);
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(pointHereRect, FocusArrow.Direction.LEFT);
	
			panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_BOTTOM;
			panel.showTutorialGuy(SK.Text("Touch_FTUEGotWoodCard", "Fantastic! You have earned a strategy card. Tap on the WOODSMANSHIP card."));
		}


		private void playedCard()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEOpenPopularityPanel());
		}


		///////////////////////////
		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.cardsMenu.SearchString = string.Empty;
			panel.cardsMenu.Hide();
			panel.popupBgd.Visible = false;
			panel.hideTutorialGuy();
		}


		///////////////////////////
		private void clickOnCard()
		{
			// A null StaticClickedControl casts to null and is ignored.
			UICard clickedCard = (UICard)StaticClickedControl;
			if(clickedCard != null)
			{
				GameEngine.Instance.cardsManager.SelectedUserCardID = clickedCard.UserID;

				// If the selected card is gone, nothing happens and the player stays on this step.
				if(GameEngine.Instance.cardsManager.SelectedCardExists())
				{
                    ScreenState landingScreen = new ScreenState_FTUEOpenPopularityPanel();
					ScreenState nextState = new ScreenState_FTUEPlaySelectedCard(landingScreen, 769);
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextState);
				}
			}
		}

	}//CLASS END
}//NAMESPACE END
