/*
 * Shows the docked politics menu for a category, populating it fully on the first entry and only
 * refreshing it on later entries of the same state object. Leaving hides the menu and the
 * background.
 */
using UnityEngine;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using static KingdomsUnity.Interface.TouchUIComponents.PoliticsMenu;

namespace KingdomsUnity.Interface.Screens
{
    internal class ScreenState_PoliticsMenu : ScreenState
    {
        /// <summary>
        /// Starts true and is cleared at the end of the first EnterState, so it stays false for the
        /// rest of this instance's life.
        /// </summary>
        private bool m_isFirstTime = true;
        private PoliticsCategory m_category;

        public ScreenState_PoliticsMenu(PoliticsCategory category)
        {
            m_category = category;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;

            if (m_isFirstTime)
            {
                // no point grabbing data and reseting the menu if nothing has changed
                panel.politicsMenu.ResetSearch();
                // Resetting the faction count before PopulateMenu makes the first population start
                // from zero loaded factions.
                panel.politicsMenu.NumberOfFactionsToLoad = 0;

                panel.politicsMenu.PopulateMenu(m_category);
            }
            else
            {
                panel.politicsMenu.RefreshMenu();
            }

            // The first-time flag is passed through before it is cleared, so only the first entry
            // reports as new to the docked menu.
            enableDockedMenu(panel.politicsMenu, m_isFirstTime);

            m_isFirstTime = false;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;

            panel.politicsMenu.Hide();
        }
    }
}
