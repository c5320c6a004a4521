/*
 * Steps of the first-time tutorial. Each step sets ignoreDXInput, shows the village and enables
 * only the controls it needs. The chain runs Welcome, Villagers, Happiness, NeedAnOrchard and
 * PickOrchardFromBuildMenu. It then places building type 13, gives a quest reward and continues
 * with WoodAndStone and NeedMoreResources. A step moves on either through the state handed to
 * showTutorialGuy or through a click delegate on a flashing button. Each step that sets the static
 * TouchResourceCircle.AllInfoPopupsDisabled flag, or a button delegate, clears it again in its
 * ExitState.
 */
using Kingdoms;
using CommonTypes;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens{
	/// <summary>
	/// Highlights wood and stone in the resource bar. It sets up no button of its own; the next
	/// state, ScreenState_FTUENeedMoreResources, is handed to the tutorial guy.
	/// </summary>
	internal class ScreenState_FTUEWoodAndStone : ScreenState{


		public ScreenState_FTUEWoodAndStone() {

		}

		public override void EnterState(TouchInterfacePanel panel) {
			// ignoreDXInput stays true only while this step is active; ExitState puts it back to
			// false.
			ignoreDXInput = true;
			makeSureVillageIsShowing();


			panel.showTutorialGuy(SK.Text("Touch_FTUEResourcesNeeded", "Villagers need WOOD and STONE to construct most village buildings"), new ScreenState_FTUENeedMoreResources());

			// The flag is static and shared by all resource circles. It stays set until ExitState,
			// and the next step sets it again for itself.
			TouchResourceCircle.AllInfoPopupsDisabled = true;

			enableControl(panel.villageResources);
			enableControl(panel.villageState);

			panel.villageResources.ShowResources();
			panel.villageState.ShowResources();

			panel.villageResources.TutorialHighlight(new GameResource[] { GameResource.STONE, GameResource.WOOD });
			// The arrow points at the whole resource bar, not at a single resource.
			InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.villageResources.Rectangle, TouchUIComponents.FocusArrow.Direction.RIGHT);
		}

		public override void ExitState(TouchInterfacePanel panel) {
			ignoreDXInput = false;
			panel.hideTutorialGuy();

			// Controls are hidden rather than disabled, so each following step must enable again
			// whatever it needs.
			panel.villageResources.Visible = false;
			panel.villageState.Visible = false;

			TouchResourceCircle.AllInfoPopupsDisabled = false;
			panel.villageResources.ClearTutorialHighlight();
			InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
		}
	}

	/// <summary>
	/// Asks the player to open the build panel. The flashing build button's click delegate is the
	/// only route forward, into the woodcutter pick step.
	/// </summary>
	internal class ScreenState_FTUENeedMoreResources : ScreenState {

		public ScreenState_FTUENeedMoreResources() {
		}

		public override void EnterState(TouchInterfacePanel panel) {
			ignoreDXInput = true;
			makeSureVillageIsShowing();

			// Records tutorial stage 3 with the world as soon as the step starts, before any text
			// is shown.
			GameEngine.Instance.World.advanceTutorialTo(3);
			panel.showTutorialGuy(SK.Text("Touch_FTUENeedWoodAndStone", "We'll need a steady supply of resources to carry on building our village, so lets start construction of a WOODCUTTER and STONE QUARRY. Open the BUILD panel."));

			TouchResourceCircle.AllInfoPopupsDisabled = true;

			enableControl(panel.villageResources);
			enableControl(panel.villageState);
			enableControl(panel.buildButton);
			panel.buildButton.startFlashing();
			// ExitState sets this delegate back to null, so the button no longer calls into this
			// state once the state has exited.
			panel.buildButton.setClickDelegate(openBuildMenu);


			InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.buildButton.Rectangle, TouchUIComponents.FocusArrow.Direction.RIGHT);
		}

		private void openBuildMenu() {
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEPickWoodcutterFromBuildMenu());
		}

		public override void ExitState(TouchInterfacePanel panel) {
			ignoreDXInput = false;
			panel.hideTutorialGuy();

			panel.villageResources.Visible = false;
			panel.villageState.Visible = false;
			panel.buildButton.Visible = false;
			panel.buildButton.stopFlashing();
			TouchResourceCircle.AllInfoPopupsDisabled = false;
			InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
			panel.buildButton.setClickDelegate(null);
		}

		public override void PerTickUpdate(TouchInterfacePanel panel) {
			panel.villageResources.ShowResources();
			panel.villageState.ShowResources();
		}
	}

	/// <summary>
	/// Docks the build menu, fills it with populateBuildMenu(3001, clickBuild) and points an arrow
	/// at the bottom centre of the screen. Choosing the entry starts the orchard placement chain.
	/// </summary>
	internal class ScreenState_FTUEPickOrchardFromBuildMenu : ScreenState {

		public ScreenState_FTUEPickOrchardFromBuildMenu() {
		}

		public override void EnterState(TouchInterfacePanel panel) {
			ignoreDXInput = true;
			makeSureVillageIsShowing();

			enableDockedMenu(panel.villageBuildMenu, true);
			panel.villageBuildMenu.populateBuildMenu(3001, clickBuild);

			MenuTile[] tiles = panel.villageBuildMenu.GetTiles();
			tiles[0].GetButtons();

			// A box centred at the bottom edge, two minimum buttons wide and one high. With a
			// 1024x768 screen and a 64x64 minimum button, it spans x 448 to 576 and y 704 to 768.
			Rectangle arrowArea = new Rectangle(UnityEngine.Screen.width / 2 - InterfaceMgr.minButtonSize.Width, UnityEngine.Screen.height - InterfaceMgr.minButtonSize.Height, InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.minButtonSize.Height);
			InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(arrowArea, TouchUIComponents.FocusArrow.Direction.RIGHT);
			TouchResourceCircle.AllInfoPopupsDisabled = true;
		}

		public override void ExitState(TouchInterfacePanel panel) {
			ignoreDXInput = false;
			panel.villageBuildMenu.Hide();
			TouchResourceCircle.AllInfoPopupsDisabled = false;
			InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
		}

		private void clickBuild() {
			// The states are built back to front: placing type 13 at tile (38,45) leads to the
			// construction wait, then to a quest reward, then to ScreenState_FTUEWoodAndStone.
			ScreenState afterReward = new ScreenState_FTUEWoodAndStone();
			ScreenState reward = new ScreenStates.General.ScreenState_GetQuestReward(afterReward, 10000);
			ScreenState s = new ScreenState_FTUEPlaceVillageBuilding(13, reward, new Point(38, 45));
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(s);
		}

		public override void PerTickUpdate(TouchInterfacePanel panel) {
			panel.villageBuildMenu.Update();
		}
	}

	/// <summary>
	/// Asks for an apple orchard; the flashing build button opens the orchard pick step.
	/// </summary>
	internal class ScreenState_FTUENeedAnOrchard : ScreenState {

		public ScreenState_FTUENeedAnOrchard() {
		}

		public override void EnterState(TouchInterfacePanel panel) {
			ignoreDXInput = true;
			makeSureVillageIsShowing();

			// Records tutorial stage 2, one below the stage that ScreenState_FTUENeedMoreResources
			// sets.
			GameEngine.Instance.World.advanceTutorialTo(2);
			panel.showTutorialGuy(SK.Text("Touch_FTUEBuildOrchard", "Lets build an APPLE ORCHARD so that they can start growing food. Open the BUILD panel."));

			enableControl(panel.villageResources);
			TouchResourceCircle.AllInfoPopupsDisabled = true;
			enableControl(panel.buildButton);
			panel.buildButton.startFlashing();
			panel.buildButton.setClickDelegate(openBuildMenu);
			
			InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.buildButton.Rectangle, TouchUIComponents.FocusArrow.Direction.RIGHT);
		}

		private void openBuildMenu() {
			// Any open popover is closed before the state change; the wood-and-stone build step
			// does not do this.
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEPickOrchardFromBuildMenu());
		}

		public override void ExitState(TouchInterfacePanel panel) {
			ignoreDXInput = false;
			
			panel.hideTutorialGuy();

			panel.villageResources.Visible = false;
			TouchResourceCircle.AllInfoPopupsDisabled = false;
			// Flashing is stopped and the delegate cleared, so the build button carries nothing
			// from this step into the next.
			panel.buildButton.stopFlashing();
			panel.buildButton.Visible = false;
			InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
			panel.buildButton.setClickDelegate(null);
		}

		public override void PerTickUpdate(TouchInterfacePanel panel) {
			panel.villageResources.ShowResources();
		}
	}
	
	/// <summary>
	/// Points at the total food entry of the resource bar, and hands ScreenState_FTUENeedAnOrchard
	/// to the tutorial guy as the next step.
	/// </summary>
	internal class ScreenState_FTUEHappiness : ScreenState {

		public ScreenState_FTUEHappiness() {

		}

		public override void EnterState(TouchInterfacePanel panel) {
			ignoreDXInput = true;
			makeSureVillageIsShowing();

			panel.showTutorialGuy(SK.Text("Touch_FTUEBoostFood", "To start, let's boost the food in our granary."), new ScreenState_FTUENeedAnOrchard());
			
			enableControl(panel.villageResources);
			enableControl(panel.villageState);

			panel.villageResources.ShowResources();
			panel.villageState.ShowResources();

			panel.villageResources.TutorialHighlight(new GameResource[] { GameResource.TOTAL_FOOD});
			panel.villageState.TutorialHighlight(new GameResource[1]);
			TouchResourceCircle.AllInfoPopupsDisabled = true;
			// The arrow points up at the TOTAL_FOOD entry's own rectangle, not at the whole bar.
			InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.villageResources.GetRectangleOfResource(GameResource.TOTAL_FOOD), TouchUIComponents.FocusArrow.Direction.UP);
		}

		public override void ExitState(TouchInterfacePanel panel) {
			ignoreDXInput = false;
			panel.hideTutorialGuy();

			panel.villageResources.Visible = false;
			panel.villageState.Visible = false;
			panel.villageState.ClearTutorialHighlight();
			panel.villageResources.ClearTutorialHighlight();
			TouchResourceCircle.AllInfoPopupsDisabled = false;
			InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
		}

	}

	/// <summary>
	/// Points at the villager count in the village state panel, and hands ScreenState_FTUEHappiness
	/// to the tutorial guy as the next step.
	/// </summary>
	internal class ScreenState_FTUEVillagers : ScreenState {

		public ScreenState_FTUEVillagers() {
		}

		public override void EnterState(TouchInterfacePanel panel) {
			ignoreDXInput = true;
			makeSureVillageIsShowing();

			panel.showTutorialGuy(SK.Text("Touch_FTUEVillagersArrived", "Ah, it looks like some villagers have just arrived."), new ScreenState_FTUEHappiness());


			enableControl(panel.villageResources);
			enableControl(panel.villageState);

			TouchResourceCircle.AllInfoPopupsDisabled = true;

			panel.villageResources.ShowResources();
			panel.villageState.ShowResources();

			panel.villageResources.TutorialHighlight(new GameResource[1]);
			panel.villageState.TutorialHighlight(new GameResource[] { GameResource.TOTAL_VILLAGERS });
			
			InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.villageState.GetRectangleOfResource(GameResource.TOTAL_VILLAGERS), TouchUIComponents.FocusArrow.Direction.UP);

		}

		public override void ExitState(TouchInterfacePanel panel) {
			ignoreDXInput = false;
			panel.hideTutorialGuy();
			panel.villageResources.Visible = false;
			panel.villageState.Visible = false;

			panel.villageResources.ClearTutorialHighlight();
			panel.villageState.ClearTutorialHighlight();

			InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();

			TouchResourceCircle.AllInfoPopupsDisabled = false;
		}

	}

	/// <summary>
	/// First tutorial step: it prepares the village, shows the welcome text and hands
	/// ScreenState_FTUEVillagers to the tutorial guy as the follow-up.
	/// </summary>
	internal class ScreenState_FTUEWelcome : ScreenState {

		public ScreenState_FTUEWelcome() {

		}

		public override void EnterState(TouchInterfacePanel panel) {
			ignoreDXInput = true;
			makeSureVillageIsShowing();
			GameEngine.Instance.Village.FixEmptyStockpileBug();

            panel.showTutorialGuy(SK.Text("Touch_FTUEWelcome", "Welcome to the world of castles and kings. You have been granted command of this small village."), new ScreenState_FTUEVillagers());

			// Rations, ale and tax are all set to level 3. updateStats runs afterwards, so derived
			// values reflect the new levels.
			GameEngine.Instance.Village.m_rationsLevel = 3;
			GameEngine.Instance.Village.m_aleLevel = 3;
			GameEngine.Instance.Village.m_taxLevel = 3;
			
			GameEngine.Instance.Village.updateStats();
		}

		public override void ExitState(TouchInterfacePanel panel) {
			ignoreDXInput = false;
			panel.hideTutorialGuy();
		}

	}
}
