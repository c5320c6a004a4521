/*
 * Tutorial step on the castle view that enables the cards button, points a focus arrow at it and
 * shows the tutorial guy's prompt to open the cards panel. Tapping the button moves to the
 * castle-designer card selection step. ignoreDXInput is set and resource-circle info popups are
 * off only while this step is current. ExitState restores both, hides the cards button, the
 * tutorial guy and the focus arrow, and also hides any pop-over on the overlay.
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
	class ScreenState_FTUEPlayCastleDesignerCard : ScreenState
	{
		///////////////////////////
		public ScreenState_FTUEPlayCastleDesignerCard() {}


		///////////////////////////
		public override void EnterState(TouchInterfacePanel panel)
		{
			ignoreDXInput = true;

            makeSureCastleIsShowing();
			
			enableControl(panel.cardsButton);
			// The click handler is replaced so a tap leads into the card selection step.
			panel.cardsButton.setClickDelegate(new CSD_ClickDelegate(openCards));
			panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.BOTTOM_RIGHT;
			panel.showTutorialGuy(SK.Text("Touch_FTUECardIntro", "Our new defences will take a little while to build, lets play a strategy card to speed things up. Open the CARDS panel."));
			TouchResourceCircle.AllInfoPopupsDisabled = true;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.cardsButton.Rectangle, FocusArrow.Direction.LEFT);
		}


		///////////////////////////
		private void openCards() 
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUESelectCastleDesignerCard());
		}


		///////////////////////////
		public override void ExitState(TouchInterfacePanel panel)
		{
			ignoreDXInput = false;
			TouchResourceCircle.AllInfoPopupsDisabled = false;
			panel.cardsButton.Visible = false;
			panel.hideTutorialGuy();
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
		}

	}//CLASS END
}//NAMESPACE END
