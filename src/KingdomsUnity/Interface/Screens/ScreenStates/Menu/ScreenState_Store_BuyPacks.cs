/*
 * Opens the pack store menu, resetting its content position and requesting a first-time setup only
 * on this instance's first entry.
 */
using KingdomsUnity.Interface.TouchUIComponents;
using Stronghold.AuthClient;
using Kingdoms.Unity.Game;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
	class ScreenState_Store_BuyPacks : ScreenState
	{
        /// <summary>
        /// Stays true until the first EnterState, so later entries keep the menu's scroll position.
        /// </summary>
        bool m_isFirstTime = true;

        public ScreenState_Store_BuyPacks() : base()
        {
			
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            if (m_isFirstTime)
            {
                panel.storeMenu_BuyPacks.ResetContentPosition();
            }
            enableDockedMenu(panel.storeMenu_BuyPacks, m_isFirstTime);

            panel.storeMenu_BuyPacks.PopulateMenu(m_isFirstTime);
            m_isFirstTime = false;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // Hides the menu; m_isFirstTime stays false for later entries.
            panel.storeMenu_BuyPacks.Hide();
        }
	}
}
