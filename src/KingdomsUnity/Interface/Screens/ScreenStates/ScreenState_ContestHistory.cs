/*
 * Shows the contest history menu over the popup background. The history is fetched from
 * ContestManager first only when none is held yet, and the menu shows a loading state until the
 * fetch's callback hides it and populates the menu. Exiting hides the background and the menu.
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
    class ScreenState_ContestHistory : ScreenState
    {
        #region ScreenState Members

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;

            enableDockedMenu(panel.contestHistoryMenu, true);

            if (!ContestManager.Instance.HasHistory)
            {
                panel.contestHistoryMenu.ShowLoading();

                ContestManager.Instance.RetrieveContestHistory( (a) => {
                    panel.contestHistoryMenu.HideLoading();
                    panel.contestHistoryMenu.PopulateMenu();
                });
            }
            else
            {
                // History that is already held is shown straight away, with no request.
                panel.contestHistoryMenu.PopulateMenu();
            }
        }


        public override void ExitState(TouchInterfacePanel panel)
        {            
            panel.popupBgd.Visible = false;
            panel.contestHistoryMenu.Hide();
        }



        #endregion

    }
}
