/*
 * Docks the trade-target menu, populated for the source village given to the constructor, and
 * shows the popup backdrop. Leaving hides the menu and the backdrop.
 */
using CommonTypes;
using Kingdoms;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_SelectTradeTarget : ScreenState
    {
        /// <summary>
        /// Source village ID that EnterState passes to PopulateMenu.
        /// </summary>
        int m_fromVillageID;

        public ScreenState_SelectTradeTarget(int fromVillageID)
        {
            m_fromVillageID = fromVillageID;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            enableDockedMenu(panel.selectTradeTargetMenu, true);

            panel.popupBgd.Visible = true;
            panel.selectTradeTargetMenu.PopulateMenu(m_fromVillageID, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.selectTradeTargetMenu.Hide();

            panel.popupBgd.Visible = false;
        }
    }
}
