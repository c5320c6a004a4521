/*
 * Screen state that shows the village overview as a docked menu over the popup background. On exit
 * it hides both again.
 */
using Kingdoms;
using KingdomsUnity.Interface;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    class ScreenState_VillageOverview : ScreenState
    {
        public ScreenState_VillageOverview()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;

            // The menu is enabled as docked before Initialise fills it.
            enableDockedMenu(panel.villageOverviewMenu, true);
            panel.villageOverviewMenu.Initialise();
        }
        
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.villageOverviewMenu.Hide();
        }
    }
}
