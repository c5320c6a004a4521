/*
 * On this attack setup screen, troops are placed on the target castle. On entry it makes regiments
 * selectable and fills the place-troops menu with the attackers still available. It turns on the
 * presets button, the global buttons and a wall toggle that starts in the low setting. Each frame
 * updates the remaining count and, while presets are loading, processes PresetManager's
 * dispatcher. Confirming needs at least one placed troop and opens ScreenState_SendAttack
 * reversibly. Closing goes to the world view.
 */
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens.ScreenStates {
	class ScreenState_PlaceOffensiveTroops : ScreenState_Global
	{
        private int m_villageID;

        private PlaceTroopsMenu placeTroopsMenu;
        bool high = false;
        TouchSmallButton toggleWallsButton;
        /// <summary>
        /// This is set when presets are requested from the server and cleared only when the load
        /// reports success.
        /// </summary>
        private bool m_WaitingForPresets;

        public ScreenState_PlaceOffensiveTroops(int villageID) {
            m_villageID = villageID;

        }
        
        public override void EnterState(TouchInterfacePanel panel) {
			GameEngine.Instance.CastleAttackerSetup.RegimentsSelectable = true;
            TroopCount tc = GameEngine.Instance.CastleAttackerSetup.getRemainingPlaceableAttackers();
            placeTroopsMenu = panel.placeTroopsMenu;
            placeTroopsMenu.populatePlaceTroopsMenu(tc, GameEngine.Instance.CastleAttackerSetup, openConfirm, closeMenu, false);
			enableDockedMenu(placeTroopsMenu, true);

            enableControl(panel.troopPresetButton);
            panel.troopPresetButton.setClickDelegate(openPresets);
            enableGlobalButtons(panel);

            enableControl(panel.toggleWalls);
            toggleWallsButton = panel.toggleWalls;
            toggleWallsButton.setClickDelegate(toggleWalls);
            // The image and `high` are reset on every entry, so the toggle always starts in step
            // with toggleHeight(false, false).
            toggleWallsButton.ImageNorm = GFXLibrary.TouchLowerWalls;
            toggleWallsButton.Size = InterfaceMgr.minButtonSize;

            high = false;
            if (GameEngine.Instance.CastleAttackerSetup != null)
                GameEngine.Instance.CastleAttackerSetup.toggleHeight(false, false);
        }

        void openConfirm() {
            TroopCount TC = GameEngine.Instance.CastleAttackerSetup.getPlacedAttackers();
			// With no troops placed, an alert is shown and the state stays as it is.
			if (TC.total <= 0) {
				InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_PlaceSomeTroops", "Place some troops"));
				return;
			}
            int ownVillageID = InterfaceMgr.Instance.OwnSelectedVillage;
            // A selected vassal village, meaning any ID above 0, becomes the attack source. Own
            // 100 with vassal 250 sends from 250; vassal 0 sends from 100.
            if (InterfaceMgr.Instance.SelectedVassalVillage > 0) {
                ownVillageID = InterfaceMgr.Instance.SelectedVassalVillage;
            }
            
            ScreenState newState = new ScreenState_SendAttack(ownVillageID, m_villageID, TC);
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(newState);
		}
		

		public override void ExitState(TouchInterfacePanel panel)
		{
			placeTroopsMenu.Hide();
			GameEngine.Instance.CastleAttackerSetup.RegimentsSelectable = true;
			panel.cardsButton.Visible = false;
			
			panel.troopPresetButton.setClickDelegate(null);
			panel.troopPresetButton.Visible = false;

			panel.toggleWalls.Visible = false;
			panel.toggleWalls.setClickDelegate(null);
            hideGlobalButtons(panel);
        }

        void closeMenu() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
        }
				
		public override void PerFrameUpdate(TouchInterfacePanel panel) {
			TroopCount remaining = GameEngine.Instance.CastleAttackerSetup.getRemainingPlaceableAttackers();
			placeTroopsMenu.updateCount(remaining);

			Program.debugInfo["placing"] = GameEngine.Instance.CastleAttackerSetup.placementType;
            if (m_WaitingForPresets) {
                // The dispatcher is processed only while a preset load is pending.
                PresetManager.Instance.ProcessDispatcher();
            }
        }

        void openPresets() {
            // If presets are already loaded, the screen opens at once. Otherwise they are
            // requested, and onPresetsLoaded opens it.
            if (PresetManager.Instance.IsDataReady) {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_CastlePresets(PresetType.TROOP_ATTACK));
            } else {
                PresetManager.Instance.LoadMobilePresetsFromServer(onPresetsLoaded);
                m_WaitingForPresets = true;
            }
        }

        void onPresetsLoaded(bool success) {
            // On failure nothing opens, and the waiting flag stays set, so the dispatcher keeps
            // being processed.
            if (success) {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_CastlePresets(PresetType.TROOP_ATTACK));
                m_WaitingForPresets = false;
            }
        }

        void toggleWalls() {
            // Unlike the view screen, this flips its own field and passes false as the second
            // argument to toggleHeight.
            high = !high;

            if (GameEngine.Instance.CastleAttackerSetup != null)
                GameEngine.Instance.CastleAttackerSetup.toggleHeight(high, false);

            if (high) {
                toggleWallsButton.ImageNorm = GFXLibrary.TouchRaiseWalls;
            } else {
                toggleWallsButton.ImageNorm = GFXLibrary.TouchLowerWalls;
            }

            toggleWallsButton.Size = InterfaceMgr.minButtonSize;
        }
	}
}
