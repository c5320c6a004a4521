/*
 * Tutorial step that opens the card view for one card type, points at its play area and waits for
 * the player to play the card. Playing it ends a tutorial stage chosen by card type and then moves
 * to the state passed to the constructor. Callers chain the rest of the tutorial through that
 * state.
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
	class ScreenState_FTUEPlaySelectedCard : ScreenState
	{
		/// <summary>
		/// State entered after the card is played; it is set only by the constructor.
		/// </summary>
		public ScreenState m_nextState;
		int m_cardType;

		///////////////////////////
		public ScreenState_FTUEPlaySelectedCard(ScreenState nextState, int cardType)
		{ 
			m_nextState = nextState;
			m_cardType = cardType;
		}


		///////////////////////////
		public override void EnterState(TouchInterfacePanel panel)
		{
			panel.viewCardMenu.viewCard(m_cardType);
			panel.viewCardMenu.OnPlayCardDelegate = new CSD_ClickDelegate(playedCard);
			panel.viewCardMenu.DisableBuyAndSellForTutorial();

			// The arrow box starts one padding right of the screen centre and viewCardMenu.Height
			// above the screen bottom, shifted down by two paddings and a border.
			Rectangle pointHereRect = new Rectangle(UnityEngine.Screen.width / 2 + InterfaceMgr.padding, 
					UnityEngine.Screen.height - panel.viewCardMenu.Height + (InterfaceMgr.padding * 2) + InterfaceMgr.border, 
					InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.minButtonSize.Height);
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(pointHereRect, FocusArrow.Direction.LEFT);
			
			string playText = SK.Text("TOUCH_Y_PlayTheCard", "Play the card");
			// Only card 769 shows the tutorial guy with the wood-card prompt; for any other card
			// the step shows just the card view and the arrow.
			if(m_cardType == 769)
			{
				playText = SK.Text("Touch_FTUEPlayWoodCard", "Let's increase our wood production by playing this card. Tap the PLAY CARD button.");
				panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_BOTTOM;
				panel.showTutorialGuy(playText);
			}

			enableDockedMenu(panel.viewCardMenu, false);
			panel.popupBgd.Visible = true;
		}


		///////////////////////////
		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.hideTutorialGuy();
			panel.viewCardMenu.Hide();
			panel.popupBgd.Visible = false;
			
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();

			panel.viewCardMenu.OnPlayCardDelegate = null;
		}

		///////////////////////////
		private void playedCard()
		{
			// Card 769 ends stage 6 and card 3201 ends stage 8; any other card ends no stage but
			// still advances.
			if (m_cardType == 769)
			{
				GameEngine.Instance.FTUEAdvisors.EndFTUEStage(6);
			}
			else if(m_cardType == 3201)
			{
				GameEngine.Instance.FTUEAdvisors.EndFTUEStage(8);
			}

			InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_nextState);
		}
	}//CLASS END
}//NAMESPACE END
