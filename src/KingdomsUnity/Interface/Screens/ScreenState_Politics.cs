/*
 * Opens the docked politics menu on its Houses category over a dimmed backdrop, with the back
 * action leading to the normal world view. ExitState undoes each step: it hides the menu, hides
 * the backdrop and closes any open popover.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    internal class ScreenState_Politics : ScreenState
    {
        public ScreenState_Politics() : base() {}

        public override void EnterState(TouchInterfacePanel panel)
        {
            enableDockedMenu(panel.politicsMenu, true);
                        
            panel.politicsMenu.PopulateMenu(PoliticsMenu.PoliticsCategory.Houses);
                        
            panel.popupBgd.Visible = true;
            
            SetBackState(new ScreenState_WorldNormal());
            
        }
        
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.politicsMenu.Hide();
            
            panel.popupBgd.Visible = false;
            
            InterfaceMgr.Instance.closePopover();             
        }
    }
}
