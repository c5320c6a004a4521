/*
 * Docks the milestones menu while this state is active, shows the popup backdrop and repopulates
 * the menu on every entry. Leaving hides both the backdrop and the menu.
 */
using CommonTypes;
using Kingdoms;
using UnityEngine;
using UnityEngine.Events;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_MilestonesMenu : ScreenState
    {
        public ScreenState_MilestonesMenu()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            enableDockedMenu(panel.milestonesMenu, true);

            panel.popupBgd.Visible = true;

            panel.milestonesMenu.PopulateMenu();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;

            panel.milestonesMenu.Hide();            
        }
    }
}
