/*
 * Holds every fixed image of the user interface as a static BaseImage field, named after the file
 * it loads and grouped by asset folder. All of them are set by field initializers when the class
 * is first used, and then the static constructor fills the lookup tables keyed by language, token
 * type and pack name. Images whose names are only known at run time go through named, which builds
 * each path-and-name pair once and hands back that same object afterwards. Small helpers map
 * tiers, leaderboard categories and special map icons to fields in the catalogue. The two instance
 * methods release the cached big card pictures and the effect sheet.
 */
using System.Collections.Generic;
using AssetLoading;

namespace Kingdoms
{
	/// <summary>
	/// The static image catalogue. Each image is loaded by its own name from its folder through the
	/// asset loader; sprite sets come from one atlas as name_uv_0, name_uv_1, .... An image whose
	/// art is missing shows as the loader's blank placeholder.
	/// </summary>
	public sealed partial class GFXLibrary
	{
		/// <summary>
		/// The one object the class makes of itself, created during static initialization; the
		/// image fields are static and do not use it.
		/// </summary>
		private static GFXLibrary instance = new GFXLibrary();

		/// <summary>
		/// Images named at run time (by resource, building or type id), made once per name.
		/// </summary>
		private static Dictionary<string, BaseImage> namedImages = new Dictionary<string, BaseImage>();

		/// <summary>
		/// Each block below loads from one AssetPaths folder, and the blocks run in the order of
		/// those folder names. Inside a block the fields run in ordinal order of their names,
		/// capitals first, so a new image goes in its folder block at the place its name sorts to.
		/// Here the _selected images are files of their own next to the plain ones, and the item
		/// backgrounds come as large, med and small files.
		/// </summary>
		public static BaseImage avatar_bust = new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_bust");
		public static BaseImage avatar_category = new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_category");
		public static BaseImage avatar_category_selected = new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_category_selected");
		public static BaseImage avatar_colour_swatch = new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_colour_swatch");
		public static BaseImage avatar_colour_swatch_selected = new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_colour_swatch_selected");
		public static BaseImage avatar_item_background_large = new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_item_background_large");
		public static BaseImage avatar_item_background_med = new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_item_background_med");
		public static BaseImage avatar_item_background_small = new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_item_background_small");
		public static BaseImage avatar_next_page = new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_next_page");
		public static BaseImage avatar_prev_page = new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_prev_page");

		/// <summary>
		/// MerchantIcon and UnitIllustration_Merchant are two separate files in the same folder;
		/// there are nine unit illustrations.
		/// </summary>
		public static BaseImage MerchantIcon = new BaseImage(AssetPaths.AssetIconsBarracks, "MerchantIcon");
		public static BaseImage UnitIllustration_Archer = new BaseImage(AssetPaths.AssetIconsBarracks, "UnitIllustration_Archer");
		public static BaseImage UnitIllustration_Captain = new BaseImage(AssetPaths.AssetIconsBarracks, "UnitIllustration_Captain");
		public static BaseImage UnitIllustration_Catapult = new BaseImage(AssetPaths.AssetIconsBarracks, "UnitIllustration_Catapult");
		public static BaseImage UnitIllustration_Merchant = new BaseImage(AssetPaths.AssetIconsBarracks, "UnitIllustration_Merchant");
		public static BaseImage UnitIllustration_Monk = new BaseImage(AssetPaths.AssetIconsBarracks, "UnitIllustration_Monk");
		public static BaseImage UnitIllustration_Peasant = new BaseImage(AssetPaths.AssetIconsBarracks, "UnitIllustration_Peasant");
		public static BaseImage UnitIllustration_Pikeman = new BaseImage(AssetPaths.AssetIconsBarracks, "UnitIllustration_Pikeman");
		public static BaseImage UnitIllustration_Scout = new BaseImage(AssetPaths.AssetIconsBarracks, "UnitIllustration_Scout");
		public static BaseImage UnitIllustration_Swordsman = new BaseImage(AssetPaths.AssetIconsBarracks, "UnitIllustration_Swordsman");

