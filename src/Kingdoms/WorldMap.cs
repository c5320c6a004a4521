using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using AssetLoading;
using CommonTypes;
using DXGraphics;
using Kingdoms;
using Kingdoms.Unity.Helper;
using KingdomsUnity.GameWorld;
using UnityEngine;


namespace Kingdoms
{
    /// <summary>
    /// Represents the Kingdoms worldmap and all associated functionality.
    /// </summary>
    public partial class WorldMap
    {
        public const int ZOOM_MAX_VAL_CHANGE = 7;
        KingdomsUnity.GameWorld.WorldMap.CameraMotion CamMotion;
        private bool overrideLinelessMap = false;

        #region Constants

        public const float WORLD_SCALE_OLD_MAX = 17f;
        public const int BASE_WIDTH = 1024;

        /// <summary>
        /// The village threshold (11.5) is above the parish threshold (8.0), which orders the two
        /// levels along the zoom scale.
        /// </summary>
        public const double BASE_UNITY_VILLAGE_THRESHOLD = 11.5;
        public const double BASE_UNITY_PARISH_THRESHOLD = 8.0;

        private int debugActivateCount = 0;
        private int debugDeactivateCount = 0;
        private bool terrainactive = false;
        /// <summary>
        /// WORLD_SCALE_OLD_MAX (17) is below this value, so scales between 17 and 24 exist only
        /// under the newer limit.
        /// </summary>
        public const float WORLD_SCALE_MAX = 24f; //Max is now 24.
        /// <summary>
        /// This sits just under WORLD_SCALE_MAX, so the arrow buttons stop short of the true
        /// maximum scale.
        /// </summary>
        public const float WORLD_SCALE_MAX_CLOSE = 23.9f; //For arrow buttons

        private bool drawDebugNames = false;
        private bool drawDebugVillageNames = true;

        public const double REGION_DRAW_ZOOM_LEVEL = 5;
        public const double REGION_BORDER_DRAW_ZOOM_LEVEL_NORMAL = 30;
        public const double REGION_BORDER_DRAW_ZOOM_LEVEL_RETINA = 30;

        public const double RETINA_VILLAGE_SCALE_BOOST = 1.5;    //Increases the size of icons.
        /// <summary>
        /// Because this is a const false, any branch guarded by it is never taken at run time.
        /// </summary>
        public const bool DRAWING_WHILE_PINCHING = false;        //Stops the map drawing while pinching in/out.

        #endregion

        public double PinchLast_WorldX = 0;
        public double PinchLast_WorldY = 0;
        private bool pinching = false;
        private bool pinchPositionSet = false;

        public bool TributeLines = false;
        private int pulse = 1;
        /// <summary>
        /// The comment's range of 0 to 255 means this value fits in a byte channel. The pulse field
        /// is what moves it up and down.
        /// </summary>
        private int pulseValue = 0; //Goes from 0 - 255 and back again. Multiply by a speed to make time based.

        private bool xmasPresents = false;
        public bool overIcon;
        public bool overWikiHelp;
        public bool overTicketsIcon = false;
        public bool overWolf;
        public bool overRoyalTower;
        public bool overSale, overContest;

        private int visibleRegionListProcessedID = 0;
        private PolyCenterRenderingMode m_polyCenterMode = PolyCenterRenderingMode.InactiveFrame;
        private long m_rolloverLastTime = 0;

        #region Zoomer code

        private bool m_zooming = false;
        private double m_targetZoom = 0;
        private double m_zoomDiff = 0;
        private double m_zoomXPosDiff = 0;
        private double m_zoomYPosDiff = 0;
        private double m_zoomXPosTarget = 0;
        private double m_zoomYPosTarget = 0;
        /// <summary>
        /// The float literal 16f converts to the double 16.0 exactly, so declaring this as a double
        /// costs no precision.
        /// </summary>
        private const double ZOOM_TIME = 16f;
        private double m_zoomChangeThisFrame = 0;

        #endregion

        public bool isDraggingMap = false;
        private bool m_leftMouseHeldDown = false;
        private double m_lastMousePressedTime = 0;
        private double m_baseScreenX;
        private double m_baseScreenY;
        bool dragMode;
        private double lastX;
        private double lastY;
        public System.Drawing.Point lastClickedLocation;

        #region SkullWorld zoomer stuff

        private double m_zoomCap = 0;
        private double m_stagedTargetZoom = 0;
        private double m_stagedTargetX = 0;
        private double m_stagedTargetY = 0;
        private int m_multiStageSoundMode = 0;
        private WorldZoomCallback worldZoomCallback;
        #endregion

