/*
 * Folder prefixes for asset lookups, kept as public static strings in one class so every loader
 * builds the same paths. Each value ends in a slash so a file name can be appended directly, as
 * BaseImage does when it sets concatURI to path plus assetURI. The fields are not readonly, so any
 * code may reassign them. Such a change reaches only images built afterwards, because BaseImage
 * stores the combined string in its constructor.
 */
using System.Xml.Serialization;

using AssetLoading;

/*
 * Centralizes the paths so that the different Asset Loaders can use them
 * and we maintain consistency, because it's very easy to mess this up and
 * have duplicated code.
 */
namespace AssetLoading
{	
	//english text and MapNames.cs are important
    public class AssetPaths
    {
		/// <summary>
		/// Casing differs between folders: misc, scouting and logout are lower case while most
		/// others are capitalised. Nothing here normalises case, so a new entry must copy the
		/// stored folder name exactly.
		/// </summary>
		public static string AssetIconsMisc         = "TouchScreenAssetIcons/misc/";
		public static string AssetIconsResearch     = "TouchScreenAssetIcons/Research/";
		public static string AssetIconsResearch2    = "TouchScreenAssetIcons/Resources/Research2/";
		public static string AssetIconsBuildings    = "TouchScreenAssetIcons/Resources/Buildings/";
		/// <summary>
		/// AssetIconsResources is the parent of Research2, Buildings, Tabs and Popularity, so
		/// AssetIconsResources + "Tabs/" equals AssetIconsTabs. The other icon folders sit directly
		/// under TouchScreenAssetIcons.
		/// </summary>
		public static string AssetIconsResources    = "TouchScreenAssetIcons/Resources/";
		public static string AssetIconsTabs         = "TouchScreenAssetIcons/Resources/Tabs/";
		public static string AssetIconsPopularity   = "TouchScreenAssetIcons/Resources/Popularity/";
		public static string AssetIconsResearchIllustrations = "TouchScreenAssetIcons/ill/";
		public static string AssetIconsCommodities  = "TouchScreenAssetIcons/Com/";
		public static string AssetIconsCommon = "TouchScreenAssetIcons/Common/";
		public static string AssetIconsStockExchange   = "TouchScreenAssetIcons/SE/";
		public static string AssetIconsAchievements = "TouchScreenAssetIcons/Achievements/";
		public static string AssetIconsRankAnim     = "TouchScreenAssetIcons/RankAnims/";
		public static string AssetIconsCastle       = "TouchScreenAssetIcons/Castle/";
		public static string AssetIconsBarracks     = "TouchScreenAssetIcons/Barracks/";
		public static string AssetIconsLogout       = "TouchScreenAssetIcons/logout/";
		public static string AssetIconsMail         = "TouchScreenAssetIcons/Mail/";
		public static string AssetIconsQuests       = "TouchScreenAssetIcons/Quests/";
        public static string AssetIconsCapital      = "TouchScreenAssetIcons/Capital/";
		public static string AssetIconsHonour       = "TouchScreenAssetIcons/Honour/";
		public static string AssetIconsScouting     = "TouchScreenAssetIcons/scouting/";
		public static string AssetIconsParishWall   = "TouchScreenAssetIcons/ParishWall/";
		public static string AssetIconsMonks        = "TouchScreenAssetIcons/Monks/";
		public static string AssetIconsMail2        = "TouchScreenAssetIcons/Mail2/";
		public static string AssetIconsStats        = "TouchScreenAssetIcons/Stats/";
		public static string AssetIconsReports      = "TouchScreenAssetIcons/Reports/";
		public static string AssetIconsUser         = "TouchScreenAssetIcons/User/";
		public static string AssetIconsTutorial     = "TouchScreenAssetIcons/Tutorial/";
		public static string AssetIconsGlory        = "TouchScreenAssetIcons/Glory/";
		public static string AssetIconsFreeCards    = "TouchScreenAssetIcons/FreeCards/";
		public static string AssetIconsVillageType  = "TouchScreenAssetIcons/VillageType/";
        public static string AssetIconsAvatar       = "TouchScreenAssetIcons/Avatars/";
        public static string AssetIconsMapPanel     = "TouchScreenAssetIcons/MRHP/";
        public static string AssetIconsVillageOverview = "TouchScreenAssetIcons/VillageOverview/";
        public static string AssetIconsiOS = "TouchScreenAssetIcons/IOS/";
        public static string AssetIconsTouchArtButtons = "TouchScreenAssetIcons/TouchArtButtons/";
        /// <summary>
        /// Every card folder starts with AssetIconsCards, and the three big/ entries (base, grade
        /// and frame) nest one level deeper. A large-card image path is therefore one of those
        /// three prefixes plus a file name.
        /// </summary>
        public static string AssetIconsCards = "TouchScreenAssetIcons/Cards/";
        public static string AssetIconsBigCards = "TouchScreenAssetIcons/Cards/big/base/";
        public static string AssetIconsCardGrade = "TouchScreenAssetIcons/Cards/big/grade/";
        public static string AssetIconsCardFrame = "TouchScreenAssetIcons/Cards/big/frame/";
        public static string AssetIconsCardOffers = "TouchScreenAssetIcons/Cards/offer/";
        public static string AssetIconsCardSlots = "TouchScreenAssetIcons/Cards/Slots/";
        public static string AssetIconsCardPanel = "TouchScreenAssetIcons/Cards/Panel/";
        public static string AssetIconsMainResources = "TouchScreenAssetIcons/MainResources/";

        //changed to do less memory usage..
        public static string DXAssets = "UnityDXAssets/";
		/// <summary>
		/// Music and SFX are top-level folders outside TouchScreenAssetIcons and follow the same
		/// rule of appending a file name.
		/// </summary>
		public static string Music    = "Music/";
		public static string SFX      = "SFX/";

    }
}
