/*
 * Screen state that fills the leaderboard for one numeric category and docks it over the popup
 * background. On exit it hides both and leaves any popover open.
 */
using Kingdoms;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

namespace KingdomsUnity.Interface.Screens {
    class ScreenState_Leaderboard : ScreenState {
        /// <summary>
        /// Category number from the constructor, passed unchanged to PopulateMenu on each entry.
        /// </summary>
        int m_category;
        public ScreenState_Leaderboard(int category) {
            m_category = category;
        }

        public override void EnterState(TouchInterfacePanel panel) {
            panel.leaderboard.PopulateMenu(m_category);
            this.enableDockedMenu(panel.leaderboard, true);

            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.leaderboard.Hide();

            panel.popupBgd.Visible = false;
        }
    }
}
