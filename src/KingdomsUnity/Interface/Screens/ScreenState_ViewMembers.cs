/*
 * Shows the docked members menu for one faction over the popup background. Ally, enemy and
 * break-alliance actions go through the faction manager, and each reply repopulates the menu.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ViewMembers : ScreenState
    {
        int m_factionID;
        MembersTileMenu membersMenu;

        public ScreenState_ViewMembers(int factionID)
        {
            UniversalDebugLog.Log("View members of faction " + factionID);
            m_factionID = factionID;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // Kept in a field so the reply callback and ExitState can reach the menu.
            membersMenu = panel.membersMenu;

            enableDockedMenu(membersMenu, true);

            membersMenu.populateMenu(m_factionID);

            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            membersMenu.Hide();

            panel.popupBgd.Visible = false;
        }

        void makeAlly()
        {
            GameEngine.Instance.factionManager.MakeAlly(m_factionID, callback);
        }

        void makeEnemy()
        {
            GameEngine.Instance.factionManager.MakeEnemy(m_factionID, callback);
        }

        void breakAlliance()
        {
            GameEngine.Instance.factionManager.BreakAlliance(m_factionID, callback);
        }

        /// <summary>
        /// The result is ignored: the list is reloaded whether or not the action succeeded.
        /// </summary>
        void callback(bool success)
        {
            membersMenu.populateMenu(m_factionID);
        }
    }
}
