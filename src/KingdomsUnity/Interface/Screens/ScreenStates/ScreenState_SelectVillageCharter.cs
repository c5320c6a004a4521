/*
 * Shows a touch popover over a village charter on the world map, with Buy and Info buttons. The
 * constructor looks up the charter's display name once. EnterState rebuilds the buttons, anchors a
 * popover at the charter's draw rectangle and attaches a grid layout titled with that name.
 * ExitState hides the popover again. Unlike the stash and wolf lair popovers, there is no capital
 * check, so both buttons are added on every entry.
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
	internal class ScreenState_SelectVillageCharter : ScreenState {
		private int villageID;
        private string name = string.Empty;
		private List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();

		public ScreenState_SelectVillageCharter(int villageid) {
			villageID = villageid;
            name = GameEngine.Instance.World.getVillageNameOrType(villageID);
		}
		public override void EnterState(TouchInterfacePanel panel) {

			// The button list persists between entries, so it is cleared first to avoid duplicated
			// buttons when the state is entered again.
			mapIconButtons.Clear();
			
			mapIconButtons.Add(new TouchSmallButton(GFXLibrary.VillageTabBar_1_Normal, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.btnBuyVillage_Click), SK.Text("GENERIC_Buy", "Buy")));
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.info_Click), SK.Text("GENERIC_Info", "Info")));

			Rectangle drawBounds = GameEngine.Instance.World.getVillageDrawRectangle(villageID);

			Popover pop = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(drawBounds, true);
		
            GenericGridPopoverLayout layout = new GenericGridPopoverLayout(name, mapIconButtons.ToArray());

            pop.AttachLayout(layout);
		}
		public override void ExitState(TouchInterfacePanel panel) {
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
		}
		private void btnBuyVillage_Click() {
            // ScreenState_BuyVillage is constructed without arguments, so this charter's villageID
            // is not passed to it.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_BuyVillage());
        }
		private void info_Click() {
			string text = SK.Text("TOUCH_X_CharterInfo", "Each charter on the map will allow you to purchase a new village. To own more than one village, you need to RESEARCH the appropriate level of LEADERSHIP and recruit a CAPTAIN.");
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_HelpPopup(text));
        }
	}
}
