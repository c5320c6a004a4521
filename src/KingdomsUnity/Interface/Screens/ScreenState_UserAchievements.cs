/*
 * Shows the achievements menu for one user whose data may arrive after the state opens. The
 * constructor requests the user's data and keeps the object it gets back. Each tick compares that
 * object with the world's stored entry: while they differ it requests the data again, and once
 * they are the same non-null object it fills the menu, only once.
 */
using Kingdoms;
using static Kingdoms.WorldMap;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_UserAchievements : ScreenState
    {
        CachedUserInfo m_userInfo;
        int m_userID;
        bool initialised;

        public ScreenState_UserAchievements(int userID)
        {
            m_userID = userID;
            init();
        }

        void init()
        {
            CachedUserInfo userInfo = new CachedUserInfo();
            VillageRolloverInfo VRI = null;
            bool success = Kingdoms.GameEngine.Instance.World.retrieveUserData(-1, m_userID, ref VRI, ref userInfo, true, true);

            m_userInfo = userInfo;

        }
        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            base.PerTickUpdate(panel);

            if (!initialised)
            {
                CachedUserInfo userInfo = GameEngine.Instance.World.getStoredUserInfo(m_userID);
                // This is a reference comparison. A different object from the stored entry sends
                // init round again, and filling the menu waits until the two are the same object.
                if (m_userInfo != userInfo)
                    init();
                else
                {
                    if (m_userInfo != null)
                    {
                        panel.userAchievementsMenu.PopulateMenu(m_userInfo);
                        initialised = true;
                    }
                }
            }
        }
        public override void EnterState(TouchInterfacePanel panel)
        {
            // The menu is initialised empty here; PerTickUpdate fills it once the user data is in.
            panel.userAchievementsMenu.Init();

            enableDockedMenu(panel.userAchievementsMenu, true);
            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.userAchievementsMenu.Hide();
            panel.popupBgd.Visible = false;
        }
    }
}
