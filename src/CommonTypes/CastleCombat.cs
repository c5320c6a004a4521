/*
 * Holds the state of one castle battle in this part of a partial class: the troop, building,
 * arrow, rock and fire lists, bounding boxes, clocks, route and obstacle grids, and the tuning
 * constants and lookup tables used while it runs. The grids are 118 cells on a side, and fireMap
 * and the attacker bounding-box defaults are built on that size. The clocks are exposed through
 * properties that return -1 when the clock is not running. The turret helpers turn a keep type and
 * a turret slot into an index into flat four-per-keep tables.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;

namespace CommonTypes {
    public partial class CastleCombat
    {
        public CastleLayout castleLayout;
        public WorldData worldData;

        public const int DEFAULT_ROTATE_SPEED = 5;
        public const int DEFAULT_TROOP_MOVE_SPEED = 20;
        public const int DEFAULT_DAMAGE_RATE = 40;
        public const int ANIM_SPEED = 2;
        public const int ARROW_SPEED_MODIFIER = 8;
        private int tunnelLeft;

        public const int CAPTAIN_BATTLE_CRY_DURATION = 900;
        public const int CAPTAIN_RALLY_CRY_DURATION = 450;

        private int tunnelMode = 0;
        private int tunnelCount = 0;
        private bool newElementsCreated = false;
        private BattleBuilding tunnelBuilding = null;
        private int numReinforcementPeasantsKilled = 0;
        private int numReinforcementArchersKilled = 0;
        private int numReinforcementPikemenKilled = 0;
        private int numReinforcementSwordsmenKilled = 0;
        private int numCastleInfrastructureDestroyed = 0;
        /// <summary>
        /// The bounding boxes start inverted, with minimums at 118 (one past the last index of a
        /// 118-wide grid) and maximums at 0 or -1, so a box that has not been widened yet covers no
        /// cells.
        /// </summary>
        private int attackerMaxX;
        private int attackerMaxY = -1;
        private int attackerMinX = 118;
        private int attackerMinY = 118;
        private int attackerInnerBoxMaxX;
        private int attackerInnerBoxMinX = 118;
        private int attackerInnerBoxMaxY;
        private int attackerInnerBoxMinY = 118;
        private List<BattleBuilding> buildingsList = new List<BattleBuilding>();
        private List<BattleBuilding> pitList = new List<BattleBuilding>();
        private List<BattleBuilding> turretList = new List<BattleBuilding>();
        private List<BattleBuilding> ballistaList = new List<BattleBuilding>();
        private List<BattleTroop> defenderList = new List<BattleTroop>();
        private List<BattleTroop> attackerList = new List<BattleTroop>();
        private List<BattleArrow> arrowList = new List<BattleArrow>();
        private List<BattleTroop> captainsList = new List<BattleTroop>();
        private List<BattleBuilding> treasureList = new List<BattleBuilding>();
        private List<BattleBuilding> bombardList = new List<BattleBuilding>();
        private List<RockMissile> rocksList = new List<RockMissile>();
        private List<BattleTroop> dyingList = new List<BattleTroop>();
        private List<BattleTroop> attackersOffMapList = new List<BattleTroop>();
        private List<CastleElement> combinedElementList = new List<CastleElement>();
        private List<CastleElement> combinedElementListCached = new List<CastleElement>();
        private bool pillageBattle;
        private int pillagePercent;
        private int pillageBattleMode;
        /// <summary>
        /// The pillage and report clocks start at -1, which the getters below treat as "not
        /// running", the same as zero.
        /// </summary>
        private int pillageClock = -1;
        private int pillageClockMax = -1;
        private int pillageTimeSinceLastMove;
        private int reportClock = -1;
        private int reportClockMax = -1;
        private bool ransackMode = false;
        private bool raidMode = false;
        private bool stopAllFighting = false;
        private bool troopsReachedCentre = false;
        /// <summary>
        /// Holds one clock for each of the four turret slots that the height tables reserve per
        /// keep type.
        /// </summary>
        private int[] turretClocks = new int[4];
        private int totalBallistaBoltsFired = 0;
        private int totalOilPoured = 0;
        private int totalTrapsOpened = 0;

        private int keepType;
        private int landType;
        private bool wolfCamp;
        private bool banditCamp;
        private bool aiCastle;

        /// <summary>
        /// There are 44 entries: four turret slots for each of 11 keep types, read at index
        /// keepType * 4 + turretID. The collapsed table on the next line has the same layout, and
        /// its heights are lower than the standing ones.
        /// </summary>
        private int[] turretRealFireHeights = { 49, 0, 0, 0, 67, 0, 0, 0, 67, 43, 0, 0, 66, 55, 0, 0, 63, 55, 0, 55, 63, 63, 0, 55, 63, 63, 60, 63, 84, 63, 63, 63, 93, 83, 63, 63, 105, 87, 74, 87, 105, 87, 74, 87 };
        private int[] turretCollapsedFireHeights = { 25, 0, 0, 0, 30, 0, 0, 0, 32, 21, 0, 0, 29, 27, 0, 0, 31, 26, 0, 26, 30, 25, 0, 25, 32, 32, 29, 30, 41, 32, 32, 32, 46, 32, 32, 32, 51, 41, 37, 41, 51, 41, 37, 41 };
        /// <summary>
        /// There are ten entries, and getTurretArrowFrequency clamps its index to 0..9, so keep
        /// types above 10 reuse the last entry.
        /// </summary>
        public int[] turretArrowFrequencies = { 40, 25, 30, 25, 30, 25, 30, 25, 20, 15 };

        /// <summary>
        /// The table holds 36 (dx, dy) pairs. The first 8 form the ring at distance 1, the next 16
        /// the ring at distance 2, and the last 12 part of the ring at distance 3, so a scan that
        /// reads them in order visits nearer cells first.
        /// </summary>
        private int[] oilScanArea = {   0, -1,       1, -1,      1,  0,      1,  1,      0,  1,      -1,  1,     -1,  0,     -1, -1,
                                         0, -2,      1, -2,      2, -2,      2, -1,      2,  0,       2,  1,      2,  2,       1,  2,
                                         0,  2,     -1,  2,     -2,  2,     -2,  1,     -2,  0,      -2, -1,     -2, -2,      -1, -2,
                                        -1, -3,      0, -3,      1, -3,      3, -1,      3,  0,       3,  1,      1,  3,       0,  3,
                                        -1,  3,     -3,  1,     -3,  0,     -3, -1};

        public int TickValue;
        public bool battlePaused = false;
        public bool battleEnded = false;
        public bool battleAttackerVictory = false;
        public int battleTreasureCastlePieceHitType = 0;
        /// <summary>
        /// Starts at -1, meaning no treasure piece has been hit yet.
        /// </summary>
        public long battleTreasureCastlePieceHit = -1;

        public int numTreasurePieces
        {
            get
            {
                return treasureList.Count;
            }
        }

        /// <summary>
        /// Returns the remaining time only while this is a pillage battle and the clock is above
        /// zero; otherwise it returns -1. The initial -1 and an expired 0 both give -1.
        /// </summary>
        public int PillageClock
        {
            get
            {
                if (pillageBattle && pillageClock > 0)
                {
                    return (pillageClock);
                }

                return (-1);
            }
        }

        public int PillageClockMax
        {
            get
            {
                return (pillageClockMax);
            }
        }

        /// <summary>
        /// Returns -1 both before the report clock is set, when it is still -1, and once it has run
        /// down to zero or below.
        /// </summary>
        public int ReportClock
        {
            get
            {
                if (reportClock > 0)
                {
                    return (reportClock);
                }

                return (-1);
            }
        }

        public int ReportClockMax
        {
            get
            {
                return (reportClockMax);
            }
        }

        /// <summary>
        /// The report shows either once the report clock is no longer positive, which includes the
        /// initial -1, or at once when the attackers have won, whatever the clock says.
        /// </summary>
        public bool showReport()
        {
            if (reportClock <= 0 || battleAttackerVictory)
            {
                return (true);
            }

            return (false);
        }

        public bool AttackersReachedCentre
        {
            get
            {
                return (troopsReachedCentre);
            }
        }

        /// <summary>
        /// The keepType parameter hides the field of the same name. There is no bounds check: for
        /// example keepType 2 and turret 1 read index 9, which holds 43, while a keepType of 11 or
        /// more reads past the end and throws.
        /// </summary>
        public int getRealTurretHeight(int turretID, int keepType)
        {
            return (turretRealFireHeights[(keepType * 4) + turretID]);
        }

        /// <summary>
        /// Uses the same index as getRealTurretHeight but picks the collapsed table when asked. For
        /// example turret 1 on keep type 2 gives 21 when collapsed and 43 when not.
        /// </summary>
        public int getTurretHeight(int turretID, int keepType, bool collapsed)
        {
            if (collapsed)
            {
                return (turretCollapsedFireHeights[(keepType * 4) + turretID]);
            }

            return (turretRealFireHeights[(keepType * 4) + turretID]);
        }

        /// <summary>
        /// Works from the keepType field, not a parameter. The index is keepType - 1, forced to 1
        /// for bandit camps, then clamped to 0..9. When CARDTYPE_CALL_TO_ARMS is set, the value is
        /// halved, rounding up. Traced: keepType 0 gives index -1, clamped to 0, so 40, or (40 + 1)
        /// / 2 = 20 with the card; keepType 5 gives index 4, so 30, or 31 / 2 = 15 with the card.
        /// </summary>
        public int getTurretArrowFrequency()
        {
            int index = keepType - 1;
            if (banditCamp)
            {
                index = 1;
            }
            if (index < 0)
            {
                index = 0;
            }

            if (index > 9)
            {
                index = 9;
            }

            int returnValue = turretArrowFrequencies[index];

            if (CARDTYPE_CALL_TO_ARMS)
            {
                returnValue = (returnValue + 1) / 2;
            }

            return (returnValue);
        }

        public void InitExtremeLogging(string fileName)
        {
        }

        public void CloseExtremeLogging()
        {
        }

        private int surpriseAttackMode = 0;
        private int surpriseAttackSize = 0;
        private int surpriseAttackClock = 0;

        private int lastStandMode = 0;
        private int lastStandSize = 0;
        private int lastStandClock = 0;

        private int sallyForthMode = 0;
        private int sallyForthStep = 0;
        private int sallyForthSize = 0;
        private int sallyForthClock = 0;

        public bool SurpriseAttackInPlay;
        public bool SurpriseAttackPlayed;
        public bool LastStandInPlay;
        public bool LastStandPlayed;

        /// <summary>
        /// Sixteen facings in sixteenths of a turn (22.5 degrees each): 0 is east, 4 south, 8 west
        /// and 12 north, stepping through SE on the way from east to south.
        /// </summary>
        public const int ARROW_FACE16_E = 0;
        public const int ARROW_FACE16_ESE = 1;
        public const int ARROW_FACE16_SE = 2;
        public const int ARROW_FACE16_SSE = 3;
        public const int ARROW_FACE16_S = 4;
        public const int ARROW_FACE16_SSW = 5;
        public const int ARROW_FACE16_SW = 6;
        public const int ARROW_FACE16_WSW = 7;
        public const int ARROW_FACE16_W = 8;
        public const int ARROW_FACE16_WNW = 9;
        public const int ARROW_FACE16_NW = 10;
        public const int ARROW_FACE16_NNW = 11;
        public const int ARROW_FACE16_N = 12;
        public const int ARROW_FACE16_NNE = 13;
        public const int ARROW_FACE16_NE = 14;
        public const int ARROW_FACE16_ENE = 15;

        public CastleResearchData defenderResearchData = new CastleResearchData();
        public CastleResearchData attackerResearchData = new CastleResearchData();

        private float updateTimer = 0f;
        private int lastDefenderMaxX;
        private int lastDefenderMinX = 118;
        private int lastDefenderMaxY;
        private int lastDefenderMinY = 118;
        /// <summary>
        /// These are 180/π and π/180, rounded.
        /// </summary>
        private const double RAD2DEG = 57.2957795;
        private const double DEG2RAD = 0.0174533;
        private List<BattleFire> fireList = new List<BattleFire>();
        /// <summary>
        /// Allows at most one BattleFire per cell of the 118 by 118 grid; fireList holds the same
        /// fires as a list that can be walked in turn.
        /// </summary>
        private BattleFire[,] fireMap = new BattleFire[118, 118];
        private DefenderComparer defenderComparerComparer = new DefenderComparer();
        private BuildingComparer buildingComparerComparer = new BuildingComparer();
        public bool soundTracking = false;

        // ==============================================
        // pathfinding variables
        // ==============================================

        const int MOVE_BLOCKED = (1);
        const int MOVE_FREE = (2);
        const int MOVE_ATTACK_TROOP = (3);
        const int MOVE_ATTACK_INFRASTRUCTURE = (4);
        const int MOVE_ATTACK_MOAT = (5);

        const int BALLISTA_FIRE_RATE = (200);
        const int BALLISTA_ANIM_SPEED = (3);

        const int BOMBARD_FIRE_RATE = (270);

        /// <summary>
        /// Seeded with a fixed constant rather than a time-based value.
        /// </summary>
        private CombatRand combatRand = new CombatRand(123456);
        private List<CastleCombat.tempCatapultData> cataTargData = new List<CastleCombat.tempCatapultData>();

        /// <summary>
        /// Only the outer array of 118 rows is created here; each inner short[] starts as null and
        /// has to be allocated before any cell of these maps is read or written.
        /// </summary>
        short[][] attackerRouteMap = new short[118][];
        short[][] defenderRouteMap = new short[118][];
        short[][] ADRouteMap = new short[118][];
        short[][] knightRouteMap = new short[118][];
        short[][] obstacleMap = new short[118][];
        short[][] obstacleMap_Defender = new short[118][];

        /// <summary>
        /// These are the per-cell values stored in the obstacle maps.
        /// </summary>
        const int OBSTACLE_NONE = (0);
        const int OBSTACLE_BLOCKED = (1);
        const int OBSTACLE_WOODEN = (2);
        const int OBSTACLE_STONE = (3);
        const int OBSTACLE_MOAT = (4);

        const int AD_REBUILD_TIME = (60);
        /// <summary>
        /// Starts at -1000, far below any real tick, so the first rebuild check does not wait the
        /// full AD_REBUILD_TIME.
        /// </summary>
        private int lastTickRebuild = -1000;
        const int AD_SPREAD_MAX = 22;

        const int KNIGHT_REBUILD_TIME = (120);
        /// <summary>
        /// The knight map uses the same -1000 start as the AD map, with a longer 120 rebuild
        /// period. lastNumCatapults also starts at -1000, a count that no real battle can hold.
        /// </summary>
        private int lastTickKnightRebuild = -1000;
        private int lastNumCatapults = -1000;
        int knightMapType = 0;

        private int arrowID = 0;

        private List<long> attackers_AG = new List<long>();
        private List<Point> attackerLocs_AG = new List<Point>();

        private List<long> castleElementsDestroyed = new List<long>();
        private List<long> castleElementsDestroyedNOT = new List<long>();

        /// <summary>
        /// Each array has 139240 entries, ten times the 13924 cells of a 118 by 118 grid; X and Y
        /// are kept as parallel arrays, with one node at the same index in both.
        /// </summary>
        private short[] nodeListX = new short[139240];
        private short[] nodeListY = new short[139240];

        private List<long> bombardTargetsHit = new List<long>();

        /// <summary>
        /// Starts at a large negative value. baseSallyForthElemID on the next line holds the same
        /// starting value.
        /// </summary>
        private long sallyForthElemID = -100000000;
        private long baseSallyForthElemID = -100000000;

        private int[] sallyForthData = { 0, 0, 0, 1, 0, 0, 1, 1, 0, 1, 1, 1, 2, 1, 1, 2, 2, 1, 2, 2, 2, 3, 2, 2, 3, 3, 2, 3, 3, 3, 4, 3, 3 };

        // ==============================================
        // Rock Information
        // ==============================================
        int rockID = 0;
        // ==============================================
        // Callbacks for external communication
        // ==============================================
        private RockChipCallback rockChipCallback = null;

        // ==============================================
        // Sound information
        // ==============================================
        const int DEFAULT_FIRE_LOOPS = (2);
        public BattleSFX arrowSounds;
        public BattleSFX meleeLightSounds;
        public BattleSFX meleeMetalSounds;
        public BattleSFX infraWoodSounds;
        public BattleSFX infraStoneSounds;
        public BattleSFX oilPotSounds;
        public BattleSFX ballistaBoltSounds;
        public BattleSFX troopDeathSounds;
        public BattleSFX troopDeathOnFireSounds;
        public BattleSFX infraWoodDestroyedSounds;
        public BattleSFX infraStoneSmallDestroyedSounds;
        public BattleSFX infraStoneLargeDestroyedSounds;
        public BattleSFX rockFiredSounds;
        public BattleSFX rockLandsSounds;
        public BattleSFX rockHitsSounds;
        public BattleSFX captainDelaySounds;
        public BattleSFX captainRallyCrySounds;
        public BattleSFX captainBattleCrySounds;
        public BattleSFX pitsOpenSounds;
        public BattleSFX horseDieSounds;
        public BattleSFX wolfDieSounds;
        public BattleSFX catapultDieSounds;

        /// <summary>
        /// These static comparers start as null until a value is assigned to them.
        /// </summary>
        static Comparison<BombardTarget> bombardTargetComparisonA;
        static Comparison<BombardTarget> bombardTargetComparisonB;
        static Comparison<BombardTarget> bombardTargetComparisonC;

        /// <summary>
        /// Angles are in degrees; DEG2RAD above converts them for trigonometry.
        /// </summary>
        const double MISSILE_LAUNCH_ANGLE = 30.0;
        const double MISSILE_TRAVEL_SPEED = 0.1;
        const double MISSILE_START_HEIGHT = 30.0; // height the missile emerges from

        const double BOMBARD_MISSILE_LAUNCH_ANGLE = 60.0;

        public const double GravityValue = 9.812;
        /// <summary>
        /// The square of GravityValue, about 96.28, is worked out once at compile time so it need
        /// not be multiplied again each time it is used.
        /// </summary>
        const double GravityValue2 = GravityValue * GravityValue;
    }
}
