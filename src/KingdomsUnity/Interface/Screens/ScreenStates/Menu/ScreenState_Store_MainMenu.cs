/*
 * Docks the store's main menu on entry and hides it on exit; every entry passes false to
 * PopulateMenu, unlike the open-packs state, which passes true on its first.
 */
using Kingdoms;
using KingdomsUnity;
using AssetLoading;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_Store_MainMenu : ScreenState
    {
        #region Public Methods

        public ScreenState_Store_MainMenu()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            enableDockedMenu(panel.storeMenu_MainMenu, true);
            panel.storeMenu_MainMenu.PopulateMenu(false);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
			panel.storeMenu_MainMenu.Hide();
        }

        #endregion
    }
}
