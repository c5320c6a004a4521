/*
 * Tutorial step that opens the cards menu filtered to the castle designer card, type 3201, shows
 * the tutorial guy and points at the card. Tapping a card that the card manager still has leads
 * through a chain of states built in reverse order: play the card, collect the rewards for quests
 * 10009 and then 10012, then open the world map. If the card cannot be played on entry, an alert
 * is shown and the tutorial jumps straight to the world-map step.
 */
using System.Drawing;

using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
	//////////////////////////////////////////////////////////////////
	class ScreenState_FTUESelectCastleDesignerCard : ScreenState
	{
		private string m_searchString;

		///////////////////////////
		public ScreenState_FTUESelectCastleDesignerCard() 
		{
			// These menu settings are static, so resetting them at construction affects the shared
			// cards menu before EnterState runs.
			CardsTileMenu.CurrentCategory = 0;
			CardsTileMenu.CurrentSubCategory = 0; 
			m_searchString = "castle designer";
		}


		///////////////////////////
		public override void EnterState(TouchInterfacePanel panel)
		{
			if(!GameEngine.Instance.cardsManager.HasCardAndCanPlayIt(3201))
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_CardHasAlreadyBeenPlayed", "Card has already been played"));
				playedCard();
				// Returning here skips all menu setup once the state change above has been made.
				return;
			}

			panel.cardsMenu.SearchString = m_searchString;

			panel.cardsMenu.OnClickCard = new CSD_ClickDelegate(clickOnCard);
			panel.cardsMenu.tutorialShowOneCard(3201);

			enableDockedMenu(panel.cardsMenu, true);
			panel.popupBgd.Visible = true;
			
			panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_BOTTOM;
			panel.showTutorialGuy(SK.Text("Touch_FTUEPlayCastleCard", "Let's speed up castle building by playing this CASTLE DESIGNER card."));

			// The arrow box is one card-art size, centred across the menu width and one padding
			// below the top of a menu-height band at the panel bottom. For example, a menu width
			// of 800 and a card width of 200 give x = 300.
			Rectangle pointHereRect = new Rectangle(panel.cardsMenu.Width/2 - InterfaceMgr.CardArtSize.Width/2,panel.Height - panel.cardsMenu.Height + InterfaceMgr.padding,InterfaceMgr.CardArtSize.Width,InterfaceMgr.CardArtSize.Height);
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(pointHereRect, FocusArrow.Direction.LEFT);
		}


		private void playedCard()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEOpenWorldMap());
		}


		///////////////////////////
		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.cardsMenu.SearchString = string.Empty;
			panel.cardsMenu.Hide();
			panel.popupBgd.Visible = false;

            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
		}


		///////////////////////////
		private void clickOnCard()
		{
			UICard clickedCard = (UICard)StaticClickedControl;
			if(clickedCard != null)
			{
				GameEngine.Instance.cardsManager.SelectedUserCardID = clickedCard.UserID;

				// If the selected card is gone, nothing happens and the player stays on this step.
				if(GameEngine.Instance.cardsManager.SelectedCardExists())
				{
                    ScreenState playedState = new ScreenState_FTUEOpenWorldMap();
                    ScreenState card10012RewardState = new Screens.ScreenStates.General.ScreenState_GetQuestReward(playedState, 10012);
                    ScreenState card10009RewardState = new Screens.ScreenStates.General.ScreenState_GetQuestReward(card10012RewardState, 10009);
                    ScreenState landingScreen = new ScreenState_FTUEPlaySelectedCard(card10009RewardState, 3201);
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(landingScreen);
				}
			}
		}

	}//CLASS END
}//NAMESPACE END
