/*
 * Tutorial step that enables the resource bar, the build button and the popularity button. It
 * makes the popularity button flash with an arrow on it and waits for a click. The click delegate
 * is the only way forward, into ScreenState_FTUEHappinessIntro; ExitState stops the flashing,
 * hides all three controls and clears the delegate.
 */
using CommonTypes;
using Kingdoms;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens {
	internal class ScreenState_FTUEOpenPopularityPanel : ScreenState {
		public ScreenState_FTUEOpenPopularityPanel() {
		}

		public override void EnterState(TouchInterfacePanel panel) {
			ignoreDXInput = true;
			makeSureVillageIsShowing();

			enableControl(panel.villageResources);
			enableControl(panel.buildButton);
			enableControl(panel.happinessButton);

			panel.villageResources.ShowResources();

			panel.happinessButton.startFlashing();
			// Cleared again in ExitState, so the button no longer calls into this state once the
			// state has exited.
			panel.happinessButton.setClickDelegate(openPopularityPanel);

			TouchResourceCircle.AllInfoPopupsDisabled = true;
			InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.happinessButton.Rectangle, TouchUIComponents.FocusArrow.Direction.RIGHT);
			panel.showTutorialGuy(SK.Text("Touch_FTUEOpenPopularity", "Great, now let's take a look at our popularity. Open the POPULARITY panel."));
		}

		public override void ExitState(TouchInterfacePanel panel) {
			ignoreDXInput = false;
			panel.hideTutorialGuy();
			panel.happinessButton.stopFlashing();
			InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();

			panel.villageResources.Visible = false;
			panel.buildButton.Visible = false;
			panel.happinessButton.Visible = false;
			panel.happinessButton.setClickDelegate(null);

			TouchResourceCircle.AllInfoPopupsDisabled = false;
		}

		public void openPopularityPanel() {
			UniversalDebugLog.Log("clicked pop panel");
			ScreenState s = new ScreenState_FTUEHappinessIntro();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(s);
		}
	}
}
