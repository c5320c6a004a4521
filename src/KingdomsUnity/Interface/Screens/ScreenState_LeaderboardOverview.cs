/*
 * Screen state that shows the leaderboard overview and loads its data in the background.
 * EnterState docks the menu first and starts five section downloads that share the same last two
 * arguments. PerTickUpdate then polls the world until no leaderboard download is running, and
 * fills the menu once.
 */
using CommonTypes;
using UnityEngine;
using Kingdoms;
namespace KingdomsUnity.Interface.Screens
{
    internal class ScreenState_LeaderboardOverview : ScreenState
    {
        /// <summary>
        /// Set after the menu is filled so later ticks skip the poll; a new instance starts at
        /// false and loads again.
        /// </summary>
        bool loaded = false;

        public ScreenState_LeaderboardOverview()
        {

        }
        public override void EnterState(TouchInterfacePanel panel)
        {
            enableDockedMenu(panel.leaderboardOverview, true);
            panel.popupBgd.Visible = true;
            
            GameEngine.Instance.World.DownloadSectionOfLeaderboard(-5, -1, 10);
            GameEngine.Instance.World.DownloadSectionOfLeaderboard(-4, -1, 10);
            GameEngine.Instance.World.DownloadSectionOfLeaderboard(-3, -1, 10);
            GameEngine.Instance.World.DownloadSectionOfLeaderboard(-2, -1, 10);
            GameEngine.Instance.World.DownloadSectionOfLeaderboard(-1, -1, 10);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.leaderboardOverview.Hide();
            panel.popupBgd.Visible = false;
        }

        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            if (!loaded)
            {
                UniversalDebugLog.Log("Not loaded yet");
                    if (!GameEngine.Instance.World.downloadingLeaderboard())
                    {
                        panel.leaderboardOverview.PopulateMenu();
                        loaded = true;
                    }
            }
        }


    }
}
