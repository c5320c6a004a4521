/*
 * Screen state that fills the best-rankings leaderboard and docks it over the popup background. On
 * exit it hides both but leaves any popover open.
 */
using Kingdoms;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
using KingdomsUnity.Interface.ComponentSections;

namespace KingdomsUnity.Interface.Screens {
    class ScreenState_BestRankings :ScreenState {
        public ScreenState_BestRankings() {
        }

        public override void EnterState(TouchInterfacePanel panel) {
            // PopulateMenu takes no arguments here, so every entry rebuilds the same rankings
            // menu.
            panel.leaderboardBestRankings.PopulateMenu();
            this.enableDockedMenu(panel.leaderboardBestRankings, true);

            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.leaderboardBestRankings.Hide();

            panel.popupBgd.Visible = false;
        }
    }
}
