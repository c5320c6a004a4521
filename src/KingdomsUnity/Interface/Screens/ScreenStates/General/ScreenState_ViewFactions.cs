/*
 * Shows the docked factions menu for one house over the popup background, and hides both on exit.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    class ScreenState_ViewFactions : ScreenState
    {
        
        int m_houseID;

        public ScreenState_ViewFactions(int houseID)
        {
            UniversalDebugLog.Log("View members of house " + houseID);
            m_houseID = houseID;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            enableDockedMenu(panel.factionsMenu, true);
            
            panel.factionsMenu.populateMenu(m_houseID);

            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.factionsMenu.Hide();

            panel.popupBgd.Visible = false;
        }
    }

}
