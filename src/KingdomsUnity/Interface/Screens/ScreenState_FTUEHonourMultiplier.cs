/*
 * Village tutorial step that points an upward arrow at the honour change readout of the read-only
 * popularity menu, which is refreshed each tick. It hands on to the castle-screen step through
 * showTutorialGuy. Leaving the state puts rations, ale and tax back to level 3 and recalculates
 * village stats, so census changes made in earlier tutorial steps do not carry past this point.
 */
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEHonourMultiplier : ScreenState
    {
        PopularityTileMenu popularityMenu;

        public ScreenState_FTUEHonourMultiplier()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            makeSureVillageIsShowing();

            popularityMenu = panel.popularityMenu;
            
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(popularityMenu.honourChange.DrawRectangle, FocusArrow.Direction.UP);
            TouchResourceCircle.AllInfoPopupsDisabled = true;

            enableDockedMenu(popularityMenu, false);
            popularityMenu.populateMenu(false, null, null, null, null, null, null, null, null);

            panel.showTutorialGuy(SK.Text("Touch_FTUEHonourMultiplierHere", "You can see the effect popularity has on your honour here."), new ScreenState_FTUEOpenCastleScreen());
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            //back to average census settings
            GameEngine.Instance.Village.m_rationsLevel = 3;
            GameEngine.Instance.Village.m_aleLevel = 3.0;
            GameEngine.Instance.Village.m_taxLevel = 3;
            // Runs after all three fields are written directly, so the recalculation sees the
            // whole reset; it happens on every exit, however the state is left.
            GameEngine.Instance.Village.updateStats();

            ignoreDXInput = false;

            panel.hideTutorialGuy();
            panel.popularityMenu.Hide();

            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }

        //the population is increasing to a new amount, this is where we catch this and call an update
        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            popularityMenu.Refresh();
        }
    }
}