		/// <summary>
		/// The three item backgrounds are followed by 67 building images, each declared directly
		/// before its _over twin with the same name plus that suffix. A new building therefore
		/// needs both files, or the missing one shows as the loader's placeholder.
		/// </summary>
		public static BaseImage BuildingItemBgd = new BaseImage(AssetPaths.AssetIconsBuildings, "BuildingItemBgd");
		public static BaseImage CapitalItemBgd = new BaseImage(AssetPaths.AssetIconsBuildings, "CapitalItemBgd");
		public static BaseImage CastleItemBgd = new BaseImage(AssetPaths.AssetIconsBuildings, "CastleItemBgd");
		public static BaseImage r_building_panel_bld_civ_dec_dovecote = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_dovecote");
		public static BaseImage r_building_panel_bld_civ_dec_dovecote_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_dovecote_over");
		public static BaseImage r_building_panel_bld_civ_dec_large_garden_01png = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_large_garden_01png");
		public static BaseImage r_building_panel_bld_civ_dec_large_garden_01png_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_large_garden_01png_over");
		public static BaseImage r_building_panel_bld_civ_dec_large_garden_02 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_large_garden_02");
		public static BaseImage r_building_panel_bld_civ_dec_large_garden_02_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_large_garden_02_over");
		public static BaseImage r_building_panel_bld_civ_dec_large_garden_03 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_large_garden_03");
		public static BaseImage r_building_panel_bld_civ_dec_large_garden_03_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_large_garden_03_over");
		public static BaseImage r_building_panel_bld_civ_dec_large_statue_01 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_large_statue_01");
		public static BaseImage r_building_panel_bld_civ_dec_large_statue_01_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_large_statue_01_over");
		public static BaseImage r_building_panel_bld_civ_dec_large_statue_02 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_large_statue_02");
		public static BaseImage r_building_panel_bld_civ_dec_large_statue_02_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_large_statue_02_over");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_01 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_01");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_01_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_01_over");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_02 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_02");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_02_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_02_over");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_03 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_03");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_03_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_03_over");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_04 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_04");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_04_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_04_over");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_05 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_05");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_05_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_05_over");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_06 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_06");
		public static BaseImage r_building_panel_bld_civ_dec_small_garden_06_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_garden_06_over");
		public static BaseImage r_building_panel_bld_civ_dec_small_statue_01 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_statue_01");
		public static BaseImage r_building_panel_bld_civ_dec_small_statue_01_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_statue_01_over");
		public static BaseImage r_building_panel_bld_civ_dec_small_statue_02 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_statue_02");
		public static BaseImage r_building_panel_bld_civ_dec_small_statue_02_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_statue_02_over");
		public static BaseImage r_building_panel_bld_civ_dec_small_statue_03 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_statue_03");
		public static BaseImage r_building_panel_bld_civ_dec_small_statue_03_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_statue_03_over");
		public static BaseImage r_building_panel_bld_civ_dec_small_statue_04 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_statue_04");
		public static BaseImage r_building_panel_bld_civ_dec_small_statue_04_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_dec_small_statue_04_over");
		/// <summary>
		/// The house images are numbered 1 to 5, each with its _over twin.
		/// </summary>
		public static BaseImage r_building_panel_bld_civ_house_1 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_house_1");
		public static BaseImage r_building_panel_bld_civ_house_1_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_house_1_over");
		public static BaseImage r_building_panel_bld_civ_house_2 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_house_2");
		public static BaseImage r_building_panel_bld_civ_house_2_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_house_2_over");
		public static BaseImage r_building_panel_bld_civ_house_3 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_house_3");
		public static BaseImage r_building_panel_bld_civ_house_3_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_house_3_over");
		public static BaseImage r_building_panel_bld_civ_house_4 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_house_4");
		public static BaseImage r_building_panel_bld_civ_house_4_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_house_4_over");
		public static BaseImage r_building_panel_bld_civ_house_5 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_house_5");
		public static BaseImage r_building_panel_bld_civ_house_5_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_house_5_over");
		/// <summary>
		/// The civ_rel images follow the same pairing: each name, then the same name plus _over.
		/// </summary>
		public static BaseImage r_building_panel_bld_civ_rel_large_church = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_large_church");
		public static BaseImage r_building_panel_bld_civ_rel_large_church_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_large_church_over");
		public static BaseImage r_building_panel_bld_civ_rel_large_shrines_01 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_large_shrines_01");
		public static BaseImage r_building_panel_bld_civ_rel_large_shrines_01_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_large_shrines_01_over");
		public static BaseImage r_building_panel_bld_civ_rel_large_shrines_02 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_large_shrines_02");
		public static BaseImage r_building_panel_bld_civ_rel_large_shrines_02_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_large_shrines_02_over");
		public static BaseImage r_building_panel_bld_civ_rel_medium_church = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_medium_church");
		public static BaseImage r_building_panel_bld_civ_rel_medium_church_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_medium_church_over");
		public static BaseImage r_building_panel_bld_civ_rel_small_church = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_small_church");
		public static BaseImage r_building_panel_bld_civ_rel_small_church_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_small_church_over");
		public static BaseImage r_building_panel_bld_civ_rel_small_shrines_01 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_small_shrines_01");
		public static BaseImage r_building_panel_bld_civ_rel_small_shrines_01_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_small_shrines_01_over");
		public static BaseImage r_building_panel_bld_civ_rel_small_shrines_02 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_small_shrines_02");
		public static BaseImage r_building_panel_bld_civ_rel_small_shrines_02_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_small_shrines_02_over");
		public static BaseImage r_building_panel_bld_civ_rel_small_shrines_03 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_small_shrines_03");
		public static BaseImage r_building_panel_bld_civ_rel_small_shrines_03_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_small_shrines_03_over");
		public static BaseImage r_building_panel_bld_civ_rel_small_shrines_04 = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_small_shrines_04");
		public static BaseImage r_building_panel_bld_civ_rel_small_shrines_04_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_civ_rel_small_shrines_04_over");
		/// <summary>
		/// The five ent images, each paired with its _over file.
		/// </summary>
		public static BaseImage r_building_panel_bld_ent_dancing_bear = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_ent_dancing_bear");
		public static BaseImage r_building_panel_bld_ent_dancing_bear_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_ent_dancing_bear_over");
		public static BaseImage r_building_panel_bld_ent_jesters_court = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_ent_jesters_court");
		public static BaseImage r_building_panel_bld_ent_jesters_court_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_ent_jesters_court_over");
		public static BaseImage r_building_panel_bld_ent_maypole = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_ent_maypole");
		public static BaseImage r_building_panel_bld_ent_maypole_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_ent_maypole_over");
		public static BaseImage r_building_panel_bld_ent_theatre = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_ent_theatre");
		public static BaseImage r_building_panel_bld_ent_theatre_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_ent_theatre_over");
		public static BaseImage r_building_panel_bld_ent_troubadours_arbor = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_ent_troubadours_arbor");
		public static BaseImage r_building_panel_bld_ent_troubadours_arbor_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_ent_troubadours_arbor_over");
		/// <summary>
		/// The icon_food images, nine buildings, each paired with its _over file.
		/// </summary>
		public static BaseImage r_building_panel_bld_icon_food_apple_orchard = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_apple_orchard");
		public static BaseImage r_building_panel_bld_icon_food_apple_orchard_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_apple_orchard_over");
		public static BaseImage r_building_panel_bld_icon_food_bakery = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_bakery");
		public static BaseImage r_building_panel_bld_icon_food_bakery_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_bakery_over");
		public static BaseImage r_building_panel_bld_icon_food_brewery = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_brewery");
		public static BaseImage r_building_panel_bld_icon_food_brewery_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_brewery_over");
		public static BaseImage r_building_panel_bld_icon_food_dairy_farm = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_dairy_farm");
		public static BaseImage r_building_panel_bld_icon_food_dairy_farm_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_dairy_farm_over");
		public static BaseImage r_building_panel_bld_icon_food_fishing_jetty = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_fishing_jetty");
		public static BaseImage r_building_panel_bld_icon_food_fishing_jetty_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_fishing_jetty_over");
		public static BaseImage r_building_panel_bld_icon_food_granary = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_granary");
		public static BaseImage r_building_panel_bld_icon_food_granary_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_granary_over");
		public static BaseImage r_building_panel_bld_icon_food_inn = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_inn");
		public static BaseImage r_building_panel_bld_icon_food_inn_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_inn_over");
		public static BaseImage r_building_panel_bld_icon_food_pig_farm = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_pig_farm");
		public static BaseImage r_building_panel_bld_icon_food_pig_farm_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_pig_farm_over");
		public static BaseImage r_building_panel_bld_icon_food_vegetable_farm = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_vegetable_farm");
		public static BaseImage r_building_panel_bld_icon_food_vegetable_farm_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_food_vegetable_farm_over");
		/// <summary>
		/// The icon_hon images, seven buildings, each paired with its _over file; names such as
		/// silk_docs and vinyard are looked up exactly as written.
		/// </summary>
		public static BaseImage r_building_panel_bld_icon_hon_carpenters_workshop = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_carpenters_workshop");
		public static BaseImage r_building_panel_bld_icon_hon_carpenters_workshop_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_carpenters_workshop_over");
		public static BaseImage r_building_panel_bld_icon_hon_hunters_hut = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_hunters_hut");
		public static BaseImage r_building_panel_bld_icon_hon_hunters_hut_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_hunters_hut_over");
		public static BaseImage r_building_panel_bld_icon_hon_metalworks_workshop = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_metalworks_workshop");
		public static BaseImage r_building_panel_bld_icon_hon_metalworks_workshop_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_metalworks_workshop_over");
		public static BaseImage r_building_panel_bld_icon_hon_salt_pan = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_salt_pan");
		public static BaseImage r_building_panel_bld_icon_hon_salt_pan_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_salt_pan_over");
		public static BaseImage r_building_panel_bld_icon_hon_silk_docs = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_silk_docs");
		public static BaseImage r_building_panel_bld_icon_hon_silk_docs_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_silk_docs_over");
		public static BaseImage r_building_panel_bld_icon_hon_spice_docs = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_spice_docs");
		public static BaseImage r_building_panel_bld_icon_hon_spice_docs_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_spice_docs_over");
		public static BaseImage r_building_panel_bld_icon_hon_tailers_workshop = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_tailers_workshop");
		public static BaseImage r_building_panel_bld_icon_hon_tailers_workshop_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_tailers_workshop_over");
		public static BaseImage r_building_panel_bld_icon_hon_vinyard = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_vinyard");
		public static BaseImage r_building_panel_bld_icon_hon_vinyard_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_hon_vinyard_over");
		/// <summary>
		/// The icon_ind images, six buildings, each paired with its _over file.
		/// </summary>
		public static BaseImage r_building_panel_bld_icon_ind_iron_mine = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_iron_mine");
		public static BaseImage r_building_panel_bld_icon_ind_iron_mine_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_iron_mine_over");
		public static BaseImage r_building_panel_bld_icon_ind_market = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_market");
		public static BaseImage r_building_panel_bld_icon_ind_market_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_market_over");
		public static BaseImage r_building_panel_bld_icon_ind_pitch_rig = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_pitch_rig");
		public static BaseImage r_building_panel_bld_icon_ind_pitch_rig_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_pitch_rig_over");
		public static BaseImage r_building_panel_bld_icon_ind_stockpile = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_stockpile");
		public static BaseImage r_building_panel_bld_icon_ind_stockpile_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_stockpile_over");
		public static BaseImage r_building_panel_bld_icon_ind_stone_quarry = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_stone_quarry");
		public static BaseImage r_building_panel_bld_icon_ind_stone_quarry_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_stone_quarry_over");
		public static BaseImage r_building_panel_bld_icon_ind_woodcutters_hut = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_woodcutters_hut");
		public static BaseImage r_building_panel_bld_icon_ind_woodcutters_hut_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_ind_woodcutters_hut_over");
		/// <summary>
		/// The icon_mil images, five buildings, each paired with its _over file.
		/// </summary>
		public static BaseImage r_building_panel_bld_icon_mil_armourer = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_mil_armourer");
		public static BaseImage r_building_panel_bld_icon_mil_armourer_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_mil_armourer_over");
		public static BaseImage r_building_panel_bld_icon_mil_blacksmith = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_mil_blacksmith");
		public static BaseImage r_building_panel_bld_icon_mil_blacksmith_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_mil_blacksmith_over");
		public static BaseImage r_building_panel_bld_icon_mil_fletcher = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_mil_fletcher");
		public static BaseImage r_building_panel_bld_icon_mil_fletcher_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_mil_fletcher_over");
		public static BaseImage r_building_panel_bld_icon_mil_pole_turner = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_mil_pole_turner");
		public static BaseImage r_building_panel_bld_icon_mil_pole_turner_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_mil_pole_turner_over");
		public static BaseImage r_building_panel_bld_icon_mil_siege_workshop = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_mil_siege_workshop");
		public static BaseImage r_building_panel_bld_icon_mil_siege_workshop_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_icon_mil_siege_workshop_over");
		/// <summary>
		/// The four jus images close the buildings folder, each paired with its _over file.
		/// </summary>
		public static BaseImage r_building_panel_bld_jus_burning_post = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_jus_burning_post");
		public static BaseImage r_building_panel_bld_jus_burning_post_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_jus_burning_post_over");
		public static BaseImage r_building_panel_bld_jus_gibbet = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_jus_gibbet");
		public static BaseImage r_building_panel_bld_jus_gibbet_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_jus_gibbet_over");
		public static BaseImage r_building_panel_bld_jus_stocks = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_jus_stocks");
		public static BaseImage r_building_panel_bld_jus_stocks_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_jus_stocks_over");
		public static BaseImage r_building_panel_bld_jus_stretching_rack = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_jus_stretching_rack");
		public static BaseImage r_building_panel_bld_jus_stretching_rack_over = new BaseImage(AssetPaths.AssetIconsBuildings, "r_building_panel_bld_jus_stretching_rack_over");

		/// <summary>
		/// The capital folder opens with the parish icon, four TitleIcon images and four
		/// donate_type images, one file each.
		/// </summary>
		public static BaseImage ParishIcon = new BaseImage(AssetPaths.AssetIconsCapital, "ParishIcon");
		public static BaseImage TitleIcon_Governor = new BaseImage(AssetPaths.AssetIconsCapital, "TitleIcon_Governor");
		public static BaseImage TitleIcon_King = new BaseImage(AssetPaths.AssetIconsCapital, "TitleIcon_King");
		public static BaseImage TitleIcon_Sheriff = new BaseImage(AssetPaths.AssetIconsCapital, "TitleIcon_Sheriff");
		public static BaseImage TitleIcon_Steward = new BaseImage(AssetPaths.AssetIconsCapital, "TitleIcon_Steward");
		public static BaseImage donate_type_banquet = new BaseImage(AssetPaths.AssetIconsCapital, "donate_type_banquet");
		public static BaseImage donate_type_food = new BaseImage(AssetPaths.AssetIconsCapital, "donate_type_food");
		public static BaseImage donate_type_resources = new BaseImage(AssetPaths.AssetIconsCapital, "donate_type_resources");
		public static BaseImage donate_type_weapons = new BaseImage(AssetPaths.AssetIconsCapital, "donate_type_weapons");
		/// <summary>
		/// 44 town building images follow, and here each comes as a _normal file paired with an
		/// _over file. Because of the ordinal ordering, names that start with a capital, such as
		/// Labourersbillets and Woodcutter, sort before ale.
		/// </summary>
		public static BaseImage townbuilding_Labourersbillets_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_Labourersbillets_normal");
		public static BaseImage townbuilding_Labourersbillets_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_Labourersbillets_over");
		public static BaseImage townbuilding_Woodcutter_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_Woodcutter_normal");
		public static BaseImage townbuilding_Woodcutter_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_Woodcutter_over");
		public static BaseImage townbuilding_ale_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_ale_normal");
		public static BaseImage townbuilding_ale_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_ale_over");
		public static BaseImage townbuilding_apples_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_apples_normal");
		public static BaseImage townbuilding_apples_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_apples_over");
		public static BaseImage townbuilding_archeryrange_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_archeryrange_normal");
		public static BaseImage townbuilding_archeryrange_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_archeryrange_over");
		public static BaseImage townbuilding_architectsguild_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_architectsguild_normal");
		public static BaseImage townbuilding_architectsguild_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_architectsguild_over");
		public static BaseImage townbuilding_armour_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_armour_normal");
		public static BaseImage townbuilding_armour_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_armour_over");
		public static BaseImage townbuilding_ballistamaker_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_ballistamaker_normal");
		public static BaseImage townbuilding_ballistamaker_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_ballistamaker_over");
		public static BaseImage townbuilding_barracks_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_barracks_normal");
		public static BaseImage townbuilding_barracks_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_barracks_over");
		public static BaseImage townbuilding_bows_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_bows_normal");
		public static BaseImage townbuilding_bows_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_bows_over");
		public static BaseImage townbuilding_bread_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_bread_normal");
		public static BaseImage townbuilding_bread_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_bread_over");
		public static BaseImage townbuilding_carpenter_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_carpenter_normal");
		public static BaseImage townbuilding_carpenter_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_carpenter_over");
		public static BaseImage townbuilding_castellanshouse_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_castellanshouse_normal");
		public static BaseImage townbuilding_castellanshouse_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_castellanshouse_over");
		public static BaseImage townbuilding_catapults_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_catapults_normal");
		public static BaseImage townbuilding_catapults_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_catapults_over");
		public static BaseImage townbuilding_cheese_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_cheese_normal");
		public static BaseImage townbuilding_cheese_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_cheese_over");
		public static BaseImage townbuilding_church_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_church_normal");
		public static BaseImage townbuilding_church_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_church_over");
		public static BaseImage townbuilding_combatarena_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_combatarena_normal");
		public static BaseImage townbuilding_combatarena_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_combatarena_over");
		public static BaseImage townbuilding_fish_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_fish_normal");
		public static BaseImage townbuilding_fish_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_fish_over");
		public static BaseImage townbuilding_iron_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_iron_normal");
		public static BaseImage townbuilding_iron_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_iron_over");
		public static BaseImage townbuilding_meat_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_meat_normal");
		public static BaseImage townbuilding_meat_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_meat_over");
		public static BaseImage townbuilding_metalware_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_metalware_normal");
		public static BaseImage townbuilding_metalware_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_metalware_over");
		public static BaseImage townbuilding_militaryschool_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_militaryschool_normal");
		public static BaseImage townbuilding_militaryschool_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_militaryschool_over");
		public static BaseImage townbuilding_peasntshall_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_peasntshall_normal");
		public static BaseImage townbuilding_peasntshall_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_peasntshall_over");
		public static BaseImage townbuilding_pikemandrillyard_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_pikemandrillyard_normal");
		public static BaseImage townbuilding_pikemandrillyard_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_pikemandrillyard_over");
		public static BaseImage townbuilding_pikes_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_pikes_normal");
		public static BaseImage townbuilding_pikes_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_pikes_over");
		public static BaseImage townbuilding_pitch_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_pitch_normal");
		public static BaseImage townbuilding_pitch_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_pitch_over");
		public static BaseImage townbuilding_salt_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_salt_normal");
		public static BaseImage townbuilding_salt_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_salt_over");
		public static BaseImage townbuilding_sergeantsatarmsoffice_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_sergeantsatarmsoffice_normal");
		public static BaseImage townbuilding_sergeantsatarmsoffice_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_sergeantsatarmsoffice_over");
		public static BaseImage townbuilding_siegeengineersguild_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_siegeengineersguild_normal");
		public static BaseImage townbuilding_siegeengineersguild_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_siegeengineersguild_over");
		public static BaseImage townbuilding_silk_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_silk_normal");
		public static BaseImage townbuilding_silk_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_silk_over");
		public static BaseImage townbuilding_spice_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_spice_normal");
		public static BaseImage townbuilding_spice_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_spice_over");
		public static BaseImage townbuilding_stables_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_stables_normal");
		public static BaseImage townbuilding_stables_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_stables_over");
		public static BaseImage townbuilding_statue_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_statue_normal");
		public static BaseImage townbuilding_statue_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_statue_over");
		public static BaseImage townbuilding_stonequarry_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_stonequarry_normal");
		public static BaseImage townbuilding_stonequarry_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_stonequarry_over");
		public static BaseImage townbuilding_supplydepot_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_supplydepot_normal");
		public static BaseImage townbuilding_supplydepot_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_supplydepot_over");
		public static BaseImage townbuilding_sword_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_sword_normal");
		public static BaseImage townbuilding_sword_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_sword_over");
		public static BaseImage townbuilding_tailor_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_tailor_normal");
		public static BaseImage townbuilding_tailor_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_tailor_over");
		public static BaseImage townbuilding_towngarden_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_towngarden_normal");
		public static BaseImage townbuilding_towngarden_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_towngarden_over");
		public static BaseImage townbuilding_townhall_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_townhall_normal");
		public static BaseImage townbuilding_townhall_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_townhall_over");
		public static BaseImage townbuilding_tunnellorsguild_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_tunnellorsguild_normal");
		public static BaseImage townbuilding_tunnellorsguild_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_tunnellorsguild_over");
		public static BaseImage townbuilding_turretmaker_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_turretmaker_normal");
		public static BaseImage townbuilding_turretmaker_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_turretmaker_over");
		public static BaseImage townbuilding_veg_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_veg_normal");
		public static BaseImage townbuilding_veg_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_veg_over");
		public static BaseImage townbuilding_venison_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_venison_normal");
		public static BaseImage townbuilding_venison_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_venison_over");
		public static BaseImage townbuilding_wine_normal = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_wine_normal");
		public static BaseImage townbuilding_wine_over = new BaseImage(AssetPaths.AssetIconsCapital, "townbuilding_wine_over");

		/// <summary>
		/// The cards folder mixes single pictures with pieces meant to be laid side by side; the
		/// named pieces are listed at the lines that follow.
		/// </summary>
		public static BaseImage CardBackBig = new BaseImage(AssetPaths.AssetIconsCards, "CardBackBig");
		public static BaseImage CardPacks = new BaseImage(AssetPaths.AssetIconsCards, "CardPacks");
		public static BaseImage CircleCardMask = new BaseImage(AssetPaths.AssetIconsCards, "CircleCardMask");
		public static BaseImage IncentiviseRegistration = new BaseImage(AssetPaths.AssetIconsCards, "IncentiviseRegistration");
		public static BaseImage card_circles_card = new BaseImage(AssetPaths.AssetIconsCards, "card_circles_card");
		public static BaseImage storeVeteranCard = new BaseImage(AssetPaths.AssetIconsCards, "storeVeteranCard");
		/// <summary>
		/// The store button comes in three files, L, M and R.
		/// </summary>
		public static BaseImage store_button_L = new BaseImage(AssetPaths.AssetIconsCards, "store_button_L");
		public static BaseImage store_button_M = new BaseImage(AssetPaths.AssetIconsCards, "store_button_M");
		public static BaseImage store_button_R = new BaseImage(AssetPaths.AssetIconsCards, "store_button_R");
		public static BaseImage store_buy_cards_icon = new BaseImage(AssetPaths.AssetIconsCards, "store_buy_cards_icon");
		/// <summary>
		/// store_buy_crowns is numbered 1 to 8, one file per number.
		/// </summary>
		public static BaseImage store_buy_crowns_1 = new BaseImage(AssetPaths.AssetIconsCards, "store_buy_crowns_1");
		public static BaseImage store_buy_crowns_2 = new BaseImage(AssetPaths.AssetIconsCards, "store_buy_crowns_2");
		public static BaseImage store_buy_crowns_3 = new BaseImage(AssetPaths.AssetIconsCards, "store_buy_crowns_3");
		public static BaseImage store_buy_crowns_4 = new BaseImage(AssetPaths.AssetIconsCards, "store_buy_crowns_4");
		public static BaseImage store_buy_crowns_5 = new BaseImage(AssetPaths.AssetIconsCards, "store_buy_crowns_5");
		public static BaseImage store_buy_crowns_6 = new BaseImage(AssetPaths.AssetIconsCards, "store_buy_crowns_6");
		public static BaseImage store_buy_crowns_7 = new BaseImage(AssetPaths.AssetIconsCards, "store_buy_crowns_7");
		public static BaseImage store_buy_crowns_8 = new BaseImage(AssetPaths.AssetIconsCards, "store_buy_crowns_8");
		public static BaseImage store_card_stack = new BaseImage(AssetPaths.AssetIconsCards, "store_card_stack");
		public static BaseImage store_cards_unknown_x3 = new BaseImage(AssetPaths.AssetIconsCards, "store_cards_unknown_x3");
		public static BaseImage store_circle = new BaseImage(AssetPaths.AssetIconsCards, "store_circle");
		public static BaseImage store_circle_cross = new BaseImage(AssetPaths.AssetIconsCards, "store_circle_cross");
		/// <summary>
		/// The clear inset comes in L, M and R pieces, like the solid inset further down.
		/// </summary>
		public static BaseImage store_clear_inset_L = new BaseImage(AssetPaths.AssetIconsCards, "store_clear_inset_L");
		public static BaseImage store_clear_inset_M = new BaseImage(AssetPaths.AssetIconsCards, "store_clear_inset_M");
		public static BaseImage store_clear_inset_R = new BaseImage(AssetPaths.AssetIconsCards, "store_clear_inset_R");
		public static BaseImage store_coin = new BaseImage(AssetPaths.AssetIconsCards, "store_coin");
		public static BaseImage store_crowns_popular = new BaseImage(AssetPaths.AssetIconsCards, "store_crowns_popular");
		public static BaseImage store_crowns_stack = new BaseImage(AssetPaths.AssetIconsCards, "store_crowns_stack");
		public static BaseImage store_free_cards_icon = new BaseImage(AssetPaths.AssetIconsCards, "store_free_cards_icon");
		/// <summary>
		/// Two arrow files, left and right, are followed by six green outline pieces: four corners
		/// (BL, BR, TL, TR) and the two straight runs, LR and TB.
		/// </summary>
		public static BaseImage store_green_arrow_left = new BaseImage(AssetPaths.AssetIconsCards, "store_green_arrow_left");
		public static BaseImage store_green_arrow_right = new BaseImage(AssetPaths.AssetIconsCards, "store_green_arrow_right");
		public static BaseImage store_green_outline_BL = new BaseImage(AssetPaths.AssetIconsCards, "store_green_outline_BL");
		public static BaseImage store_green_outline_BR = new BaseImage(AssetPaths.AssetIconsCards, "store_green_outline_BR");
		public static BaseImage store_green_outline_LR = new BaseImage(AssetPaths.AssetIconsCards, "store_green_outline_LR");
		public static BaseImage store_green_outline_TB = new BaseImage(AssetPaths.AssetIconsCards, "store_green_outline_TB");
		public static BaseImage store_green_outline_TL = new BaseImage(AssetPaths.AssetIconsCards, "store_green_outline_TL");
		public static BaseImage store_green_outline_TR = new BaseImage(AssetPaths.AssetIconsCards, "store_green_outline_TR");
		public static BaseImage store_padlock = new BaseImage(AssetPaths.AssetIconsCards, "store_padlock");
		/// <summary>
		/// The store panel comes in nine pieces, rows T, M and B crossed with columns L, M and R,
		/// declared in ordinal order rather than row by row.
		/// </summary>
		public static BaseImage store_panel_BL = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_BL");
		public static BaseImage store_panel_BM = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_BM");
		public static BaseImage store_panel_BR = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_BR");
		public static BaseImage store_panel_ML = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_ML");
		public static BaseImage store_panel_MM = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_MM");
		public static BaseImage store_panel_MR = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_MR");
		public static BaseImage store_panel_TL = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_TL");
		public static BaseImage store_panel_TM = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_TM");
		public static BaseImage store_panel_TR = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_TR");
		/// <summary>
		/// The highlight panel has the same nine-piece layout as the plain panel above.
		/// </summary>
		public static BaseImage store_panel_highlight_BL = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_highlight_BL");
		public static BaseImage store_panel_highlight_BM = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_highlight_BM");
		public static BaseImage store_panel_highlight_BR = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_highlight_BR");
		public static BaseImage store_panel_highlight_ML = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_highlight_ML");
		public static BaseImage store_panel_highlight_MM = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_highlight_MM");
		public static BaseImage store_panel_highlight_MR = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_highlight_MR");
		public static BaseImage store_panel_highlight_TL = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_highlight_TL");
		public static BaseImage store_panel_highlight_TM = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_highlight_TM");
		public static BaseImage store_panel_highlight_TR = new BaseImage(AssetPaths.AssetIconsCards, "store_panel_highlight_TR");
		public static BaseImage store_premiumoffer_banner = new BaseImage(AssetPaths.AssetIconsCards, "store_premiumoffer_banner");
		public static BaseImage store_premiumoffer_chest = new BaseImage(AssetPaths.AssetIconsCards, "store_premiumoffer_chest");
		public static BaseImage store_sale_banner = new BaseImage(AssetPaths.AssetIconsCards, "store_sale_banner");
		public static BaseImage store_sale_sparkle = new BaseImage(AssetPaths.AssetIconsCards, "store_sale_sparkle");
		/// <summary>
		/// The solid inset comes in the same L, M and R pieces as the clear inset.
		/// </summary>
		public static BaseImage store_solid_inset_L = new BaseImage(AssetPaths.AssetIconsCards, "store_solid_inset_L");
		public static BaseImage store_solid_inset_M = new BaseImage(AssetPaths.AssetIconsCards, "store_solid_inset_M");
		public static BaseImage store_solid_inset_R = new BaseImage(AssetPaths.AssetIconsCards, "store_solid_inset_R");
		public static BaseImage store_tokens_icon = new BaseImage(AssetPaths.AssetIconsCards, "store_tokens_icon");
		public static BaseImage store_veteran_cards = new BaseImage(AssetPaths.AssetIconsCards, "store_veteran_cards");
		/// <summary>
		/// Only levels 1, 2, 3, 5, 6, 7, 8 and 10 have a store_veteran_lvl file; lvl_10 sorts
		/// directly after lvl_1.
		/// </summary>
		public static BaseImage store_veteran_lvl_1 = new BaseImage(AssetPaths.AssetIconsCards, "store_veteran_lvl_1");
		public static BaseImage store_veteran_lvl_10 = new BaseImage(AssetPaths.AssetIconsCards, "store_veteran_lvl_10");
		public static BaseImage store_veteran_lvl_2 = new BaseImage(AssetPaths.AssetIconsCards, "store_veteran_lvl_2");
		public static BaseImage store_veteran_lvl_3 = new BaseImage(AssetPaths.AssetIconsCards, "store_veteran_lvl_3");
		public static BaseImage store_veteran_lvl_5 = new BaseImage(AssetPaths.AssetIconsCards, "store_veteran_lvl_5");
		public static BaseImage store_veteran_lvl_6 = new BaseImage(AssetPaths.AssetIconsCards, "store_veteran_lvl_6");
		public static BaseImage store_veteran_lvl_7 = new BaseImage(AssetPaths.AssetIconsCards, "store_veteran_lvl_7");
		public static BaseImage store_veteran_lvl_8 = new BaseImage(AssetPaths.AssetIconsCards, "store_veteran_lvl_8");
		/// <summary>
		/// Nine token_benefits pictures, one file each.
		/// </summary>
		public static BaseImage token_benefits_advanced_trading = new BaseImage(AssetPaths.AssetIconsCards, "token_benefits_advanced_trading");
		public static BaseImage token_benefits_auto_attack = new BaseImage(AssetPaths.AssetIconsCards, "token_benefits_auto_attack");
		public static BaseImage token_benefits_auto_recruiting = new BaseImage(AssetPaths.AssetIconsCards, "token_benefits_auto_recruiting");
		public static BaseImage token_benefits_auto_scouting = new BaseImage(AssetPaths.AssetIconsCards, "token_benefits_auto_scouting");
		public static BaseImage token_benefits_auto_trading = new BaseImage(AssetPaths.AssetIconsCards, "token_benefits_auto_trading");
		public static BaseImage token_benefits_building_queue = new BaseImage(AssetPaths.AssetIconsCards, "token_benefits_building_queue");
		public static BaseImage token_benefits_research_queue = new BaseImage(AssetPaths.AssetIconsCards, "token_benefits_research_queue");
		public static BaseImage token_benefits_vacation_mode = new BaseImage(AssetPaths.AssetIconsCards, "token_benefits_vacation_mode");
		public static BaseImage token_benefits_village_overview = new BaseImage(AssetPaths.AssetIconsCards, "token_benefits_village_overview");

		/// <summary>
		/// The castle folder holds ten Btn_ images, three brush files (1x1, 3x3 and 5x5) and one
		/// castlescreen image.
		/// </summary>
		public static BaseImage Btn_Archer = new BaseImage(AssetPaths.AssetIconsCastle, "Btn_Archer");
		public static BaseImage Btn_Captain = new BaseImage(AssetPaths.AssetIconsCastle, "Btn_Captain");
		public static BaseImage Btn_Catapult = new BaseImage(AssetPaths.AssetIconsCastle, "Btn_Catapult");
		public static BaseImage Btn_Moat = new BaseImage(AssetPaths.AssetIconsCastle, "Btn_Moat");
		public static BaseImage Btn_Peasant = new BaseImage(AssetPaths.AssetIconsCastle, "Btn_Peasant");
		public static BaseImage Btn_Pikeman = new BaseImage(AssetPaths.AssetIconsCastle, "Btn_Pikeman");
		public static BaseImage Btn_Pits = new BaseImage(AssetPaths.AssetIconsCastle, "Btn_Pits");
		public static BaseImage Btn_StoneWall = new BaseImage(AssetPaths.AssetIconsCastle, "Btn_StoneWall");
		public static BaseImage Btn_Swordsman = new BaseImage(AssetPaths.AssetIconsCastle, "Btn_Swordsman");
		public static BaseImage Btn_WoodWall = new BaseImage(AssetPaths.AssetIconsCastle, "Btn_WoodWall");
		public static BaseImage brush1x1 = new BaseImage(AssetPaths.AssetIconsCastle, "brush1x1");
		public static BaseImage brush3x3 = new BaseImage(AssetPaths.AssetIconsCastle, "brush3x3");
		public static BaseImage brush5x5 = new BaseImage(AssetPaths.AssetIconsCastle, "brush5x5");
		public static BaseImage castlescreen_take_from_castle = new BaseImage(AssetPaths.AssetIconsCastle, "castlescreen_take_from_castle");
		/// <summary>
		/// The r_building_miltary images are spelled as they stand; archer, peasent, pikemen and
		/// swordsman each also have a _green file of their own.
		/// </summary>
		public static BaseImage r_building_miltary_archer = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_archer");
		public static BaseImage r_building_miltary_archer_green = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_archer_green");
		public static BaseImage r_building_miltary_ballista = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_ballista");
		public static BaseImage r_building_miltary_bombard = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_bombard");
		public static BaseImage r_building_miltary_captain_normal = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_captain_normal");
		public static BaseImage r_building_miltary_gatehouse = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_gatehouse");
		public static BaseImage r_building_miltary_gatehouse_wood = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_gatehouse_wood");
		public static BaseImage r_building_miltary_greattower = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_greattower");
		public static BaseImage r_building_miltary_guardhouse = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_guardhouse");
		public static BaseImage r_building_miltary_killingpits = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_killingpits");
		public static BaseImage r_building_miltary_largetower = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_largetower");
		public static BaseImage r_building_miltary_lookouttower = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_lookouttower");
		public static BaseImage r_building_miltary_moat = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_moat");
		public static BaseImage r_building_miltary_oilpots = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_oilpots");
		public static BaseImage r_building_miltary_peasent = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_peasent");
		public static BaseImage r_building_miltary_peasent_green = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_peasent_green");
		public static BaseImage r_building_miltary_pikemen = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_pikemen");
		public static BaseImage r_building_miltary_pikemen_green = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_pikemen_green");
		public static BaseImage r_building_miltary_smalltower = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_smalltower");
		public static BaseImage r_building_miltary_smelter = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_smelter");
		public static BaseImage r_building_miltary_stonewall = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_stonewall");
		public static BaseImage r_building_miltary_swordsman = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_swordsman");
		public static BaseImage r_building_miltary_swordsman_green = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_swordsman_green");
		public static BaseImage r_building_miltary_tunnels = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_tunnels");
		public static BaseImage r_building_miltary_turrets = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_turrets");
		public static BaseImage r_building_miltary_woodtower = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_woodtower");
		public static BaseImage r_building_miltary_woodwall = new BaseImage(AssetPaths.AssetIconsCastle, "r_building_miltary_woodwall");

		/// <summary>
		/// Only these four commodity files are fixed fields. getCommodity64DSImage builds other
		/// names in the same folder from a building number through named, and never returns one of
		/// these objects.
		/// </summary>
		public static BaseImage com_64_iron_DS = new BaseImage(AssetPaths.AssetIconsCommodities, "com_64_iron_DS");
		public static BaseImage com_64_money_DS = new BaseImage(AssetPaths.AssetIconsCommodities, "com_64_money_DS");
		public static BaseImage com_64_stone_DS = new BaseImage(AssetPaths.AssetIconsCommodities, "com_64_stone_DS");
		public static BaseImage com_64_wood_DS = new BaseImage(AssetPaths.AssetIconsCommodities, "com_64_wood_DS");

		/// <summary>
		/// The free cards folder holds eleven Advent files, ten ContestReward files, one
		/// Contest_GenericArt and five PrizeWheel files.
		/// </summary>
		public static BaseImage AdventAnotherGo = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventAnotherGo");
		public static BaseImage AdventBackground = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventBackground");
		public static BaseImage AdventInstruction = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventInstruction");
		public static BaseImage AdventLose = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventLose");
		public static BaseImage AdventPresent = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventPresent");
		public static BaseImage AdventPresentBottom = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventPresentBottom");
		public static BaseImage AdventPresentShadow = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventPresentShadow");
		public static BaseImage AdventPresentTop = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventPresentTop");
		public static BaseImage AdventSuccess = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventSuccess");
		public static BaseImage AdventTitle = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventTitle");
		public static BaseImage AdventTomorrow = new BaseImage(AssetPaths.AssetIconsFreeCards, "AdventTomorrow");
		public static BaseImage ContestReward_Faith = new BaseImage(AssetPaths.AssetIconsFreeCards, "ContestReward_Faith");
		public static BaseImage ContestReward_GenericWheelSpin = new BaseImage(AssetPaths.AssetIconsFreeCards, "ContestReward_GenericWheelSpin");
		public static BaseImage ContestReward_Gold = new BaseImage(AssetPaths.AssetIconsFreeCards, "ContestReward_Gold");
		public static BaseImage ContestReward_Honour = new BaseImage(AssetPaths.AssetIconsFreeCards, "ContestReward_Honour");
		public static BaseImage ContestReward_ShieldCharges = new BaseImage(AssetPaths.AssetIconsFreeCards, "ContestReward_ShieldCharges");
		/// <summary>
		/// WheelSpin1 to WheelSpin5 are the pictures GetPrizeWheelTierImage returns for tiers 1 to
		/// 5.
		/// </summary>
		public static BaseImage ContestReward_WheelSpin1 = new BaseImage(AssetPaths.AssetIconsFreeCards, "ContestReward_WheelSpin1");
		public static BaseImage ContestReward_WheelSpin2 = new BaseImage(AssetPaths.AssetIconsFreeCards, "ContestReward_WheelSpin2");
		public static BaseImage ContestReward_WheelSpin3 = new BaseImage(AssetPaths.AssetIconsFreeCards, "ContestReward_WheelSpin3");
		public static BaseImage ContestReward_WheelSpin4 = new BaseImage(AssetPaths.AssetIconsFreeCards, "ContestReward_WheelSpin4");
		public static BaseImage ContestReward_WheelSpin5 = new BaseImage(AssetPaths.AssetIconsFreeCards, "ContestReward_WheelSpin5");
		/// <summary>
		/// GetPrizeWheelTierImage falls back to ContestReward_GenericWheelSpin, not to this image.
		/// </summary>
		public static BaseImage Contest_GenericArt = new BaseImage(AssetPaths.AssetIconsFreeCards, "Contest_GenericArt");
		public static BaseImage PrizeWheel_Arrow = new BaseImage(AssetPaths.AssetIconsFreeCards, "PrizeWheel_Arrow");
		public static BaseImage PrizeWheel_ArrowBlur1 = new BaseImage(AssetPaths.AssetIconsFreeCards, "PrizeWheel_ArrowBlur1");
		public static BaseImage PrizeWheel_ArrowBlur2 = new BaseImage(AssetPaths.AssetIconsFreeCards, "PrizeWheel_ArrowBlur2");
		public static BaseImage PrizeWheel_HighlightNode = new BaseImage(AssetPaths.AssetIconsFreeCards, "PrizeWheel_HighlightNode");
		public static BaseImage PrizeWheel_Wheel = new BaseImage(AssetPaths.AssetIconsFreeCards, "PrizeWheel_Wheel");

		/// <summary>
		/// The eight age_ files are in ordinal order (domination, fifth, first, ...), not in the
		/// order of the ages.
		/// </summary>
		public static BaseImage age_domination = new BaseImage(AssetPaths.AssetIconsGlory, "age_domination");
		public static BaseImage age_fifth = new BaseImage(AssetPaths.AssetIconsGlory, "age_fifth");
		public static BaseImage age_first = new BaseImage(AssetPaths.AssetIconsGlory, "age_first");
		public static BaseImage age_fourth = new BaseImage(AssetPaths.AssetIconsGlory, "age_fourth");
		public static BaseImage age_second = new BaseImage(AssetPaths.AssetIconsGlory, "age_second");
		public static BaseImage age_seventh = new BaseImage(AssetPaths.AssetIconsGlory, "age_seventh");
		public static BaseImage age_sixth = new BaseImage(AssetPaths.AssetIconsGlory, "age_sixth");
		public static BaseImage age_third = new BaseImage(AssetPaths.AssetIconsGlory, "age_third");
		public static BaseImage glory_background = new BaseImage(AssetPaths.AssetIconsGlory, "glory_background");
		/// <summary>
		/// glory_flag comes in nine pieces: four corners, four sides and a middle.
		/// </summary>
		public static BaseImage glory_flag_bottom = new BaseImage(AssetPaths.AssetIconsGlory, "glory_flag_bottom");
		public static BaseImage glory_flag_bottom_left = new BaseImage(AssetPaths.AssetIconsGlory, "glory_flag_bottom_left");
		public static BaseImage glory_flag_bottom_right = new BaseImage(AssetPaths.AssetIconsGlory, "glory_flag_bottom_right");
		public static BaseImage glory_flag_left = new BaseImage(AssetPaths.AssetIconsGlory, "glory_flag_left");
		public static BaseImage glory_flag_middle = new BaseImage(AssetPaths.AssetIconsGlory, "glory_flag_middle");
		public static BaseImage glory_flag_right = new BaseImage(AssetPaths.AssetIconsGlory, "glory_flag_right");
		public static BaseImage glory_flag_top = new BaseImage(AssetPaths.AssetIconsGlory, "glory_flag_top");
		public static BaseImage glory_flag_top_left = new BaseImage(AssetPaths.AssetIconsGlory, "glory_flag_top_left");
		public static BaseImage glory_flag_top_right = new BaseImage(AssetPaths.AssetIconsGlory, "glory_flag_top_right");
		public static BaseImage glory_star_large = new BaseImage(AssetPaths.AssetIconsGlory, "glory_star_large");

		/// <summary>
		/// Four HonourIllustration files and the HonourMultiplier picture.
		/// </summary>
		public static BaseImage HonourIllustration_ArtsResearch = new BaseImage(AssetPaths.AssetIconsHonour, "HonourIllustration_ArtsResearch");
		public static BaseImage HonourIllustration_Cards = new BaseImage(AssetPaths.AssetIconsHonour, "HonourIllustration_Cards");
		public static BaseImage HonourIllustration_Decorative = new BaseImage(AssetPaths.AssetIconsHonour, "HonourIllustration_Decorative");
		public static BaseImage HonourIllustration_Parish = new BaseImage(AssetPaths.AssetIconsHonour, "HonourIllustration_Parish");
		public static BaseImage HonourMultiplier = new BaseImage(AssetPaths.AssetIconsHonour, "HonourMultiplier");

		/// <summary>
		/// The mail and map panel folders each supply a single image here.
		/// </summary>
		public static BaseImage TimeIcon = new BaseImage(AssetPaths.AssetIconsMail, "TimeIcon");

		public static BaseImage mrhp_reports = new BaseImage(AssetPaths.AssetIconsMapPanel, "mrhp_reports");

		/// <summary>
		/// The misc folder holds buttons, cursors, popover arrows and panel pieces.
		/// </summary>
		public static BaseImage ButtonBaseCircleHighlight = new BaseImage(AssetPaths.AssetIconsMisc, "ButtonBaseCircleHighlight");
		public static BaseImage CircleGlow = new BaseImage(AssetPaths.AssetIconsMisc, "CircleGlow");
		public static BaseImage CircleGradient = new BaseImage(AssetPaths.AssetIconsMisc, "CircleGradient");
		public static BaseImage NotificationPip = new BaseImage(AssetPaths.AssetIconsMisc, "NotificationPip");
		public static BaseImage PopoverArrowDown = new BaseImage(AssetPaths.AssetIconsMisc, "PopoverArrowDown");
		public static BaseImage PopoverArrowRight = new BaseImage(AssetPaths.AssetIconsMisc, "PopoverArrowRight");
		public static BaseImage RadialFillBarFull = new BaseImage(AssetPaths.AssetIconsMisc, "RadialFillBarFull");
		public static BaseImage SettingsButton = new BaseImage(AssetPaths.AssetIconsMisc, "SettingsButton");
		public static BaseImage Starburst = new BaseImage(AssetPaths.AssetIconsMisc, "Starburst");
		public static BaseImage button_132_normal = new BaseImage(AssetPaths.AssetIconsMisc, "button_132_normal");
		public static BaseImage button_132_over = new BaseImage(AssetPaths.AssetIconsMisc, "button_132_over");
		public static BaseImage cursor_cross = new BaseImage(AssetPaths.AssetIconsMisc, "cursor_cross");
		public static BaseImage cursor_hour_glass = new BaseImage(AssetPaths.AssetIconsMisc, "cursor_hour_glass");
		/// <summary>
		/// Fourteen flag_ files in ordinal order of their codes. The static constructor builds a
		/// separate set of login flags, from the logout folder with login_flag_ names, and those do
		/// not share objects with these fields.
		/// </summary>
		public static BaseImage flag_br = new BaseImage(AssetPaths.AssetIconsMisc, "flag_br");
		public static BaseImage flag_de = new BaseImage(AssetPaths.AssetIconsMisc, "flag_de");
		public static BaseImage flag_en = new BaseImage(AssetPaths.AssetIconsMisc, "flag_en");
		public static BaseImage flag_es = new BaseImage(AssetPaths.AssetIconsMisc, "flag_es");
		public static BaseImage flag_eu = new BaseImage(AssetPaths.AssetIconsMisc, "flag_eu");
		public static BaseImage flag_fr = new BaseImage(AssetPaths.AssetIconsMisc, "flag_fr");
		public static BaseImage flag_gb = new BaseImage(AssetPaths.AssetIconsMisc, "flag_gb");
		public static BaseImage flag_it = new BaseImage(AssetPaths.AssetIconsMisc, "flag_it");
		public static BaseImage flag_ph = new BaseImage(AssetPaths.AssetIconsMisc, "flag_ph");
		public static BaseImage flag_pl = new BaseImage(AssetPaths.AssetIconsMisc, "flag_pl");
		public static BaseImage flag_ru = new BaseImage(AssetPaths.AssetIconsMisc, "flag_ru");
		public static BaseImage flag_tr = new BaseImage(AssetPaths.AssetIconsMisc, "flag_tr");
		public static BaseImage flag_us = new BaseImage(AssetPaths.AssetIconsMisc, "flag_us");
		public static BaseImage flag_wd = new BaseImage(AssetPaths.AssetIconsMisc, "flag_wd");
		public static BaseImage int_button_Q_normal = new BaseImage(AssetPaths.AssetIconsMisc, "int_button_Q_normal");
		public static BaseImage int_slidebar_ruler = new BaseImage(AssetPaths.AssetIconsMisc, "int_slidebar_ruler");
		public static BaseImage panel_black_mid_mid = new BaseImage(AssetPaths.AssetIconsMisc, "panel_black_mid_mid");
		public static BaseImage reinforce_slider = new BaseImage(AssetPaths.AssetIconsMisc, "reinforce_slider");

		/// <summary>
		/// Two icons followed by eight monk_ability files.
		/// </summary>
		public static BaseImage MonkIcon = new BaseImage(AssetPaths.AssetIconsMonks, "MonkIcon");
		public static BaseImage VoteIcon = new BaseImage(AssetPaths.AssetIconsMonks, "VoteIcon");
		public static BaseImage monk_ability_absolution = new BaseImage(AssetPaths.AssetIconsMonks, "monk_ability_absolution");
		public static BaseImage monk_ability_blessing = new BaseImage(AssetPaths.AssetIconsMonks, "monk_ability_blessing");
		public static BaseImage monk_ability_excommunication = new BaseImage(AssetPaths.AssetIconsMonks, "monk_ability_excommunication");
		public static BaseImage monk_ability_influence_negative = new BaseImage(AssetPaths.AssetIconsMonks, "monk_ability_influence_negative");
		public static BaseImage monk_ability_influence_positive = new BaseImage(AssetPaths.AssetIconsMonks, "monk_ability_influence_positive");
		public static BaseImage monk_ability_inquisition = new BaseImage(AssetPaths.AssetIconsMonks, "monk_ability_inquisition");
		public static BaseImage monk_ability_interdiction = new BaseImage(AssetPaths.AssetIconsMonks, "monk_ability_interdiction");
		public static BaseImage monk_ability_restoration = new BaseImage(AssetPaths.AssetIconsMonks, "monk_ability_restoration");

		/// <summary>
		/// Eighteen PopIllustration files, five of them weather, then three banquet pictures and
		/// population_head.
		/// </summary>
		public static BaseImage PopIllustration_AICastles = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_AICastles");
		public static BaseImage PopIllustration_Ale = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Ale");
		public static BaseImage PopIllustration_Baddies = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Baddies");
		public static BaseImage PopIllustration_Blessing = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Blessing");
		public static BaseImage PopIllustration_Disease = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Disease");
		public static BaseImage PopIllustration_FineWeather = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_FineWeather");
		public static BaseImage PopIllustration_Gardens = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Gardens");
		public static BaseImage PopIllustration_HeatwaveWeather = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_HeatwaveWeather");
		public static BaseImage PopIllustration_Housing = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Housing");
		public static BaseImage PopIllustration_Inquisition = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Inquisition");
		public static BaseImage PopIllustration_Justice = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Justice");
		public static BaseImage PopIllustration_NotEnclosed = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_NotEnclosed");
		public static BaseImage PopIllustration_OvercastWeather = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_OvercastWeather");
		public static BaseImage PopIllustration_RainWeather = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_RainWeather");
		public static BaseImage PopIllustration_Rations = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Rations");
		public static BaseImage PopIllustration_StormsWeather = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_StormsWeather");
		public static BaseImage PopIllustration_Tax = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Tax");
		public static BaseImage PopIllustration_Wolves = new BaseImage(AssetPaths.AssetIconsPopularity, "PopIllustration_Wolves");
		public static BaseImage banquet1 = new BaseImage(AssetPaths.AssetIconsPopularity, "banquet1");
		public static BaseImage banquet2 = new BaseImage(AssetPaths.AssetIconsPopularity, "banquet2");
		public static BaseImage banquet3 = new BaseImage(AssetPaths.AssetIconsPopularity, "banquet3");
		public static BaseImage population_head = new BaseImage(AssetPaths.AssetIconsPopularity, "population_head");

		/// <summary>
		/// The quests folder supplies one fixed image; its icons come as the quest_icons sprite set
		/// further down.
		/// </summary>
		public static BaseImage TutorialCharacter = new BaseImage(AssetPaths.AssetIconsQuests, "TutorialCharacter");

		/// <summary>
		/// RankAnim_Images23 is loaded under its own name, so it is a file apart from the 23-entry
		/// RankAnim_Images sprite set declared further down.
		/// </summary>
		public static BaseImage RankAnim_Images23 = new BaseImage(AssetPaths.AssetIconsRankAnim, "RankAnim_Images23");
		public static BaseImage RankIcon = new BaseImage(AssetPaths.AssetIconsRankAnim, "RankIcon");

		/// <summary>
		/// 87 research_ill files, one per research illustration, in ordinal order of their names.
		/// </summary>
		public static BaseImage research_ill_animal_husbandry = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_animal_husbandry");
		public static BaseImage research_ill_apple_farming = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_apple_farming");
		public static BaseImage research_ill_architecture = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_architecture");
		public static BaseImage research_ill_armour_working = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_armour_working");
		public static BaseImage research_ill_armoury_capacity = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_armoury_capacity");
		public static BaseImage research_ill_arts = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_arts");
		public static BaseImage research_ill_bakery = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_bakery");
		public static BaseImage research_ill_baptism = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_baptism");
		public static BaseImage research_ill_blacksmithing = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_blacksmithing");
		public static BaseImage research_ill_bounties = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_bounties");
		public static BaseImage research_ill_brewing = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_brewing");
		public static BaseImage research_ill_butchery = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_butchery");
		public static BaseImage research_ill_captains = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_captains");
		public static BaseImage research_ill_carpentry = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_carpentry");
		public static BaseImage research_ill_castellation = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_castellation");
		public static BaseImage research_ill_catapult = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_catapult");
		public static BaseImage research_ill_civil_service = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_civil_service");
		public static BaseImage research_ill_command = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_command");
		public static BaseImage research_ill_commerce = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_commerce");
		public static BaseImage research_ill_confession = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_confession");
		public static BaseImage research_ill_confirmation = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_confirmation");
		public static BaseImage research_ill_conscription = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_conscription");
		public static BaseImage research_ill_construction = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_construction");
		public static BaseImage research_ill_counter_surveillance = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_counter_surveillance");
		public static BaseImage research_ill_craftsmanship = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_craftsmanship");
		public static BaseImage research_ill_dairy_farming = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_dairy_farming");
		public static BaseImage research_ill_defences = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_defences");
		public static BaseImage research_ill_diplomacy = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_diplomacy");
		public static BaseImage research_ill_engineering = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_engineering");
		public static BaseImage research_ill_espionage = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_espionage");
		public static BaseImage research_ill_eucharist = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_eucharist");
		public static BaseImage research_ill_extreme_unction = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_extreme_unction");
		public static BaseImage research_ill_fishing = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_fishing");
		public static BaseImage research_ill_fletching = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_fletching");
		public static BaseImage research_ill_foraging = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_foraging");
		public static BaseImage research_ill_forced_march = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_forced_march");
		public static BaseImage research_ill_forestry = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_forestry");
		public static BaseImage research_ill_fortification = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_fortification");
		public static BaseImage research_ill_gardening = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_gardening");
		public static BaseImage research_ill_granary_capacity = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_granary_capacity");
		public static BaseImage research_ill_hall_capacity = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_hall_capacity");
		public static BaseImage research_ill_hops_farming = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_hops_farming");
		public static BaseImage research_ill_horsemanship = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_horsemanship");
		public static BaseImage research_ill_housing_capacity = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_housing_capacity");
		public static BaseImage research_ill_hunting = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_hunting");
		public static BaseImage research_ill_inn_capacity = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_inn_capacity");
		public static BaseImage research_ill_intelligence_gathering = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_intelligence_gathering");
		public static BaseImage research_ill_iron_mining = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_iron_mining");
		public static BaseImage research_ill_justice = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_justice");
		public static BaseImage research_ill_land_trade = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_land_trade");
		public static BaseImage research_ill_leadership = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_leadership");
		public static BaseImage research_ill_literature = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_literature");
		public static BaseImage research_ill_logistics = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_logistics");
		public static BaseImage research_ill_longbow = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_longbow");
		public static BaseImage research_ill_marriage = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_marriage");
		public static BaseImage research_ill_mathematics = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_mathematics");
		public static BaseImage research_ill_metal_working = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_metal_working");
		public static BaseImage research_ill_ordination = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_ordination");
		public static BaseImage research_ill_philosophy = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_philosophy");
		public static BaseImage research_ill_pig_breeding = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_pig_breeding");
		public static BaseImage research_ill_pike = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_pike");
		public static BaseImage research_ill_pilgrimage = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_pilgrimage");
		public static BaseImage research_ill_pillage = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_pillage");
		public static BaseImage research_ill_pitch_extraction = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_pitch_extraction");
		public static BaseImage research_ill_plough = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_plough");
		public static BaseImage research_ill_pole_turning = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_pole_turning");
		public static BaseImage research_ill_ransacking = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_ransacking");
		public static BaseImage research_ill_sally_forth = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_sally_forth");
		public static BaseImage research_ill_salt_working = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_salt_working");
		public static BaseImage research_ill_scouts = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_scouts");
		public static BaseImage research_ill_siege_mechanics = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_siege_mechanics");
		public static BaseImage research_ill_silk_trade = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_silk_trade");
		public static BaseImage research_ill_spice_trade = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_spice_trade");
		public static BaseImage research_ill_stockpile_capacity = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_stockpile_capacity");
		public static BaseImage research_ill_stone_quarrying = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_stone_quarrying");
		public static BaseImage research_ill_surveillance = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_surveillance");
		public static BaseImage research_ill_sword = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_sword");
		public static BaseImage research_ill_tactics = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_tactics");
		public static BaseImage research_ill_tailoring = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_tailoring");
		public static BaseImage research_ill_theology = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_theology");
		public static BaseImage research_ill_tools = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_tools");
		public static BaseImage research_ill_trade_agreements = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_trade_agreements");
		public static BaseImage research_ill_vaults = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_vaults");
		public static BaseImage research_ill_vegetable_cropping = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_vegetable_cropping");
		public static BaseImage research_ill_weapon_making = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_weapon_making");
		public static BaseImage research_ill_wheat_farming = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_wheat_farming");
		public static BaseImage research_ill_wine_production = new BaseImage(AssetPaths.AssetIconsResearchIllustrations, "research_ill_wine_production");

		/// <summary>
		/// 25 catagory_icons files, spelled as they stand; most end in _normal and seven end in
		/// _pushed, and the suffix is part of each file name.
		/// </summary>
		public static BaseImage catagory_icons_achiever_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_achiever_normal");
		public static BaseImage catagory_icons_aikiller_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_aikiller_normal");
		public static BaseImage catagory_icons_banditslayer_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_banditslayer_normal");
		public static BaseImage catagory_icons_banquet_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_banquet_normal");
		public static BaseImage catagory_icons_blacksmith_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_blacksmith_normal");
		public static BaseImage catagory_icons_brewer_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_brewer_normal");
		public static BaseImage catagory_icons_capture_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_capture_normal");
		public static BaseImage catagory_icons_defender_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_defender_normal");
		public static BaseImage catagory_icons_destroyer_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_destroyer_normal");
		public static BaseImage catagory_icons_donator_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_donator_normal");
		public static BaseImage catagory_icons_factions_pushed = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_factions_pushed");
		public static BaseImage catagory_icons_farmer_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_farmer_normal");
		public static BaseImage catagory_icons_forger_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_forger_normal");
		public static BaseImage catagory_icons_glory_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_glory_normal");
		public static BaseImage catagory_icons_houses_pushed = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_houses_pushed");
		public static BaseImage catagory_icons_killstreak_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_killstreak_normal");
		public static BaseImage catagory_icons_merchant_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_merchant_normal");
		public static BaseImage catagory_icons_parishflags_pushed = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_parishflags_pushed");
		public static BaseImage catagory_icons_pillager_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_pillager_normal");
		public static BaseImage catagory_icons_points_pushed = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_points_pushed");
		public static BaseImage catagory_icons_rank_pushed = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_rank_pushed");
		public static BaseImage catagory_icons_raze_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_raze_normal");
		public static BaseImage catagory_icons_villages_pushed = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_villages_pushed");
		public static BaseImage catagory_icons_wolfbane_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_wolfbane_normal");
		public static BaseImage catagory_icons_worker_normal = new BaseImage(AssetPaths.AssetIconsStats, "catagory_icons_worker_normal");

		/// <summary>
		/// The stock exchange folder supplies one image.
		/// </summary>
		public static BaseImage TradeMenu_AdvancedMode = new BaseImage(AssetPaths.AssetIconsStockExchange, "TradeMenu_AdvancedMode");

		/// <summary>
		/// VillageTabBar has files for 1, 2 and 5 to 8 only. Among the tab_ files, the b variants
		/// (3b, 5b) sort after their plain numbers.
		/// </summary>
		public static BaseImage VillageTabBar_1_Normal = new BaseImage(AssetPaths.AssetIconsTabs, "VillageTabBar_1_Normal");
		public static BaseImage VillageTabBar_2_Normal = new BaseImage(AssetPaths.AssetIconsTabs, "VillageTabBar_2_Normal");
		public static BaseImage VillageTabBar_5_Normal = new BaseImage(AssetPaths.AssetIconsTabs, "VillageTabBar_5_Normal");
		public static BaseImage VillageTabBar_6_Normal = new BaseImage(AssetPaths.AssetIconsTabs, "VillageTabBar_6_Normal");
		public static BaseImage VillageTabBar_7_Normal = new BaseImage(AssetPaths.AssetIconsTabs, "VillageTabBar_7_Normal");
		public static BaseImage VillageTabBar_8_Normal = new BaseImage(AssetPaths.AssetIconsTabs, "VillageTabBar_8_Normal");
		public static BaseImage tab_3_normal = new BaseImage(AssetPaths.AssetIconsTabs, "tab_3_normal");
		public static BaseImage tab_3b_normal = new BaseImage(AssetPaths.AssetIconsTabs, "tab_3b_normal");
		public static BaseImage tab_4_normal = new BaseImage(AssetPaths.AssetIconsTabs, "tab_4_normal");
		public static BaseImage tab_5_normal = new BaseImage(AssetPaths.AssetIconsTabs, "tab_5_normal");
		public static BaseImage tab_5b_normal = new BaseImage(AssetPaths.AssetIconsTabs, "tab_5b_normal");
		public static BaseImage tab_6_normal = new BaseImage(AssetPaths.AssetIconsTabs, "tab_6_normal");
		public static BaseImage tab_capital_normal = new BaseImage(AssetPaths.AssetIconsTabs, "tab_capital_normal");
		public static BaseImage tab_quest_normal = new BaseImage(AssetPaths.AssetIconsTabs, "tab_quest_normal");
		public static BaseImage tab_village_normal = new BaseImage(AssetPaths.AssetIconsTabs, "tab_village_normal");
		public static BaseImage tab_world_normal = new BaseImage(AssetPaths.AssetIconsTabs, "tab_world_normal");

		/// <summary>
		/// 143 touch-interface files, the largest block.
		/// </summary>
		public static BaseImage TouchAbsolution = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchAbsolution");
		public static BaseImage TouchAdvisors = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchAdvisors");
		public static BaseImage TouchAlert = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchAlert");
		public static BaseImage TouchAngryPop = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchAngryPop");
		public static BaseImage TouchArrowBottom = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchArrowBottom");
		public static BaseImage TouchArrowDown = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchArrowDown");
		public static BaseImage TouchArrowLeft = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchArrowLeft");
		public static BaseImage TouchArrowRight = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchArrowRight");
		public static BaseImage TouchArrowTop = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchArrowTop");
		public static BaseImage TouchArrowUp = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchArrowUp");
		public static BaseImage TouchAttacks = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchAttacks");
		public static BaseImage TouchAvatarFrame = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchAvatarFrame");
		public static BaseImage TouchBasket = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBasket");
		public static BaseImage TouchBrowser = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBrowser");
		public static BaseImage TouchBuildButton = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildButton");
		/// <summary>
		/// Building handles come in eight compass directions and resize handles in the four
		/// diagonal corners, one file each.
		/// </summary>
		public static BaseImage TouchBuildingHandleE = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingHandleE");
		public static BaseImage TouchBuildingHandleN = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingHandleN");
		public static BaseImage TouchBuildingHandleNE = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingHandleNE");
		public static BaseImage TouchBuildingHandleNW = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingHandleNW");
		public static BaseImage TouchBuildingHandleS = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingHandleS");
		public static BaseImage TouchBuildingHandleSE = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingHandleSE");
		public static BaseImage TouchBuildingHandleSW = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingHandleSW");
		public static BaseImage TouchBuildingHandleW = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingHandleW");
		public static BaseImage TouchBuildingResizeNE = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingResizeNE");
		public static BaseImage TouchBuildingResizeNW = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingResizeNW");
		public static BaseImage TouchBuildingResizeSE = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingResizeSE");
		public static BaseImage TouchBuildingResizeSW = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchBuildingResizeSW");
		public static BaseImage TouchButtonSquare = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchButtonSquare");
		public static BaseImage TouchButtonSquareLarge = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchButtonSquareLarge");
		public static BaseImage TouchCapture = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCapture");
		/// <summary>
		/// Eight TouchCardCategory files, one per card category picture.
		/// </summary>
		public static BaseImage TouchCardCategory_Army = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCardCategory_Army");
		public static BaseImage TouchCardCategory_Banqueting = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCardCategory_Banqueting");
		public static BaseImage TouchCardCategory_CastleConstruction = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCardCategory_CastleConstruction");
		public static BaseImage TouchCardCategory_Food = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCardCategory_Food");
		public static BaseImage TouchCardCategory_Recent = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCardCategory_Recent");
		public static BaseImage TouchCardCategory_RecruitCost = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCardCategory_RecruitCost");
		public static BaseImage TouchCardCategory_Resources = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCardCategory_Resources");
		public static BaseImage TouchCardCategory_Weapons = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCardCategory_Weapons");
		public static BaseImage TouchCardFlash = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCardFlash");
		public static BaseImage TouchCardGlow = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCardGlow");
		public static BaseImage TouchCastle_Towers = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCastle_Towers");
		public static BaseImage TouchCastle_Walls = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCastle_Walls");
		public static BaseImage TouchCircleArrow = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCircleArrow");
		public static BaseImage TouchCircleFrame = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCircleFrame");
		public static BaseImage TouchClose = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchClose");
		public static BaseImage TouchContest = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchContest");
		public static BaseImage TouchContestPrize = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchContestPrize");
		public static BaseImage TouchCross = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCross");
		public static BaseImage TouchCrowns = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchCrowns");
		public static BaseImage TouchDelete = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchDelete");
		public static BaseImage TouchDesktop = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchDesktop");
		public static BaseImage TouchDiplomacy = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchDiplomacy");
		public static BaseImage TouchDisease = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchDisease");
		public static BaseImage TouchDonate = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchDonate");
		public static BaseImage TouchEdit = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchEdit");
		public static BaseImage TouchEmptyCircle = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchEmptyCircle");
		public static BaseImage TouchEraser = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchEraser");
		public static BaseImage TouchExcommunication = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchExcommunication");
		public static BaseImage TouchFaithPoints = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchFaithPoints");
		public static BaseImage TouchFastForward = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchFastForward");
		public static BaseImage TouchFavourite = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchFavourite");
		public static BaseImage TouchFilledCircle = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchFilledCircle");
		public static BaseImage TouchFilter = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchFilter");
		public static BaseImage TouchGleam = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchGleam");
		public static BaseImage TouchGlory = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchGlory");
		public static BaseImage TouchGradientBottom = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchGradientBottom");
		public static BaseImage TouchHappyPop = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchHappyPop");
		public static BaseImage TouchHelpQuestionMark = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchHelpQuestionMark");
		public static BaseImage TouchInterdiction = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchInterdiction");
		public static BaseImage TouchIsoMove = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchIsoMove");
		public static BaseImage TouchLiegeLord = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchLiegeLord");
		public static BaseImage TouchLock = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchLock");
		public static BaseImage TouchLogo = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchLogo");
		public static BaseImage TouchLowerWalls = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchLowerWalls");
		public static BaseImage TouchMailAttachment = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMailAttachment");
		public static BaseImage TouchMailFolder = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMailFolder");
		public static BaseImage TouchMailForward = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMailForward");
		public static BaseImage TouchMailIcon = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMailIcon");
		public static BaseImage TouchMailReply = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMailReply");
		public static BaseImage TouchMapTarget = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMapTarget");
		public static BaseImage TouchMenu = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMenu");
		public static BaseImage TouchMinus = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMinus");
		public static BaseImage TouchMobile = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMobile");
		public static BaseImage TouchMore = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMore");
		public static BaseImage TouchMoveFolder = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchMoveFolder");
		/// <summary>
		/// Notifications come as Left, Mid and Right pieces, with a second x2 set of three; the x2
		/// names sort after the plain ones because '_' precedes 'x'.
		/// </summary>
		public static BaseImage TouchNotification_Left = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchNotification_Left");
		public static BaseImage TouchNotification_Mid = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchNotification_Mid");
		public static BaseImage TouchNotification_Right = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchNotification_Right");
		public static BaseImage TouchNotificationx2_Left = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchNotificationx2_Left");
		public static BaseImage TouchNotificationx2_Mid = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchNotificationx2_Mid");
		public static BaseImage TouchNotificationx2_Right = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchNotificationx2_Right");
		public static BaseImage TouchPause = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchPause");
		public static BaseImage TouchPlay = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchPlay");
		public static BaseImage TouchPlayer = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchPlayer");
		public static BaseImage TouchPlus = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchPlus");
		public static BaseImage TouchPremium = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchPremium");
		public static BaseImage TouchPreview = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchPreview");
		public static BaseImage TouchQueueSlot = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchQueueSlot");
		public static BaseImage TouchRaiseWalls = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchRaiseWalls");
		public static BaseImage TouchRansack = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchRansack");
		public static BaseImage TouchRaze = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchRaze");
		public static BaseImage TouchRead = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchRead");
		public static BaseImage TouchResourceCircle = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchResourceCircle");
		public static BaseImage TouchRewardStar = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchRewardStar");
		public static BaseImage TouchScreenCards = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchScreenCards");
		public static BaseImage TouchScreenMonk = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchScreenMonk");
		public static BaseImage TouchScreenPremium = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchScreenPremium");
		public static BaseImage TouchSearch = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchSearch");
		public static BaseImage TouchSendMail = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchSendMail");
		public static BaseImage TouchShieldCharge = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchShieldCharge");
		public static BaseImage TouchShieldField = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchShieldField");
		public static BaseImage TouchShieldOrdinary = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchShieldOrdinary");
		public static BaseImage TouchShieldSubordinary = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchShieldSubordinary");
		public static BaseImage TouchShield_CenterCharge = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchShield_CenterCharge");
		public static BaseImage TouchShield_MirrorCharge = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchShield_MirrorCharge");
		public static BaseImage TouchSleep = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchSleep");
		public static BaseImage TouchSort = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchSort");
		public static BaseImage TouchSpinWheel = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchSpinWheel");
		public static BaseImage TouchStop = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchStop");
		/// <summary>
		/// TouchStoreCrowns is numbered 0 to 6, seven files.
		/// </summary>
		public static BaseImage TouchStoreCrowns0 = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchStoreCrowns0");
		public static BaseImage TouchStoreCrowns1 = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchStoreCrowns1");
		public static BaseImage TouchStoreCrowns2 = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchStoreCrowns2");
		public static BaseImage TouchStoreCrowns3 = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchStoreCrowns3");
		public static BaseImage TouchStoreCrowns4 = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchStoreCrowns4");
		public static BaseImage TouchStoreCrowns5 = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchStoreCrowns5");
		public static BaseImage TouchStoreCrowns6 = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchStoreCrowns6");
		public static BaseImage TouchTechTree = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchTechTree");
		public static BaseImage TouchTick = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchTick");
		public static BaseImage TouchTickboxTicked = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchTickboxTicked");
		public static BaseImage TouchTickboxUnticked = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchTickboxUnticked");
		public static BaseImage TouchTrumpet = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchTrumpet");
		public static BaseImage TouchUnderConstruction = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchUnderConstruction");
		public static BaseImage TouchUndo = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchUndo");
		public static BaseImage TouchUnfavourite = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchUnfavourite");
		public static BaseImage TouchVandalise = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchVandalise");
		public static BaseImage TouchVassal = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchVassal");
		public static BaseImage TouchWheelspin = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "TouchWheelspin");
		/// <summary>
		/// The two lower-case sets, touch_btn and touch_roundbtn, each come as left, mid and right
		/// pieces, and sort after every name that starts with a capital.
		/// </summary>
		public static BaseImage touch_btn_leftx2 = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "touch_btn_leftx2");
		public static BaseImage touch_btn_midx2 = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "touch_btn_midx2");
		public static BaseImage touch_btn_rightx2 = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "touch_btn_rightx2");
		public static BaseImage touch_roundbtn_left = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "touch_roundbtn_left");
		public static BaseImage touch_roundbtn_mid = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "touch_roundbtn_mid");
		public static BaseImage touch_roundbtn_right = new BaseImage(AssetPaths.AssetIconsTouchArtButtons, "touch_roundbtn_right");

		/// <summary>
		/// HouseIcon1 to HouseIcon20 are in ordinal order, so HouseIcon10 to 19 come between 1 and
		/// 2. Use the number in the name, not the position in the list.
		/// </summary>
		public static BaseImage HouseIcon1 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon1");
		public static BaseImage HouseIcon10 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon10");
		public static BaseImage HouseIcon11 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon11");
		public static BaseImage HouseIcon12 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon12");
		public static BaseImage HouseIcon13 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon13");
		public static BaseImage HouseIcon14 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon14");
		public static BaseImage HouseIcon15 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon15");
		public static BaseImage HouseIcon16 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon16");
		public static BaseImage HouseIcon17 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon17");
		public static BaseImage HouseIcon18 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon18");
		public static BaseImage HouseIcon19 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon19");
		public static BaseImage HouseIcon2 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon2");
		public static BaseImage HouseIcon20 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon20");
		public static BaseImage HouseIcon3 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon3");
		public static BaseImage HouseIcon4 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon4");
		public static BaseImage HouseIcon5 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon5");
		public static BaseImage HouseIcon6 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon6");
		public static BaseImage HouseIcon7 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon7");
		public static BaseImage HouseIcon8 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon8");
		public static BaseImage HouseIcon9 = new BaseImage(AssetPaths.AssetIconsUser, "HouseIcon9");
		/// <summary>
		/// shieldOverlay comes in five files whose sizes are part of the name, from 25x28 up to
		/// 144x160.
		/// </summary>
		public static BaseImage shieldOverlay_144x160 = new BaseImage(AssetPaths.AssetIconsUser, "shieldOverlay_144x160");
		public static BaseImage shieldOverlay_25x28 = new BaseImage(AssetPaths.AssetIconsUser, "shieldOverlay_25x28");
		public static BaseImage shieldOverlay_32x36 = new BaseImage(AssetPaths.AssetIconsUser, "shieldOverlay_32x36");
		public static BaseImage shieldOverlay_56x64 = new BaseImage(AssetPaths.AssetIconsUser, "shieldOverlay_56x64");
		public static BaseImage shieldOverlay_70x78 = new BaseImage(AssetPaths.AssetIconsUser, "shieldOverlay_70x78");

		/// <summary>
		/// Three overview images; the village overview icons themselves come from the
		/// villageOverviewIcons sprite set below.
		/// </summary>
		public static BaseImage overview_captains = new BaseImage(AssetPaths.AssetIconsVillageOverview, "overview_captains");
		public static BaseImage overview_peace = new BaseImage(AssetPaths.AssetIconsVillageOverview, "overview_peace");
		public static BaseImage overview_popularity = new BaseImage(AssetPaths.AssetIconsVillageOverview, "overview_popularity");

		/// <summary>
		/// Two village icons and ten VillagePreview files. GetVillageTypeIcon builds village_type_
		/// names in this folder through named, separately from these fields.
		/// </summary>
		public static BaseImage VillageIcon = new BaseImage(AssetPaths.AssetIconsVillageType, "VillageIcon");
		public static BaseImage VillageIndicator = new BaseImage(AssetPaths.AssetIconsVillageType, "VillageIndicator");
		public static BaseImage VillagePreviewForest = new BaseImage(AssetPaths.AssetIconsVillageType, "VillagePreviewForest");
		public static BaseImage VillagePreviewHighland = new BaseImage(AssetPaths.AssetIconsVillageType, "VillagePreviewHighland");
		public static BaseImage VillagePreviewLowland1 = new BaseImage(AssetPaths.AssetIconsVillageType, "VillagePreviewLowland1");
		public static BaseImage VillagePreviewMarsh = new BaseImage(AssetPaths.AssetIconsVillageType, "VillagePreviewMarsh");
		public static BaseImage VillagePreviewMountainpeak = new BaseImage(AssetPaths.AssetIconsVillageType, "VillagePreviewMountainpeak");
		public static BaseImage VillagePreviewPlains = new BaseImage(AssetPaths.AssetIconsVillageType, "VillagePreviewPlains");
		public static BaseImage VillagePreviewRiver1 = new BaseImage(AssetPaths.AssetIconsVillageType, "VillagePreviewRiver1");
		public static BaseImage VillagePreviewRiver2 = new BaseImage(AssetPaths.AssetIconsVillageType, "VillagePreviewRiver2");
		public static BaseImage VillagePreviewSaltflats = new BaseImage(AssetPaths.AssetIconsVillageType, "VillagePreviewSaltflats");
		public static BaseImage VillagePreviewValleyside = new BaseImage(AssetPaths.AssetIconsVillageType, "VillagePreviewValleyside");

		/// <summary>
		/// Each set is cut from one atlas by createFromUV, given the folder, the base name and the
		/// number of sprites asked for. Sets that share a folder with single fields, such as
		/// castle_sprites and the castle images above, are loaded apart from them.
		/// </summary>
		public static BaseImage[] wheel_icons = BaseImage.createFromUV(AssetPaths.AssetIconsFreeCards, "wheel_icons", 62);
		public static BaseImage[] villageOverviewIcons = BaseImage.createFromUV(AssetPaths.AssetIconsVillageOverview, "villageOverviewIcons", 19);
		public static BaseImage[] premiumIcons = BaseImage.createFromUV(AssetPaths.AssetIconsCommon, "premiumIcons", 9);
		public static BaseImage[] captains_commands_icons = BaseImage.createFromUV(AssetPaths.AssetIconsBarracks, "captains_commands_icons", 16);
		public static BaseImage[] shield_silhouettes = BaseImage.createFromUV(AssetPaths.AssetIconsUser, "shield_silhouettes", 5);
		public static BaseImage[] shield_achievements = BaseImage.createFromUV(AssetPaths.AssetIconsUser, "shield_achievements", 8);
		public static BaseImage[] send_army_buttons = BaseImage.createFromUV(AssetPaths.AssetIconsBarracks, "send_army_buttons", 6);
		public static BaseImage[] RankAnim_Images = BaseImage.createFromUV(AssetPaths.AssetIconsRankAnim, "RankAnim_Images", 23);
		public static BaseImage[] quest_icons = BaseImage.createFromUV(AssetPaths.AssetIconsQuests, "quest_icons", 8);
		public static BaseImage[] medal_images = BaseImage.createFromUV(AssetPaths.AssetIconsAchievements, "medal_images", 64);
		public static BaseImage[] avatar_category_icons = BaseImage.createFromUV(AssetPaths.AssetIconsAvatar, "avatar_category_icons", 14);
		public static BaseImage[] AdventDoor = BaseImage.createFromUV(AssetPaths.AssetIconsFreeCards, "AdventDoor", 8);
		/// <summary>
		/// castle_sprites (480) and other_buildings (610) are the two largest sets asked for.
		/// </summary>
		public static BaseImage[] castle_sprites = BaseImage.createFromUV(AssetPaths.AssetIconsCastle, "castle_sprites", 480);
		public static BaseImage[] large_buildings = BaseImage.createFromUV(AssetPaths.AssetIconsBuildings, "large_buildings", 80);
		public static BaseImage[] small_buildings = BaseImage.createFromUV(AssetPaths.AssetIconsBuildings, "small_buildings", 80);
		public static BaseImage[] popularity_buildings = BaseImage.createFromUV(AssetPaths.AssetIconsBuildings, "popularity_buildings", 80);
		public static BaseImage[] other_buildings = BaseImage.createFromUV(AssetPaths.AssetIconsBuildings, "other_buildings", 610);
		public static BaseImage[] capital_buildings = BaseImage.createFromUV(AssetPaths.AssetIconsBuildings, "capital_buildings", 200);

		/// <summary>
		/// Fills the lookup tables declared with the catalogue once every field above is set: the
		/// login flags and maps for each supported language, the premium token types and the card
		/// packs the screens name.
		/// </summary>
		static GFXLibrary()
		{
			// Nine language codes, each giving a login_flag_ and a login_map_ image from the
			// logout folder, keyed by the code as written; a language missing from this list has
			// no entry in either table.
			foreach (string lang in new string[] { "en", "fr", "de", "es", "it", "pl", "pt", "tr", "ru" })
			{
				LoginWorldFlags[lang] = new BaseImage(AssetPaths.AssetIconsLogout, "login_flag_" + lang);
				LoginWorldMaps[lang] = new BaseImage(AssetPaths.AssetIconsLogout, "login_map_" + lang);
			}
			// The bounds are inclusive, so the five token types 4112 to 4116 get entries keyed by
			// the number, with the number also used in the file name.
			for (int tokenType = 4112; tokenType <= 4116; tokenType++)
			{
				// Each entry is an array holding a single image.
				PremiumTokens[tokenType] = new BaseImage[] { new BaseImage(AssetPaths.AssetIconsCards, "premium_token_" + tokenType) };
			}
			// Eight pack names, each used both as the table key and as the file name in the card
			// offers folder.
			foreach (string pack in new string[] { "card_pack_random_standard_normal", "card_pack_random_silver_normal", "card_pack_random_gold_normal",
				"card_pack_Industry_standard_normal", "card_pack_food_standard_normal", "card_pack_army_standard_normal",
				"card_pack_defence_standard_normal", "card_pack_open_Industry-Pack" })
			{
				CardPackImages[pack] = new BaseImage(AssetPaths.AssetIconsCardOffers, pack);
			}
		}

		/// <summary>
		/// The cache key is path and name joined as they are, so the same pair always returns the
		/// same object. The first call builds the image and later calls reuse it; nothing is ever
		/// removed from the cache.
		/// </summary>
		private static BaseImage named(string path, string name)
		{
			BaseImage image;
			if (!namedImages.TryGetValue(path + name, out image))
			{
				image = new BaseImage(path, name);
				namedImages.Add(path + name, image);
			}
			return image;
		}

		public static BaseImage GameResourceImage(GameResource resource)
		{
			// The file name is the resource's ToString text in lower case; a resource whose text
			// is Wood, for example, would load resource_wood.
			return named(AssetPaths.AssetIconsMainResources, "resource_" + resource.ToString().ToLower());
		}

		public static BaseImage getCommodity64DSImage(int buildingType)
		{
			// The building type is written as a number, so type 5 loads com_64_5_DS from the
			// commodities folder.
			return named(AssetPaths.AssetIconsCommodities, "com_64_" + buildingType + "_DS");
		}

		public static BaseImage GetVillageTypeIcon(int villageTerrain)
		{
			// The terrain number becomes the file name suffix, so terrain 3 loads village_type_3.
			return named(AssetPaths.AssetIconsVillageType, "village_type_" + villageTerrain);
		}

		public static BaseImage getCardFilterIcon(int category)
		{
			// Category 2, for example, loads card_filter_2 from the cards folder.
			return named(AssetPaths.AssetIconsCards, "card_filter_" + category);
		}

		public static BaseImage GetHouseIcon(int houseID)
		{
			// Returns whatever TouchHouseIcon gives for the same id.
			return TouchHouseIcon(houseID);
		}

		/// <summary>
		/// Like the other special map icons, an invasion marker shows the target icon.
		/// </summary>
		public static BaseImage GetInvasionMapIcon()
		{
			// Every call returns the same shared TouchMapTarget object.
			return TouchMapTarget;
		}

		/// <summary>
		/// Tiers 1 to 5 have their own spin picture; any other tier gets the generic one.
		/// </summary>
		public static BaseImage GetPrizeWheelTierImage(int tier)
		{
			// For example, tier 0 or tier 6 falls through to the generic picture.
			switch (tier)
			{
				case 1: return ContestReward_WheelSpin1;
				case 2: return ContestReward_WheelSpin2;
				case 3: return ContestReward_WheelSpin3;
				case 4: return ContestReward_WheelSpin4;
				case 5: return ContestReward_WheelSpin5;
				default: return ContestReward_GenericWheelSpin;
			}
		}

		/// <summary>
		/// The icon of LeaderboardCategoryData.CategoryList, where ids -1..-6 sit at 0..5 and ids
		/// 0..18 at 6..24.
		/// </summary>
		public static BaseImage GetLeaderboardCategoryIcon(int category)
		{
			// -3 maps to index 2 and 7 maps to index 13.
			int index = category < 0 ? -category - 1 : category + 6;
			return LeaderboardCategoryData.CategoryList[index].Icon;
		}

		/// <summary>
		/// Drops the big card pictures held while the cards screen was open.
		/// </summary>
		public void closeBigCardsLoader()
		{
			// The collection is only emptied, so the pictures are loaded again the next time the
			// cards screen asks for them.
			cardImagesBig.Clear();
		}

		/// <summary>
		/// Forgets the effect layer sheet, so the next read loads it again with or without snow.
		/// </summary>
		public void flushSnowGFX()
		{
			effectLayerTexID = -1;
		}
	}
}
