/*
 * Reuses the shared attacks menu to list merchants instead of units, docked over the popup
 * background. ExitState hides the background and that shared menu.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_MerchantList : ScreenState
    {
        public ScreenState_MerchantList()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.attacksMenu.PopulateMerchants();
            enableDockedMenu(panel.attacksMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.attacksMenu.Hide();
        }
    }
}
