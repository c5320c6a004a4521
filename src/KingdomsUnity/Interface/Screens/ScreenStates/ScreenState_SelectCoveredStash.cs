/*
 * Shows a touch popover over a covered stash on the world map, with Scout and Info buttons. The
 * constructor looks up the stash's name once. EnterState rebuilds the buttons, anchors a popover
 * to the stash's draw rectangle and attaches a grid layout titled with that name. ExitState hides
 * the popover. The Scout button is left out when the player's currently selected village is a
 * capital.
 */
using System.Collections.Generic;
using System.Drawing;

using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates {
	internal class ScreenState_SelectCoveredStash : ScreenState {
		private int villageID;
        private string name = string.Empty;
		private List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();

		public ScreenState_SelectCoveredStash(int villageid) {
			villageID = villageid;
            name = GameEngine.Instance.World.getVillageNameOrType(villageID);
		}
		public override void EnterState(TouchInterfacePanel panel) {

			// The button list is a field that persists between entries, so it is cleared first;
			// otherwise re-entering this state would append a second set of buttons.
			mapIconButtons.Clear();
			bool capital = GameEngine.Instance.World.isCapital(InterfaceMgr.Instance.OwnSelectedVillage);
			if(!capital) {
				mapIconButtons.Add(new TouchSmallButton(GFXLibrary.VillageTabBar_6_Normal, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.btnScout_Click), SK.Text("GENERIC_Scout", "Scout")));
			}
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.info_Click), SK.Text("GENERIC_Info", "Info")));

			Rectangle drawBounds = GameEngine.Instance.World.getVillageDrawRectangle(villageID);

			Popover pop = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(drawBounds, true);
			

            GenericGridPopoverLayout layout = new GenericGridPopoverLayout(name, mapIconButtons.ToArray());

            pop.AttachLayout(layout);
		}
		public override void ExitState(TouchInterfacePanel panel) {
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
		}
		private void btnScout_Click() {
            // The scout is sent from the player's selected village to this stash. Using the
            // reversible state change lets the player back out to this popover.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SendScout(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
		}
        private void info_Click() {
			string text = SK.Text("TOUCH_X_StashInfo", "A stash of resources has been discovered in this parish. If the stash is within your village honour circle, you will receive HONOUR for uncovering it, in addition to the goods it contains.");
            // The help text is localised through SK.Text, which is given the English text
            // alongside the key.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_HelpPopup(text));
        }
	}
}
