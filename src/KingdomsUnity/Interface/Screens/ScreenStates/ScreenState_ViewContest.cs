/*
 * Opens the docked contest menu for one contest and tier. Entry makes that contest current through
 * ContestManager, picks the tier, refreshes the contest if it reports stale data, and then
 * populates the menu. An invalid ID or a failed refresh shows an alert and leaves the menu.
 * Exiting hides popovers, popups, the background and the menu.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

using CommonTypes;

using System.Drawing.Imaging;
using AssetLoading;
using System.Windows.Forms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    class ScreenState_ViewContest : ScreenState
    {
        private int m_contestID;
        private int m_tier;

        /// <summary>
        /// Without arguments, the world's current contest ID is used with tier -1, which selects
        /// the user's own tier.
        /// </summary>
        public ScreenState_ViewContest() {
            m_contestID = GameEngine.Instance.World.contestID;
            m_tier = -1;
        }

        public ScreenState_ViewContest(int contestID, int tier = -1) {
            m_contestID = contestID;
            m_tier = tier;
        }

        #region ScreenState Members

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;

            // The background is made visible before this early return. When the menu is already
            // showing, the whole load below is skipped and the existing menu stays as it is.
            if(panel.contestMenu.Visible) {
                // no need to re-enter, we're just changing tiers
                return;
            }

            // A negative ID leaves the menu through TapOutOfMenu after the alert, before any
            // docking or loading state is set.
            if (m_contestID < 0)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_TourneyInvalidID", "ERROR: Invalid ContestID. Please restart the game if this error keeps occurring."));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }

            // The menu stays in its loading state until one of the callbacks below hides it.
            enableDockedMenu(panel.contestMenu, true);
            panel.contestMenu.DisplayContestImage = true;
            panel.contestMenu.ShowLoading();

            ContestManager.Instance.ChangeCurrentContest(m_contestID, delegate(bool changeSuccess) {
                // Only positive tiers count as an explicit request. 0 and -1 both pick the
                // user's tier. It is set before any refresh, which fetches its leaderboard.
                if (m_tier > 0) {
                    ContestManager.Instance.CurrentTier = m_tier;                        
                }
                else {
                    ContestManager.Instance.CurrentTier = ContestManager.Instance.CurrentContest.UserTier;
                }

                // Stale data is refreshed first.
                if (ContestManager.Instance.CurrentContest.NeedsUpdate) {
                    // On failure, the alert is shown and the menu is left without the loading
                    // state being hidden first.
                    ContestManager.Instance.CurrentContest.UpdateContest( delegate(bool success) {
                        if (success) {
                            panel.contestMenu.HideLoading();
                            panel.contestMenu.PopulateMenu();
                        }
                        else {
                            InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_TourneyLoadError", "ERROR: Could not load Tourney Data"));
                            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                        }
                    });
                }
                else {
                    panel.contestMenu.HideLoading();
                    panel.contestMenu.PopulateMenu();
                }
            });
        }


        public override void ExitState(TouchInterfacePanel panel)
        {
            // Popovers and popups opened over the contest menu are cleared along with it.
            InterfaceMgr.Instance.getTouchOverlay().HideAllPopOvers();
            InterfaceMgr.Instance.getTouchOverlay().HideAllPopups();
            panel.popupBgd.Visible = false;
            panel.contestMenu.Hide();
        }



        #endregion



    }
}