        #region Momentum

        private float zoomMomentum = 0.0f;
        private Vector2 momentum = Vector2.zero;
        System.Drawing.Point zoomMomentumCenter;
        float momentumtimer = 0.0f;
        #endregion

        const int NUM_VILLAGE_SPRITEWRAPPERS = 1;
        SpriteWrapper villageSprite;
        #region World tree grid data

        #region Map grids

        public bool drawFakeProvinceBorders = false;
        
        /// <summary>
        /// This grid uses short while the two coarser grids use byte, so only the per-tile grid can
        /// hold values above 255.
        /// </summary>
        short[,] mapTileGrid;   //Represents each 40x40 tile.
        /// <summary>
        /// Each cell here stands for 5 tiles, and a cell in tree2Grid stands for 25.
        /// </summary>
        byte[,] tree1Grid;      //Represents 5 of the tiles, too high to be used with 1 tile
        byte[,] tree2Grid;      //Ditto for 25 tiles.

        public bool haveInitMapTiles;

        #endregion

        #endregion

        #region Armies

        WorldMapArmyQuadtree armyTree;
        WorldMapArmyQuadtree armyReinforcementTree;
        /// <summary>
        /// The update threshold (15) is above both the arrow threshold (10) and the draw threshold
        /// (5.5).
        /// </summary>
        private const double ARMY_UPDATE_ZOOM_THRESHOLD = 15;
        private const double ARMY_DRAW_ZOOM_THRESHOLD = 5.5;
        private const double ARMY_ARROW_ZOOM_THRESHOLD = 10;
        public bool UpdatingArmies;
        public bool DrawingArmies;
        public bool doSelectTutorialArmy;
        int a_startAt;
        int a_endAt;
        int alphaPulse;
        int alphaValue;
        List<AIWorldInvasionData> invasionInfo;

        #endregion

        #region Countries data

        
        HouseData[] m_houseData;
        HouseVoteData m_houseVoteData;
        FactionMemberData[] m_factionMembers;
        FactionInviteData[] m_factionInvites;
        List<FactionInviteData> m_factionApplications;
        int[] m_factionAllies;
        int[] m_factionEnemies;
        int[] m_houseAllies;
        int[] m_houseEnemies;
        int[] m_gloryPoints;
        GloryRoundData m_gloryRoundData;

        bool secondAgeWorld = false;
        bool thirdAgeWorld = false;
        bool fourthAgeWorld = false;
        bool fifthAgeWorld = false;
        bool sixthAgeWorld = false;
        bool seventhAgeWorld = false;

        #endregion

        #region Zoomer code (actual zoom values)

        public bool inUpdateLastAttackerInfo = false;

        /// <summary>
        /// This and ZOOM_MAX_VAL_CHANGE are public const, so other assemblies compile the value in
        /// and keep the old number until they are rebuilt.
        /// </summary>
        public const int ZOOM_MAX_VAL = 27;
        const int ZOOM_CENTRE_VAL = 23;

        /// <summary>
        /// (double)0.0f is exactly 0.0, so the retina and normal minimum zoom are the same value.
        /// </summary>
        public const double ZOOM_MIN_VAL_RETINA = (double)0.0f;
        public const double ZOOM_MIN_VAL_NORMAL = (double)0.0f;

        #endregion

        #region Villages

        VillageQuadNode m_baseNode;

        /// <summary>
        /// Gets the list of all points in the worldmap represented
        /// as an array.
        /// </summary>
        WorldPoint[] pointList;
        /// <summary>
        /// Gets the list of all countries as arrays of points.
        /// </summary>
        WorldPointList[] countryList;
        /// <summary>
        /// Gets the list of all provinces as arrays of points.
        /// </summary>
        WorldPointList[] provincesList;
        /// <summary>
        /// Gets the list of all counties as arrays of points.
        /// </summary>
        WorldPointList[] countyList;
        /// <summary>
        /// Gets the list of all villages as arrays of points.
        /// </summary>
        VillageData[] villageList;
        /// <summary>
        /// Gets the list of all regions as arrays of points.
        /// </summary>
        WorldPointList[] regionList;

        /// <summary>
        /// Gets the list of all sea points as arrays of points.
        /// </summary>
        WorldPointList[] seaList;

        /// <summary>
        /// Gets the list of all islands as arrays of points.
        /// </summary>
        IslandInfoList[] islandList;

