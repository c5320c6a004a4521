/*
 * Shows a touch popover over a wolf lair on the world map, with Attack, Scout and Info buttons.
 * The constructor caches the lair's name. EnterState rebuilds the button list and places the
 * buttons in a two-dimensional grid with one column. It then attaches that grid to a popover
 * anchored at the lair's draw rectangle, and ExitState hides the popover. Attack switches state
 * with the non-reversible call and starts attack setup, while Scout and Info push reversible
 * states.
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
	class ScreenState_SelectWolfLair : ScreenState {
		
		private int villageID;
        private string name = string.Empty;
		private List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();

		public ScreenState_SelectWolfLair(int villageid) {
			villageID = villageid;
            name = GameEngine.Instance.World.getVillageNameOrType(villageID);
		}
		public override void EnterState(TouchInterfacePanel panel) {

			// The button list persists between entries, so it is cleared first; without this, each
			// re-entry would add the buttons again.
			mapIconButtons.Clear();
			bool capital = GameEngine.Instance.World.isCapital(InterfaceMgr.Instance.OwnSelectedVillage);
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.tab_5b_normal, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.btnAttack_Click), SK.Text("GENERIC_Attack", "Attack")));
			// The Scout button is skipped when the player's selected village is a capital, so the
			// grid holds either two or three buttons.
			if(!capital) {
				mapIconButtons.Add(new TouchSmallButton(GFXLibrary.VillageTabBar_6_Normal, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.btnScout_Click), SK.Text("GENERIC_Scout", "Scout")));
			}
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.info_Click), SK.Text("GENERIC_Info", "Info")));

			Rectangle drawBounds = GameEngine.Instance.World.getVillageDrawRectangle(villageID);

			Popover pop = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(drawBounds, true);

			
            // Construct a popover layout using the information populated above.
            int popoverColumns = 1;
            // The row count is a ceiling division of the button count by the column count. With
            // one column the remainder is zero, so the rows equal the button count: three buttons
            // give three rows, two give two.
            int popoverRows = mapIconButtons.Count / popoverColumns;

            if (mapIconButtons.Count % popoverColumns != 0) {
                popoverRows++;
            }
            TouchSmallButton[,] popOverGrid = new TouchSmallButton[popoverRows, popoverColumns];

			UniversalDebugLog.Log("grid = c" + popOverGrid.GetLength(0) + ", r" + popOverGrid.GetLength(1));

            // Button i goes to row i / columns and column i % columns. With one column the buttons
            // stack top to bottom in the order they were added: Attack, then Scout if present,
            // then Info.
            for (int i = 0; i < mapIconButtons.Count; i++) {
                popOverGrid[i / popoverColumns, i % popoverColumns] = mapIconButtons[i];
            }

            GenericGridPopoverLayout layout = new GenericGridPopoverLayout(name, popOverGrid);

            pop.AttachLayout(layout);
		}
		public override void ExitState(TouchInterfacePanel panel) {
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
		}
		

		private void btnAttack_Click() {
			// The screen moves to a transition state through ChangeState rather than the
			// reversible variant used by the other handlers. Attack setup is then started with the
			// selected village passed as both of its first two arguments and this lair's ID as the
			// last.
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_Transition());
			GameEngine.Instance.preAttackSetup(InterfaceMgr.Instance.OwnSelectedVillage, InterfaceMgr.Instance.OwnSelectedVillage, villageID);
		}
		private void btnScout_Click() {
            // The scout is sent from the player's selected village to the lair, through a
            // reversible state change.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SendScout(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
		}
        private void info_Click() {
			string text = SK.Text("TOUCH_X_WolfLairInfo", "A Wolf Lair has appeared in this parish. All villages receive -2 POPULARITY until the lair is destroyed.");
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_HelpPopup(text));
        }
	}
}
