/*
 * A touch side menu that lets the player pick one world-map filter mode and switch four map-symbol
 * flags, all stored on the world's worldMapFilter. PopulateMenu rebuilds the rows from the current
 * filter state and wires each row to a handler in this class. Mode rows are highlighted when their
 * number equals FilterMode. Their handlers call setFilterMode with that same number and then
 * TapOutOfMenu. Flag rows show a tick or cross and stay open when tapped; their handlers flip the
 * flag and redraw only the tapped row's image through StaticClickedControl.
 */
using UnityEngine;

using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    class MapFilterListMenu : TouchSideMenu
    {
        #region Constructor & Initialisation
        public MapFilterListMenu()
        {
        }

        #endregion

        #region Populating the Menu
        /// <summary>
        /// Builds the whole menu from scratch each call, so it reflects whatever filter state
        /// exists at that moment rather than any state cached in the menu.
        /// </summary>
        public void PopulateMenu()
        {
            // Clearing first keeps repeated calls from stacking a second copy of every row under
            // the first.
            ClearContent();
            SetTitle(SK.Text("MapFilterSelectPanel_Map_Filtering", "Map Filtering"));

            // Read once and compared against each mode row's number; for example a FilterMode of 4
            // lights only the Traders row, and 0 lights none because Clear Filter never gets a
            // highlight.
            int selectedFilterMode = Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterMode;

            addMenuItem(Kingdoms.GFXLibrary.TouchCross, SK.Text("TOOLTIPS_Clear_Filter", "Clear Filter"), this.clearClick);

            // The House row exists only when YourHouse is above zero; with no house, mode 2 can
            // still be set elsewhere but no row will show it as highlighted.
            if (Kingdoms.GameEngine.Instance.World.YourHouse > 0)
            {
                SideMenuItem filterHouse = addMenuItem(Kingdoms.GFXLibrary.GetHouseIcon(Kingdoms.GameEngine.Instance.World.YourHouse), 
                                                       SK.Text("TOOLTIPS_Filter_House", "Show only villages in your House"), 
                                                       this.houseClick);
                filterHouse.IsHighlighted = (selectedFilterMode == 2);
            }

            // The label and the expected mode both depend on UserFactionID >= 0: 1 when in a
            // faction, 7 otherwise. factionClick repeats this exact test, so the highlighted
            // number and the number a tap sets stay the same.
            if (Kingdoms.RemoteServices.Instance.UserFactionID >= 0)
            {
                SideMenuItem filterFaction = addMenuItem(Kingdoms.GFXLibrary.TouchDiplomacy,
                                                         SK.Text("TOUCH_Y_Filter_Faction", "Villages in your Faction"), 
                                                         this.factionClick);
                filterFaction.IsHighlighted = (selectedFilterMode == 1);
            }
            else
            {
                SideMenuItem filterFaction = addMenuItem(Kingdoms.GFXLibrary.TouchDiplomacy,
                                                         SK.Text("TOUCH_Y_Filter_Faction_Open", "Villages in Factions accepting Invitations"),
                                                         this.factionClick);
                filterFaction.IsHighlighted = (selectedFilterMode == 7);
            }

            SideMenuItem filterTraders = addMenuItem(Kingdoms.GFXLibrary.MerchantIcon, 
                                                     SK.Text("UnitsPanel_Traders", "Traders"), 
                                                     this.traderClick);
            // The mode numbers in these highlight checks must match those passed to setFilterMode
            // in the handlers below, or a chosen filter will not show as selected when the menu
            // reopens.
            filterTraders.IsHighlighted = (selectedFilterMode == 4);

            SideMenuItem filterScouting = addMenuItem(Kingdoms.GFXLibrary.VillageTabBar_6_Normal, 
                                                      SK.Text("TOUCH_Y_Filter_Foraging", "Foraging Scouts"), 
                                                      this.scoutsClick);
            filterScouting.IsHighlighted = (selectedFilterMode == 3);

            SideMenuItem filterAttacks = addMenuItem(Kingdoms.GFXLibrary.TouchAttacks,
                                                     SK.Text("TOUCH_Y_Filter_Attacks", "Attacking Troops"),
                                                     this.attackClick);
            filterAttacks.IsHighlighted = (selectedFilterMode == 6);

            /****************************************  AI  ***************************************/
            SideMenuItem filterAI = addMenuItem(Kingdoms.GFXLibrary.TouchAttacks,
                                                SK.Text("TOUCH_Y_Filter_AI", "Attackable Wolf Camps, Bandit Camps and AI Castles"),
                                                this.aiClick);
            // This row reuses the TouchAttacks icon of the attacking-troops row; only its label
            // and mode 8 distinguish the two.
            filterAI.IsHighlighted = (selectedFilterMode == 8);
            /****************************************  /AI  **************************************/

            SideMenuItem alwaysShowYours = addMenuItem(Kingdoms.GFXLibrary.TouchFilter, 
                                                       SK.Text("MapFilterPanel_Always_Show_Your_Villages", "Always Show Your Villages"), 
                                                       this.toggleYours);
            // The four flag rows use ActionImage as a tick/cross instead of IsHighlighted, because
            // each flag is an independent boolean that applies alongside whichever single mode is
            // set.
            alwaysShowYours.ActionImage = (Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterAlwaysShowYourVillages ? Kingdoms.GFXLibrary.TouchTick : Kingdoms.GFXLibrary.TouchCross);

            SideMenuItem showHouseSymbols = addMenuItem(Kingdoms.GFXLibrary.TouchFilter, 
                                                        SK.Text("MapFilterPanel_Show_House_Symbols", "Show House Symbols"), 
                                                        this.toggleHouseSymbols);
            showHouseSymbols.ActionImage = (Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowHouseSymbols ? Kingdoms.GFXLibrary.TouchTick : Kingdoms.GFXLibrary.TouchCross);

            SideMenuItem showFactionSymbols = addMenuItem(Kingdoms.GFXLibrary.TouchFilter, 
                                                          SK.Text("MapFilterPanel_Show_Faction_Symbols", "Show Faction Symbols"), 
                                                          this.toggleFactionSymbols);
            showFactionSymbols.ActionImage = (Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowFactionSymbols ? Kingdoms.GFXLibrary.TouchTick : Kingdoms.GFXLibrary.TouchCross);

            SideMenuItem showUserSymbols = addMenuItem(Kingdoms.GFXLibrary.TouchFilter, 
                                                       SK.Text("MapFilterPanel_Show_User_Symbols", "Show Player Symbols"), 
                                                       this.toggleUserSymbols);
            showUserSymbols.ActionImage = (Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowUserSymbols ? Kingdoms.GFXLibrary.TouchTick : Kingdoms.GFXLibrary.TouchCross);
        }

        #endregion

        #region Click Handlers

        /// <summary>
        /// Mode 0 is the unfiltered state that no row highlights. Like the other mode handlers, it
        /// leaves the row highlights untouched and relies on the next PopulateMenu to show the new
        /// selection.
        /// </summary>
        private void clearClick()
        {
            Kingdoms.GameEngine.Instance.World.worldMapFilter.setFilterMode(0);
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void houseClick()
        {
            Kingdoms.GameEngine.Instance.World.worldMapFilter.setFilterMode(2); // showHouse
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        /// <summary>
        /// Decides at tap time, not build time, so a faction change since the menu was built still
        /// picks the mode matching the player's current faction state.
        /// </summary>
        private void factionClick()
        {
            if (Kingdoms.RemoteServices.Instance.UserFactionID >= 0)
            {
                Kingdoms.GameEngine.Instance.World.worldMapFilter.setFilterMode(1); // showFaction
            }
            else
            {
                Kingdoms.GameEngine.Instance.World.worldMapFilter.setFilterMode(7); // showFactionOpen
            }
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void traderClick()
        {
            Kingdoms.GameEngine.Instance.World.worldMapFilter.setFilterMode(4); // showTrade
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void scoutsClick()
        {
            Kingdoms.GameEngine.Instance.World.worldMapFilter.setFilterMode(3); // showScouts
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void attackClick()
        {
            Kingdoms.GameEngine.Instance.World.worldMapFilter.setFilterMode(6); // showAttacks
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        /****************************************  AI  ***************************************/
        private void aiClick()
        {
            Kingdoms.GameEngine.Instance.World.worldMapFilter.setFilterMode(8); // showAI
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
        /****************************************  /AI  **************************************/

        private void toggleYours()
        {
            // Flips the stored flag first, then reads it back to choose the icon, so the image
            // always matches the stored value. For example, false becomes true and the row changes
            // from a cross to a tick. The cast assumes the control that raised the click is this
            // SideMenuItem row.
            Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterAlwaysShowYourVillages = !Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterAlwaysShowYourVillages;
            SideMenuItem clicked = (SideMenuItem)Kingdoms.CustomSelfDrawPanel.StaticClickedControl;
            clicked.ActionImage = (Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterAlwaysShowYourVillages ? Kingdoms.GFXLibrary.TouchTick : Kingdoms.GFXLibrary.TouchCross);
        }

        private void toggleHouseSymbols()
        {
            // Same flip-then-redraw pattern as toggleYours, applied to the house-symbol flag; the
            // menu is not rebuilt, so only the tapped row changes.
            Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowHouseSymbols = !Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowHouseSymbols;
            SideMenuItem clicked = (SideMenuItem)Kingdoms.CustomSelfDrawPanel.StaticClickedControl;
            clicked.ActionImage = (Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowHouseSymbols ? Kingdoms.GFXLibrary.TouchTick : Kingdoms.GFXLibrary.TouchCross);
        }

        private void toggleFactionSymbols()
        {
            // Same pattern for the faction-symbol flag.
            Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowFactionSymbols = !Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowFactionSymbols;
            SideMenuItem clicked = (SideMenuItem)Kingdoms.CustomSelfDrawPanel.StaticClickedControl;
            clicked.ActionImage = (Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowFactionSymbols ? Kingdoms.GFXLibrary.TouchTick : Kingdoms.GFXLibrary.TouchCross);
        }

        private void toggleUserSymbols()
        {
            // Same pattern for the player-symbol flag, the last of the four flag rows.
            Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowUserSymbols = !Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowUserSymbols;
            SideMenuItem clicked = (SideMenuItem)Kingdoms.CustomSelfDrawPanel.StaticClickedControl;
            clicked.ActionImage = (Kingdoms.GameEngine.Instance.World.worldMapFilter.FilterShowUserSymbols ? Kingdoms.GFXLibrary.TouchTick : Kingdoms.GFXLibrary.TouchCross);
        }

        #endregion
    }
}
