/*
 * Maps game IDs to images and lazily loads texture atlases. Static lookups turn numeric IDs or
 * codes into BaseImage fields; unknown IDs get a fallback image, null or an exception, depending
 * on the method. Instance properties load a sprite atlas through gfx.loadSprites on first read and
 * cache the returned ID in a field where -1 means not yet loaded. Sub-sheets of a merged atlas get
 * a derived ID of parent ID * 10000 + n, so reading a derived property first forces its parent to
 * load. Building sprite lookups combine a sprite number chosen per building type with a collection
 * chosen separately, and view changes and texture use are passed on to AssetLoader.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using AssetLoading;

namespace Kingdoms
{
	public sealed partial class GFXLibrary
	{
		// Login screen map and flag graphics
		public static Dictionary<string, BaseImage> LoginWorldFlags = new Dictionary<string, BaseImage>();
		public static Dictionary<string, BaseImage> LoginWorldMaps = new Dictionary<string, BaseImage>();

        /// <summary>
        /// Graphics manager used by every lazy getter below to load atlases. It must be assigned
        /// before the first such property is read, or the loadSprites call has nothing to run on.
        /// </summary>
        private DXGraphics.GraphicsMgr gfx;
										
		// IDs of the textures, cached to avoid repeated calls to loadSprites()
		private int worldMapIconsTexID = -1;
		private int effectLayerTexID = -1;
		public bool worldMapLoaded = false;
		private int mapElementsTexID = -1;
		private int worldMapTilesTexID = -1;
		private int goods1TexID = -1;
		private int townBuildindsTexID = -1;
		/// <summary>
		/// Unlike the fields that cache a loadSprites result, this one caches a derived ID built
		/// from the merged town atlas, TownBuildindsTexID * 10000 + 1.
		/// </summary>
		private int bld_8x8_1TexID = -1;
		private int goods2TexID = -1;
		private int metalWorkerAnimTexID = -1;
		private int body_metalworkerTexID = -1;
		private int cowAnimTexID = -1; 
		private int body_stonemasonTexID = -1;
		private int stonemasonAnimTexID = -1;
		private int body_troubadourTexID = -1;
		private int body_theaterworkerTexID = -1;
		private int villageOverlaysAnimTexID = -1;
		private int woodcutterAnimTexID = -1;
		private int farmerAnimTexID = -1;
		private int farmer2AnimTexID = -1;
		private int pitchworkerAnimTexID = -1;
		private int body_fletcherTexID = -1;
		private int fletcherAnimTexID = -1;
		private int body_jesterTexID = -1;
		private int farmer3AnimTexID = -1;
		private int body_farmer_3TexID = -1;
		private int body_blacksmithTexID = -1;
		private int blacksmithAnimTexID = -1;
		private int bakerAnimTexID = -1;
		private int body_bakerTexID = -1;
		private int body_armourerTexID = -1;
		private int armourerAnimTexID = -1;
		private int poleturnerAnimTexID = -1;
		private int sheepAnimTexID = -1;
		private int chickenBrownAnimTexID = -1;
		private int chickenWhiteAnimTexID = -1;
		private int pigAnimTexID = -1;
		private int traderAnimTexID = -1;
		private int bld_17x17_1TexID = -1;
		private int bld_7x7_1TexID = -1;
		private int bld_9x9_1TexID = -1;
		private int bld_11x11_1TexID = -1;
		private int bld_13x13_1TexID = -1;
		private int bld_13x13_2TexID = -1;
		private int bld_4x4_1TexID = -1;
		private int bld_5x5_1TexID = -1;
		private int body_carpenterTexID = -1;
		private int dockworkerAnimTexID = -1;
		private int ironMinerAnimTexID = -1;
		private int body_iron_mine_workTexID = -1;
		private int bld_6x6_1TexID = -1;
		private int body_hunterTexID = -1;
		private int body_brewerTexID = -1;
		private int body_tailorTexID = -1;
		private int body_siegeworkerTexID = -1;
		private int body_pitchworkerTexID = -1;
		private int traderHorseAnimTexID = -1;
		private int woodcutter_animsTexID = -1;
		private int body_poleturnerTexID = -1;
		private int bld_Various_01TexID = -1;
		private int anim_dancing_bearTexID = -1;
		private int anim_maypoleTexID = -1;
		private int anim_rackTexID = -1;
		private int anim_stakeTexID = -1;
		private int anim_gibbetTexID = -1;
		private int anim_stocksTexID = -1;
		private int archerAnimTexID = -1;
		private int archerRedAnimTexID = -1;
		private int archerGreenAnimTexID = -1;
		private int peasantAnimTexID = -1;
		private int peasantRedAnimTexID = -1;
		private int peasantGreenAnimTexID = -1;
		private int animKillingPitsTexID = -1;
		private int smoke1TexID = -1;
		private int missileTexID = -1;
		private int pikemanAnimTexID = -1;
		private int pikemanRedAnimTexID = -1;
		private int pikemanGreenAnimTexID = -1;
		private int archer2AnimTexID = -1;
		private int archer2GreenAnimTexID = -1;
		private int archer2RedAnimTexID = -1;
		private int swordsmanAnimTexID = -1;
		private int swordsmanRedAnimTexID = -1;
		private int swordsmanGreenAnimTexID = -1;
		private int knightAnimTexID = -1;
		private int knightTopAnimTexID = -1;
		private int ballistaTexID = -1;
		private int fireTexID = -1;
		private int wolfAnimTexID = -1;
		private int missile2TexID = -1;
		private int archerCarryAnimTexID = -1;
		private int peasantCarryAnimTexID = -1;
		private int pikemanCarryAnimTexID = -1;
		private int swordsmanCarryAnimTexID = -1;
		private int captainAnimTexID = -1;
		private int captainAnimRedTexID = -1;
		private int catapultAnimTexID = -1;
		private int manOnFireTexID = -1;
		private int peasant2AnimTexID = -1;
		private int peasant2RedAnimTexID = -1;
		private int peasant2GreenAnimTexID = -1;
		private int oilPotAnimTexID = -1;
		private int hpsBarsTexID = -1;
		private int castleBackgroundTexID = -1;
		private int castleSpritesTexID = -1;
		private int armyAnimsTexID = -1;
		private int tutorialIconNormalID = -1;
		private int tutorialIconOverID = -1;
		private int freeCardIconsID = -1;
		private int villagePlacementTileID = -1;
		public int ImageSurroundTexID2 = -1;
		public int ImageSurroundTexID3 = -1;
		public int ImageSurroundShadowTexID = -1;
		public int WikiHelpIconNormal = -1;
		public int WikiHelpIconOver = -1;
		/// <summary>
		/// Static, so the card slot images are shared by all users of the class and keyed by an
		/// int.
		/// </summary>
		public static Dictionary<int, BaseImage> CardSlotStillSymbols = new Dictionary<int, BaseImage>();
		/// <summary>
		/// Stays null until something assigns it; readers must allow for that.
		/// </summary>
		public static int[] CardSlotAnimData;
		public static Dictionary<int, BaseImage[][]> CardFilterButtons = new Dictionary<int, BaseImage[][]>();
		public static Dictionary<int, BaseImage[]> PremiumTokens = new Dictionary<int, BaseImage[]>();

		private SparseArray cardImagesBig = new SparseArray();
		public static Dictionary<string, BaseImage> CardPackImages = new Dictionary<string, BaseImage>();

        /// <summary>
        /// Private, so no outside code can create the library; callers reach it through Instance.
        /// </summary>
        private GFXLibrary() {}

		/// <summary>
		/// Passes the view name straight to the asset loader's view tracking and keeps no state
		/// here.
		/// </summary>
		public void changeView(string view)
		{
			AssetLoader.instance.recordViewChange(view);
		}

		/// <summary>
		/// Turns a numeric panel ID into a string key through a chain of equality tests. Village
		/// panels sit below 100, parish panels in the 1000s and tabs from 201 to 209; for example
		/// 1005 gives "parish_resources" and 204 gives "tab_research".
		/// </summary>
		public static string getPanelDescFromID(int panelid)
		{
			if (panelid == 5)
				return "village_resources";
			else if (panelid == 3)
				return "village_trade";
			else if (panelid == 4)
				return "village_army";
			else if (panelid == 18)
				return "village_scouting";
			else if (panelid == 1)
				return "village_banquet";
			else if (panelid == 8)
				return "village_vassal";
			else if (panelid == 24)
				return "vassal_overview";
			else if (panelid == 1008)
				return "parish_wall";
			else if (panelid == 1005)
				return "parish_resources";
			else if (panelid == 1003)
				return "parish_trade";
			else if (panelid == 1004)
				return "parish_army";
			else if (panelid == 1006)
				return "parish_voting";
			else if (panelid == 1007)
				return "parish_forum";
			else if (panelid == 19)
				return "rankup";
			else if (panelid == 26)
				return "quests";
			else if (panelid == 23)
				return "combat";
			else if (panelid == 21)
				return "reports";
			else if (panelid == 22)
				return "glory_race";
			else if (panelid == 41)
				return "faction";
			else if (panelid == 51)
				return "all_houses";
			else if (panelid == 52)
				return "house_view";
			else if (panelid == 201)
				return "tab_worldmap";
			else if (panelid == 202)
				return "tab_villagemap";
			else if (panelid == 203)
				return "tab_capital";
			else if (panelid == 204)
				return "tab_research";
			else if (panelid == 205)
				return "tab_ranking";
			else if (panelid == 206)
				return "tab_quests";
			else if (panelid == 207)
				return "tab_attacks";
			else if (panelid == 208)
				return "tab_reports";
			else if (panelid == 209)
				return "tab_factions";

			// Any ID not matched above, including 0 and negatives, ends here instead of throwing.
			return "unknown_panel";
		}

		/// <summary>
		/// Informs the metric system which textures have been loaded.
		/// </summary>
		public void recordTextureUse(string texturename, int width, int height)
		{
			// Only forwards to AssetLoader; width and height are passed through unchecked.
			AssetLoader.instance.recordTextureUse(texturename, width, height);
		}

		/// <summary>
		/// The getter creates nothing; it returns the stored instance as it is.
		/// </summary>
		public static GFXLibrary Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Gets the flag for the given code, or English flag if not found.
		/// </summary>
		public static BaseImage getLoginWorldFlag(string code)
		{
			// The null check treats a key stored with a null image as missing, so it also falls
			// back. If "en" itself is absent the dictionary indexer throws KeyNotFoundException,
			// and a null code throws from ContainsKey.
			if (LoginWorldFlags.ContainsKey(code) && LoginWorldFlags[code] != null)
				return LoginWorldFlags[code];
			else
				return LoginWorldFlags["en"];
		}

		/// <summary>
		/// Gets the map for the given code, or English map if not found.
		/// </summary>
		public static BaseImage getLoginWorldMap(string code)
		{
			// Same fallback rule as the flag lookup: a missing or null entry returns the "en" map,
			// which must exist.
			if (LoginWorldMaps.ContainsKey(code) && LoginWorldMaps[code] != null)
				return LoginWorldMaps[code];
			else
				return LoginWorldMaps["en"];
		}

		/// <summary>
		/// Turns a monk ability number into its touch icon.
		/// </summary>
		public static BaseImage GetMonkAbilityIcon(int monkAbility)
		{
			switch (monkAbility)
			{
				// Abilities 2 and 8 share the vote icon.
				case 2:
				case 8:
					return VoteIcon;
				case 6:
					return TouchAbsolution;
				case 1:
					return TouchHappyPop;
				case 7:
					return TouchExcommunication;
				case 3:
					return TouchAngryPop;
				case 4:
					return TouchInterdiction;
				case 5:
					return TouchDisease;
				// Any other number, including 0, gets the blank image rather than null, so callers
				// can draw the result without a null check.
				default:
					return BaseImage.Blank;
			}
		}

		/// <summary>
		/// House IDs 1 to 20 map one-to-one to house icons.
		/// </summary>
		public static BaseImage TouchHouseIcon(int houseID)
		{
			switch (houseID)
			{
				case 1: return HouseIcon1;
				case 2: return HouseIcon2;
				case 3: return HouseIcon3;
				case 4: return HouseIcon4;
				case 5: return HouseIcon5;
				case 6: return HouseIcon6;
				case 7: return HouseIcon7;
				case 8: return HouseIcon8;
				case 9: return HouseIcon9;
				case 10: return HouseIcon10;
				case 11: return HouseIcon11;
				case 12: return HouseIcon12;
				case 13: return HouseIcon13;
				case 14: return HouseIcon14;
				case 15: return HouseIcon15;
				case 16: return HouseIcon16;
				case 17: return HouseIcon17;
				case 18: return HouseIcon18;
				case 19: return HouseIcon19;
				case 20: return HouseIcon20;
				// House 0, negatives and anything above 20 all show the generic player icon.
				default:
					return TouchPlayer;
			}
		}

		/// <summary>
		/// Turns a village terrain type from 0 to 9 into its preview image; the cases are not
		/// listed in numeric order.
		/// </summary>
		public static BaseImage getVillagePreviewImage(int id)
		{
			switch (id)
			{
				case 0: return VillagePreviewLowland1;
				case 6: return VillagePreviewMarsh;
				case 5: return VillagePreviewSaltflats;
				case 2: return VillagePreviewRiver1;
				case 3: return VillagePreviewRiver2;
				case 4: return VillagePreviewMountainpeak;
				case 1: return VillagePreviewHighland;
				case 8: return VillagePreviewValleyside;
				case 9: return VillagePreviewForest;
				case 7: return VillagePreviewPlains;
			}

			// Any ID outside 0 to 9 returns null, so callers must check before drawing.
			return null;
		}

		/// <summary>
		/// Two ID ranges map to the same picture, for example both 70 and 90 give the peasant
		/// illustration.
		/// </summary>
		public static BaseImage getUnitIllustrationByID(int id)
		{
			switch (id)
			{
				case 90:
				case 70:
					return UnitIllustration_Peasant;
				case 92:
				case 72:
					return UnitIllustration_Archer;
				case 93:
				case 73:
					return UnitIllustration_Pikeman;
				case 91:
				case 71:
					return UnitIllustration_Swordsman;
				case 94:
				case 74:
					return UnitIllustration_Catapult;
				// Captain-type IDs are scattered: 85, 89, 100 to 107 and 109 all share one
				// illustration, while 108 is not listed and falls to the throw.
				case 89:
				case 100:
				case 101:
				case 102:
				case 103:
				case 104:
				case 105:
				case 106:
				case 107:
				case 109:
				case 85:
					return UnitIllustration_Captain;
				default:
					// Unlike the other lookups in this class, an unknown unit ID throws instead of
					// returning null or a fallback, so callers must pass only the IDs listed
					// above.
					throw new Exception("no illustration for unit id: " + id);
			}
		}

		/// <summary>
		/// Maps research types 0 to 86 to their illustrations.
		/// </summary>
		public static BaseImage getResearchIllustration(int researchType)
		{
			switch (researchType)
			{
				case 0:
					return research_ill_stone_quarrying;
				case 1:
					return research_ill_forestry;
				case 2:
					return research_ill_iron_mining;
				case 3:
					return research_ill_pitch_extraction;
				case 4:
					return research_ill_tools;
				case 5:
					return research_ill_salt_working;
				case 6:
					return research_ill_craftsmanship;
				case 7:
					return research_ill_tailoring;
				case 8:
					return research_ill_carpentry;
				case 9:
					return research_ill_metal_working;
				case 10:
					return research_ill_brewing;
				case 11:
					return research_ill_butchery;
				case 12:
					return research_ill_bakery;
				case 13:
					return research_ill_weapon_making;
				case 14:
					return research_ill_siege_mechanics;
				case 15:
					return research_ill_blacksmithing;
				case 16:
					return research_ill_pole_turning;
				case 17:
					return research_ill_armour_working;
				case 18:
					return research_ill_fletching;
				case 19:
					return research_ill_castellation;
				case 20:
					return research_ill_construction;
				case 21:
					return research_ill_defences;
				case 22:
					return research_ill_vaults;
				case 23:
					return research_ill_fortification;
				case 24:
					return research_ill_command;
				case 25:
					return research_ill_captains;
				case 26:
					return research_ill_catapult;
				case 27:
					return research_ill_sword;
				case 28:
					return research_ill_pike;
				case 29:
					return research_ill_longbow;
				case 30:
					return research_ill_conscription;
				case 31:
					return research_ill_espionage;
				case 32:
					return research_ill_mathematics;
				case 33:
					return research_ill_architecture;
				case 34:
					return research_ill_commerce;
				case 35:
					return research_ill_trade_agreements;
				case 36:
					return research_ill_land_trade;
				case 37:
					return research_ill_foraging;
				case 38:
					return research_ill_silk_trade;
				case 39:
					return research_ill_spice_trade;
				case 40:
					return research_ill_engineering;
				case 41:
					return research_ill_hall_capacity;
				case 43:
					return research_ill_armoury_capacity;
				case 44:
					return research_ill_inn_capacity;
				case 45:
					return research_ill_granary_capacity;
				case 46:
					return research_ill_stockpile_capacity;
				// Type 42 is listed out of order after 46 but still maps to the housing capacity
				// illustration.
				case 42:
					return research_ill_housing_capacity;
				case 47:
					return research_ill_literature;
				case 48:
					return research_ill_philosophy;
				case 49:
					return research_ill_theology;
				case 50:
					return research_ill_extreme_unction;
				case 51:
					return research_ill_confession;
				case 52:
					return research_ill_ordination;
				case 53:
					return research_ill_eucharist;
				case 54:
					return research_ill_confirmation;
				case 55:
					return research_ill_baptism;
				case 56:
					return research_ill_marriage;
				case 57:
					return research_ill_diplomacy;
				case 58:
					return research_ill_justice;
				case 59:
					return research_ill_arts;
				case 60:
					return research_ill_gardening;
				case 61:
					return research_ill_animal_husbandry;
				case 62:
					return research_ill_pig_breeding;
				case 63:
					return research_ill_hunting;
				case 64:
					return research_ill_dairy_farming;
				case 65:
					return research_ill_fishing;
				case 66:
					return research_ill_apple_farming;
				case 67:
					return research_ill_hops_farming;
				case 68:
					return research_ill_plough;
				case 69:
					return research_ill_wine_production;
				case 70:
					return research_ill_wheat_farming;
				case 71:
					return research_ill_vegetable_cropping;
				case 72:
					return research_ill_pilgrimage;
				case 73:
					return research_ill_tactics;
				case 74:
					return research_ill_leadership;
				case 75:
					return research_ill_scouts;
				case 76:
					return research_ill_horsemanship;
				case 77:
					return research_ill_surveillance;
				case 78:
					return research_ill_pillage;
				case 79:
					return research_ill_intelligence_gathering;
				case 80:
					return research_ill_counter_surveillance;
				case 81:
					return research_ill_bounties;
				case 82:
					return research_ill_logistics;
				case 83:
					return research_ill_civil_service;
				case 84:
					return research_ill_sally_forth;
				case 85:
					return research_ill_ransacking;
				case 86:
					return research_ill_forced_march;
				// Types above 86 or below 0 return null.
				default:
					return null;
			}
		}

		/// <summary>
		/// Chooses a 1-based sprite number for a castle building type and returns that entry from
		/// castle_sprites.
		/// </summary>
		public static BaseImage getCastleSpriteBaseImage(int buildingType)
		{
			// Types not matched below keep 1, which becomes index 0 after the decrement.
			int spriteNo = 1;

			switch (buildingType)
			{
				case 33:
					spriteNo = 158;
					break;
				case 21:
					spriteNo = 225;
					break;
				case 11:
					spriteNo = 220;
					break;
				case 12:
					spriteNo = 221;
					break;
				case 13:
					spriteNo = 222;
					break;
				case 14:
					spriteNo = 223;
					break;
				case 37:
					spriteNo = 431;
					break;
				case 39:
					spriteNo = 457;
					break;
				case 31:
					// Only this building type depends on game state: it reads the defender's
					// defence research from the current castle, which must be available whenever
					// type 31 is drawn.
					int defResearch = GameEngine.Instance.Castle.getDefenderDefenceResearch();

					// Research below 4 gives 435, 4 to 7 gives 437, 8 to 9 gives 439 and 10 or
					// more gives 441; for example research 6 selects 437, which becomes index 436.
					if (defResearch < 4)
						spriteNo = 435;
					else if (defResearch < 8)
						spriteNo = 437;
					else if (defResearch < 10)
						spriteNo = 439;
					else
						spriteNo = 441;
					break;
				case 32:
					spriteNo = 212;
					break;
				case 41:
					spriteNo = 462;
					break;
				case 44:
					spriteNo = 470;
					break;
				case 42:
					spriteNo = 461;
					break;
				case 43:
					spriteNo = 463;
					break;
				case 75:
					spriteNo = 398;	
					break;
			}

			// base image numbering starts at 0
			spriteNo -= 1;

			// If the castle collection is absent the method logs and returns null, so callers must
			// handle a missing image.
			if (castle_sprites == null)
			{
				Debug.LogError("Couldn't find castle sprite collection for building " + buildingType + " : " + spriteNo);
				return null;
			}

			// The lookup catches only NullReferenceException, logging and returning null in that
			// case.
			try
			{
				return castle_sprites[spriteNo];
			}
			catch (NullReferenceException e)
			{
				Debug.LogError("spriteNo " + spriteNo + " not found in collection for building " + buildingType);
				return null;
			}
		}

		/// <summary>
		/// Returns one sprite from the building collection chosen by getBuildingSpriteCollection,
		/// at an index picked per building type.
		/// </summary>
		public static BaseImage getBuildingSpriteBaseImage(int buildingType)
		{
			int spriteNo;
			// This is read for every type, including the overridden ones, so villageBuildingData
			// must have an entry for any buildingType passed in.
			int baseSpriteNo = VillageMap.villageBuildingData[buildingType].baseGfxID;
			switch (buildingType)
			{
				// The switch values are used directly as array indexes. Unlike the castle lookup,
				// they are not reduced by 1.
				case 2:
					spriteNo = 74;
					break;
				case 78:
					spriteNo = 46;
					break;
				case 17:
					spriteNo = 37;
					break;
				case 16:
					spriteNo = 21;
					break;
				case 14:
					spriteNo = 57;
					break;
				case 18:
					spriteNo = 9;
					break;
				case 13:
					spriteNo = 48;
					break;
				case 12:
					spriteNo = 51;
					break;
				// Types 15 and 28 both use 39, but they index different arrays: 15 reads the large
				// building set and 28 the small one.
				case 15:
					spriteNo = 39;
					break;
				case 34:
					spriteNo = 18;
					break;
				case 36:
					spriteNo = 45;
					break;
				case 35:
					spriteNo = 609;
					break;
				case 29:
					spriteNo = 33;
					break;
				case 31:
					spriteNo = 42;
					break;
				case 28:
					spriteNo = 39;
					break;
				case 30:
					spriteNo = 36;
					break;
				case 32:
					spriteNo = 43;
					break;
				case 7:
					spriteNo = 606;
					break;
				case 21:
					spriteNo = 15;
					break;
				case 26:
					spriteNo = 12;
					break;
				case 19:
					spriteNo = 6;
					break;
				case 33:
					spriteNo = 54;
					break;
				case 23:
					spriteNo = 24;
					break;
				// Types without an override use the base graphic ID from the building data table
				// as the index.
				default:
					spriteNo = baseSpriteNo;
					break;
			}

			// The collection is chosen from the building type alone, separately from the index
			// picked above.
			BaseImage[] collection = getBuildingSpriteCollection(buildingType);

			// Types that getBuildingSpriteCollection does not list come back null here, so the
			// method logs and returns null.
			if (collection == null)
			{
				Debug.LogError("Couldn't find collection for building " + buildingType + " : " + spriteNo);
				return null;
			}

			// Only a NullReferenceException from this lookup is caught and turned into a logged
			// null.
			try
			{
				return collection[spriteNo];
			}
			catch (NullReferenceException e)
			{
				Debug.LogError("spriteNo " + spriteNo + " not found in collection for building " + buildingType);
				return null;
			}
		}

		/// <summary>
		/// Returns the same map target icon whatever specialType is.
		/// </summary>
		public static BaseImage GetSpecialMapIcon(int specialType)
		{
			return TouchMapTarget;
		}

		/// <summary>
		/// Returns the map target icon whatever villageSize is.
		/// </summary>
		public static BaseImage GetVillageMapIcon(int villageSize)
		{
			return TouchMapTarget;
		}

		/// <summary>
		/// Returns the map target icon for every capital type.
		/// </summary>
		public static BaseImage GetCapitalIcon(CommonTypes.AreaType capitalType)
		{
			return TouchMapTarget;
		}

		//since some buildings have larger sprite collections we need to get the ones we want
		private static BaseImage[] getBuildingSpriteCollection(int buildingType)
		{
			// Groups building types into five arrays: large, small, popularity, other and capital.
			// The groups do not overlap.
			switch (buildingType)
			{
				case 0:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 21:
				case 23:
				case 24:
				case 25:
				case 26:
				case 32:
				case 33:
				case 34:
				case 36:
				case 37:
					return large_buildings;
				case 1:
				case 3:
				case 6:
				case 8:
				case 9:
				case 22:
				case 28:
				case 29:
				case 30:
				case 31:
				case 39:
				case 40:
				case 76:
				case 77:
				case 78:
					return small_buildings;
				case 38:
				case 41:
				case 42:
				case 43:
				case 44:
				case 45:
				case 49:
				case 50:
				case 51:
				case 54:
				case 55:
				case 56:
				case 57:
				case 58:
				case 59:
				case 60:
				case 61:
				case 62:
				case 63:
				case 64:
				case 65:
				case 66:
				case 67:
				case 68:
				case 69:
				case 70:
				case 71:
				case 72:
				case 73:
				case 74:
				case 75:
					return popularity_buildings;
				case 7:
				case 35:
					return other_buildings;
				case 2:
				case 79:
				case 80:
				case 81:
				case 82:
				case 83:
				case 84:
				case 85:
				case 86:
				case 87:
				case 88:
				case 89:
				case 90:
				case 91:
				case 92:
				case 93:
				case 94:
				case 95:
				case 96:
				case 97:
				case 98:
				case 99:
				case 100:
				case 101:
				case 102:
				case 103:
				case 104:
				case 105:
				case 106:
				case 107:
				case 108:
				case 109:
				case 110:
				case 111:
				case 112:
				case 113:
				case 114:
				case 115:
				case 116:
				case 117:
				case 118:
				case 119:
				case 120:
				case 121:
				case 122:
				case 123:
					return capital_buildings;
			}
			// Types not listed in any group, such as 4, 5, 10, 11, 20, 27, 46 to 48, 52 and 53,
			// get null.
			return null;
		}

		/// <summary>
		/// Matches the country code without regard to case, so "DE" and "de" both give the German
		/// flag.
		/// </summary>
		public static BaseImage GetFlagImage(string countrycode)
		{
			// A null code throws here because ToLower is called on it before any match.
			switch (countrycode.ToLower())
			{
				case "ru": return flag_ru;
				case "es": return flag_es;
				case "fr": return flag_fr;
				case "de": return flag_de;
				case "pl": return flag_pl;
				case "tr": return flag_tr;
				case "it": return flag_it;
				// Code "pt" maps to flag_br, not a separately named flag.
				case "pt": return flag_br;
				case "wd": return flag_wd;
				case "eu": return flag_eu;
				case "en": return flag_en;
				case "us": return flag_us;
				case "ph": return flag_ph;
				default:
					// Unknown codes, including an empty string, fall back to the UK flag rather
					// than null.
					return flag_gb;	//UK
			}
		}

		/// <summary>
		/// Lazy getter: loads the world map icon atlas on the first read and returns the cached ID
		/// after that.
		/// </summary>
		public int WorldMapIconsTexID
		{
			get
			{
				// -1 marks "not loaded". If loadSprites itself returned -1, the field would keep
				// the marker and the next read would load again.
				if (worldMapIconsTexID == -1)
				{
					worldMapIconsTexID =  gfx.loadSprites("assets\\world_map_icons.uv");
				}

				return worldMapIconsTexID;
			}
		}

		/// <summary>
		/// The atlas is picked once, on the first read.
		/// </summary>
		public int EffectLayerTexID
		{
			get
			{
				if (effectLayerTexID == -1)
				{
					// The seasonal setting is checked only before the first load. Changing it
					// later has no effect, because the cached ID is returned from then on.
					if (Program.ShowSeasonalGraphics)
					{
						effectLayerTexID = gfx.loadSprites("assets\\effectLayer_snow.uv");
					}
					else
						effectLayerTexID = gfx.loadSprites("assets\\effectLayer.uv");
				}
				return effectLayerTexID;
			}
		}

		/// <summary>
		/// This getter has no lazy load. It returns the field as it is, which reads -1 until
		/// something assigns it.
		/// </summary>
		public int MapElementsTexID
		{
			get
			{
				return mapElementsTexID;
			}
		}

		/// <summary>
		/// Same as MapElementsTexID: no load here, so the value is -1 until the field is assigned.
		/// </summary>
		public int WorldMapTilesTexID
		{
			get
			{
				return worldMapTilesTexID;
			}
		}

		/// <summary>
		/// Loads the goods atlas on first read and caches its ID.
		/// </summary>
		public int Goods1TexID
		{
			get
			{
				if (goods1TexID == -1)
				{
					goods1TexID = gfx.loadSprites("assets\\bld_goods.uv");
				}

				return goods1TexID;
			}
		}

		/// <summary>
		/// The merged town atlas. Goods2, metal worker and cow IDs are derived from it.
		/// </summary>
		public int TownBuildindsTexID
		{
			get
			{
				if (townBuildindsTexID == -1)
				{
					townBuildindsTexID = gfx.loadSprites("assets\\MRG_town.uv");
				}

				return townBuildindsTexID;
			}
		}

		public int Bld_8x8_1TexID
		{
			get
			{
				if (bld_8x8_1TexID == -1)
				{
					// For example, if loadSprites returned 3 for the town atlas, this ID would be
					// 3 * 10000 + 1 = 30001. Reading this property loads the town atlas first if
					// needed.
					bld_8x8_1TexID = TownBuildindsTexID * 10000 + 1;
				}

				return bld_8x8_1TexID;
			}
		}

		public int Goods2TexID
		{
			get
			{
				if (goods2TexID == -1)
				{
					// Sub-sheet 2 of the town atlas, derived the same way as Bld_8x8_1TexID.
					goods2TexID = TownBuildindsTexID * 10000 + 2;
				}

				return goods2TexID;
			}
		}

		public int MetalWorkerAnimTexID
		{
			get
			{
				if (metalWorkerAnimTexID == -1)
				{
					metalWorkerAnimTexID = TownBuildindsTexID * 10000 + 3;
				}

				return metalWorkerAnimTexID;
			}
		}

		public int Body_metalworkerTexID
		{
			get
			{
				if (body_metalworkerTexID == -1)
				{
					// Alias with no sub-sheet of its own: the metal worker body uses exactly the
					// same ID as the metal worker animation.
					body_metalworkerTexID = MetalWorkerAnimTexID;
				}

				return body_metalworkerTexID;
			}
		}

		public int CowAnimTexID
		{
			get
			{
				if (cowAnimTexID == -1)
				{
					// Sub-sheet 4 of the town atlas.
					cowAnimTexID = TownBuildindsTexID * 10000 + 4;
				}

				return cowAnimTexID;
			}
		}

		public int Body_stonemasonTexID
		{
			get
			{
				if (body_stonemasonTexID == -1)
				{
					// Loads the stone-working merged atlas. Its ID is the base for the stonemason,
					// troubadour, theater worker and village overlay sub-sheets 1 to 4.
					body_stonemasonTexID = gfx.loadSprites("assets\\MRG_stone_working.uv");
				}

				return body_stonemasonTexID;
			}
		}

		public int StonemasonAnimTexID
		{
			get
			{
				if (stonemasonAnimTexID == -1)
				{
					// Derived from the stone-working atlas. Reading it loads that atlas if it is
					// not yet loaded.
					stonemasonAnimTexID = Body_stonemasonTexID * 10000 + 1;
				}

				return stonemasonAnimTexID;
			}
		}

		public int Body_troubadourTexID
		{
			get
			{
				if (body_troubadourTexID == -1)
				{
					// Sub-sheet 2 of the stone-working atlas.
					body_troubadourTexID = Body_stonemasonTexID * 10000 + 2;
				}

				return body_troubadourTexID;
			}
		}

		public int Body_theaterworkerTexID
		{
			get
			{
				if (body_theaterworkerTexID == -1)
				{
					body_theaterworkerTexID = Body_stonemasonTexID * 10000 + 3;
				}

				return body_theaterworkerTexID;
			}
		}

		public int VillageOverlaysAnimTexID
		{
			get
			{
				if (villageOverlaysAnimTexID == -1)
				{
					villageOverlaysAnimTexID = Body_stonemasonTexID * 10000 + 4;
				}

				return villageOverlaysAnimTexID;
			}
		}

		public int WoodcutterAnimTexID
		{
			get
			{
				if (woodcutterAnimTexID == -1)
				{
					woodcutterAnimTexID = gfx.loadSprites("assets\\woodcutter_anims.uv");
				}

				return woodcutterAnimTexID;
			}
		}

		public int FarmerAnimTexID
		{
			get
			{
				if (farmerAnimTexID == -1)
				{
					farmerAnimTexID = gfx.loadSprites("assets\\body_farmer.uv");
				}

				return farmerAnimTexID;
			}
		}

		public int Farmer2AnimTexID
		{
			get
			{
				if (farmer2AnimTexID == -1)
				{
					farmer2AnimTexID = gfx.loadSprites("assets\\body_farmer_2.uv");
				}

				return farmer2AnimTexID;
			}
		}

		public int PitchworkerAnimTexID
		{
			get
			{
				if (pitchworkerAnimTexID == -1)
				{
					pitchworkerAnimTexID = gfx.loadSprites("assets\\body_pitchworker.uv");
				}

				return pitchworkerAnimTexID;
			}
		}

		public int Body_fletcherTexID
		{
			get
			{
				if (body_fletcherTexID == -1)
				{
					// Loads the merged workers atlas. The fletcher uses this base ID directly,
					// while jester, farmer 3, blacksmith, baker and armourer use sub-sheets 1 to
					// 5.
					body_fletcherTexID = gfx.loadSprites("assets\\MRG_workers.uv");
				}

				return body_fletcherTexID;
			}
		}

		public int FletcherAnimTexID
		{
			get
			{
				if (fletcherAnimTexID == -1)
				{
					// The fletcher animation shares the atlas base ID itself, not a derived
					// sub-sheet ID.
					fletcherAnimTexID = Body_fletcherTexID;
				}

				return fletcherAnimTexID;
			}
		}

		public int Body_jesterTexID
		{
			get
			{
				if (body_jesterTexID == -1)
				{
					// Sub-sheet 1 of the workers atlas.
					body_jesterTexID = Body_fletcherTexID * 10000 + 1;
				}

				return body_jesterTexID;
			}
		}

		public int Farmer3AnimTexID
		{
			get
			{
				if (farmer3AnimTexID == -1)
				{
					farmer3AnimTexID = Body_fletcherTexID * 10000 + 2;
				}

				return farmer3AnimTexID;
			}
		}

		public int Body_farmer_3TexID
		{
			get
			{
				if (body_farmer_3TexID == -1)
				{
					// Alias: the body and the animation for farmer 3 share one derived ID.
					body_farmer_3TexID = Farmer3AnimTexID;
				}

				return body_farmer_3TexID;
			}
		}

		public int Body_blacksmithTexID
		{
			get
			{
				if (body_blacksmithTexID == -1)
				{
					body_blacksmithTexID = Body_fletcherTexID * 10000 + 3;
				}

				return body_blacksmithTexID;
			}
		}

		public int BlacksmithAnimTexID
		{
			get
			{
				if (blacksmithAnimTexID == -1)
				{
					// Alias of the blacksmith body ID, which is sub-sheet 3 of the workers atlas.
					blacksmithAnimTexID = Body_blacksmithTexID;
				}

				return blacksmithAnimTexID;
			}
		}

		public int BakerAnimTexID
		{
			get
			{
				if (bakerAnimTexID == -1)
				{
					bakerAnimTexID = Body_fletcherTexID * 10000 + 4;
				}

				return bakerAnimTexID;
			}
		}

		public int Body_bakerTexID
		{
			get
			{
				if (body_bakerTexID == -1)
				{
					body_bakerTexID = BakerAnimTexID;
				}

				return body_bakerTexID;
			}
		}

		public int Body_armourerTexID
		{
			get
			{
				if (body_armourerTexID == -1)
				{
					body_armourerTexID = Body_fletcherTexID * 10000 + 5;
				}

				return body_armourerTexID;
			}
		}

		public int ArmourerAnimTexID
		{
			get
			{
				if (armourerAnimTexID == -1)
				{
					armourerAnimTexID = Body_armourerTexID;
				}

				return armourerAnimTexID;
			}
		}

		public int PoleturnerAnimTexID
		{
			get
			{
				if (poleturnerAnimTexID == -1)
				{
					poleturnerAnimTexID = gfx.loadSprites("assets\\body_poleturner.uv");
				}

				return poleturnerAnimTexID;
			}
		}

		public int SheepAnimTexID
		{
			get
			{
				if (sheepAnimTexID == -1)
				{
					// Loads the merged animals atlas. The sheep uses its base ID, and brown
					// chicken, white chicken, pig and trader use sub-sheets 1 to 4.
					sheepAnimTexID = gfx.loadSprites("assets\\MRG_animals1.uv");
				}

				return sheepAnimTexID;
			}
		}

		public int ChickenBrownAnimTexID
		{
			get
			{
				if (chickenBrownAnimTexID == -1)
				{
					// Sub-sheet 1 of the animals atlas. Reading it forces the animals atlas to
					// load.
					chickenBrownAnimTexID = SheepAnimTexID * 10000 + 1;
				}

				return chickenBrownAnimTexID;
			}
		}

		public int ChickenWhiteAnimTexID
		{
			get
			{
				if (chickenWhiteAnimTexID == -1)
				{
					chickenWhiteAnimTexID = SheepAnimTexID * 10000 + 2;
				}

				return chickenWhiteAnimTexID;
			}
		}

		public int PigAnimTexID
		{
			get
			{
				if (pigAnimTexID == -1)
				{
					pigAnimTexID = SheepAnimTexID * 10000 + 3;
				}

				return pigAnimTexID;
			}
		}

		public int TraderAnimTexID
		{
			get
			{
				if (traderAnimTexID == -1)
				{
					traderAnimTexID = SheepAnimTexID * 10000 + 4;
				}

				return traderAnimTexID;
			}
		}

		public int Bld_17x17_1TexID
		{
			get
			{
				if (bld_17x17_1TexID == -1)
				{
					// Loads the merged large buildings atlas. The 7x7, 9x9, 11x11 and both 13x13
					// sets are sub-sheets 1 to 5 of it.
					bld_17x17_1TexID = gfx.loadSprites("assets\\MRG_large_buildings.uv");
				}

				return bld_17x17_1TexID;
			}
		}

		public int Bld_7x7_1TexID
		{
			get
			{
				if (bld_7x7_1TexID == -1)
				{
					// For example, a base ID of 5 gives 50001 here and 50005 for Bld_13x13_2TexID.
					bld_7x7_1TexID = Bld_17x17_1TexID * 10000 + 1;
				}

				return bld_7x7_1TexID;
			}
		}

		public int Bld_9x9_1TexID
		{
			get
			{
				if (bld_9x9_1TexID == -1)
				{
					bld_9x9_1TexID = Bld_17x17_1TexID * 10000 + 2;
				}

				return bld_9x9_1TexID;
			}
		}

		public int Bld_11x11_1TexID
		{
			get
			{
				if (bld_11x11_1TexID == -1)
				{
					bld_11x11_1TexID = Bld_17x17_1TexID * 10000 + 3;
				}

				return bld_11x11_1TexID;
			}
		}

		public int Bld_13x13_1TexID
		{
			get
			{
				if (bld_13x13_1TexID == -1)
				{
					bld_13x13_1TexID = Bld_17x17_1TexID * 10000 + 4;
				}

				return bld_13x13_1TexID;
			}
		}

		public int Bld_13x13_2TexID
		{
			get
			{
				if (bld_13x13_2TexID == -1)
				{
					// Sub-sheet 5, the last one derived from the large buildings atlas.
					bld_13x13_2TexID = Bld_17x17_1TexID * 10000 + 5;
				}

				return bld_13x13_2TexID;
			}
		}

		public int Bld_4x4_1TexID
		{
			get
			{
				if (bld_4x4_1TexID == -1)
				{
					// Loads the small buildings atlas as a separate texture. It is not derived
					// from any other ID.
					bld_4x4_1TexID = gfx.loadSprites("assets\\MRG_small_buildings.uv");
				}

				return bld_4x4_1TexID;
			}
		}
	}
}
