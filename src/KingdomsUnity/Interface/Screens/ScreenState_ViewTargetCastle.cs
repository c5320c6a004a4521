/*
 * This screen views another village's castle, either just to look or as the first step of an
 * attack. EnterState shows the global buttons, the wall toggle, scout and attack, and binds their
 * click handlers. It also shows the target's name and description, sets the main game state and,
 * if there is an attacker setup, rebuilds its sprites and layout. Side screens open reversibly.
 * World and troop placement replace this state instead. When the visit is not just a look,
 * EnterState ends by changing straight to ScreenState_PlaceOffensiveTroops. ExitState hides the
 * buttons and clears their handlers.
 */
using Kingdoms;
using Kingdoms.Unity.Game;
namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_ViewTargetCastle : ScreenState
	{
		private TouchSmallButton toggleWallsButton;
        private PlaceTroopsMenu placeTroopsMenu;
        /// <summary>
        /// This is the target village shown here, and it is passed on to the scout, attack and
        /// troop states.
        /// </summary>
        private int villageID;
        private bool m_justVisiting;
		public ScreenState_ViewTargetCastle(int targetVillageID, bool justVisiting) {
            villageID = targetVillageID;
            m_justVisiting = justVisiting;
		}

		public override void EnterState(TouchInterfacePanel panel) {
            GameEngine.Instance.Castle.toggleHeight(true, false);
            enableControl(panel.cardsButton);
			enableControl(panel.storeButton);
			enableControl(panel.menuButton);
			enableControl(panel.questButton);

			enableControl(panel.worldButton);
			panel.worldButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 0, 0);

			enableControl(panel.toggleWalls);
            enableControl(panel.scoutCastleButton);
            // The attack button is shown only when isVassal returns false for the player's
            // selected village and the target. Its click handler is bound either way.
            if (!GameEngine.Instance.World.isVassal(InterfaceMgr.Instance.OwnSelectedVillage, villageID)) {
                enableControl(panel.attackCastleButton);
            }
			
			panel.worldButton.setClickDelegate(switchToWorld);
			panel.menuButton.setClickDelegate(openInbox);
			panel.cardsButton.setClickDelegate(openCards);
			panel.storeButton.setClickDelegate(openStore);
			panel.questButton.setClickDelegate(openQuests);
            
		    toggleWallsButton = panel.toggleWalls;
			toggleWallsButton.setClickDelegate(toggleWalls);
            panel.scoutCastleButton.setClickDelegate(openScout);
			panel.attackCastleButton.setClickDelegate(openTroopsMenu);

		    string name = GameEngine.Instance.World.getVillageNameOrType(villageID);
		    string desc = GameEngine.Instance.World.getVillageDescription(villageID);
		    panel.selectedVillageOverlay.ResetName(name, desc);
		    panel.selectedVillageOverlay.Visible = true;
		    panel.popupBgd.Visible = false;

			GameState.getInstance().MainState = GameState.MainGameState.TOUCH_VIEW_TARGET_VILLAGE_CASTLE;
			// The attacker setup may be null, so its sprite and layout refresh is skipped in that
			// case.
			if (GameEngine.Instance.CastleAttackerSetup != null) {
				GameEngine.Instance.CastleAttackerSetup.createSurroundSprites();
                GameEngine.Instance.CastleAttackerSetup.recalcCastleLayout();
				GameEngine.Instance.CastleAttackerSetup.moveMap(0, 0);
			}

            // This comes last, after every other setup step, because it replaces this state at
            // once and runs ExitState.
            if (!m_justVisiting) {
                openTroopsMenu();
            }
		}

        private void openTroopsMenu() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new KingdomsUnity.Interface.Screens.ScreenStates.ScreenState_PlaceOffensiveTroops(villageID));
        }
        private void openScout() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SendScout(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
        }

		public override void ExitState(TouchInterfacePanel panel)
		{
			// ExitState also clears villageButton and troopPresetButton, even though EnterState
			// here does not turn them on.
			panel.cardsButton.Visible = false;
			panel.storeButton.Visible = false;
			panel.menuButton.Visible = false;
            panel.questButton.Visible = false;
			panel.menuButton.setClickDelegate(null);
			panel.cardsButton.setClickDelegate(null);
            panel.questButton.setClickDelegate(null);
			panel.storeButton.setClickDelegate(null);
			panel.worldButton.Visible = false;
			panel.villageButton.Visible = false;
			panel.villageButton.setClickDelegate(null);
			panel.worldButton.setClickDelegate(null);
			panel.toggleWalls.Visible = false;
			panel.toggleWalls.setClickDelegate(null);
			panel.attackCastleButton.Visible = false;
			panel.attackCastleButton.setClickDelegate(null);
            panel.scoutCastleButton.Visible = false;
            panel.scoutCastleButton.setClickDelegate(null);
            panel.troopPresetButton.Visible = false;
            panel.troopPresetButton.setClickDelegate(null);
		    panel.selectedVillageOverlay.Visible = false;
            InterfaceMgr.Instance.closePopover();
        }  
		
		bool high = false;
		void toggleWalls() {
            // The field's old value is overwritten, so `high` ends up equal to
            // CastleMap.displayCollapsed. For example, collapsed true makes `high` false and then
            // true, which calls toggleHeight(true, true) and shows the raise-walls image.
            high = !CastleMap.displayCollapsed;
			high = !high;

			if (GameEngine.Instance.CastleAttackerSetup != null)
				GameEngine.Instance.CastleAttackerSetup.toggleHeight(high, true);

			if (high)
				toggleWallsButton.ImageNorm = GFXLibrary.TouchRaiseWalls;
			else
				toggleWallsButton.ImageNorm = GFXLibrary.TouchLowerWalls;

			// The size is set to the minimum button size again after every image swap.
			toggleWallsButton.Size = InterfaceMgr.minButtonSize;
		}

		void switchToWorld() {
			ScreenState newState = new ScreenState_WorldNormal();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(newState);
		}

		void openCards() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Cards());
		}
        void openQuests() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Quests());
        }
        void openStore() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_RankUp());
		}
		void openInbox() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new KingdomsUnity.Interface.Screens.ScreenStates.General.ScreenState_NewInbox());
		}
		


	}

}
