/*
 * Holds village map layouts and building graphics records in two parallel forms: one uses RPCPoint
 * and the other uses System.Drawing.Point. The code also checks whether a building footprint may
 * be placed on a layout. A layout keeps mapData as rows of int flag cells indexed [y][x], 128 rows
 * by 64 columns. findClosestTree scans those flags once to cache matching cells, and the static
 * check methods test a footprint of offset pairs against the same flags. Layouts are read and
 * written whole with BinaryFormatter, which needs the [Serializable] attribute on every class it
 * writes. VillageLayout.createClone and VillageLayout.saveLayout both produce or take a
 * VillageLayoutNew, so a Point-based layout is carried over into the RPCPoint-based form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.IO;

namespace CommonTypes
{
    /// <summary>
    /// Graphics record for one village building, with every offset held as an RPCPoint. File names
    /// start empty, texture IDs start at -1, and offsets start at (-1, -1), except animOffset,
    /// which starts at (-1000, -1000). hasOpen and hasAnim start false.
    /// </summary>
    [Serializable]
    public class VillageBuildingDataNew
    {
        public string baseGfxFile = string.Empty;
        public int baseGfxTexID = -1;
        public int size ;
        public bool unique ;
        public RPCPoint baseOffset = new RPCPoint(-1, -1);
        public int baseGfxID ;

        public string shadowGfxFile = string.Empty;
        public int shadowGfxTexID = -1;
        public RPCPoint shadowOffset = new RPCPoint(-1, -1);
        public int shadowGfxID ;

        public bool hasOpen ;
        public string baseOpenGfxFile = string.Empty;
        public int baseOpenGfxTexID = -1;
        public RPCPoint baseOpenOffset = new RPCPoint(-1, -1);
        public int baseOpenGfxID ;

        public string shadowOpenGfxFile = string.Empty;
        public int shadowOpenGfxTexID = -1;
        public RPCPoint shadowOpenOffset = new RPCPoint(-1, -1);
        public int shadowOpenGfxID ;

        public bool hasAnim ;
        public bool animOnOpenOnly ;
        public string animGfxFile = string.Empty;
        public int animGfxTexID = -1;

        /// <summary>
        /// Animation defaults are stride 1, count 1 and rate 25. animArray stays null until
        /// something assigns it.
        /// </summary>
        public int animStride = 1;
        public int animCount = 1;
        public int animRate = 25;
        public RPCPoint animOffset = new RPCPoint(-1000, -1000);
        public int animGfxID ;
        public Int16[] animArray ;
        public VillageBuildingDataNew()
        {
        }
    }

    /// <summary>
    /// Matches VillageBuildingDataNew field for field, but its offsets are System.Drawing.Point, a
    /// struct, so each offset is copied by value on assignment.
    /// </summary>
    [Serializable]
    public class VillageBuildingData
    {
        public string baseGfxFile = string.Empty;
        public int baseGfxTexID = -1;
        public int size ;
        public bool unique ;
        public Point baseOffset = new Point(-1, -1);
        public int baseGfxID ;

        public string shadowGfxFile = string.Empty;
        public int shadowGfxTexID = -1;
        public Point shadowOffset = new Point(-1, -1);
        public int shadowGfxID ;

        public bool hasOpen ;
        public string baseOpenGfxFile = string.Empty;
        public int baseOpenGfxTexID = -1;
        public Point baseOpenOffset = new Point(-1, -1);
        public int baseOpenGfxID ;

        public string shadowOpenGfxFile = string.Empty;
        public int shadowOpenGfxTexID = -1;
        public Point shadowOpenOffset = new Point(-1, -1);
        public int shadowOpenGfxID ;

        public bool hasAnim ;
        public bool animOnOpenOnly ;
        public string animGfxFile = string.Empty;
        public int animGfxTexID = -1;

        public int animStride = 1;
        public int animCount = 1;
        public int animRate = 25;
        public Point animOffset = new Point(-1000, -1000);
        public int animGfxID ;
        public Int16[] animArray ;
        public VillageBuildingData()
        {
        }
    }

    /// <summary>
    /// Serializable village grid that uses RPCPoint for its cached tree cells and town hall
    /// position. It also holds the static placement checks that work on any int[][] grid.
    /// </summary>
    [Serializable]
    public class VillageLayoutNew
    {
        /// <summary>
        /// getClonedMapData and findClosestTree loop over these fixed sizes, not gridWidth and
        /// gridHeight. mapData therefore needs at least 128 rows of at least 64 ints, or those
        /// loops throw IndexOutOfRangeException.
        /// </summary>
        public const int VILLAGE_MAP_WIDTH = 64;
        public const int VILLAGE_MAP_HEIGHT = 128;

        /// <summary>
        /// Codes stored in worldAreaType and mapSubType; nothing in this file reads them beyond
        /// copying them in createClone.
        /// </summary>
        public const int WORLD_AREA_TYPE_LOWLAND = 0;
        public const int WORLD_AREA_TYPE_UPLAND = 1;
        public const int WORLD_AREA_TYPE_RIVER1 = 2;
        public const int WORLD_AREA_TYPE_RIVER2 = 3;
        public const int WORLD_AREA_TYPE_MOUNTAIN_PEAK = 4;
        public const int WORLD_AREA_TYPE_SALTFLAT = 5;
        public const int WORLD_AREA_TYPE_MARSH = 6;
        public const int WORLD_AREA_TYPE_PLAINS = 7;
        public const int WORLD_AREA_TYPE_VALLEYSIDE = 8;
        public const int WORLD_AREA_TYPE_FOREST = 9;
        public const int WORLD_AREA_TYPE_PARISH_CAPITAL = 10;
        public const int WORLD_AREA_TYPE_COUNTY_CAPITAL = 11;
        public const int WORLD_AREA_TYPE_PROVINCE_CAPITAL = 12;
        public const int WORLD_AREA_TYPE_COUNTRY_CAPITAL = 13;
        public const int MAP_SUB_TYPE_BALANCED = 0;
        public const int MAP_SUB_TYPE_FOOD_PRODUCTIONS = 1;
        public const int MAP_SUB_TYPE_WOOD_PRODUCTION = 2;

        public int worldAreaType;
        public int mapSubType;
        /// <summary>
        /// Indexed [row y][column x]. findClosestTree collects the cells with bit 1 set, and the
        /// placement checks test other bits of the same ints.
        /// </summary>
        public int[][] mapData;
        public int gridWidth=VILLAGE_MAP_WIDTH;
        public int gridHeight=VILLAGE_MAP_HEIGHT;
        /// <summary>
        /// Lazy cache filled on the first findClosestTree call and never rebuilt, so later edits to
        /// mapData are not seen. Setting it back to null forces a fresh scan.
        /// </summary>
        public RPCPoint[] treeLocationArray=null;
        public string layoutFilename ;
        public RPCPoint townHallLocation;

        public VillageLayoutNew()
        {
        }

        /// <summary>
        /// Deep-copies the grid through getClonedMapData and copies the size, type and filename
        /// fields. treeLocationArray and townHallLocation are not copied, so the clone starts with
        /// a null tree cache and townHallLocation at its default value.
        /// </summary>
        public VillageLayoutNew createClone()
        {
            VillageLayoutNew clone = new VillageLayoutNew();
            clone.mapData = getClonedMapData();
            clone.gridWidth = this.gridWidth;
            clone.gridHeight = this.gridHeight;
            clone.worldAreaType = this.worldAreaType;
            clone.mapSubType = this.mapSubType;
            clone.layoutFilename = this.layoutFilename;
            return clone;
        }

        /// <summary>
        /// Builds a fresh 128 x 64 jagged array and copies each int, so writes to the copy never
        /// reach mapData. Any rows or columns of mapData beyond those constants are dropped.
        /// </summary>
        public int[][] getClonedMapData()
        {
            int[][] clone = new int[VILLAGE_MAP_HEIGHT][];
            for (int i = 0; i < VILLAGE_MAP_HEIGHT; i++)
                clone[i] = new int[VILLAGE_MAP_WIDTH];

            for (int j = 0; j < VILLAGE_MAP_HEIGHT; j++)
                for (int i = 0; i < VILLAGE_MAP_WIDTH; i++)
                    clone[j][i] = mapData[j][i];

            return clone;
        }

        public Point findClosestTree(Point from)
        {
            // The first call scans row by row, so the cache lists cells in row-major order: (0,0),
            // (1,0) and so on through (63,0), then (0,1).
            if (treeLocationArray == null)
            {
                List<RPCPoint> treeLocationList = new List<RPCPoint>();
                for (int j = 0; j < VILLAGE_MAP_HEIGHT; j++)
                {
                    for (int i = 0; i < VILLAGE_MAP_WIDTH; i++)
                    {
                        if ((mapData[j][i] & 1) != 0)
                        {
                            RPCPoint pt = new RPCPoint(i, j);
                            treeLocationList.Add(pt);
                        }
                    }
                }
                treeLocationArray = treeLocationList.ToArray();
            }

            // best starts at 1,000,000 and the comparison is strict. A tie keeps the earliest cell
            // in row-major order, and a cell at squared distance 1,000,000 or more is never
            // chosen. Within a 64 x 128 grid the largest squared distance is 63*63 + 127*127 =
            // 20,098, so the limit only matters when from lies far outside the grid.
            int best_index = -1;
            int best = 1000000;
            int index=0;
            foreach (RPCPoint point in treeLocationArray)
            {
                // Squared Euclidean distance avoids a square root while keeping the same ordering.
                // From (10,10) to a cell at (13,14) it is 9 + 16 = 25.
                int dist = (point.X - from.X) * (point.X - from.X) + (point.Y - from.Y) * (point.Y - from.Y);
                if (dist < best)
                {
                    best_index = index;
                    best = dist;
                }
                index++;
            }
            // When there are no cached cells, or none under the limit, the caller gets its own
            // point back. A cell at from itself gives the same result, so the return value alone
            // cannot tell the two cases apart.
            if (best_index >= 0)
            return (Point)treeLocationArray[best_index];
            else
                return from;

        }

        /// <summary>
        /// Replaces the caller's reference through ref with the newly deserialized object and
        /// leaves the previous object untouched. The cast throws InvalidCastException if the file's
        /// root object is a different type, and the FileStream constructor throws when the path
        /// does not exist.
        /// </summary>
        public static void loadLayout(string filename, ref VillageLayoutNew villageLayout)
        {
            Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            villageLayout = (VillageLayoutNew)formatter.Deserialize(stream);
            stream.Close();
        }

        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one. The whole object graph is
        /// then written, including mapData and any cached treeLocationArray. The reference is only
        /// read here, so ref has no effect on the caller.
        /// </summary>
        public static void saveLayout(string filename, ref VillageLayoutNew villageLayout)
        {
            Stream stream = new FileStream(filename, FileMode.Create);
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(stream,villageLayout);
            stream.Close();
        }

        /// <summary>
        /// buildingArray holds (dx, dy) pairs relative to buildingLocation, and Length/2 rounds
        /// down, so a trailing odd element is ignored. Cells outside 0..gWidth-1 and 0..gHeight-1
        /// are skipped rather than rejected, so a footprint partly off the grid is judged only on
        /// its in-grid cells. Each case first rejects any cell that has a bit from its mask,
        /// returning at the first one. Some cases then require a minimum number of cells carrying a
        /// particular bit.
        /// </summary>
        public static ErrorCodes.ErrorCode checkBuildingAgainstLandscape(int[][] mapLayout, int[] buildingArray, Point buildingLocation, int buildingType, int gWidth, int gHeight)
        {
            int cellsToBuild=buildingArray.Length/2;
            switch (buildingType)
            {
                // Mask 16424 is 16384 + 32 + 8 and leaves out bit 1, so cells with bit 1 pass and
                // are counted. One such cell is enough. Having none returns the same WRONG_LOGIC
                // code as hitting a masked cell.
                case 6:
                case 21:
                    {
                        int onTree = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 16424) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 1) != 0)
                                onTree++;
                        }

                        if (onTree < 1)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                    }
                    break;
                // Mask 20520 is 16384 + 4096 + 32 + 8, and bit 2 lies outside it. At least two
                // cells with bit 2 are needed. For example, a four-cell footprint with one bit-2
                // cell and three zero cells returns NEEDS_TO_BE_PLACED_ON_STONE.
                case 7:
                    {
                        int onStone = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20520) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 2) != 0)
                                onStone++;
                        }

                        if (onStone < 2)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE;
                    }
                    break;
                // Uses the same mask as case 7 but counts bit 4. Fewer than two such cells fails
                // with the IRON code.
                case 8:
                case 26:
                    {
                        int onIron = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20520) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 4) != 0)
                                onIron++;
                        }

                        if (onIron < 2)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_IRON;
                    }
                    break;
                // Mask 20512 is 16384 + 4096 + 32, which drops bit 8 from the usual 20520, so
                // cells with bit 8 are allowed and counted. Two are required, and a shortfall
                // reports the same STONE code as case 7.
                case 9:
                    {
                        int onStone = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20512) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 8) != 0)
                                onStone++;
                        }

                        if (onStone < 2)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE;
                    }
                    break;
                // Mask 20488 is 16384 + 4096 + 8, which leaves bit 32 allowed. At least four cells
                // with bit 32 set are required.
                case 18:
                case 23:
                    {
                        int onWater = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20488) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 32) != 0)
                                onWater++;
                        }

                        if (onWater < 4)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                    }
                break;
                // Uses the same mask and bit-32 count as case 18/23, but needs eight bit-32 cells
                // plus four cells whose whole value is 0. A bit-32 cell is never 0, so the two
                // counts cover different cells and at least twelve in-grid cells are needed. Eight
                // bit-32 cells and three zero cells, for instance, fail the second test.
                case 24:
                case 25:
                    {
                        int onWater = 0;
                        int offWater = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20488) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 32) != 0)
                                onWater++;
                            // Cells that pass the mask with some other bit set, such as bit 1, add
                            // to neither count.
                            if (mapLayout[y][x] == 0)
                                offWater++;
                        }

                        if (onWater < 8)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                        if (offWater < 4)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                    }
                break;
                // Any other type, including a negative one, only has to avoid mask 20520. No
                // minimum count applies, so an empty footprint, or one lying wholly off the grid,
                // returns OK here, while the counting cases above would fail it.
                default:
                    {
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20520) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                        }
                    }
                break;

            }
            // Reached only when the chosen case found no masked cell and met its minimum count.
            return ErrorCodes.ErrorCode.OK;
        }

        /// <summary>
        /// Bounds come from the jagged array itself rather than from width and height arguments, so
        /// rows of differing length are handled. A cell blocks placement only when its value is
        /// exactly 16384; 16384 combined with any other bit passes here. buildingType is not read.
        /// Every mask in checkBuildingAgainstLandscape contains bit 16384, so that method already
        /// rejects such cells, with its own error code.
        /// </summary>
        public static ErrorCodes.ErrorCode checkBuildingAgainstOtherBuildings(int[][] mapLayout, int[] buildingArray, Point buildingLocation, int buildingType)
        {
            int cellsToBuild = buildingArray.Length / 2;

            for (int i = 0; i < cellsToBuild; i++)
            {
                int x = buildingLocation.X + buildingArray[i * 2];
                int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                if (x < 0 || y < 0)
                    continue;
                // y is checked before mapLayout[y] is indexed, so the row-length test never reads
                // past the last row.
                if (y >= mapLayout.Length || x >= mapLayout[y].Length)
                    continue;
                if (mapLayout[y][x] == 16384)
                    return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_BUILDINGS_ALREADY_HERE;
            }
            return ErrorCodes.ErrorCode.OK;
        }
    }

    /// <summary>
    /// Point-based counterpart of VillageLayoutNew with the same constants, grid rules and checks.
    /// treeLocationArray and townHallLocation use System.Drawing.Point here, and createClone and
    /// saveLayout work with VillageLayoutNew instead of this type.
    /// </summary>
    [Serializable]
    public class VillageLayout
    {
        public const int VILLAGE_MAP_WIDTH = 64;
        public const int VILLAGE_MAP_HEIGHT = 128;

        public const int WORLD_AREA_TYPE_LOWLAND = 0;
        public const int WORLD_AREA_TYPE_UPLAND = 1;
        public const int WORLD_AREA_TYPE_RIVER1 = 2;
        public const int WORLD_AREA_TYPE_RIVER2 = 3;
        public const int WORLD_AREA_TYPE_MOUNTAIN_PEAK = 4;
        public const int WORLD_AREA_TYPE_SALTFLAT = 5;
        public const int WORLD_AREA_TYPE_MARSH = 6;
        public const int WORLD_AREA_TYPE_PLAINS = 7;
        public const int WORLD_AREA_TYPE_VALLEYSIDE = 8;
        public const int WORLD_AREA_TYPE_FOREST = 9;
        public const int WORLD_AREA_TYPE_PARISH_CAPITAL = 10;
        public const int WORLD_AREA_TYPE_COUNTY_CAPITAL = 11;
        public const int WORLD_AREA_TYPE_PROVINCE_CAPITAL = 12;
        public const int WORLD_AREA_TYPE_COUNTRY_CAPITAL = 13;
        public const int MAP_SUB_TYPE_BALANCED = 0;
        public const int MAP_SUB_TYPE_FOOD_PRODUCTIONS = 1;
        public const int MAP_SUB_TYPE_WOOD_PRODUCTION = 2;

        public int worldAreaType;
        public int mapSubType;
        public int[][] mapData;
        public int gridWidth = VILLAGE_MAP_WIDTH;
        public int gridHeight = VILLAGE_MAP_HEIGHT;
        /// <summary>
        /// Same lazy, never-refreshed cache as in VillageLayoutNew. Here Point values are stored
        /// and returned directly, with no conversion.
        /// </summary>
        public Point[] treeLocationArray = null;
        public string layoutFilename;
        public Point townHallLocation;

        public VillageLayout()
        {
        }

        /// <summary>
        /// Converts while copying. The result is a VillageLayoutNew holding a deep copy of mapData
        /// plus the size, type and filename fields. The tree cache and townHallLocation are not
        /// carried over.
        /// </summary>
        public VillageLayoutNew createClone()
        {
            VillageLayoutNew clone = new VillageLayoutNew();
            clone.mapData = getClonedMapData();
            clone.gridWidth = this.gridWidth;
            clone.gridHeight = this.gridHeight;
            clone.worldAreaType = this.worldAreaType;
            clone.mapSubType = this.mapSubType;
            clone.layoutFilename = this.layoutFilename;
            return clone;
        }

        /// <summary>
        /// Same fixed 128 x 64 deep copy as VillageLayoutNew.getClonedMapData, with the same
        /// exception when mapData is smaller.
        /// </summary>
        public int[][] getClonedMapData()
        {
            int[][] clone = new int[VILLAGE_MAP_HEIGHT][];
            for (int i = 0; i < VILLAGE_MAP_HEIGHT; i++)
                clone[i] = new int[VILLAGE_MAP_WIDTH];

            for (int j = 0; j < VILLAGE_MAP_HEIGHT; j++)
                for (int i = 0; i < VILLAGE_MAP_WIDTH; i++)
                    clone[j][i] = mapData[j][i];

            return clone;
        }

        /// <summary>
        /// Same search as VillageLayoutNew.findClosestTree. It builds a row-major cache of bit-1
        /// cells on the first call, takes the strictly smallest squared distance under 1,000,000
        /// with the first tie winning, and returns from when nothing qualifies.
        /// </summary>
        public Point findClosestTree(Point from)
        {
            if (treeLocationArray == null)
            {
                List<Point> treeLocationList = new List<Point>();
                for (int j = 0; j < VILLAGE_MAP_HEIGHT; j++)
                {
                    for (int i = 0; i < VILLAGE_MAP_WIDTH; i++)
                    {
                        if ((mapData[j][i] & 1) != 0)
                        {
                            Point pt = new Point(i, j);
                            treeLocationList.Add(pt);
                        }
                    }
                }
                treeLocationArray = treeLocationList.ToArray();
            }

            int best_index = -1;
            int best = 1000000;
            int index = 0;
            foreach (Point point in treeLocationArray)
            {
                int dist = (point.X - from.X) * (point.X - from.X) + (point.Y - from.Y) * (point.Y - from.Y);
                if (dist < best)
                {
                    best_index = index;
                    best = dist;
                }
                index++;
            }
            if (best_index >= 0)
                return treeLocationArray[best_index];
            else
                return from;

        }

        /// <summary>
        /// Deserializes and casts to VillageLayout. A file written by saveLayout below holds a
        /// VillageLayoutNew, and this cast throws InvalidCastException on it; such a file can be
        /// read with VillageLayoutNew.loadLayout.
        /// </summary>
        public static void loadLayout(string filename, ref VillageLayout villageLayout)
        {
            Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            villageLayout = (VillageLayout)formatter.Deserialize(stream);
            stream.Close();
        }

        /// <summary>
        /// Takes a VillageLayoutNew and writes exactly what VillageLayoutNew.saveLayout writes,
        /// creating the file or truncating an existing one.
        /// </summary>
        public static void saveLayout(string filename, ref VillageLayoutNew villageLayout)
        {
            Stream stream = new FileStream(filename, FileMode.Create);
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Serialize(stream, villageLayout);
            stream.Close();
        }

        /// <summary>
        /// Applies the same rules as VillageLayoutNew.checkBuildingAgainstLandscape, case for case,
        /// with identical masks, counts and error codes. A change to one copy does not reach the
        /// other.
        /// </summary>
        public static ErrorCodes.ErrorCode checkBuildingAgainstLandscape(int[][] mapLayout, int[] buildingArray, Point buildingLocation, int buildingType, int gWidth, int gHeight)
        {
            int cellsToBuild = buildingArray.Length / 2;
            switch (buildingType)
            {
                case 6:
                case 21:
                    {
                        int onTree = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            // As in the other copy, bit 1 is outside mask 16424, so these cells
                            // are counted rather than rejected.
                            if ((mapLayout[y][x] & 16424) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 1) != 0)
                                onTree++;
                        }

                        if (onTree < 1)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                    }
                    break;
                case 7:
                    {
                        int onStone = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20520) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 2) != 0)
                                onStone++;
                        }

                        if (onStone < 2)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE;
                    }
                    break;
                case 8:
                case 26:
                    {
                        int onIron = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20520) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 4) != 0)
                                onIron++;
                        }

                        if (onIron < 2)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_IRON;
                    }
                    break;
                case 9:
                    {
                        int onStone = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            // Mask 20512 lets bit-8 cells through so they can be counted, unlike
                            // the 20520 used by cases 7, 8 and 26.
                            if ((mapLayout[y][x] & 20512) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 8) != 0)
                                onStone++;
                        }

                        if (onStone < 2)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE;
                    }
                    break;
                case 18:
                case 23:
                    {
                        int onWater = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20488) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 32) != 0)
                                onWater++;
                        }

                        if (onWater < 4)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                    }
                break;
                case 24:
                case 25:
                    {
                        int onWater = 0;
                        int offWater = 0;
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20488) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            if ((mapLayout[y][x] & 32) != 0)
                                onWater++;
                            // Only cells with a whole value of 0 count here, so a cell carrying
                            // any flag that passes the mask is excluded.
                            if (mapLayout[y][x] == 0)
                                offWater++;
                        }

                        if (onWater < 8)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                        if (offWater < 4)
                            return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                    }
                break;
                // Only the 20520 mask applies, so a footprint with no in-grid cells returns OK.
                default:
                    {
                        for (int i = 0; i < cellsToBuild; i++)
                        {
                            int x = buildingLocation.X + buildingArray[i * 2];
                            int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                            if (x < 0 || y < 0)
                                continue;
                            if (x >= gWidth || y >= gHeight)
                                continue;
                            if ((mapLayout[y][x] & 20520) != 0)
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                        }
                    }
                break;

            }
            return ErrorCodes.ErrorCode.OK;
        }

        /// <summary>
        /// Same exact-16384 test as VillageLayoutNew.checkBuildingAgainstOtherBuildings, with
        /// bounds taken from mapLayout itself and buildingType unused.
        /// </summary>
        public static ErrorCodes.ErrorCode checkBuildingAgainstOtherBuildings(int[][] mapLayout, int[] buildingArray, Point buildingLocation, int buildingType)
        {
            int cellsToBuild = buildingArray.Length / 2;

            for (int i = 0; i < cellsToBuild; i++)
            {
                int x = buildingLocation.X + buildingArray[i * 2];
                int y = buildingLocation.Y + buildingArray[i * 2 + 1];
                if (x < 0 || y < 0)
                    continue;
                if (y >= mapLayout.Length || x >= mapLayout[y].Length)
                    continue;
                if (mapLayout[y][x]==16384)
                    return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_BUILDINGS_ALREADY_HERE;
            }
            return ErrorCodes.ErrorCode.OK;
        }
    }
}
