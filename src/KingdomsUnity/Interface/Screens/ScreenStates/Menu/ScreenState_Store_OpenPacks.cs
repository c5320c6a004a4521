/*
 * Docks and fills the open-packs menu, resetting its scroll position only on the first entry of
 * each instance.
 */
using Kingdoms;
using KingdomsUnity;
using AssetLoading;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_Store_OpenPacks : ScreenState
    {
        /// <summary>
        /// Stays true until the first EnterState finishes. Later entries of the same instance keep
        /// the content position and pass false to enableDockedMenu and PopulateMenu.
        /// </summary>
        private bool m_isFirstTime = true;

        #region Public Methods

        public ScreenState_Store_OpenPacks()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            if (m_isFirstTime)
            {
                panel.storeMenu_OpenPacks.ResetContentPosition();
            }

            enableDockedMenu(panel.storeMenu_OpenPacks, m_isFirstTime);
            panel.storeMenu_OpenPacks.PopulateMenu(m_isFirstTime);

            m_isFirstTime = false;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
			panel.storeMenu_OpenPacks.Hide();
        }

        #endregion
    }
}