        /// <summary>
        /// Gets the list of all AI world invasion info to be displayed.
        /// </summary>
        List<IslandInfoList> aiWorldInvasionLineList;

        #endregion

        GraphicsMgr gfx;
        float m_worldZoomInverted;
        /// <summary>
        /// Gets the horizontal position on screen this map is centred at.
        /// </summary>
        double m_screenCentreX;
        /// <summary>
        /// Gets the vertical position on screen this map is centred at.
        /// </summary>
        double m_screenCentreY;


        public int m_screenWidth = 0;

        public int m_screenHeight = 0;

        #region Worldmap Variables
        
        MapIconDrawCall mapIcon;  

        public int fwMode = 0;
        public int fwTick = 0;
        int fwUnique = 0;
        float fwDisplayClock = 0f;

      

        bool lastForceExtended = false;


        #endregion


        #region Distribution Tickets

        int m_treasure1Tickets = 0;
        int m_treasure2Tickets = 0;
        int m_treasure3Tickets = 0;
        int m_treasure4Tickets = 0;
        int m_treasure5Tickets = 0;
        int m_numQuestTickets = 0;
        NewQuestsData m_newQuestData;

        public bool newPlayer = false;

        #endregion
        #region Server side user info

        /// <summary>
        /// This starts as an empty list rather than null, so it can be enumerated before any
        /// history has arrived.
        /// </summary>
        List<LoginHistoryInfo> loginHistory = new List<LoginHistoryInfo>();
        /// <summary>
        /// These three fields are declared as object, so each use must cast them to their concrete
        /// type.
        /// </summary>
        object playerShieldFactory = null;
        object playerShield = null;
        object playerShieldCallback = null;
        bool worldShieldsAvailable = false;
        ShieldImage blankShield = null;
        /// <summary>
        /// This is a fixed limit of 125 entries, set at compile time.
        /// </summary>
        const int SHIELD_CACHE_SIZE = 125;


        #endregion

        #region Worldmap PickingStartCounty
        public bool PickingStartCounty = false;
        /// <summary>
        /// The dictionary is keyed by an int, so a duplicate key overwrites or throws depending on
        /// whether the indexer or Add is used.
        /// </summary>
        public Dictionary<int, AvailableCounty> AvailableCounties = new Dictionary<int, AvailableCounty>();
        #endregion

        #region Playback mode

        /// <summary>
        /// This starts as an empty list, so playback code can iterate over it before any items are
        /// loaded.
        /// </summary>
        List<WorldHouseHistoryItem> playbackItems = new List<WorldHouseHistoryItem>(); //List of items representing house changes

        /// <summary>
        /// Each array is indexed in two dimensions and cached per time step. lastSetPlaybackDay
        /// records which day the cache was last filled for.
        /// </summary>
        int[,] playbackCountriesData = null; //Cache of current goldMap per time
        int[,] playbackProvincesData = null;
        int lastSetPlaybackDay = 0;

        bool playingCountries = false;
        bool playingProvinces = false;
        public int playbackDay = 0;
        public int playbackTotalDays = 0;
        public int playbackBasedDay = 0;

        DateTime playbackStartTime; //The actual time when playback was activated. Used to determin playback day
        /// <summary>
        /// playbackDay counts from this base time, while playbackStartTime marks the wall-clock
        /// moment playback began. The two must not be swapped.
        /// </summary>
        DateTime playbackBaseTime; //The time that represents "playbackDay=0"
        DateTime playbackFrameTime;
        DateTime playbackLastUpdateTime;

        int playbackMaxCountries;
        int playbackMaxProvinces;

        double playbackFrameFraction;

        #endregion

        public int saleStartTime = 0;
        public int saleEndTime = 0;
        public int salePercentage = 0;

        public int contestStartTime;
        public int contestEndTime;
        public int contestID;

        #region Skull Meter Animation Init
        int lastRatsValue = 0;
        int lastSnakesValue = 0;
        int lastPigsValue = 0;
        int lastWolfsValue = 0;
        #endregion

        bool inDownloading = false;
        bool inLeaderboardSearch = false;

