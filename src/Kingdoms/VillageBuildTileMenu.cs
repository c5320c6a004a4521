/*
 * Builds the touch build menu for a village. populateBuildMenu adds a resource display and
 * category tabs, fills buildButtons through populateVillageBuildings, then lays out and reveals
 * the tiles. Tapping a tab calls changeTabDelegate, which runs populateBuildMenu again with the
 * tab's id and the stored delegate, so every tab switch rebuilds the whole menu. Ids below
 * STORAGE_BUILDINGS keep the tabs visible and highlighted, while 3000 and above hide every tab.
 * Each building tile sends placement clicks to the delegate passed in, and research clicks to the
 * research screen.
 */
using System.Collections.Generic;
using System.Drawing;

using CommonTypes;
using AssetLoading;

using KingdomsUnity.Interface;

using KingdomsUnity.Interface.Screens;




using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace Kingdoms
{
    class VillageBuildTileMenu : HorizontalTileMenu
    {
        /// <summary>
        /// Menu ids from 2001 to 2006 each get a tab in populateBuildMenu and a case in
        /// populateVillageBuildings.
        /// </summary>
        public const int TOWN_BUILDINGS = 2001;
        public const int INDUSTRY_BUILDINGS = 2002;
        public const int FOOD_BUILDINGS = 2003;
        public const int MILITARY_BUILDINGS = 2004;
        public const int HONOUR_BUILDINGS = 2005;
        public const int RELIGIOUS_BUILDINGS = 2006;

        /// <summary>
        /// These ids are below STORAGE_BUILDINGS, so they keep the tabs visible, but no tab is
        /// highlighted for them and populateVillageBuildings has no case for them, so the tile list
        /// stays empty.
        /// </summary>
        public const int CAPITAL_INDUSTRY_GUILDS = 2007;
        public const int CAPITAL_FOOD_GUILDS = 2008;
        public const int CAPITAL_BANQUETING_GUILDS = 2009;
        public const int CAPITAL_CIVIL_BUILDINGS = 2010;
        public const int CAPITAL_CASTLE_BUILDINGS = 2011;
        public const int CAPITAL_TROOP_BUILDINGS = 2012;
        /// <summary>
        /// Any id from this value upward hides all six tabs in populateBuildMenu.
        /// </summary>
        public const int STORAGE_BUILDINGS = 3000;

        /// <summary>
        /// In each tutorial set, only one building goes through addBuildingIcon; the rest go
        /// through addFakeBuildingIcon.
        /// </summary>
        public const int TUTORIAL_APPLE_ORCHARD = 3001;
        public const int TUTORIAL_WOODCUTTER = 3002;
        public const int TUTORIAL_STONEQUARRY = 3003;

        /// <summary>
        /// Created again on each populateBuildMenu call, so Update needs at least one
        /// populateBuildMenu call before it runs.
        /// </summary>
        KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchResourceDisplay display;

        /// <summary>
        /// populateBuildMenu replaces these with the buttons returned by addTab.
        /// </summary>
        TouchSmallButton towntab = new TouchSmallButton();
        TouchSmallButton industrytab = new TouchSmallButton();
        TouchSmallButton foodtab = new TouchSmallButton();
        TouchSmallButton militarytab = new TouchSmallButton();
        TouchSmallButton banquettab = new TouchSmallButton();
        TouchSmallButton faithtab = new TouchSmallButton();
        TouchSmallButton castletab = new TouchSmallButton();

        /// <summary>
        /// The tiles for the current menu id, in the order populateVillageBuildings adds them;
        /// cleared on every rebuild.
        /// </summary>
        List<MenuTile> buildButtons = new List<MenuTile>();

        /// <summary>
        /// Kept so that a tab switch can pass it to the rebuilt menu and placeBuilding can call it.
        /// </summary>
        CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate selectBuildingDelegate;

        public VillageBuildTileMenu()
            : base()
        {
        }


        /// <summary>
        /// Refreshes the shown resource amounts, then recomputes their spacing, since the amounts
        /// may change width.
        /// </summary>
        public void Update()
        {
            display.ShowResources();
            adjustResourceSpacing();
        }

        /// <summary>
        /// The order of the calls sets the order of buildButtons, which is the list given to
        /// layoutTiles. An id with no case adds no tiles.
        /// </summary>
        void populateVillageBuildings(int tab)
        {
            switch(tab)
            {
            // Only the apple orchard (13) is a real tile here; the other food buildings go through
            // addFakeBuildingIcon.
            case TUTORIAL_APPLE_ORCHARD:
                addBuildingIcon(13, 
				                GFXLibrary.r_building_panel_bld_icon_food_apple_orchard, 
				                GFXLibrary.r_building_panel_bld_icon_food_apple_orchard_over);					
				addFakeBuildingIcon(17, GFXLibrary.r_building_panel_bld_icon_food_dairy_farm,GFXLibrary.r_building_panel_bld_icon_food_dairy_farm_over);
				addFakeBuildingIcon(16, GFXLibrary.r_building_panel_bld_icon_food_pig_farm,  GFXLibrary.r_building_panel_bld_icon_food_pig_farm_over);
                addFakeBuildingIcon(14, GFXLibrary.r_building_panel_bld_icon_food_bakery,   GFXLibrary.r_building_panel_bld_icon_food_bakery_over);
                addFakeBuildingIcon(15, GFXLibrary.r_building_panel_bld_icon_food_vegetable_farm, GFXLibrary.r_building_panel_bld_icon_food_vegetable_farm_over);
                addFakeBuildingIcon(18, GFXLibrary.r_building_panel_bld_icon_food_fishing_jetty, GFXLibrary.r_building_panel_bld_icon_food_fishing_jetty_over);
                addFakeBuildingIcon(35, GFXLibrary.r_building_panel_bld_icon_food_inn,      GFXLibrary.r_building_panel_bld_icon_food_inn_over);
                addFakeBuildingIcon(12, GFXLibrary.r_building_panel_bld_icon_food_brewery,  GFXLibrary.r_building_panel_bld_icon_food_brewery_over);
			break;
            // Only the woodcutter's hut (6) goes through addBuildingIcon here.
            case TUTORIAL_WOODCUTTER:
                addBuildingIcon(6, 
                GFXLibrary.r_building_panel_bld_icon_ind_woodcutters_hut,
                GFXLibrary.r_building_panel_bld_icon_ind_woodcutters_hut_over);
								
				addFakeBuildingIcon(7, 
				                GFXLibrary.r_building_panel_bld_icon_ind_stone_quarry, 
				                GFXLibrary.r_building_panel_bld_icon_ind_stone_quarry_over);
				
				addFakeBuildingIcon(8, 
                GFXLibrary.r_building_panel_bld_icon_ind_iron_mine,
                GFXLibrary.r_building_panel_bld_icon_ind_iron_mine_over);
                addFakeBuildingIcon(9, 
				                GFXLibrary.r_building_panel_bld_icon_ind_pitch_rig, 
				                GFXLibrary.r_building_panel_bld_icon_ind_pitch_rig_over);

                addFakeBuildingIcon(78, 
                GFXLibrary.r_building_panel_bld_icon_ind_market,
                GFXLibrary.r_building_panel_bld_icon_ind_market_over);
			break;
			
            // Same set as the woodcutter tutorial, except that the stone quarry (7) is the real
            // tile instead.
            case TUTORIAL_STONEQUARRY:
                addFakeBuildingIcon(6, 
               						GFXLibrary.r_building_panel_bld_icon_ind_woodcutters_hut,
               						GFXLibrary.r_building_panel_bld_icon_ind_woodcutters_hut_over);
								
				addBuildingIcon(7, 
				                GFXLibrary.r_building_panel_bld_icon_ind_stone_quarry, 
				                GFXLibrary.r_building_panel_bld_icon_ind_stone_quarry_over);
                
                addFakeBuildingIcon(8, 
                GFXLibrary.r_building_panel_bld_icon_ind_iron_mine,
                GFXLibrary.r_building_panel_bld_icon_ind_iron_mine_over);

                addFakeBuildingIcon(9, 
				                GFXLibrary.r_building_panel_bld_icon_ind_pitch_rig, 
				                GFXLibrary.r_building_panel_bld_icon_ind_pitch_rig_over);

                addFakeBuildingIcon(78, 
                GFXLibrary.r_building_panel_bld_icon_ind_market,
                GFXLibrary.r_building_panel_bld_icon_ind_market_over);
			break;
				
            // Storage holds two buildings, the stockpile (2) and the granary (3); no tab is shown
            // for it.
            case STORAGE_BUILDINGS:
                addBuildingIcon(2,
                                        GFXLibrary.r_building_panel_bld_icon_ind_stockpile, 
              							GFXLibrary.r_building_panel_bld_icon_ind_stockpile_over);

                addBuildingIcon(3,
                                        GFXLibrary.r_building_panel_bld_icon_food_granary, 
              							GFXLibrary.r_building_panel_bld_icon_food_granary_over);
                break;
			
            case TOWN_BUILDINGS:
                // The housing research level picks the house art only; building id 1 is added in
                // every case. For example, level 4 selects house_2.
                int level = GameEngine.Instance.World.UserResearchData.Research_HousingCapacity;
                switch(level)
                {
                // default shares the first branch, so a level outside 0 to 10 shows house_1.
                default:
                case 0:
                case 1:
				case 2:
                    addBuildingIcon(1,GFXLibrary.r_building_panel_bld_civ_house_1,GFXLibrary.r_building_panel_bld_civ_house_1_over);
                	break;
                case 3:
                case 4:
                    addBuildingIcon(1,GFXLibrary.r_building_panel_bld_civ_house_2,GFXLibrary.r_building_panel_bld_civ_house_2_over);
                	break;
                case 5:
                case 6:
                    addBuildingIcon(1,GFXLibrary.r_building_panel_bld_civ_house_3,GFXLibrary.r_building_panel_bld_civ_house_3_over);
                    break;
                case 7:
                case 8:
                    addBuildingIcon(1,GFXLibrary.r_building_panel_bld_civ_house_4,GFXLibrary.r_building_panel_bld_civ_house_4_over);
                	break;
                case 9:
                case 10:
                    addBuildingIcon(1,GFXLibrary.r_building_panel_bld_civ_house_5,GFXLibrary.r_building_panel_bld_civ_house_5_over);
                    break;
                }
                
                // Each call below still goes through the land-type check in addBuildingIcon, so
                // some entries may not appear on every map type.
                addBuildingIcon(67, //Theatre
                GFXLibrary.r_building_panel_bld_ent_theatre,GFXLibrary.r_building_panel_bld_ent_theatre_over);
                addBuildingIcon(68, //Jesters
                GFXLibrary.r_building_panel_bld_ent_jesters_court,GFXLibrary.r_building_panel_bld_ent_jesters_court_over);
                addBuildingIcon(66, //Bear
                GFXLibrary.r_building_panel_bld_ent_dancing_bear,GFXLibrary.r_building_panel_bld_ent_dancing_bear_over);
                addBuildingIcon(69, //Troubadour
                GFXLibrary.r_building_panel_bld_ent_troubadours_arbor,GFXLibrary.r_building_panel_bld_ent_troubadours_arbor_over);
                addBuildingIcon(65, //Maypole
                GFXLibrary.r_building_panel_bld_ent_maypole,GFXLibrary.r_building_panel_bld_ent_maypole_over);
                
                addBuildingIcon(61, //Stocks
                GFXLibrary.r_building_panel_bld_jus_stocks,GFXLibrary.r_building_panel_bld_jus_stocks_over);
                addBuildingIcon(62, //Burning Post
                GFXLibrary.r_building_panel_bld_jus_burning_post,GFXLibrary.r_building_panel_bld_jus_burning_post_over);
                addBuildingIcon(64, //Stretching Rack
                GFXLibrary.r_building_panel_bld_jus_stretching_rack,GFXLibrary.r_building_panel_bld_jus_stretching_rack_over);
                addBuildingIcon(63, //Gibbet
                GFXLibrary.r_building_panel_bld_jus_gibbet,GFXLibrary.r_building_panel_bld_jus_gibbet_over);

                // Decorative buildings: the dovecote, gardens and statues.
                addBuildingIcon(60, GFXLibrary.r_building_panel_bld_civ_dec_dovecote, GFXLibrary.r_building_panel_bld_civ_dec_dovecote_over);
                addBuildingIcon(49, GFXLibrary.r_building_panel_bld_civ_dec_large_garden_01png, GFXLibrary.r_building_panel_bld_civ_dec_large_garden_01png_over);
                addBuildingIcon(50, GFXLibrary.r_building_panel_bld_civ_dec_large_garden_02, GFXLibrary.r_building_panel_bld_civ_dec_large_garden_02_over);
                addBuildingIcon(51, GFXLibrary.r_building_panel_bld_civ_dec_large_garden_03, GFXLibrary.r_building_panel_bld_civ_dec_large_garden_03_over);
                addBuildingIcon(38, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_01, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_01_over);
                addBuildingIcon(41, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_02, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_02_over);
                addBuildingIcon(42, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_03, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_03_over);
                addBuildingIcon(43, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_04, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_04_over);
                addBuildingIcon(44, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_05, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_05_over);
                addBuildingIcon(45, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_06, GFXLibrary.r_building_panel_bld_civ_dec_small_garden_06_over);
                addBuildingIcon(54, GFXLibrary.r_building_panel_bld_civ_dec_small_statue_01, GFXLibrary.r_building_panel_bld_civ_dec_small_statue_01_over);
                addBuildingIcon(55, GFXLibrary.r_building_panel_bld_civ_dec_small_statue_02, GFXLibrary.r_building_panel_bld_civ_dec_small_statue_02_over);
                addBuildingIcon(56, GFXLibrary.r_building_panel_bld_civ_dec_small_statue_03, GFXLibrary.r_building_panel_bld_civ_dec_small_statue_03_over);
                addBuildingIcon(57, GFXLibrary.r_building_panel_bld_civ_dec_small_statue_04, GFXLibrary.r_building_panel_bld_civ_dec_small_statue_04_over);
                addBuildingIcon(58, GFXLibrary.r_building_panel_bld_civ_dec_large_statue_01, GFXLibrary.r_building_panel_bld_civ_dec_large_statue_01_over);
                addBuildingIcon(59, GFXLibrary.r_building_panel_bld_civ_dec_large_statue_02, GFXLibrary.r_building_panel_bld_civ_dec_large_statue_02_over);
            break;
            // The same five industry buildings as the tutorial sets, all as real tiles.
            case INDUSTRY_BUILDINGS:
                addBuildingIcon(6, 
                GFXLibrary.r_building_panel_bld_icon_ind_woodcutters_hut,
                GFXLibrary.r_building_panel_bld_icon_ind_woodcutters_hut_over);
                
                addBuildingIcon(7, 
                GFXLibrary.r_building_panel_bld_icon_ind_stone_quarry,
                GFXLibrary.r_building_panel_bld_icon_ind_stone_quarry_over);
                
                addBuildingIcon(8, 
                GFXLibrary.r_building_panel_bld_icon_ind_iron_mine,
                GFXLibrary.r_building_panel_bld_icon_ind_iron_mine_over);

                addBuildingIcon(9, 
                GFXLibrary.r_building_panel_bld_icon_ind_pitch_rig,
                GFXLibrary.r_building_panel_bld_icon_ind_pitch_rig_over);
                
                addBuildingIcon(78, 
                GFXLibrary.r_building_panel_bld_icon_ind_market,
                GFXLibrary.r_building_panel_bld_icon_ind_market_over);


            break;
            // The same eight food buildings as the apple orchard tutorial, all as real tiles.
            case FOOD_BUILDINGS:

                addBuildingIcon(13, 
                GFXLibrary.r_building_panel_bld_icon_food_apple_orchard, 
                GFXLibrary.r_building_panel_bld_icon_food_apple_orchard_over);
            
                addBuildingIcon(17, 
                GFXLibrary.r_building_panel_bld_icon_food_dairy_farm,
                GFXLibrary.r_building_panel_bld_icon_food_dairy_farm_over);
                
                addBuildingIcon(16, 
                GFXLibrary.r_building_panel_bld_icon_food_pig_farm,
                GFXLibrary.r_building_panel_bld_icon_food_pig_farm_over);
                
                addBuildingIcon(14, 
                GFXLibrary.r_building_panel_bld_icon_food_bakery,
                GFXLibrary.r_building_panel_bld_icon_food_bakery_over);
                
                addBuildingIcon(15, 
                GFXLibrary.r_building_panel_bld_icon_food_vegetable_farm,
                GFXLibrary.r_building_panel_bld_icon_food_vegetable_farm_over);
                
                addBuildingIcon(18, 
                GFXLibrary.r_building_panel_bld_icon_food_fishing_jetty,
                GFXLibrary.r_building_panel_bld_icon_food_fishing_jetty_over);
                
                addBuildingIcon(35,
                GFXLibrary.r_building_panel_bld_icon_food_inn, 
                GFXLibrary.r_building_panel_bld_icon_food_inn_over);

                addBuildingIcon(12,
                GFXLibrary.r_building_panel_bld_icon_food_brewery, 
                GFXLibrary.r_building_panel_bld_icon_food_brewery_over);

            break;
            // Weapon-producing buildings, with ids 28 to 32.
            case MILITARY_BUILDINGS:    
                addBuildingIcon(29,
                    GFXLibrary.r_building_panel_bld_icon_mil_fletcher,
                    GFXLibrary.r_building_panel_bld_icon_mil_fletcher_over);

                addBuildingIcon(31,
                    GFXLibrary.r_building_panel_bld_icon_mil_armourer,
                    GFXLibrary.r_building_panel_bld_icon_mil_armourer_over);

                addBuildingIcon(28,
                    GFXLibrary.r_building_panel_bld_icon_mil_pole_turner,
                    GFXLibrary.r_building_panel_bld_icon_mil_pole_turner_over);

                addBuildingIcon(30,
                    GFXLibrary.r_building_panel_bld_icon_mil_blacksmith,
                    GFXLibrary.r_building_panel_bld_icon_mil_blacksmith_over);

                addBuildingIcon(32,
                    GFXLibrary.r_building_panel_bld_icon_mil_siege_workshop,
                    GFXLibrary.r_building_panel_bld_icon_mil_siege_workshop_over);
            break;
            // Banquet goods buildings, shown under the Banquet tab.
            case HONOUR_BUILDINGS:   

                addBuildingIcon(22, 
                    GFXLibrary.r_building_panel_bld_icon_hon_hunters_hut,
                    GFXLibrary.r_building_panel_bld_icon_hon_hunters_hut_over);
                
                addBuildingIcon(21, 
                    GFXLibrary.r_building_panel_bld_icon_hon_carpenters_workshop,
                    GFXLibrary.r_building_panel_bld_icon_hon_carpenters_workshop_over);
                
                addBuildingIcon(26, 
                    GFXLibrary.r_building_panel_bld_icon_hon_metalworks_workshop,
                    GFXLibrary.r_building_panel_bld_icon_hon_metalworks_workshop_over);
                
                addBuildingIcon(19, 
                    GFXLibrary.r_building_panel_bld_icon_hon_tailers_workshop,
                    GFXLibrary.r_building_panel_bld_icon_hon_tailers_workshop_over);
                
                addBuildingIcon(33, 
                    GFXLibrary.r_building_panel_bld_icon_hon_vinyard,
                    GFXLibrary.r_building_panel_bld_icon_hon_vinyard_over);
                
                addBuildingIcon(23, 
                    GFXLibrary.r_building_panel_bld_icon_hon_salt_pan,
                    GFXLibrary.r_building_panel_bld_icon_hon_salt_pan_over);
                
                addBuildingIcon(24, 
                    GFXLibrary.r_building_panel_bld_icon_hon_spice_docs,
                    GFXLibrary.r_building_panel_bld_icon_hon_spice_docs_over);

                addBuildingIcon(25, 
                    GFXLibrary.r_building_panel_bld_icon_hon_silk_docs,
                    GFXLibrary.r_building_panel_bld_icon_hon_silk_docs_over);
				
            break;
			// The parentheses around the constant do not change the match; it is a plain case
			// label.
			case(RELIGIOUS_BUILDINGS):
				// Six shrines (70 to 75), followed by three churches (34, 36, 37).
				addBuildingIcon(70, GFXLibrary.r_building_panel_bld_civ_rel_small_shrines_01,GFXLibrary.r_building_panel_bld_civ_rel_small_shrines_01_over);
                addBuildingIcon(71, GFXLibrary.r_building_panel_bld_civ_rel_small_shrines_02,GFXLibrary.r_building_panel_bld_civ_rel_small_shrines_02_over);
                addBuildingIcon(72, GFXLibrary.r_building_panel_bld_civ_rel_small_shrines_03,GFXLibrary.r_building_panel_bld_civ_rel_small_shrines_03_over);
                addBuildingIcon(73, GFXLibrary.r_building_panel_bld_civ_rel_small_shrines_04,GFXLibrary.r_building_panel_bld_civ_rel_small_shrines_04_over);
                addBuildingIcon(74, GFXLibrary.r_building_panel_bld_civ_rel_large_shrines_01,GFXLibrary.r_building_panel_bld_civ_rel_large_shrines_01_over);
                addBuildingIcon(75, GFXLibrary.r_building_panel_bld_civ_rel_large_shrines_02,GFXLibrary.r_building_panel_bld_civ_rel_large_shrines_02_over);

                addBuildingIcon(34, GFXLibrary.r_building_panel_bld_civ_rel_small_church,GFXLibrary.r_building_panel_bld_civ_rel_small_church_over);
                addBuildingIcon(36, GFXLibrary.r_building_panel_bld_civ_rel_medium_church,GFXLibrary.r_building_panel_bld_civ_rel_medium_church_over);
                addBuildingIcon(37, GFXLibrary.r_building_panel_bld_civ_rel_large_church,GFXLibrary.r_building_panel_bld_civ_rel_large_church_over);
			break;
            }
        }
 
        /// <summary>
        /// Called at first open and again on every tab click. The steps run in order: clear, add
        /// the display and tabs, pick the highlight, fill the tiles, lay them out, reveal them, and
        /// space the resources.
        /// </summary>
        public void populateBuildMenu(int tab, 
                                      CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate stateChangeClickDelegate)
        {
            // Runs before new tabs and a new display are added, since this method runs again on
            // each tab switch.
            clearTopRow();
            
            // Shows wood, stone, gold and the premium resource.
            display = new KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchResourceDisplay(
                new GameResource[]{ GameResource.WOOD, GameResource.STONE, GameResource.GOLD, GameResource.PREMIUM_IN_PLAY });
            addResource( display );
            display.ExtendOffScreen();
            
            // Each tab's Data holds its menu id, which changeTabDelegate passes back to this
            // method.
            towntab = addTab(TOWN_BUILDINGS, GFXLibrary.VillageTabBar_1_Normal, SK.Text("Touch_TownBuildings", "Town"));
            industrytab = addTab(INDUSTRY_BUILDINGS, GFXLibrary.TouchCardCategory_Resources, SK.Text("Research_Industry", "Industry"));
            foodtab = addTab(FOOD_BUILDINGS, GFXLibrary.TouchCardCategory_Food, SK.Text("Touch_Food", "Food"));
            militarytab = addTab(MILITARY_BUILDINGS, GFXLibrary.TouchCardCategory_Weapons, SK.Text("BARRACKS_Troops", "Troops"));
            banquettab = addTab(HONOUR_BUILDINGS, GFXLibrary.TouchCardCategory_Banqueting, SK.Text("Touch_Banquet", "Banquet"));
            faithtab = addTab(RELIGIOUS_BUILDINGS, GFXLibrary.TouchScreenMonk, SK.Text("Touch_Faith", "Faith"));

            AddCardButton(262152);
            
            // Stored before any tile is built, so that placeBuilding can use it.
            selectBuildingDelegate = stateChangeClickDelegate;

            MenuContent.clearControls();

            int capconstn = GameEngine.Instance.Village.countNumBuildingsConstructing();
            int maxcapconstn = GameEngine.Instance.Village.getMaxBuildingQueueLength();
            
            // Cleared before populateVillageBuildings, so tiles from the previous tab do not carry
            // over.
            buildButtons.Clear();

            // All tabs are reset to visible and unhighlighted, then the branch below adjusts them
            // for the requested id.
            towntab.Visible = true;
            industrytab.Visible = true;
            foodtab.Visible = true;
            militarytab.Visible = true;
            banquettab.Visible = true;
            faithtab.Visible = true;

            towntab.Highlighted = false;
            industrytab.Highlighted = false;
            foodtab.Highlighted = false;
            militarytab.Highlighted = false;
            banquettab.Highlighted = false;
            faithtab.Highlighted = false;

            // For example, 2003 highlights only the food tab. The capital ids 2007 to 2012 match
            // no case here, so no tab is highlighted.
            if(tab < STORAGE_BUILDINGS)
            {
                switch(tab)
                {
                case 2001:
                towntab.Highlighted = true;
                break;
                case 2002:
                industrytab.Highlighted = true;
                break;
                case 2003:
                foodtab.Highlighted = true;
                break;
                case 2004:
                militarytab.Highlighted = true;
                break;
                case 2005:
                banquettab.Highlighted = true;
                break;
				case 2006:
                faithtab.Highlighted = true;
                break;
                }
                
                // Resources are refreshed only in the tabbed branch; Update refreshes them for any
                // id.
                display.ShowResources();
            }
            else
            {
                towntab.Visible = false;
                industrytab.Visible = false;
                foodtab.Visible = false;
                militarytab.Visible = false;
                banquettab.Visible = false;
                faithtab.Visible = false;
            }

            populateVillageBuildings(tab);
            
            // Layout follows filling, so it places exactly the tiles just added.
            layoutTiles(buildButtons);

            revealTiles(buildButtons, true);

            // Runs last, after the tiles and resource amounts are in place.
            adjustResourceSpacing();
        }

        /// <summary>
        /// Builds one category button at the minimum touch size, adds it through addOption, and
        /// returns it so the caller can toggle visibility and highlight.
        /// </summary>
        TouchSmallButton addTab(int buildMenuID, BaseImage sprite, string label)
        {
            TouchSmallButton tab = new TouchSmallButton();

            // changeTabDelegate reads this value back as the menu id to rebuild with.
            tab.Data = buildMenuID;
            tab.ImageNorm = sprite;
            tab.Size = InterfaceMgr.minButtonSize;
            tab.setClickDelegate(changeTabDelegate);
            tab.addLabel(label);
            
            addOption(tab);

            return tab;
        }

        /// <summary>
        /// Opens the research screen as a reversible state, so the player can go back to the
        /// village.
        /// </summary>
        void goToResearchScreen()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(
                new ScreenState_Research(0));
        }

        /// <summary>
        /// Adds nothing if the building is not available on this village's map type. Otherwise it
        /// appends one tile that sends placement to placeBuilding and research to
        /// goToResearchScreen.
        /// </summary>
        void addBuildingIcon(int building_id, 
                                   BaseImage sprite, 
                                   BaseImage sprite_over)
        {
            int villageType = GameEngine.Instance.Village.VillageMapType;
            if ( !VillageBuildingsData.isThisBuildingTypeAvailableOnLandType(building_id, villageType) )
				return;
			
            var menuItem = new VillageBuildButton(
                                building_id,
                                placeBuilding, 
                                goToResearchScreen);
            buildButtons.Add(menuItem);
        }        

        void addFakeBuildingIcon(int building_id, 
                                   BaseImage sprite, 
                                   BaseImage sprite_over)
        {
        }

        /// <summary>
        /// Finds the clicked tab through the shared static clicked control and rebuilds the menu
        /// for its Data id. A null sender does nothing.
        /// </summary>
        void changeTabDelegate()
        {
            CustomSelfDrawPanel.CSDControl sender = CustomSelfDrawPanel.StaticClickedControl;

            if (sender != null)
            {
                populateBuildMenu(sender.Data, selectBuildingDelegate);
            }
        }

        /// <summary>
        /// Passes a tile click to the delegate from populateBuildMenu, with no arguments. Nothing
        /// happens if the sender or the delegate is null.
        /// </summary>
        public void placeBuilding()
        {
            CustomSelfDrawPanel.CSDControl sender = CustomSelfDrawPanel.StaticClickedControl;
            if (sender != null)
            {
                if (selectBuildingDelegate != null)
                    selectBuildingDelegate();
            }
        }
    }
}
