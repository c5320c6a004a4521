/*
 * Four map popovers for special villages: an uncovered stash, a bandit camp, an enemy siege camp
 * and a paladin castle. Each state looks up the target village's name when it is built. In
 * EnterState it anchors a popover on that village's draw rectangle and fills it with buttons, and
 * ExitState hides the popover again. Scout and Info buttons open reversible states, while Attack
 * switches to a transition state and then calls preAttackSetup. The stash state also polls the
 * world's special-village cache every tick until it has an amount to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kingdoms;
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    class ScreenState_SelectUncoveredStash : ScreenState
    {
        /// <summary>
        /// Map ID of the clicked special village; it is used for the title, the popover anchor, the
        /// stash lookups and the target of scouting.
        /// </summary>
        int villageID;
        String name = String.Empty;
        List<TouchSmallButton> mapIconButtons = new List<Kingdoms.TouchSmallButton>();
        /// <summary>
        /// Placeholder with no resource until EnterState replaces it with a circle for the stash's
        /// actual resource.
        /// </summary>
        TouchResourceCircle resourceIndicator = new TouchResourceCircle(GameResource.NONE);
        /// <summary>
        /// Set by EnterState and cleared only once a positive stash amount has been written into
        /// the label.
        /// </summary>
        bool resourceNeedsUpdate = false;

        public ScreenState_SelectUncoveredStash(int villageid)
            : base()
        {
            villageID = villageid;
            // The title is resolved once here and reused by every later EnterState.
            name = GameEngine.Instance.World.getVillageNameOrType(villageID);
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // Clearing first stops a repeated EnterState on the same instance from adding a second
            // set of buttons.
            mapIconButtons.Clear();
            // The Scout button is left out when the player's own selected village is a capital.
            bool capital = GameEngine.Instance.World.isCapital(InterfaceMgr.Instance.OwnSelectedVillage);
            if (!capital)
                mapIconButtons.Add(new TouchSmallButton(GFXLibrary.VillageTabBar_6_Normal, btnScout_Click, CommonTypes.SK.Text("GENERIC_Scout", "Scout")));
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, info_Click, CommonTypes.SK.Text("GENERIC_Info", "Info")));

            resourceIndicator = new TouchResourceCircle(getResourceInStash(villageID));
            // The label stays blank until PerTickUpdate has a positive amount to show.
            resourceIndicator.addLabel(String.Empty);
            mapIconButtons.Add(resourceIndicator);
            resourceNeedsUpdate = true;


            // The popover is anchored to where the village is drawn on the map.
            Rectangle r = GameEngine.Instance.World.getVillageDrawRectangle(villageID);
            Popover pop = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(r, true);
            // Unlike the other two multi-button states, this one passes the buttons as a flat
            // array instead of a one-column grid.
            GenericGridPopoverLayout layout = new GenericGridPopoverLayout(name, mapIconButtons.ToArray());
            pop.AttachLayout(layout);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // The popover exists only while this state is active.
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            base.PerTickUpdate(panel);
            if (resourceNeedsUpdate)
            {
                int newamount = getResourceAmountInStash(villageID);
                // A missing cache gives -99 and a zero level gives 0, and both leave the flag set,
                // so the lookup runs again next tick. A level of 350 writes "350" and stops the
                // polling.
                if (newamount > 0)
                {
                    resourceIndicator.addLabel(newamount.ToString());
                    resourceNeedsUpdate = false;
                }
            }
        }

        private void btnScout_Click()
        {
            TouchInterface p = InterfaceMgr.Instance.GetTouchInterface();
            // Reversible, so backing out of the scout screen returns to the map this popover was opened from.
            p.ChangeStateReversible(new ScreenState_SendScout(InterfaceMgr.Instance.OwnSelectedVillage, villageID)); 
        }

        private void info_Click()
        {
            string tmp = CommonTypes.SK.Text("TOUCH_X_StashInfo2", "This stash has been uncovered. You can send SCOUTS to claim the resources it contains.");
            TouchInterface panel = InterfaceMgr.Instance.GetTouchInterface();
            // Reversible, so closing the help text returns to the map this popover was opened from.
            panel.ChangeStateReversible(new ScreenState_HelpPopup(tmp));
        }

        GameResource getResourceInStash(int villageID)
        {
            int special = GameEngine.Instance.World.getSpecial(villageID);
            // The special value is offset by 100 to give a building type, so a special of 105 asks
            // for the resource that building type 5 produces.
            int res = special - 100;
            GameResource g = VillageMap.getResourceProducedByBuildingType(res);
            return g;
        }


        int getResourceAmountInStash(int villageID)
        {
            // This sentinel is returned when the cache has no entry, and the caller treats it like
            // any other non-positive amount.
            int ret = -99;
            WorldMap.SpecialVillageCache cache = GameEngine.Instance.World.getSpecialVillageData(villageID, false);
            if (cache != null)
            {
                ret = cache.resourceLevel;
            }
            return ret;
        }
    }

    class ScreenState_SelectBanditCamp : ScreenState
    {
        int villageID;
        String name = String.Empty;
        List<TouchSmallButton> mapIconButtons = new List<Kingdoms.TouchSmallButton>();

        public ScreenState_SelectBanditCamp(int villageid)
            : base()
        {
            villageID = villageid;
            name = GameEngine.Instance.World.getVillageNameOrType(villageID);
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // Same rule as the stash: the Scout button is skipped when the player's selected
            // village is a capital.
            bool capital = GameEngine.Instance.World.isCapital(InterfaceMgr.Instance.OwnSelectedVillage);
            mapIconButtons.Clear();
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.tab_5b_normal, btnAttack_Click, CommonTypes.SK.Text("GENERIC_Attack", "Attack")));
            if (!capital)
                mapIconButtons.Add(new TouchSmallButton(GFXLibrary.VillageTabBar_6_Normal, btnScout_Click, CommonTypes.SK.Text("GENERIC_Scout", "Scout")));
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, info_Click, CommonTypes.SK.Text("GENERIC_Info", "Info")));

            Rectangle r = GameEngine.Instance.World.getVillageDrawRectangle(villageID);
            Popover pop = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(r, true);
            // With one column, H is the ceiling of count divided by W. Three buttons give a 3 by 1
            // grid, and button i goes to grid[i, 0].
            int W = 1;
            int H = mapIconButtons.Count / W;
            if (mapIconButtons.Count % W != 0)
                H++;
            TouchSmallButton[,] grid = new Kingdoms.TouchSmallButton[H, W];
            UniversalDebugLog.Log("grid = c" + grid.GetLength(0) + ", r" + grid.GetLength(1));
            for (int count = 0; count < mapIconButtons.Count; count++)
            {
                grid[count / W, count % W] = mapIconButtons[count];
            }
            GenericGridPopoverLayout layout = new GenericGridPopoverLayout(name, grid);
            pop.AttachLayout(layout);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

        private void btnAttack_Click()
        {
            // The screen switches to the transition state before the attack is prepared. The
            // player's selected village is passed both as the first and the second argument, and
            // the camp is the target.
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_Transition());
            GameEngine.Instance.preAttackSetup(InterfaceMgr.Instance.OwnSelectedVillage, InterfaceMgr.Instance.OwnSelectedVillage, villageID);
        }

        private void btnScout_Click()
        {
            TouchInterface p = InterfaceMgr.Instance.GetTouchInterface();
            // Like the stash's Scout button, this keeps a way back to the map popover.
            p.ChangeStateReversible(new ScreenState_SendScout(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
        }

        private void info_Click()
        {
            string tmp = CommonTypes.SK.Text("TOUCH_X_BanditsInfo", "Bandits have established a camp in this parish. All villages receive -5 POPULARITY until the camp is destroyed.");
            TouchInterface panel = InterfaceMgr.Instance.GetTouchInterface();
            panel.ChangeStateReversible(new ScreenState_HelpPopup(tmp));
        }
    }


    class ScreenState_SelectEnemySiegeCamp : ScreenState
    {
        int villageID;
        String name = String.Empty;

        public ScreenState_SelectEnemySiegeCamp(int villageid)
            : base()
        {
            villageID = villageid;
            name = GameEngine.Instance.World.getVillageNameOrType(villageID);
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // The siege camp offers only an Info button, so the layout is given that one button
            // directly.
            TouchSmallButton tmp = new TouchSmallButton(GFXLibrary.int_button_Q_normal, info_Click, CommonTypes.SK.Text("GENERIC_Info", "Info"));

            Rectangle r = GameEngine.Instance.World.getVillageDrawRectangle(villageID);
            Popover pop = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(r, true);
            GenericGridPopoverLayout layout = new GenericGridPopoverLayout(name, tmp);
            pop.AttachLayout(layout);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

        private void info_Click()
        {
            string tmp = CommonTypes.SK.Text("TOUCH_X_SiegeCampInfo", "The Enemy has established a siege camp, attacking all villages in this parish. Research DIPLOMACY to reduce the frequency of these attacks.");
            TouchInterface panel = InterfaceMgr.Instance.GetTouchInterface();
            panel.ChangeStateReversible(new ScreenState_HelpPopup(tmp));
        }
    }

    class ScreenState_SelectPaladinCastle : ScreenState
    {
        int villageID;
        String name = String.Empty;
        List<TouchSmallButton> mapIconButtons = new List<Kingdoms.TouchSmallButton>();

        public ScreenState_SelectPaladinCastle(int villageid)
            : base()
        {
            villageID = villageid;
            name = GameEngine.Instance.World.getVillageNameOrType(villageID);
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // Clearing stops buttons from piling up if this instance enters again.
            mapIconButtons.Clear();
            bool capital = GameEngine.Instance.World.isCapital(InterfaceMgr.Instance.OwnSelectedVillage);
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.tab_5b_normal, btnAttack_Click, CommonTypes.SK.Text("GENERIC_Attack", "Attack")));
            if (!capital)
                mapIconButtons.Add(new TouchSmallButton(GFXLibrary.VillageTabBar_6_Normal, btnScout_Click, CommonTypes.SK.Text("GENERIC_Scout", "Scout")));
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, info_Click, CommonTypes.SK.Text("GENERIC_Info", "Info")));

            Rectangle r = GameEngine.Instance.World.getVillageDrawRectangle(villageID);
            Popover pop = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(r, true);
            // Same single-column layout as the bandit camp, giving two or three rows depending on
            // whether Scout was added.
            int W = 1;
            int H = mapIconButtons.Count / W;
            if (mapIconButtons.Count % W != 0)
                H++;
            TouchSmallButton[,] grid = new Kingdoms.TouchSmallButton[H, W];
            UniversalDebugLog.Log("grid = c" + grid.GetLength(0) + ", r" + grid.GetLength(1));
            for (int count= 0; count < mapIconButtons.Count; count++)
            {
                grid[count / W, count % W] = mapIconButtons[count];
            }
            GenericGridPopoverLayout layout = new GenericGridPopoverLayout(name, grid);
            pop.AttachLayout(layout);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

        private void btnAttack_Click()
        {
            // Same order as the bandit camp: first the transition state, then preAttackSetup with
            // the selected village as both source arguments.
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_Transition());
            GameEngine.Instance.preAttackSetup(InterfaceMgr.Instance.OwnSelectedVillage, InterfaceMgr.Instance.OwnSelectedVillage, villageID);
        }

        private void btnScout_Click()
        {
            TouchInterface p = InterfaceMgr.Instance.GetTouchInterface();
            p.ChangeStateReversible(new ScreenState_SendScout(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
        }

        private void info_Click()
        {
            // The localisation key is looked up, and the English text is used as its default.
            string tmp = CommonTypes.SK.Text("TOUCH_X_PaladinsCastleInfo", "A Paladin Castle has been established here. All villages in the parish will receive a small POPULARITY boost. Destroying AI Castles creates space for Paladin Castles to appear.");
            TouchInterface panel = InterfaceMgr.Instance.GetTouchInterface();
            panel.ChangeStateReversible(new ScreenState_HelpPopup(tmp));
        }
    }
}
