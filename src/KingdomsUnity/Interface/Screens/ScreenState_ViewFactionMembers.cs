/*
 * Screen state that shows the members of one faction. The constructor keeps the faction id,
 * EnterState docks the panel's faction members menu, fills it for that id and shows the popup
 * background, and ExitState hides both again.
 */
using CommonTypes;
using AssetLoading;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ViewFactionMembers : ScreenState
    {
        private int m_factionID;

        private FactionMembersMenu m_factionMembersMenu;

        public ScreenState_ViewFactionMembers(int factionID)
        {
            UniversalDebugLog.Log("View members of faction " + factionID);

            m_factionID = factionID;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            m_factionMembersMenu = panel.factionMembersMenu;

            enableDockedMenu(m_factionMembersMenu, true);

            m_factionMembersMenu.PopulateMenu(m_factionID);

            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // Uses the menu reference that EnterState assigns, so ExitState must only run after
            // EnterState.
            m_factionMembersMenu.Hide();

            panel.popupBgd.Visible = false;
        }
    }
}
