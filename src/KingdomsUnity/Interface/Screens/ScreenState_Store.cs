/*
 * Store screen state that fills and docks the store menu for the given mode. Every frame, it polls
 * the billing validator for a finished purchase.
 */
using Kingdoms;
using Kingdoms.Unity.Game;

namespace KingdomsUnity.Interface.Screens {
	class ScreenState_Store : ScreenState {
		int m_mode = 0;
		public ScreenState_Store(int mode=0) {
			m_mode = mode;
		}
		public override void EnterState(TouchInterfacePanel panel) {
			panel.storeMenu.populateMenu(m_mode);
			panel.storeMenu.revealEffect();
			enableDockedMenu(panel.storeMenu, true);
			panel.popupBgd.Visible = true;

		}
		public override void PerTickUpdate(TouchInterfacePanel panel) {
			panel.storeMenu.Update();
		}
		public override void PerFrameUpdate(TouchInterfacePanel panel) {
			BillingTransaction t = Program.billingValidator.getCurrentPurchase();

			if (t != null && t.Finished) {

				// A non-empty error shows an alert and restarts this state. Success moves to a
				// crowns reward that returns here and adds t.Crowns to ProfileCrowns.
				if (t.Error != null && t.Error != string.Empty) {
					InterfaceMgr.Instance.showAlert(t.Error);
					InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
				} else {
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(new Interface.Screens.ScreenStates.ScreenState_GotResourceReward(this, GameResource.CROWNS, t.Crowns));
					GameEngine.Instance.World.ProfileCrowns += t.Crowns;
				}
				// Cleared on both outcomes, so the same finished purchase is not handled again on
				// the next frame.
				Program.billingValidator.clearCurrentPurchase();
			}
		}
		public override void ExitState(TouchInterfacePanel panel) {
			if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen())
				InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			panel.storeMenu.Hide();
			panel.popupBgd.Visible = false;
		}
	}
}
