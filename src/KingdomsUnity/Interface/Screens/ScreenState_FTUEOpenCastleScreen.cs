/*
 * Tutorial step on the village view that shows the tutorial guy's prompt, enables the resource
 * display and the build, happiness, research and castle buttons, and sets the castle button
 * flashing under a focus arrow. Tapping the castle button moves to the castle intro step. While
 * this step is current, ignoreDXInput is set, resource-circle info popups are off and the
 * resources are redrawn every tick. ExitState undoes each of these and hides the enabled controls.
 */
using System.Drawing;

using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;
using UnityEngine;

using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
	//////////////////////////////////////////////////////////////////
	class ScreenState_FTUEOpenCastleScreen : ScreenState
	{
		///////////////////////////
		public ScreenState_FTUEOpenCastleScreen() {}


		///////////////////////////
		public override void EnterState(TouchInterfacePanel panel)
		{
			// Set here and cleared in ExitState, so it holds only while this step is the current
			// state.
			ignoreDXInput = true;
            makeSureVillageIsShowing();
			
			panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.BOTTOM_RIGHT;
			panel.showTutorialGuy(SK.Text("Touch_FTUEOpenCastleScreen", "We can raise our popularity even further if we build some defences to keep this village safe. Open the CASTLE screen."));
			
			enableControl(panel.villageResources);
			enableControl(panel.buildButton);
			enableControl(panel.happinessButton);
			enableControl(panel.researchButton);

			enableControl(panel.castleButton);
			panel.castleButton.startFlashing();
			panel.castleButton.setClickDelegate(new CSD_ClickDelegate(openCastleScreen));

			TouchResourceCircle.AllInfoPopupsDisabled = true;

            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.castleButton.Rectangle, FocusArrow.Direction.LEFT);
		}


		///////////////////////////
		private void openCastleScreen() 
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUECastleIntro());
		}


		///////////////////////
		public override void ExitState(TouchInterfacePanel panel)
		{
			ignoreDXInput = false;
			panel.hideTutorialGuy();
			panel.villageResources.Visible = false;

			panel.castleButton.stopFlashing();
			panel.castleButton.Visible = false;
			panel.researchButton.Visible = false;
			panel.buildButton.Visible = false;
			panel.happinessButton.Visible = false;


            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
			TouchResourceCircle.AllInfoPopupsDisabled = false;
		}


		///////////////////////////
		public override void PerTickUpdate(TouchInterfacePanel panel)
		{
			// Called each tick so the resource figures stay current while this step waits for the
			// tap.
			panel.villageResources.ShowResources();
		}

	}//CLASS END
}//NAMESPACE END
