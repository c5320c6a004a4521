/*
 * Screen state that lists the factions of one house. The stored house id is passed to the panel's
 * factions menu when the state is entered, after the menu is docked, and the popup background is
 * shown; exiting hides the menu and the background.
 */
using CommonTypes;
using AssetLoading;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    class ScreenState_ViewHouseFactions : ScreenState
    {
        private int m_houseID;

        public ScreenState_ViewHouseFactions(int houseID)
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
