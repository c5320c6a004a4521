/*
 * Runs castle defender placement. Entering makes regiments selectable, subscribes to regiment
 * selection, builds regiments from troops already present and fills the docked place-troops menu
 * with the defenders still placeable. Each frame refreshes those counts. Picking a regiment moves
 * to the regiment-selected state, and closing the menu returns to the castle edit menu.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.Castle;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_PlaceDefensiveTroops : ScreenState
    {
        public ScreenState_PlaceDefensiveTroops() { }

        public override void EnterState(TouchInterfacePanel panel)
        {
            CastleMap map = GameEngine.Instance.Castle;
            map.RegimentsSelectable = true;
            CastleInputState.OnSelectRegiment += OnSelected;
            // The remaining-defender count is read only after existing troops have been turned
            // into regiments.
            map.createRegimentsFromExistingTroops();

            TroopCount troopCountArray = GameEngine.Instance.Castle.getRemainingPlaceableDefenders();
            panel.placeTroopsMenu.populatePlaceTroopsMenu(troopCountArray, GameEngine.Instance.Castle, null, closeMenu, true);
            enableDockedMenu(panel.placeTroopsMenu, true);
        }
        public override void ExitState(TouchInterfacePanel panel)
        {
            CastleMap map = GameEngine.Instance.Castle;
            // Removes the handler added in EnterState. If it were left in place, a later regiment
            // selection would still switch screens through this state's OnSelected.
            CastleInputState.OnSelectRegiment -= OnSelected;
            map.RegimentsSelectable = false;
            panel.placeTroopsMenu.Hide();
        }
        void closeMenu()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CastleEditMenu());
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            TroopCount troopCountArray = GameEngine.Instance.Castle.getRemainingPlaceableDefenders();
            panel.placeTroopsMenu.updateCount(troopCountArray);
        }

        void OnSelected()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.Castle.ScreenState_RegimentSelected());
        }
    }
}