        int KillStreakPoints = 0;
        private int m_KillStreakCount = 0;
        /// <summary>
        /// The range of 50 is a fixed compile-time constant.
        /// </summary>
        const int READ_AROUND_RANGE = 50;
        bool dirtyStanding = false;
        bool mapEditing = false;
        bool worldEnded = false;
        bool worldEnded_message = false;
        int currentMapType = 0;
        int yMarkerOffset = 0;
        bool smallMapFont = false;
        bool EUMap = false;
        bool GSMap = false;
        public bool chMap = false;
        public bool aiWorldTreeBuilding = false;
        /// <summary>
        /// The world map and the village map have different default sizes (33495 x 42170 against
        /// 34056 x 40000), so coordinates in one space can't be used in the other unconverted.
        /// </summary>
        public int worldMapWidth = 33495;
        public int worldMapHeight = 42170;
        public int villageMapWidth = 34056;
        public int villageMapHeight = 40000;

        private const int NUMLEVELS = 7;
        bool m_cachesFlushed = false;
        bool m_dataLoaded = false;
        bool m_namesLoaded = false;

        #region Worldmap Background Downloading Variables

        Thread m_WorkerThread;

        bool downloadComplete = false;
        bool downloadFullyComplete = false;
        /// <summary>
        /// This is public const, so callers bake in 4 download steps. Changing it means rebuilding
        /// every assembly that references it.
        /// </summary>
        public const int downloadSteps = 4;

        public int downloadingCounter = 0;
        bool loadingErrored = false;
        /// <summary>
        /// This number is compiled in as a constant, so every reader and writer in this assembly
        /// uses the same save-data version.
        /// </summary>
        const int SAVEDATA_VERSION_ID = 10;

        bool inTestAchievements = false;
        public bool FacebookFreePack = false;

        public bool delayedFactionSave = false;

        #region Post login Worker setup
        int p_startAt = 0;
        int p_endAt = 0;

        public bool isBigpointAccount = false;

        public int ProfileCardpoints = 0;
        public int ProfileCrowns = 0;
        public int FakeCardPoints = 0;
        public int ProfileNumFriends = 0;

        #endregion


        #endregion

        #region Local Traders Setup

        /// <summary>
        /// This starts as null, unlike the playback and login lists, so readers must check for null
        /// before use.
        /// </summary>
        List<LocalTrader> thisVillageTraders = null; //List of open traders on the server, relevant to your current village
        int t_startAt = 0;
        int t_endAt = 0;

        #endregion

        public VillageLostDelegate villageLostCallback;

        #region User Villages READ AROUND

        /// <summary>
        /// This is not initialised here, so it stays null until the villages are retrieved.
        /// </summary>
        List<UserVillageData> m_userVillages; //List representing minimal data on all villages the user has. Nearby villages also include further data.
        double m_userGoldLevel = 0;
        double m_userGoldIncomeRate = 0;
        double m_lastGoldUpdate = 0;

        double m_userHonourLevel = 0;
        double m_userHonourIncomeRate = 0;
        double m_lastHonourUpdate = 0;

        double m_userFaithPointsLevel = 0;
        double m_userFaithPointsRate = 0;
        double m_lastFaithPointsUpdate = 0;

        int m_userPoints = 0;
        int m_numMadeCaptains = 0;
        int m_userRank = 0;
        int m_userRankSubLevel = 0;
        int m_mostAge4Villages = 0;
        bool retrievingUserVillages = false;

        public ResearchData userResearchData = null;
        bool requestSent = false;
        int m_researchLagCount = 0;

        ResearchChangedDelegate uiResearchDelegate;

        bool inDoResearch = false;
        bool inBuyPoint = false;

        #endregion

        #region Tutorial Stuff

        bool newTutorialAvailable = false;
        bool inTutorialAdvance = false;
        int targetTutorialStage = 0;

        #endregion

        bool vacationNot30Days = false;


        #region Sorting Functions
        /// <summary>
        /// This is static, so all WorldMap instances share one table of sort keys. Filling it from
        /// one instance while another is sorting changes that other sort's order.
        /// </summary>
        private static Dictionary<string, int> m_neighbourComparators = new Dictionary<string, int>();
        /// <summary>
        /// The comparison indexes the dictionary by each village's name, so every village being
        /// sorted must already have an entry in m_neighbourComparators, or the lookup throws
        /// KeyNotFoundException. Villages with the same name share one entry and therefore sort as
        /// equal.
        /// </summary>
        private static Comparison<int> m_neighbourSorter = (int a, int b) =>
        {
            int result = m_neighbourComparators[KingdomsMaps.user_villageData[a].VillageName].CompareTo(m_neighbourComparators[KingdomsMaps.user_villageData[b].VillageName]);
            return result;
        };
        #endregion



    }
}
