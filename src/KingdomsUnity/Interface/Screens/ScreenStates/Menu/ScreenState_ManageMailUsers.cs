/*
 * Opens the docked mail user management menu for a given category. The category and search are
 * reset only on the first entry; every entry fills the menu for the stored category.
 */
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using static KingdomsUnity.Interface.TouchUIComponents.ManageMailUsersMenu;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_ManageMailUsers : ScreenState
    {
        /// <summary>
        /// Set to false in the constructor and true after the first entry, so later entries keep
        /// the user's category and search.
        /// </summary>
        private bool m_isReturning;
        private MenuCategory m_menuCategory;

        public ScreenState_ManageMailUsers(MenuCategory menuCategory)
        {
            m_menuCategory = menuCategory;
            m_isReturning = false;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            enableDockedMenu(panel.manageMailUsersMenu, true);

            if (!m_isReturning)
            {
                panel.manageMailUsersMenu.ResetCategory();
                panel.manageMailUsersMenu.ResetSearch();
            }

            // Runs on every entry, after any reset, so a first entry always starts from a cleared
            // category and search.
            panel.manageMailUsersMenu.PopulateMenu(m_menuCategory);
            m_isReturning = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.manageMailUsersMenu.Hide();
        }
    }
}
