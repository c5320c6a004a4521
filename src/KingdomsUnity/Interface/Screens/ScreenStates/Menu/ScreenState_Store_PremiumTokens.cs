/*
 * Docks the premium tokens menu and refreshes it on entry, then hides it on exit; ignoreDXInput is
 * set while the state is active and cleared on exit.
 */
using Kingdoms;
using KingdomsUnity;
using AssetLoading;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_Store_PremiumTokens : ScreenState
    {
        #region Public Methods

        public ScreenState_Store_PremiumTokens()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            enableDockedMenu(panel.storeMenu_PremiumTokens, true);
            panel.storeMenu_PremiumTokens.RefreshMenu();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            panel.storeMenu_PremiumTokens.Hide();
        }

        #endregion
    }
}
