/*
 * Shows the completed-quests menu for a user whose cached info is handed in at construction,
 * filling the menu on entry and hiding it on exit.
 */
using static Kingdoms.WorldMap;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_UserQuestsCompleted : ScreenState
    {
        CachedUserInfo m_userInfo;

        public ScreenState_UserQuestsCompleted(CachedUserInfo cachedUserInfo)
        {
            m_userInfo = cachedUserInfo;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            
            enableDockedMenu(panel.userQuestsCompleted, true);
            panel.popupBgd.Visible = true;

            // The menu is filled after docking, from the info captured when the state was created.
            panel.userQuestsCompleted.populateMenu(m_userInfo);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.userQuestsCompleted.Hide();
        }
    }
}
