/*
 * Builds the capital's building menu: a row of category tabs and a strip of building tiles.
 * populateBuildMenu rebuilds everything for one tab. It clears the top row, adds a gold and flags
 * resource display, recreates the six tabs, highlights the chosen one, then fills buildButtons
 * through populateCapitalBuildings before laying out and revealing the tiles. Tapping a tab runs
 * changeTabDelegate, which reads the tab id from the clicked control's Data and repopulates.
 * Tapping a tile runs placeBuilding, which forwards to the delegate stored by the latest
 * populateBuildMenu call. Update refreshes only the resource display, so populateBuildMenu must
 * have run before it.
 */
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using UnityEngine;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace Kingdoms
{
    /// <summary>
    /// Horizontal tile menu for the capital, with one tab per building category; the tiles change
    /// with the selected tab and with the capital type.
    /// </summary>
    class CapitalBuildTileMenu : HorizontalTileMenu
    {

        /// <summary>
        /// Created anew by each populateBuildMenu call and null before the first one, which Update
        /// depends on.
        /// </summary>
        TouchResourceDisplay display;

        /// <summary>
        /// Tab ids, stored in each tab button's Data and matched by both switch statements; any
        /// other id yields no tiles and no highlighted tab.
        /// </summary>
        public const int CAPITAL_INDUSTRY_GUILDS = 2007;
        public const int CAPITAL_FOOD_GUILDS = 2008;
        public const int CAPITAL_BANQUETING_GUILDS = 2009;        
        public const int CAPITAL_CIVIL_BUILDINGS = 2010;
        public const int CAPITAL_CASTLE_BUILDINGS = 2011;
        public const int CAPITAL_TROOP_BUILDINGS = 2012;

        /// <summary>
        /// Kept from populateBuildMenu so that changeTabDelegate can hand the same callback to the
        /// next rebuild and placeBuilding can invoke it.
        /// </summary>
        CSDControl.CSD_ClickDelegate selectBuildingDelegate;
        CSDExtendingPanel buildQueue = new CSDExtendingPanel();
        TouchQueueSlot[] buildSlots = new TouchQueueSlot[5];
        CSDButton premiumButton = new CSDButton();

        /// <summary>
        /// The tab fields assigned in populateBuildMenu are replaced by the buttons addTab returns
        /// on every call, so these initial instances only stand until the first population.
        /// </summary>
        TouchSmallButton towntab = new TouchSmallButton();
        TouchSmallButton industrytab = new TouchSmallButton();
        TouchSmallButton foodtab = new TouchSmallButton();
        TouchSmallButton troopsTab = new TouchSmallButton();
        TouchSmallButton banquettab = new TouchSmallButton();
        TouchSmallButton castleTab = new TouchSmallButton();
        TouchSmallButton castletab = new TouchSmallButton();

        /// <summary>
        /// Holds only the current tab's tiles: populateBuildMenu clears it and
        /// populateCapitalBuildings refills it before layout.
        /// </summary>
        List<MenuTile> buildButtons = new List<MenuTile>();

        public CapitalBuildTileMenu()
        {

        }

        /// <summary>
        /// Appends one tile per building of the given tab, in a fixed order that becomes the
        /// on-screen order. Example: the civil tab gives 4 tiles when the capital type is 3 and 1
        /// tile otherwise. The troop tab gives 8 or 7 tiles, with MILITARY_SCHOOL placed before
        /// GRAND_ARMORY only for type 3. An unknown tab adds nothing.
        /// </summary>
        void populateCapitalBuildings(int tab)
        {
            // Capital type 3 unlocks extra buildings here and, in populateBuildMenu, the extra
            // tabs.
            bool universityCity = GameEngine.Instance.World.getCapitalType(GameEngine.Instance.Village.VillageID) == 3;
            switch (tab)
            {
                case CapitalBuildTileMenu.CAPITAL_CIVIL_BUILDINGS:
                    addBuildingIcon((int)Constants.BuildingIds.TOWN_HALL, GFXLibrary.townbuilding_townhall_normal, GFXLibrary.townbuilding_townhall_over);
                    // The three university buildings follow the town hall only for capital type 3.
                    if (universityCity)
                    {
                        addBuildingIcon((int)Constants.BuildingIds.UNIVERSITY_CHURCH, GFXLibrary.townbuilding_church_normal, GFXLibrary.townbuilding_church_over);
                        addBuildingIcon((int)Constants.BuildingIds.UNIVERSITY_GARDEN, GFXLibrary.townbuilding_towngarden_normal, GFXLibrary.townbuilding_towngarden_over);
                        addBuildingIcon((int)Constants.BuildingIds.UNIVERSITY_STATUE, GFXLibrary.townbuilding_statue_normal, GFXLibrary.townbuilding_statue_over);
                    }
                    break;
                // Nine guild tiles; this tab is only visible for capital type 3.
                case CapitalBuildTileMenu.CAPITAL_INDUSTRY_GUILDS:
                    addBuildingIcon((int)Constants.BuildingIds.WOODCUTTER_GUILD, GFXLibrary.townbuilding_Woodcutter_normal, GFXLibrary.townbuilding_Woodcutter_over);
                    addBuildingIcon((int)Constants.BuildingIds.STONEMASONS_GUILD, GFXLibrary.townbuilding_stonequarry_normal, GFXLibrary.townbuilding_stonequarry_over);
                    addBuildingIcon((int)Constants.BuildingIds.IRON_GUILD, GFXLibrary.townbuilding_iron_normal, GFXLibrary.townbuilding_iron_over);
                    addBuildingIcon((int)Constants.BuildingIds.PITCH_GUILD, GFXLibrary.townbuilding_pitch_normal, GFXLibrary.townbuilding_pitch_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_FLETCHERS, GFXLibrary.townbuilding_bows_normal, GFXLibrary.townbuilding_bows_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_POLE_ARM_MAKERS, GFXLibrary.townbuilding_pikes_normal, GFXLibrary.townbuilding_pikes_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_COATS_OF_ARMS, GFXLibrary.townbuilding_armour_normal, GFXLibrary.townbuilding_armour_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_SWORDMAKERS, GFXLibrary.townbuilding_sword_normal, GFXLibrary.townbuilding_sword_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_CATAPULTS, GFXLibrary.townbuilding_catapults_normal, GFXLibrary.townbuilding_catapults_over);
                    break;
                case CapitalBuildTileMenu.CAPITAL_FOOD_GUILDS:
                    addBuildingIcon((int)Constants.BuildingIds.COMPANY_OF_BRIDLERS, GFXLibrary.townbuilding_apples_normal, GFXLibrary.townbuilding_apples_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_CHEESEMAKERS, GFXLibrary.townbuilding_cheese_normal, GFXLibrary.townbuilding_cheese_over);
                    addBuildingIcon((int)Constants.BuildingIds.HERDSMENS_GUILD, GFXLibrary.townbuilding_meat_normal, GFXLibrary.townbuilding_meat_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_WAINWRIGHTS, GFXLibrary.townbuilding_bread_normal, GFXLibrary.townbuilding_bread_over);
                    addBuildingIcon((int)Constants.BuildingIds.VEGETABLE_FARMERS, GFXLibrary.townbuilding_veg_normal, GFXLibrary.townbuilding_veg_over);
                    addBuildingIcon((int)Constants.BuildingIds.FISHERMENS_GUILD, GFXLibrary.townbuilding_fish_normal, GFXLibrary.townbuilding_fish_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_BREWERS, GFXLibrary.townbuilding_ale_normal, GFXLibrary.townbuilding_ale_over);
                    break;
                case CapitalBuildTileMenu.CAPITAL_BANQUETING_GUILDS:
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_HUNTERS, GFXLibrary.townbuilding_venison_normal, GFXLibrary.townbuilding_venison_over);
                    addBuildingIcon((int)Constants.BuildingIds.COMPANY_OF_WINEMAKERS, GFXLibrary.townbuilding_wine_normal, GFXLibrary.townbuilding_wine_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_SALTMAKERS, GFXLibrary.townbuilding_salt_normal, GFXLibrary.townbuilding_salt_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_SPICE_MERCHANTS, GFXLibrary.townbuilding_spice_normal, GFXLibrary.townbuilding_spice_over);
                    addBuildingIcon((int)Constants.BuildingIds.CARPENTERS_GUILD, GFXLibrary.townbuilding_carpenter_normal, GFXLibrary.townbuilding_carpenter_over);
                    addBuildingIcon((int)Constants.BuildingIds.METALWORKERS_GUILD, GFXLibrary.townbuilding_metalware_normal, GFXLibrary.townbuilding_metalware_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_TAILORS, GFXLibrary.townbuilding_tailor_normal, GFXLibrary.townbuilding_tailor_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_FINE_DYERS, GFXLibrary.townbuilding_silk_normal, GFXLibrary.townbuilding_silk_over);
                    break;
                case CapitalBuildTileMenu.CAPITAL_CASTLE_BUILDINGS:
                    addBuildingIcon((int)Constants.BuildingIds.ARCHITECTS_GUILD, GFXLibrary.townbuilding_architectsguild_normal, GFXLibrary.townbuilding_architectsguild_over);
                    addBuildingIcon((int)Constants.BuildingIds.CONSTRUCTION_COMPANY, GFXLibrary.townbuilding_Labourersbillets_normal, GFXLibrary.townbuilding_Labourersbillets_over);
                    addBuildingIcon((int)Constants.BuildingIds.CASTLEMANS_HOUSE, GFXLibrary.townbuilding_castellanshouse_normal, GFXLibrary.townbuilding_castellanshouse_over);
                    addBuildingIcon((int)Constants.BuildingIds.SARGEANTS_QUARTERS, GFXLibrary.townbuilding_sergeantsatarmsoffice_normal, GFXLibrary.townbuilding_sergeantsatarmsoffice_over);
                    addBuildingIcon((int)Constants.BuildingIds.HEAVY_DRAUGHT_HORSE_STABLE, GFXLibrary.townbuilding_stables_normal, GFXLibrary.townbuilding_stables_over);
                    addBuildingIcon((int)Constants.BuildingIds.TURRET_WORKSHOP, GFXLibrary.townbuilding_turretmaker_normal, GFXLibrary.townbuilding_turretmaker_over);
                    addBuildingIcon((int)Constants.BuildingIds.TUNNELLERS_GUILD, GFXLibrary.townbuilding_tunnellorsguild_normal, GFXLibrary.townbuilding_tunnellorsguild_over);
                    addBuildingIcon((int)Constants.BuildingIds.GUILD_OF_BALLISTA_MAKERS, GFXLibrary.townbuilding_ballistamaker_normal, GFXLibrary.townbuilding_ballistamaker_over);
                    break;
                case CapitalBuildTileMenu.CAPITAL_TROOP_BUILDINGS:
                    addBuildingIcon((int)Constants.BuildingIds.MEN_AT_ARMS, GFXLibrary.townbuilding_barracks_normal, GFXLibrary.townbuilding_barracks_over);
                    addBuildingIcon((int)Constants.BuildingIds.DRILLED_LEVIES, GFXLibrary.townbuilding_peasntshall_normal, GFXLibrary.townbuilding_peasntshall_over);
                    addBuildingIcon((int)Constants.BuildingIds.FORESTERS_CAMP, GFXLibrary.townbuilding_archeryrange_normal, GFXLibrary.townbuilding_archeryrange_over);
                    addBuildingIcon((int)Constants.BuildingIds.SWORDSMENS_ACADEMY, GFXLibrary.townbuilding_pikemandrillyard_normal, GFXLibrary.townbuilding_pikemandrillyard_over);
                    addBuildingIcon((int)Constants.BuildingIds.BLACKSMITH, GFXLibrary.townbuilding_combatarena_normal, GFXLibrary.townbuilding_combatarena_over);
                    addBuildingIcon((int)Constants.BuildingIds.ARTILLERY_ACADEMY, GFXLibrary.townbuilding_siegeengineersguild_normal, GFXLibrary.townbuilding_siegeengineersguild_over);                                              
                    // Inserted mid-list so that, for capital type 3, it appears before the grand
                    // armory.
                    if (universityCity)
                    {
                        addBuildingIcon((int)Constants.BuildingIds.MILITARY_SCHOOL, GFXLibrary.townbuilding_militaryschool_normal, GFXLibrary.townbuilding_militaryschool_over);
                    }
                    addBuildingIcon((int)Constants.BuildingIds.GRAND_ARMORY, GFXLibrary.townbuilding_supplydepot_normal, GFXLibrary.townbuilding_supplydepot_over);

                    break;       
            }
        }

        /// <summary>
        /// Given to every building tile as its second callback; pushes a reversible research screen
        /// state built with argument 0, so the player can return to this menu.
        /// </summary>
        private void goToResearchScreen()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Research(0));
        }
        /// <summary>
        /// Rebuilds the whole menu for one tab. Steps run in a fixed order: clear the top row, add
        /// resources and tabs, store the click delegate, clear old tiles, set tab visibility and
        /// highlight, refresh resources, then populate and reveal tiles. Layout has to follow
        /// population.
        /// </summary>
        public void populateBuildMenu(int tab, CSDControl.CSD_ClickDelegate stateChangeClickDelegate)
        {
            bool universityCity = GameEngine.Instance.World.getCapitalType(GameEngine.Instance.Village.VillageID) == 3;
            // The row is cleared first because the resource display and all tabs are added to it
            // again on every call.
            clearTopRow();

            display = new TouchResourceDisplay(new GameResource[] { 
                GameResource.GOLD, 
                GameResource.FLAGS 
            });
            addResource(display);
            // Called right after the display is added to the header.
            display.ExtendOffScreen();

            
            // Tabs are added in this order: Civil, Troops, Castle, Industry, Food, Banquet.
            towntab = addTab(CapitalBuildTileMenu.CAPITAL_CIVIL_BUILDINGS, GFXLibrary.ParishIcon, SK.Text("Touch_CivilBuildings", "Civil"));
            troopsTab = addTab(CapitalBuildTileMenu.CAPITAL_TROOP_BUILDINGS, GFXLibrary.TouchCardCategory_Weapons, SK.Text("BARRACKS_Troops", "Troops"));
            castleTab = addTab(CapitalBuildTileMenu.CAPITAL_CASTLE_BUILDINGS, GFXLibrary.VillageTabBar_2_Normal, SK.Text("Touch_Castle","Castle"));
            industrytab = addTab(CapitalBuildTileMenu.CAPITAL_INDUSTRY_GUILDS, GFXLibrary.TouchCardCategory_Resources, SK.Text("Research_Industry", "Industry"));
            foodtab = addTab(CapitalBuildTileMenu.CAPITAL_FOOD_GUILDS, GFXLibrary.TouchCardCategory_Food, SK.Text("Touch_Food", "Food"));
            banquettab = addTab(CapitalBuildTileMenu.CAPITAL_BANQUETING_GUILDS, GFXLibrary.TouchCardCategory_Banqueting, SK.Text("Touch_Banquet", "Banquet"));

            // Stored after the tabs are created; each later tab click passes it back into this
            // method.
            selectBuildingDelegate = stateChangeClickDelegate;

            
            MenuContent.clearControls();
            int queueLength = GameEngine.Instance.Village.countNumBuildingsConstructing();

            int maxQueue = GameEngine.Instance.Village.getMaxBuildingQueueLength();
            

            // Emptied before populateCapitalBuildings so tiles from the previous tab are not laid
            // out again.
            buildButtons.Clear();

            // Show the appropriate tabs
            towntab.Visible = true;
            troopsTab.Visible = true;
            castleTab.Visible = true;
            // Industry, food and banquet tabs appear only for capital type 3; the other three are
            // always shown.
            industrytab.Visible = universityCity;
            foodtab.Visible = universityCity;
            banquettab.Visible = universityCity;
            
            // Every highlight is reset before exactly one is set, so switching tabs never leaves
            // two highlighted.
            towntab.Highlighted = false;
            industrytab.Highlighted = false;
            foodtab.Highlighted = false;            
            troopsTab.Highlighted = false;
            banquettab.Highlighted = false;
            castleTab.Highlighted = false;
            switch (tab)
            {
                case CapitalBuildTileMenu.CAPITAL_CIVIL_BUILDINGS:
                    towntab.Highlighted = true;
                    break;
                case CapitalBuildTileMenu.CAPITAL_INDUSTRY_GUILDS:
                    industrytab.Highlighted = true;
                    break;
                case CapitalBuildTileMenu.CAPITAL_FOOD_GUILDS:
                    foodtab.Highlighted = true;                    
                    break;
                case CapitalBuildTileMenu.CAPITAL_TROOP_BUILDINGS:
                    troopsTab.Highlighted = true;
                    break;
                case CapitalBuildTileMenu.CAPITAL_BANQUETING_GUILDS:
                    banquettab.Highlighted = true;
                    break;
                case CapitalBuildTileMenu.CAPITAL_CASTLE_BUILDINGS:
                    castleTab.Highlighted = true;
                    break;
            } 

            // Resources are refreshed and spaced after the tabs exist, then the tiles are filled,
            // laid out and revealed.
            display.ShowResources();
            adjustResourceSpacing();
            populateCapitalBuildings(tab);

            layoutTiles(buildButtons);
            revealTiles(buildButtons, true);
        }

        /// <summary>
        /// Creates one tab button. The category id goes into Data, because changeTabDelegate only
        /// learns which tab was tapped by reading the clicked control's Data.
        /// </summary>
        TouchSmallButton addTab(int buildMenuID, BaseImage sprite, string label)
        {
            TouchSmallButton button = new TouchSmallButton();
            button.Data = buildMenuID; 
            button.ImageNorm = sprite;
            button.Size = InterfaceMgr.minButtonSize;            
            button.setClickDelegate(changeTabDelegate);
            button.addLabel(label);

            addOption(button);
            return button;
        }


        /// <summary>
        /// Creates a VillageBuildButton for the building id, wired to placeBuilding and
        /// goToResearchScreen, and queues it in buildButtons. Nothing is shown until layoutTiles
        /// runs.
        /// </summary>
        void addBuildingIcon(int building_id, BaseImage sprite, BaseImage sprite_over)
        {
            VillageBuildButton button = new VillageBuildButton(building_id, placeBuilding, goToResearchScreen);
            buildButtons.Add(button);
        }
        // Gets called when a building category tab is selected
        private void changeTabDelegate()
        {
            // The control that raised the click is read from CustomSelfDrawPanel; tapping the Food
            // tab, for example, gives Data 2008 and rebuilds with populateBuildMenu(2008, ...).
            CSDControl c = CustomSelfDrawPanel.StaticClickedControl;
            if (c != null)
            {
                populateBuildMenu(c.Data, selectBuildingDelegate);
            }
        }

        // Should trip the first screen building selection, to begin placing a building
        public void placeBuilding()
        {
            // Does nothing unless a clicked control is known and populateBuildMenu has stored a
            // delegate.
            CSDControl c = CustomSelfDrawPanel.StaticClickedControl;
            if (c != null && selectBuildingDelegate != null)
            {
                selectBuildingDelegate();
            }
        }



        /// <summary>
        /// Refreshes resource values and spacing; display must already exist from
        /// populateBuildMenu.
        /// </summary>
        public void Update()
        {
            display.ShowResources();
            adjustResourceSpacing();
        }
    }
}
