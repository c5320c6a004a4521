/*
 * Runs the honour screen. Entering shows the docked honour menu over the popup background, turns
 * on the banquet button, routes its click to open the banquet screen as a nested state, then fills
 * the menu. Exiting hides and unhooks the menu, the background and the button, and closes any
 * popover. On each tick it adds up the current village's eight town hall goods levels and puts a
 * notification on the banquet button when the total is above 10.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_Honour : ScreenState
    {
        public ScreenState_Honour()
        {
        }

        #region implemented abstract members of ScreenState

        public override void EnterState(TouchInterfacePanel panel)
        {
            enableDockedMenu(panel.honourMenu, true);

            panel.popupBgd.Visible = true;

            enableControl(panel.banquetButton);

            panel.banquetButton.setClickDelegate(this.openBanquet);

            panel.honourMenu.PopulateMenu(panel);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.honourMenu.Hide();

            panel.popupBgd.Visible = false;
            panel.banquetButton.Visible = false;
            // Clearing the delegate means a click after leaving this state no longer calls
            // openBanquet.
            panel.banquetButton.setClickDelegate(null);

            InterfaceMgr.Instance.closePopover();
        }

        #endregion

        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            base.PerTickUpdate(panel);

            if (GameEngine.Instance.Village != null)
            {
                VillageMap.TownHallLevels levels = new VillageMap.TownHallLevels();
                GameEngine.Instance.Village.getTownHallLevels(levels);
                // For example, a total of 11 shows one notification, while exactly 10 shows none.
                // Without a current village the count is left as it was.
                if(levels.venisonLevel+levels.furnitureLevel+levels.metalwareLevel+
                    levels.clothesLevel+levels.saltLevel+levels.silkLevel+
                    levels.spicesLevel+levels.wineLevel > 10f)
                {
                    panel.banquetButton.addNotifications(1);
                }
                else
                {
                    panel.banquetButton.addNotifications(0);
                }
            }
        }

        private void openBanquet()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Banquet());
        }

    }
}
