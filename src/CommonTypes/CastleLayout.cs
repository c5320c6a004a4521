/*
 * Holds the grid state of one castle. Parallel square arrays record, for each cell, the structure
 * type, the element ID that owns it, the defender, knight and attacker troops, the trebuchet
 * footprints and the stand heights; beside them sit the element list and a sparse array indexed by
 * ID. Callers reset the grids with clearMap, or with clearMapCombat, which also allocates the
 * combat-only grids. They then stamp elements in through addElements or addElement, which picks
 * the target grids from each element's type. Placement checks and the flood-fill enclosure test
 * read the grids, while the move, remove and damage methods update them and the elements reached
 * through the sparse array. The create methods flatten the list or the grids into row-major byte
 * arrays or compact element arrays for sending elsewhere.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
    /// <summary>
    /// Every grid is indexed [x, y] with both sides Constants.CASTLE_WIDTH. An ID grid holds
    /// Constants.NO_ELEM where no element owns the cell.
    /// </summary>
    public class CastleLayout
    {
        /// <summary>
        /// Structure type per cell; zero means empty, and the placement checks treat any nonzero
        /// value as occupied.
        /// </summary>
        public byte[,] map = new byte[Constants.CASTLE_WIDTH, Constants.CASTLE_WIDTH];			// where structures are	
        /// <summary>
        /// ID of the structure element that covers each cell. damageElement and getElementType
        /// resolve it through elemArray.
        /// </summary>
        public long[,] elemMap = new long[Constants.CASTLE_WIDTH, Constants.CASTLE_WIDTH];
        public byte[,] knightMap;        // only valid server-side because this is the live gameplay location.
        /// <summary>
        /// Knight and tunneller IDs, kept in step with knightMap. It stays null until
        /// clearMapCombat runs.
        /// </summary>
        public long[,] elemKnightTroopMap;
        /// <summary>
        /// Attacker type per cell, including the trebuchet marker spread over a trebuchet's
        /// footprint. It stays null outside combat setup, and addElement then skips attackers
        /// entirely.
        /// </summary>
        public byte[,] attackerMap;
        /// <summary>
        /// Trebuchet ID for every cell of its footprint, so removeTroop and moveAttacker can tell
        /// footprint cells from the cell the trebuchet itself stands on.
        /// </summary>
        public long[,] elemCatapultTroopMap;
        /// <summary>
        /// Defender troop type per cell, for types that reach the troop branch of addElement.
        /// </summary>
        public byte[,] troopMap = new byte[Constants.CASTLE_WIDTH, Constants.CASTLE_WIDTH];
        /// <summary>
        /// Troop ID per cell, shared by defenders and by attackers stamped in addElement or moved
        /// by moveAttacker.
        /// </summary>
        public long[,] elemTroopMap = new long[Constants.CASTLE_WIDTH, Constants.CASTLE_WIDTH];
        /// <summary>
        /// Stand heights per structure cell, filled only when the layout was prepared by
        /// clearMapCombat. A non-null fullHeightMap is what makes addElement take the
        /// height-filling branch.
        /// </summary>
        public byte[,] fullHeightMap;
        public byte[,] collapsedHeightMap;
        /// <summary>
        /// The live element list. addElements and addElementsNoMap store the caller's list
        /// reference without copying it.
        /// </summary>
        public List<CastleElement> elements;
        /// <summary>
        /// Element lookup by elementID. It is null after clearMap, and only some getters rebuild it
        /// on demand.
        /// </summary>
        public SparseArray elemArray;

        /// <summary>
        /// Values written into the local obstacle grid of isEnclosed; the flood fill skips cells
        /// marked blocked.
        /// </summary>
        private const int OBSTACLE_NONE = 0;
        private const int OBSTACLE_BLOCKED = 1;

        public CastleLayout()
        {
            
        }

        /// <summary>
        /// Resets the structure and troop grids to empty and drops the sparse array. The
        /// combat-only grids are left untouched, so stale knight, attacker or height data survives
        /// this call.
        /// </summary>
        public void clearMap()
        {
            for (int x = 0; x < Constants.CASTLE_WIDTH; x++)
            {
                for (int y = 0; y < Constants.CASTLE_WIDTH; y++)
                {
                    map[x, y] = 0;
                    elemMap[x, y] = Constants.NO_ELEM;
                    troopMap[x, y] = 0;
                    elemTroopMap[x, y] = Constants.NO_ELEM;
                }
            }
            // Nulling this makes getTroopElement and the other lazy getters rebuild it from
            // elements on their next call.
            elemArray = null;
        }

        /// <summary>
        /// Allocates each combat grid the first time it finds it null, then wipes all ten grids.
        /// The sparse array is kept unless clearElems is set, which lets combat re-stamp the grids
        /// while existing ID lookups keep working.
        /// </summary>
        public void clearMapCombat(bool clearElems)
        {
            if (knightMap == null)
                knightMap = new byte[Constants.CASTLE_WIDTH, Constants.CASTLE_WIDTH];
            if (elemKnightTroopMap == null)
                elemKnightTroopMap = new long[Constants.CASTLE_WIDTH, Constants.CASTLE_WIDTH];
            if (attackerMap == null)
                attackerMap = new byte[Constants.CASTLE_WIDTH, Constants.CASTLE_WIDTH];
            if (elemCatapultTroopMap == null)
                elemCatapultTroopMap = new long[Constants.CASTLE_WIDTH, Constants.CASTLE_WIDTH];
            if (fullHeightMap == null)
                fullHeightMap = new byte[Constants.CASTLE_WIDTH, Constants.CASTLE_WIDTH];
            if (collapsedHeightMap == null)
                collapsedHeightMap = new byte[Constants.CASTLE_WIDTH, Constants.CASTLE_WIDTH];
            for (int x = 0; x < Constants.CASTLE_WIDTH; x++)
            {
                for (int y = 0; y < Constants.CASTLE_WIDTH; y++)
                {
                    map[x, y] = 0;
                    elemMap[x, y] = Constants.NO_ELEM;
                    troopMap[x, y] = 0;
                    elemTroopMap[x, y] = Constants.NO_ELEM;
                    fullHeightMap[x, y] = 0;
                    collapsedHeightMap[x, y] = 0;
                    attackerMap[x, y] = 0;
                    knightMap[x, y] = 0;
                    elemKnightTroopMap[x, y] = Constants.NO_ELEM;
                    elemCatapultTroopMap[x, y] = Constants.NO_ELEM;
                }
            }
            if (clearElems)
            {
                elemArray = null;
            }
        }

        /// <summary>
        /// Builds a fresh sparse array from elements with the indexer, so a later element with a
        /// duplicate ID replaces an earlier one. It throws if elements is null.
        /// </summary>
        public void createSparseArray()
        {
            elemArray = new SparseArray();
            foreach (CastleElement elem in elements)
            {
                elemArray[elem.elementID] = elem;
            }
        }

        /// <summary>
        /// With no sparse array this falls back to a full build. Otherwise it feeds every element
        /// through addNotReplace instead of the indexer used by createSparseArray.
        /// </summary>
        public void rebuildSparseArray()
        {
            if (elemArray == null)
            {
                createSparseArray();
                return;
            }

            foreach (CastleElement elem in elements)
            {
                elemArray.addNotReplace(elem.elementID, elem);
            }
        }

        /// <summary>
        /// Stores the list and stamps each element onto the grids in list order. Nothing is cleared
        /// first, so cells from an earlier stamping remain unless clearMap or clearMapCombat ran
        /// before.
        /// </summary>
        public void addElements(List<CastleElement> newElements)
        {
            elements = newElements;
            foreach (CastleElement elem in elements)
            {
                addElement(elem);
            }
        }

        /// <summary>
        /// Sets the list only; the grids and the sparse array keep whatever they held.
        /// </summary>
        public void addElementsNoMap(List<CastleElement> newElements)
        {
            elements = newElements;
        }

        /// <summary>
        /// Routes an element to its grids by type, in this order: attackers, knights, superknights,
        /// troops (type 69 and up), then structures. Because the attacker test comes first, any
        /// type at or above enemy_catapult never reaches the troop branch.
        /// </summary>
        public void addElement(CastleElement element)
        {
            int xPos = element.xPos;
            int yPos = element.yPos;
            // Attackers are stamped only once attackerMap exists; before clearMapCombat the method
            // returns here without touching any grid.
            if (element.elementType >= (int)CastleElementType.enemy_catapult)
            {
                if (attackerMap != null)
                {
                    attackerMap[xPos, yPos] = element.elementType;
                    elemTroopMap[xPos, yPos] = element.elementID;
                    if (element.elementType == (int)CastleElementType.enemy_trebuchet)
                    {

                        // goDown is true when (xPos < yPos and xPos + yPos > W-1) or (xPos >= yPos
                        // and xPos + yPos <= W-1), with W = CASTLE_WIDTH. Example: xPos 5, yPos 2
                        // gives xPos >= yPos, and 7 <= W-1 for any width of 8 or more, so goDown
                        // stays true.
                        bool goDown = true;
                        if (xPos < yPos)
                        {
                            if (((Constants.CASTLE_WIDTH - 1) - xPos) >= yPos)
                            {
                                goDown = false;
                            }
                        }
                        else if (((Constants.CASTLE_WIDTH - 1) - xPos) < yPos)
                        {
                            goDown = false;
                        }

                        // goDown marks a 2-wide, 3-tall block (x from xPos-1 to xPos, y from
                        // yPos-1 to yPos+1). The other case marks a 3-wide, 2-tall block (x from
                        // xPos-1 to xPos+1, y from yPos to yPos+1). canPlaceAttackerHere uses the
                        // same rule.
                        if (goDown)
                        {
                            for (int x = -1; x < 1; x++)
                            {
                                for (int y = -1; y < 2; y++)
                                {
                                    // Only empty attacker cells take the trebuchet marker, so an
                                    // attacker already standing there keeps its type. The
                                    // footprint ID below is written to every cell regardless.
                                    if (attackerMap[x + xPos, y + yPos] == (int)CastleElementType.none)
                                    {
                                        attackerMap[x + xPos, y + yPos] = element.elementType;
                                    }
                                    elemCatapultTroopMap[x + xPos, y + yPos] = element.elementID;
                                }
                            }
                        }
                        else
                        {
                            for (int x = -1; x < 2; x++)
                            {
                                for (int y = 0; y < 2; y++)
                                {
                                    if (attackerMap[x + xPos, y + yPos] == (int)CastleElementType.none)
                                    {
                                        attackerMap[x + xPos, y + yPos] = element.elementType;
                                    }
                                    elemCatapultTroopMap[x + xPos, y + yPos] = element.elementID;
                                }
                            }
                        }
                    }
                }
                return;
            }
            else if (element.elementType == (byte)CastleElementType.defender_knight)
            {
                // Knights go only to the knight grids, never to troopMap, so placement checks that
                // read troopMap do not see them.
                if (knightMap != null)
                {
                    knightMap[xPos, yPos] = element.elementType;
                    elemKnightTroopMap[xPos, yPos] = element.elementID;
                }
                return;
            }
            else if (element.elementType == (byte)CastleElementType.defender_superknight)
            {
                if (knightMap != null)
                {
                    knightMap[xPos, yPos] = element.elementType;
                    elemKnightTroopMap[xPos, yPos] = element.elementID;
                    // The grid cell keeps the superknight type, but the element object itself is
                    // retyped to defender_peasant. Later code that reads elementType, such as
                    // countDefensiveTroops or the camp arrays, sees a peasant. This retyping
                    // happens only when knightMap exists.
                    element.elementType = (byte)CastleElementType.defender_peasant;
                }
                return;
            }
            else if (element.elementType >= 69)
            {
                // Defender troops occupy a single cell at their origin and carry no footprint.
                troopMap[xPos, yPos] = element.elementType;
                elemTroopMap[xPos, yPos] = element.elementID;
            }
            else if (fullHeightMap != null)
            {
                // Heights are looked up once per element and copied to each footprint cell, so
                // every cell of one structure shares the same full and collapsed height.
                byte full = (byte)CastlesCommon.getFullStandHeight(element.elementType);
                byte collapsed = (byte)CastlesCommon.getCollapsedStandHeight(element.elementType);
                // getElementSize receives xPos and yPos by ref. The loops below therefore start
                // from whatever origin the call leaves in them, which is not necessarily
                // element.xPos and element.yPos. The footprint is a square of size by size.
                int size = CastlesCommon.getElementSize(element.elementType, ref xPos, ref yPos);
                for (int y = 0; y < size; y++)
                {
                    for (int x = 0; x < size; x++)
                    {
                        map[y + xPos, x + yPos] = element.elementType;
                        elemMap[y + xPos, x + yPos] = element.elementID;
                        fullHeightMap[y + xPos, x + yPos] = full;
                        collapsedHeightMap[y + xPos, x + yPos] = collapsed;
                    }
                }

                // now set the gatehouse blockers
                if ((element.elementType >= (int)CastleElementType.keep_1) && (element.elementType <= (int)CastleElementType.keep_10))
                {
                    for (int y = 0; y < 2; y++)
                    {
                        for (int x = 0; x < 2; x++)
                        {
                            // For any keep type, a fixed 2x2 block at cells 58 to 59 on both axes
                            // gets its own heights. The full height is 13 plus the keep's offset
                            // from keep_1, so keep_1 gives 13 and each following type value adds
                            // one. The collapsed height is always 8.
                            fullHeightMap[y + 58, x + 58] = (byte)(13 + element.elementType - (int)CastleElementType.keep_1);
                            collapsedHeightMap[y + 58, x + 58] = 8;
                        }
                    }
                }
            }
            else
            {
                // Without height grids only the type and ID are stamped, over the same square
                // footprint.
                int size = CastlesCommon.getElementSize(element.elementType, ref xPos, ref yPos);
                for (int y = 0; y < size; y++)
                {
                    for (int x = 0; x < size; x++)
                    {
                        map[y + xPos, x + yPos] = element.elementType;
                        elemMap[y + xPos, x + yPos] = element.elementID;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a cell to its owning structure by a linear scan of elements. It returns null for a
        /// cell outside the grid, a cell holding NO_ELEM, a null list, or an ID with no matching
        /// element.
        /// </summary>
        public CastleElement getCastleElement(int xPos, int yPos)
        {
            if ((xPos >= 0) && (yPos >= 0) && (xPos < Constants.CASTLE_WIDTH) && (yPos < Constants.CASTLE_WIDTH))
            {
                long id = elemMap[xPos, yPos];
                if ((id != Constants.NO_ELEM) && (elements != null))
                {
                    foreach (CastleElement elem in elements)
                    {
                        if (elem.elementID == id)
                            return elem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the raw ID stored in the cell, which can be NO_ELEM, or -1 for coordinates
        /// outside the grid.
        /// </summary>
        public long getCastleElementID(int xPos, int yPos)
        {
            if ((xPos >= 0) && (yPos >= 0) && (xPos < Constants.CASTLE_WIDTH) && (yPos < Constants.CASTLE_WIDTH))
            {
                return elemMap[xPos, yPos];
            }
            return -1;
        }

        /// <summary>
        /// Collects the IDs of plain wall cells (wall_xy, wall_x, wall_y) under the element's
        /// footprint. It adds one entry per cell, so a wall covering three of those cells appears
        /// three times.
        /// </summary>
        public List<long> getUnderlyingWallElements(CastleElement element)
        {
            List<long> foundElements = new List<long>();
            int x = element.xPos;
            int y = element.yPos;
            int size = CastlesCommon.getElementSize(element.elementType, ref x, ref y);
            for (int tx = 0; tx < size; tx++)
            {
                for (int ty = 0; ty < size; ty++)
                {
                    if ((map[x + tx, y + ty] == (byte)CastleElementType.wall_xy) ||
                        (map[x + tx, y + ty] == (byte)CastleElementType.wall_x) ||
                        (map[x + tx, y + ty] == (byte)CastleElementType.wall_y))
                    {
                        long id = elemMap[x + tx, y + ty];
                        foundElements.Add(id);
                    }
                }
            }
            return foundElements;
        }

        /// <summary>
        /// Convenience overload for callers that do not need the ID of the element being repaired.
        /// </summary>
        public bool testElement(CastleElement element)
        {
            long x = -1;
            return testElement(element, ref x);
        }

        /// <summary>
        /// Validates placing an element by checking, in order: an existing element of the same type
        /// and position, defender troops under the footprint, overlap rules for the element's type,
        /// and then, for wall-like types, what sits in the ring of cells around it. It returns at
        /// the first failure.
        /// </summary>
        public bool testElement(CastleElement element, ref long repairedElementID)
        {
            repairedElementID = -1; // this element has not been repaired
            // check for duplicated element, otherwise this element may collide with itself
            foreach (CastleElement test in elements)
            {
                // An exact match on type and position ends the check early. An undamaged match is
                // rejected. A damaged one is accepted as a repair and reports its ID, without
                // running any of the overlap or ring checks.
                if ((element.elementType == test.elementType) &&
                    (element.xPos == test.xPos) &&
                    (element.yPos == test.yPos))
                {
                    if (test.damage == 0.0f)
                        return false; // this element must be a network race condition, no need for massive error
                    // this element does exist on the server, but its damaged ... they cant re-add this element but they can repair it
                    repairedElementID = test.elementID;
                    return true;
                }
            }

            // check for defenders in the spot we are adding this element
            int x = element.xPos;
            // Example: with size 2 at origin (10, 10), the loops read cells 10 to 11 on both axes.
            int y = element.yPos;
            int size = CastlesCommon.getElementSize(element.elementType, ref x, ref y);
            for (int tx = 0; tx < size; tx++)
            {
                for (int ty = 0; ty < size; ty++)
                {
                    // Any defender troop under the footprint blocks placement. Knights and
                    // attackers are not consulted here.
                    if (troopMap[tx + x, ty + y] != 0)
                    {
                        return false;
                    }
                }
            }

            // test this element for its particular needs
            switch (element.elementType)
            {
                // These types may be built over the three plain wall types (wall_xy, wall_x,
                // wall_y); any other nonzero cell rejects them.
                case (byte)CastleElementType.wall_xy_A:
                case (byte)CastleElementType.wall_x_A:
                case (byte)CastleElementType.wall_y_A:
                case (byte)CastleElementType.wall_cuboid:
                case (byte)CastleElementType.guardhouse:
                case (byte)CastleElementType.tunnel_in_x:
                case (byte)CastleElementType.tunnel_out_x:
                case (byte)CastleElementType.gatehouse_x:
                case (byte)CastleElementType.gatehouse_y:
                case (byte)CastleElementType.gatehouse_xy:
                case (byte)CastleElementType.gatehouse_yx:
                case (byte)CastleElementType.outwards_conection_x:
                case (byte)CastleElementType.outwards_conection_y:
                    {
                        for (int tx = 0; tx < size; tx++)
                        {
                            for (int ty = 0; ty < size; ty++)
                            {
                                if ((map[tx + x, ty + y] != 0) &&
                                     (map[tx + x, ty + y] != (byte)CastleElementType.wall_xy) &&
                                     (map[tx + x, ty + y] != (byte)CastleElementType.wall_x) &&
                                     (map[tx + x, ty + y] != (byte)CastleElementType.wall_y))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    break;

                // These may overlap only wall_xy and wall_y, so placing one over an existing
                // wall_x is refused.
                case (byte)CastleElementType.wall_x:
                case (byte)CastleElementType.tunnel_in_xy:
                    {
                        for (int tx = 0; tx < size; tx++)
                        {
                            for (int ty = 0; ty < size; ty++)
                            {
                                if ((map[tx + x, ty + y] != 0) &&
                                     (map[tx + x, ty + y] != (byte)CastleElementType.wall_xy) &&
                                    (map[tx + x, ty + y] != (byte)CastleElementType.wall_y))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    break;

                // These may overlap only wall_xy.
                case (byte)CastleElementType.wall_y:
                case (byte)CastleElementType.tunnel_out_xy:
                    {
                        for (int tx = 0; tx < size; tx++)
                        {
                            for (int ty = 0; ty < size; ty++)
                            {
                                if ((map[tx + x, ty + y] != 0) &&
                                    (map[tx + x, ty + y] != (byte)CastleElementType.wall_xy))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    break;
                // All remaining types need every footprint cell empty.
                default:
                    {
                        for (int tx = 0; tx < size; tx++)
                        {
                            for (int ty = 0; ty < size; ty++)
                            {
                                if (map[tx + x, ty + y] != 0)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    break;
            }

            // test this elements surrounding district for error
            switch (element.elementType)
            {
                // These types may not touch another wall of the range wall_xy_A to wall_angled_90,
                // or a gatehouse, along any side or corner. The ranges depend on the numeric order
                // of CastleElementType.
                case (byte)CastleElementType.wall_xy_A:
                case (byte)CastleElementType.wall_x_A:
                case (byte)CastleElementType.wall_y_A:
                case (byte)CastleElementType.wall_cuboid:
                case (byte)CastleElementType.wall_blocker_x:
                case (byte)CastleElementType.wall_blocker_y:
                case (byte)CastleElementType.wall_blocker_x_xy:
                case (byte)CastleElementType.wall_blocker_y_xy:
                case (byte)CastleElementType.wall_angled:
                case (byte)CastleElementType.wall_angled_90:
                case (byte)CastleElementType.gatehouse_x:
                case (byte)CastleElementType.gatehouse_y:
                case (byte)CastleElementType.gatehouse_xy:
                case (byte)CastleElementType.gatehouse_yx:
                    {
                        // t runs from -1 to size, so the corners are included. Example: size 2 at
                        // (10, 10) checks rows y 9 and y 12 for x from 9 to 12, and the next loop
                        // checks columns x 9 and x 12 for y from 9 to 12. The footprint itself is
                        // not tested here.
                        for (int t = -1; t < (size + 1); t++)
                        {
                            if (map[t + x, y - 1] >= (byte)CastleElementType.wall_xy_A && map[t + x, y - 1] <= (byte)CastleElementType.wall_angled_90)
                                return false;
                            if (map[t + x, y + size] >= (byte)CastleElementType.wall_xy_A && map[t + x, y + size] <= (byte)CastleElementType.wall_angled_90)
                                return false;
                            if (map[t + x, y - 1] >= (byte)CastleElementType.gatehouse_x && map[t + x, y - 1] <= (byte)CastleElementType.gatehouse_yx)
                                return false;
                            if (map[t + x, y + size] >= (byte)CastleElementType.gatehouse_x && map[t + x, y + size] <= (byte)CastleElementType.gatehouse_yx)
                                return false;
                        }
                        for (int t = -1; t < (size + 1); t++)
                        {
                            if (map[x - 1, y + t] >= (byte)CastleElementType.wall_xy_A && map[x - 1, y + t] <= (byte)CastleElementType.wall_angled_90)
                                return false;
                            if (map[x + size, y + t] >= (byte)CastleElementType.wall_xy_A && map[x + size, y + t] <= (byte)CastleElementType.wall_angled_90)
                                return false;
                            if (map[x - 1, y + t] >= (byte)CastleElementType.gatehouse_x && map[x - 1, y + t] <= (byte)CastleElementType.gatehouse_yx)
                                return false;
                            if (map[x + size, y + t] >= (byte)CastleElementType.gatehouse_x && map[x + size, y + t] <= (byte)CastleElementType.gatehouse_yx)
                                return false;
                        }
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Tests a hypothetical layout. It copies the current element list, appends the optional
        /// element and the optional batch, builds a separate layout from them and asks whether it
        /// is still enclosed. The grids of this instance are left unchanged.
        /// </summary>
        public bool isCastleEnclosed(CastleElement element, List<CastleElement> newElements)
        {
            List<CastleElement> elemList = new List<CastleElement>();
            foreach (CastleElement elem in elements)
            {
                elemList.Add(elem);
            }
            if (element != null)
            {
                elemList.Add(element);
            }
            if (newElements != null)
            {
                elemList.AddRange(newElements);
            }
            // isEnclosed(false) is used, so runs of three or more matching gatehouse cells open a
            // passage through their middle cells.
            CastleLayout layout = CastlesCommon.buildCastleLayout(elemList);
            return layout.isEnclosed(false);
        }

        /// <summary>
        /// Enclosure test with every gatehouse cell treated as solid.
        /// </summary>
        public bool isCastleEnclosedGateHouseBlocking()
        {
            return isEnclosed(true);
        }

        /// <summary>
        /// Flood-fills outward from cell (59, 59) across passable cells. It returns false as soon
        /// as the fill steps into the band within 27 cells of the grid edge, and true if the queue
        /// empties first. The local disMap of obstacles is built from map on each call.
        /// </summary>
        public bool isEnclosed(bool blockingGatehouses)
        {
            short[][] disMap = new short[Constants.CASTLE_WIDTH][];
            short[][] distMap = new short[Constants.CASTLE_WIDTH][];
            // Queue of cells to expand, stored as parallel coordinate arrays. A cell is queued
            // again each time a cheaper cost reaches it, which is why the arrays are twice the
            // cell count.
            short[] xs = new short[Constants.CASTLE_WIDTH * Constants.CASTLE_WIDTH * 2];
            short[] ys = new short[Constants.CASTLE_WIDTH * Constants.CASTLE_WIDTH * 2];

            // populate maps
            for (int x = 0; x < Constants.CASTLE_WIDTH; x++)
            {
                disMap[x] = new short[Constants.CASTLE_WIDTH];
                distMap[x] = new short[Constants.CASTLE_WIDTH];
                for (int y = 0; y < Constants.CASTLE_WIDTH; y++)
                {
                    // A cost of -1 marks a cell the fill has not reached yet.
                    distMap[x][y] = -1;
                    int x2 = x * 16;
                    int y2 = y * 16;
                    int yy2 = y * 8;
                    int xx2 = x * 8;
                    int xx = x2 + y2 - 922;
                    int yy = yy2 - xx2 + 474;
                    // Cells outside this coordinate window are blocked before any structure is
                    // considered.
                    if ((xx < 0) || (yy < 0) || (xx >= 1904) || (yy >= 952))
                    {
                        disMap[x][y] = OBSTACLE_BLOCKED;
                    }
                    // setup the obstacle map
                    if (map[x, y] != 0)
                    {
                        // Solid structure types block their cells. Trench, field hospital and
                        // catapult nest are set passable. Any other type falls to default and
                        // keeps what the window check gave it.
                        switch (map[x, y])
                        {
                            case (int)CastleElementType.wall_xy_A:
                            case (int)CastleElementType.wall_x_A:
                            case (int)CastleElementType.wall_y_A:
                            case (int)CastleElementType.wall_cuboid:
                            case (int)CastleElementType.guardhouse:
                            case (int)CastleElementType.tunnel_in_x:
                            case (int)CastleElementType.tunnel_out_x:
                            case (int)CastleElementType.wall_y:
                            case (int)CastleElementType.wall_x:
                            case (int)CastleElementType.wall_xy:
                            case (int)CastleElementType.outwards_conection_x:
                            case (int)CastleElementType.outwards_conection_y:
                            case (int)CastleElementType.outwards_conection_xy:
                            case (int)CastleElementType.tunnel_post:
                            case (int)CastleElementType.tunnel_post_half:
                            case (int)CastleElementType.tunnel_wall:
                            case (int)CastleElementType.tunnel_in_y:
                            case (int)CastleElementType.tunnel_out_y:
                            case (int)CastleElementType.kings_tent:
                            case (int)CastleElementType.inner_hive_cage:
                                disMap[x][y] = OBSTACLE_BLOCKED;
                                break;

                            case (int)CastleElementType.keep_1:
                            case (int)CastleElementType.keep_2:
                            case (int)CastleElementType.keep_3:
                            case (int)CastleElementType.keep_4:
                            case (int)CastleElementType.keep_5:
                            case (int)CastleElementType.keep_6:
                            case (int)CastleElementType.keep_7:
                            case (int)CastleElementType.keep_8:
                            case (int)CastleElementType.keep_9:
                            case (int)CastleElementType.keep_10:
                                // Inside a keep, the cells at y 58 with x from 56 to 59 and at y
                                // 59 with x from 58 to 59 stay open. canPlaceDefenderHere allows
                                // the same gate cells.
                                if ((y == 58) && (x >= 56) && (x <= 59))
                                {
                                    disMap[x][y] = OBSTACLE_NONE;
                                    break;
                                }
                                else if ((y == 59) && (x >= 58) && (x <= 59))
                                {
                                    disMap[x][y] = OBSTACLE_NONE;
                                    break;
                                }
                                disMap[x][y] = OBSTACLE_BLOCKED;
                                break;

                            case (int)CastleElementType.gatehouse_x:
                                disMap[x][y] = OBSTACLE_BLOCKED;
                                // A gatehouse cell opens only when its neighbours on both sides
                                // along its own axis are the same gatehouse type. Example:
                                // gatehouse_x at x 10, 11 and 12 in one row leaves x 11 open and
                                // blocks both ends. With blockingGatehouses set, every gatehouse
                                // cell stays blocked.
                                if((!blockingGatehouses) && (x > 0) && (map[x-1, y] == (int)CastleElementType.gatehouse_x)
                                    && (x < (Constants.CASTLE_WIDTH -1)) && (map[x+1, y] == (int)CastleElementType.gatehouse_x))
                                {
                                    disMap[x][y] = OBSTACLE_NONE;
                                }
                                break;
                            case (int)CastleElementType.gatehouse_y:
                                disMap[x][y] = OBSTACLE_BLOCKED;
                                if((!blockingGatehouses) && (y > 0) && (map[x, y-1] == (int)CastleElementType.gatehouse_y)
                                    && (y < (Constants.CASTLE_WIDTH -1)) && (map[x, y+1] == (int)CastleElementType.gatehouse_y))
                                {
                                    disMap[x][y] = OBSTACLE_NONE;
                                }
                                break;
                            case (int)CastleElementType.gatehouse_xy:
                                disMap[x][y] = OBSTACLE_BLOCKED;
                                if((!blockingGatehouses) && (x > 0) && (map[x-1, y] == (int)CastleElementType.gatehouse_xy)
                                    && (x < (Constants.CASTLE_WIDTH -1)) && (map[x+1, y] == (int)CastleElementType.gatehouse_xy))
                                {
                                    disMap[x][y] = OBSTACLE_NONE;
                                }
                                break;
                            case (int)CastleElementType.gatehouse_yx:
                                disMap[x][y] = OBSTACLE_BLOCKED;
                                if((!blockingGatehouses) && (y > 0) && (map[x, y-1] == (int)CastleElementType.gatehouse_yx)
                                    && (y < (Constants.CASTLE_WIDTH -1)) && (map[x, y+1] == (int)CastleElementType.gatehouse_yx))
                                {
                                    disMap[x][y] = OBSTACLE_NONE;
                                }
                                break;

                            case (int)CastleElementType.trench:
                            case (int)CastleElementType.field_hospital:
                            case (int)CastleElementType.catapult_nest:
                                disMap[x][y] = OBSTACLE_NONE;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            int next = 0;
            int num = 0;
            short sx = 59;
            short sy = 59;

            xs[0] = sx;
            ys[0] = sy;
            // The start cell carries cost 10, so every reached cell's cost is at least 10.
            distMap[sx][sy] = 10;
            num = 1;
            // next is the read index and num the write index; the loop ends when every queued cell
            // has been expanded.
            while (next != num)
            {
                short cx = xs[next];
                short cy = ys[next];
                short prev = distMap[cx][cy];

                for (short d = 0; d < 8; d++)
                {
                    short nx = (short)(cx + dirc8X[d]);
                    short ny = (short)(cy + dirc8Y[d]);
                    // Neighbours off the grid are skipped. The escape test below only fires inside
                    // the grid.
                    if ((nx < 0) || (ny < 0) || (nx >= Constants.CASTLE_WIDTH) || (ny >= Constants.CASTLE_WIDTH))
                    {
                        continue;
                    }
                    // Check if we've escaped the castle
                    if ((nx < 27) || (ny < 27) || (nx >= (Constants.CASTLE_WIDTH - 27)) || (ny >= (Constants.CASTLE_WIDTH - 27)))
                    {
                        return false;
                    }
                    short nextCost = disMap[nx][ny];
                    if (nextCost == OBSTACLE_BLOCKED)
                        continue;

                    short diagonalFactor = 0;
                    // Odd d values are the diagonals in dirc8X and dirc8Y. Their extra cost
                    // shrinks as more cells are queued: with num below 100 it is 6, at num 250 it
                    // is 4, and from num 500 on it is 1. A diagonal step early on therefore costs
                    // prev + 16, and a straight step always costs prev + 10.
                    diagonalFactor = (short)((d & 1) * Math.Max(1, 6 - num / 100));
                    short cost = (short)(10 + diagonalFactor + prev);

                    if (nextCost == OBSTACLE_BLOCKED)
                        continue; // we dont have this element in the pass through map so we cant reach it

                    short dist = distMap[nx][ny];

                    // A cell is (re)queued when it is unvisited or the new cost beats its old one,
                    // so cells can be expanded more than once.
                    if ((dist == -1) || (dist > cost))
                    {
                        // we can prevent the diagonal looping, it helps speed
                        if ((d & 1) == 1)
                        {
                            // pd and nd are the two straight directions next to diagonal d; the &
                            // 7 wraps the index. Example: d 3 (1, 1) checks d 2 (1, 0) and d 4 (0,
                            // 1), and d 7 wraps nd to 0. When both of those cells are not open,
                            // the diagonal is skipped, so the fill cannot slip between two
                            // touching obstacles.
                            int pd = ((d - 1) & 7);
                            int nd = ((d + 1) & 7);
                            int oxx = cx + dirc8X[pd];
                            int oyy = cy + dirc8Y[pd];
                            int p = disMap[oxx][oyy];
                            oxx = cx + dirc8X[nd];
                            oyy = cy + dirc8Y[nd];
                            int n = disMap[oxx][oyy];
                            if ((p != OBSTACLE_NONE) && (n != OBSTACLE_NONE))
                            {
                                continue;
                            }
                        }
                        distMap[nx][ny] = cost;
                        xs[num] = nx;
                        ys[num] = ny;
                        num++;
                    }
                }
                next++;
            }

            // The fill ran out of cells without reaching the border band, so the start cell is
            // sealed in.
            return true;
        }

        /// <summary>
        /// Returns the latest completion time among structures (types below defender_xy) that
        /// finish after nowTime, or nowTime itself when none do or the list is empty.
        /// </summary>
        public DateTime findCompletionTime(DateTime nowTime)
        {
            foreach (CastleElement elem in elements)
            {
                if ((elem.completionTime > nowTime) && (elem.elementType < (byte)CastleElementType.defender_xy))
                {
                    nowTime = elem.completionTime;
                }
            }
            return nowTime;
        }

        /// <summary>
        /// Validates a defender cell against, in order: the central region, the keep gate cells,
        /// wall rules for foot troops, cells no defender may use, the oil-pot wall rule, and an
        /// existing defender troop. Knights and attackers are not consulted.
        /// </summary>
        public bool canPlaceDefenderHere(int elementType, int xPos, int yPos)
        {
            // Defenders must stay inside [33, 118 - 33) on both axes.
            if (xPos < 33 || yPos < 33)
            {
                // sector
                return false;
            }
            if (xPos >= (118 - 33) || yPos >= (118 - 33))
            {
                // sector
                return false;
            }
            // Inside the 6x6 block from 56 to 61, only the same gate cells that isEnclosed leaves
            // open are accepted.
            if ((xPos >= 56) && (yPos >= 56) && (xPos < 62) && (yPos < 62))
            {
                // exit gate
                if (yPos == 58 && xPos >= 56 && xPos <= 59)
                {
                    // top left/right gate, allow
                }
                else if (yPos == 59 && xPos >= 58 && xPos <= 59)
                {
                    // bottom left/right gate, allow
                }
                else
                {
                    // all other spaces, dont allow
                    return false;
                }
            }
            
            // dont allow peasants, swordsmen or pikemen on walls
            if (elementType == (byte)CastleElementType.defender_peasant ||
                elementType == (byte)CastleElementType.defender_swordsman ||
                elementType == (byte)CastleElementType.defender_pikeman)
            {
                // Peasants, swordsmen and pikemen may not stand on these wall types. Archers and
                // other types pass this step and may stand on them.
                byte elem_overtop = map[xPos, yPos];
                switch (elem_overtop)
                {
                    case (byte)CastleElementType.wall_xy_A:
                    case (byte)CastleElementType.wall_x_A:
                    case (byte)CastleElementType.wall_y_A:
                    case (byte)CastleElementType.wall_cuboid:
                    case (byte)CastleElementType.guardhouse:
                    case (byte)CastleElementType.wall_x:
                        return false;
                }
            }

            // test for valid spot
            byte elem = map[xPos, yPos];
            // These cells are refused for every defender type, so even archers cannot use wall_y
            // or wall_xy.
            switch (elem)
            {
                case (byte)CastleElementType.tunnel_in_x:
                case (byte)CastleElementType.tunnel_out_x:
                case (byte)CastleElementType.wall_y:
                case (byte)CastleElementType.wall_xy:
                case (byte)CastleElementType.gatehouse_x:
                case (byte)CastleElementType.gatehouse_y:
                case (byte)CastleElementType.gatehouse_xy:
                case (byte)CastleElementType.gatehouse_yx:
                case (byte)CastleElementType.tunnel_post:
                case (byte)CastleElementType.tunnel_post_half:
                case (byte)CastleElementType.tunnel_wall:
                case (byte)CastleElementType.tunnel_in_y:
                case (byte)CastleElementType.tunnel_out_y:
                case (byte)CastleElementType.kings_tent:
                case (byte)CastleElementType.inner_hive_cage:
                    return false;

                default:
                    break;
            }

            // oil pots can only be placed on walls
            if (elementType == (byte)CastleElementType.defender_oil_pot)
            {
                // An oil pot must stand on one of these wall cells; an empty cell or any other
                // type rejects it.
                switch (map[xPos, yPos])
                {
                    case (byte)CastleElementType.wall_xy_A:
                    case (byte)CastleElementType.wall_x_A:
                    case (byte)CastleElementType.wall_y_A:
                    case (byte)CastleElementType.wall_cuboid:
                    case (byte)CastleElementType.wall_x:
                        break;
                    default:
                        return false;
                }
            }

            // One defender troop per cell.
            if (troopMap[xPos, yPos] != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates an attacker cell, mirroring the defender test. The cell must lie outside the
        /// central region and inside the same coordinate window that isEnclosed uses, its
        /// attackerMap cell must be empty, and with forestSpecial its yPos must not be below 33.
        /// </summary>
        public bool canPlaceAttackerHere(int elementType, int xPos, int yPos, bool forestSpecial)
        {
            // The band where defenders may stand is closed to attackers.
            if (xPos >= 33 && xPos < (118 - 33) && yPos >= 33 && yPos < (118 - 33))
            {
                return false;
            }
            // check its land->sea isometric mapspace
            int xx2 = xPos * 16;
            int yy2 = yPos * 16;
            int yy = (yPos * 8) - (xPos * 8) + 474;
            int xx = xx2 + yy2 - 922;
            if ((xx < 0) || (yy < 0) || (xx >= 1904) || (yy >= 952))
            {
                return false;
            }
            // Any attacker already on the cell blocks it, including a trebuchet footprint cell
            // marked by addElement.
            if (attackerMap[xPos, yPos] != (byte)CastleElementType.none)
            {
                return false;
            }
            if ((forestSpecial) && (yPos < 33))
            {
                return false;
            }
            // check for catapult clear road main guard
            if (elementType == (byte)CastleElementType.enemy_trebuchet)
            {

                // Same goDown rule and footprint as addElement, so the cells checked here are the
                // cells addElement will mark.
                bool goDown = true;
                if (xPos < yPos)
                {
                    if (((Constants.CASTLE_WIDTH - 1) - xPos) >= yPos)
                    {
                        goDown = false;
                    }
                }
                else if (((Constants.CASTLE_WIDTH - 1) - xPos) < yPos)
                {
                    goDown = false;
                }

                if (goDown)
                {
                    for (int x = -1; x < 1; x++)
                    {
                        for (int y = -1; y < 2; y++)
                        {
                            // Each footprint cell is rechecked with type -1, so the recursion runs
                            // the plain cell tests and does not re-enter this trebuchet branch.
                            if (!canPlaceAttackerHere(-1, x + xPos, y + yPos, forestSpecial))
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    for (int x = -1; x < 2; x++)
                    {
                        for (int y = 0; y < 2; y++)
                        {
                            if (!canPlaceAttackerHere(-1, x + xPos, y + yPos, forestSpecial))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a row-major snapshot (index xPos + yPos * W) of finished structures. It marks
        /// only each element's origin cell with its type, not its whole footprint, and a later
        /// element at the same origin overwrites an earlier one.
        /// </summary>
        public byte[] createCastleMapArray(DateTime nowTime)
        {
            byte[] cmap = new byte[Constants.CASTLE_WIDTH * Constants.CASTLE_WIDTH];		// where structures are	
            foreach (CastleElement elem in elements)
            {
                // Only structures whose completionTime is strictly before nowTime are written, so
                // one finishing exactly at nowTime is left out.
                if ((elem.elementType < (byte)CastleElementType.defender_xy) && (elem.completionTime < nowTime))
                {
                    // only give enC elem types
                    cmap[(elem.xPos + (elem.yPos * Constants.CASTLE_WIDTH))] = elem.elementType;
                }
            }
            return cmap;
        }

        /// <summary>
        /// Copies position and type of structures and troop-range elements into a compact array.
        /// Elements at or above resource_cage are dropped, except inner_spawn_cage.
        /// </summary>
        public CampCastleElement[] createCastleCampArray()
        {
            List<CampCastleElement> cmap = new List<CampCastleElement>();		// where structures are	
            foreach (CastleElement elem in elements)
            {
                // Structures always carry aggressiveDefender false. The next branch copies the
                // flag for elements between defender_xy and resource_cage, and for
                // inner_spawn_cage.
                if ((elem.elementType < (byte)CastleElementType.defender_xy))
                {
                    // only give enC elem types
                    CampCastleElement elem2 = new CampCastleElement();
                    elem2.xPos = elem.xPos;
                    elem2.yPos = elem.yPos;
                    elem2.elementType = elem.elementType;
                    elem2.aggressiveDefender = false;
                    cmap.Add(elem2);
                }
                else if ((elem.elementType < (byte)CastleElementType.resource_cage) || (elem.elementType == (byte)CastleElementType.inner_spawn_cage))
                {
                    // only give enC elem types
                    CampCastleElement elem2 = new CampCastleElement();
                    elem2.xPos = elem.xPos;
                    elem2.yPos = elem.yPos;
                    elem2.elementType = elem.elementType;
                    elem2.aggressiveDefender = elem.aggressiveDefender;
                    cmap.Add(elem2);
                }
            }
            return cmap.ToArray();
        }

        // this function provides ALL tactics related infrastructure BUT, it doesnt provide troop info, or cage info
        public CampCastleElement[] createCastleCampArray_MemoriseInfrastructure()
        {
            // Structures strictly between keep_10 and defender_xy, in list order.
            List<CampCastleElement> cmap = new List<CampCastleElement>();		// where structures are	
            foreach (CastleElement elem in elements)
            {
                if ((elem.elementType > (byte)CastleElementType.keep_10) && // we dont want the keep
                    (elem.elementType < (byte)CastleElementType.defender_xy)) // only static structures allowed, no troops no battery
                {
                    // only give enC elem types
                    CampCastleElement elem2 = new CampCastleElement();
                    elem2.xPos = elem.xPos;
                    elem2.yPos = elem.yPos;
                    elem2.elementType = elem.elementType;
                    elem2.aggressiveDefender = false;
                    cmap.Add(elem2);
                }
            }
            return cmap.ToArray();
        }

        // this function grabs the troops, with their type and whether they are an aggr defender or a reinforcement
        public CampCastleElementLL[] createCastleCampArray_MemoriseTroops()
        {
            // Collects troop-range elements, with their aggressive flag and reinforcement state.
            List<CampCastleElementLL> cmap = new List<CampCastleElementLL>();		// where structures are	
            foreach (CastleElement elem in elements)
            {
                // Strictly between defender_xy and resource_cage, plus defender_captain wherever
                // its value falls.
                if (((elem.elementType > (byte)CastleElementType.defender_xy) &&
                     (elem.elementType < (byte)CastleElementType.resource_cage)) ||
                    (elem.elementType == (byte)CastleElementType.defender_captain))
                {
                    // only give enC elem types
                    CampCastleElementLL elem2 = new CampCastleElementLL();
                    elem2.xPos = elem.xPos;
                    elem2.yPos = elem.yPos;
                    elem2.elementType = elem.elementType;
                    elem2.aggressiveDefender = elem.aggressiveDefender;
                    // The two reinforcement flags are combined with |, so either one set marks the
                    // entry as a reinforcement.
                    elem2.reinforcement = elem.reinforcement | elem.vassalReinforcements;
                    cmap.Add(elem2);
                }
            }
            return cmap.ToArray();
        }

        // this function memorises the attackers set up around the castle
        public CampCastleElement[] createCastleCampArray_MemoriseAttackSetupTroops()
        {
            // Collects attackers in the half-open range [enemy_catapult, enemy_catapult_end), with
            // position and type only.
            List<CampCastleElement> cmap = new List<CampCastleElement>();		// where structures are	
            foreach (CastleElement elem in elements)
            {
                if ((elem.elementType >= (byte)CastleElementType.enemy_catapult) &&
                    (elem.elementType < (byte)CastleElementType.enemy_catapult_end)) 
                {
                    CampCastleElement elem2 = new CampCastleElement();
                    elem2.xPos = elem.xPos;
                    elem2.yPos = elem.yPos;
                    elem2.elementType = elem.elementType;
                    cmap.Add(elem2);
                }
            }
            return cmap.ToArray();
        }

        /// <summary>
        /// Row-major damage per structure origin cell, with the same indexing as
        /// createCastleMapArray.
        /// </summary>
        public byte[] createDamageMap()
        {
            byte[] cmap = new byte[Constants.CASTLE_WIDTH * Constants.CASTLE_WIDTH];		// where structures are	
            foreach (CastleElement elem in elements)
            {
                // Damage is converted to byte, dropping the fraction; for example 12.7 becomes 12.
                // damageElement caps structure damage at 254, which fits.
                if ((elem.elementType < (byte)CastleElementType.defender_xy))
                {
                    // only give enC elem types
                    cmap[(elem.xPos + (elem.yPos * Constants.CASTLE_WIDTH))] = (byte)elem.damage;
                }
            }
            return cmap;
        }

        /// <summary>
        /// Row-major copy of troopMap, index y * W + x, with aggressive peasants, pikemen and
        /// swordsmen swapped for their aggressive types.
        /// </summary>
        public byte[] createDefenderMapArray()
        {
            byte[] cmap = new byte[Constants.CASTLE_WIDTH * Constants.CASTLE_WIDTH];		// where structures are
            int ptr = 0;
            // y is the outer loop so that ptr matches y * W + x, the same layout as the other
            // flattened arrays.
            for (int y = 0; y < Constants.CASTLE_WIDTH; y++)
            {
                for (int x = 0; x < Constants.CASTLE_WIDTH; x++)
                {
                    cmap[ptr++] = troopMap[x, y];
                }
            }

            // Only the three listed types are retyped. Other aggressive defenders keep the value
            // copied from troopMap, and the overwrite lands on each element's origin cell.
            foreach (CastleElement elem in elements)
            {
                if (elem.aggressiveDefender)
                {
                    int retype = -1;
                    switch (elem.elementType)
                    {
                        case (byte)CastleElementType.defender_peasant:
                            retype = (byte)CastleElementType.defender_agg_peasant;
                            break;
                        case (byte)CastleElementType.defender_pikeman:
                            retype = (byte)CastleElementType.defender_agg_pikeman;
                            break;
                        case (byte)CastleElementType.defender_swordsman:
                            retype = (byte)CastleElementType.defender_agg_swordsman;
                            break;
                    }
                    if (retype >= 0)
                    {
                        cmap[elem.yPos * Constants.CASTLE_WIDTH + elem.xPos] = (byte)retype;
                    }
                }
            }

            return cmap;
        }

        /// <summary>
        /// Row-major copy of attackerMap, but only for cells whose troop ID is below -2. Every
        /// other cell stays 0, including trebuchet footprint cells that have no troop ID of their
        /// own.
        /// </summary>
        public byte[] createAttackerMapArray()
        {
            byte[] cmap = new byte[Constants.CASTLE_WIDTH * Constants.CASTLE_WIDTH];		// where structures are
            int ptr = 0;
            for (int y = 0; y < Constants.CASTLE_WIDTH; y++)
            {
                for (int x = 0; x < Constants.CASTLE_WIDTH; x++)
                {
                    if (elemTroopMap[x, y] < -2)
                    {
                        cmap[ptr] = attackerMap[x, y];
                    }
                    ptr++;
                }
            }
            return cmap;
        }

        /// <summary>
        /// Moves an attacker's type and ID to the new cell without checking what was there, and
        /// clears the old cell.
        /// </summary>
        public void moveAttacker(int oldX, int oldY, int newX, int newY)
        {
            attackerMap[newX, newY] = attackerMap[oldX, oldY];
            elemTroopMap[newX, newY] = elemTroopMap[oldX, oldY];
            attackerMap[oldX, oldY] = (byte)CastleElementType.none;
            elemTroopMap[oldX, oldY] = Constants.NO_ELEM;
            // If the vacated cell is part of a trebuchet footprint, the trebuchet marker goes
            // back, so the footprint still counts as occupied in canPlaceAttackerHere and
            // isAttacker.
            if (elemCatapultTroopMap[oldX, oldY] != Constants.NO_ELEM)
            {
                attackerMap[oldX, oldY] = (byte)CastleElementType.enemy_trebuchet;
            }
        }

        /// <summary>
        /// Moves a defender's type and ID, overwriting the destination and leaving the old cell
        /// empty. Knights use moveKnight instead.
        /// </summary>
        public void moveDefender(int oldX, int oldY, int newX, int newY)
        {
            troopMap[newX, newY] = troopMap[oldX, oldY];
            elemTroopMap[newX, newY] = elemTroopMap[oldX, oldY];
            troopMap[oldX, oldY] = (byte)CastleElementType.none;
            elemTroopMap[oldX, oldY] = Constants.NO_ELEM;
        }

        public void moveKnight(int oldX, int oldY, int newX, int newY)
        {
            knightMap[newX, newY] = knightMap[oldX, oldY];
            elemKnightTroopMap[newX, newY] = elemKnightTroopMap[oldX, oldY];
            knightMap[oldX, oldY] = (byte)CastleElementType.none;
            elemKnightTroopMap[oldX, oldY] = Constants.NO_ELEM;
        }

        /// <summary>
        /// True if a defender troop or a knight occupies the cell. It needs knightMap allocated by
        /// clearMapCombat.
        /// </summary>
        public bool isDefender(int x, int y)
        {
            if ((troopMap[x, y] != (byte)CastleElementType.none) || (knightMap[x, y] != (byte)CastleElementType.none))
            {
                return true;
            }
            return false;
        }

        public bool isDefenderNoKnights(int x, int y)
        {
            if ((troopMap[x, y] != (byte)CastleElementType.none))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also true for trebuchet footprint cells, since they carry the trebuchet marker.
        /// </summary>
        public bool isAttacker(int x, int y)
        {
            if (attackerMap[x, y] != (byte)CastleElementType.none)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the element only from the grid whose ID matches, checking the troop grid first,
        /// then the knight grid, then the trebuchet footprint grid.
        /// </summary>
        public void removeTroop(int x, int y, long elemID)
        {
            if (elemID == elemTroopMap[x, y])
            {
                troopMap[x, y] = (byte)CastleElementType.none;
                attackerMap[x, y] = (byte)CastleElementType.none;
                elemTroopMap[x, y] = Constants.NO_ELEM;
                // The cell stays marked as a trebuchet when it lies inside a footprint, just as in
                // moveAttacker.
                if (elemCatapultTroopMap[x, y] != Constants.NO_ELEM)
                {
                    attackerMap[x, y] = (byte)CastleElementType.enemy_trebuchet;
                }
            }
            else if (elemID == elemKnightTroopMap[x, y])
            {
                knightMap[x, y] = (byte)CastleElementType.none;
                elemKnightTroopMap[x, y] = Constants.NO_ELEM;
            }
            else if (elemID == elemCatapultTroopMap[x, y])
            {
                // Scans the 3x3 block around (x, y), which holds either footprint shape from
                // addElement when (x, y) is the trebuchet's origin. Cells with this ID lose the
                // trebuchet marker, but only where that marker is still present, and lose the
                // footprint ID.
                for (int ax = -1; ax < 2; ax++)
                {
                    if (((ax + x) > 0) && ((ax + x) < Constants.CASTLE_WIDTH))
                    {
                        for (int ay = -1; ay < 2; ay++)
                        {
                            if (((ay + y) > 0) && ((ay + y) < Constants.CASTLE_WIDTH))
                            {
                                if (elemID == elemCatapultTroopMap[ax + x, ay + y])
                                {
                                    if (attackerMap[ax + x, ay + y] == (byte)CastleElementType.enemy_trebuchet)
                                    {
                                        attackerMap[ax + x, ay + y] = (byte)CastleElementType.none;
                                    }
                                    elemCatapultTroopMap[ax + x, ay + y] = Constants.NO_ELEM;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stamps a knight and registers it in the sparse array. Both knightMap and elemArray are
        /// indexed directly, so clearMapCombat and a built sparse array must come first.
        /// </summary>
        public void addKnight(CastleElement element)
        {
            knightMap[element.xPos, element.yPos] = (byte)CastleElementType.defender_knight;
            elemKnightTroopMap[element.xPos, element.yPos] = element.elementID;
            elemArray[element.elementID] = element;	// add to elem map
        }
        /// <summary>
        /// Tunnellers share the knight grids but appear there as defender_peasant.
        /// </summary>
        public void addTunneller(CastleElement element)
        {
            knightMap[element.xPos, element.yPos] = (byte)CastleElementType.defender_peasant;
            elemKnightTroopMap[element.xPos, element.yPos] = element.elementID;
            elemArray[element.elementID] = element;	// add to elem map
        }

        /// <summary>
        /// Resolves the structure at a cell through elemArray and returns 0 for a negative ID or an
        /// unknown element. Unlike the troop getters it does not build elemArray on demand.
        /// </summary>
        public int getElementType(int xPos, int yPos)
        {
            long elemID = elemMap[xPos, yPos];
            if (elemID >= 0L)
            {
                CastleElement elem = (CastleElement)elemArray[elemID];
                if (elem != null)
                    return elem.elementType;
            }
            return 0;
        }

        /// <summary>
        /// Applies damage to the structure at a cell, returning its new damage, or -1 when no
        /// structure was damaged. foundElement is set only when damage is applied.
        /// </summary>
        public float damageElement(int xPos, int yPos, ref CastleElement foundElement, float damageLevel, bool missiledamage)
        {
            long elemID = elemMap[xPos, yPos];
            if (elemID >= 0L)
            {
                CastleElement elem = (CastleElement)elemArray[elemID];
                // The ID check rejects a sparse-array entry that belongs to a different element.
                if (elem != null && elem.elementID == elemID)
                {
                    switch (elem.elementType)
                    {
                        case (byte)CastleElementType.wall_xy_A:
                        case (byte)CastleElementType.wall_x_A:
                        case (byte)CastleElementType.wall_y_A:
                        case (byte)CastleElementType.wall_cuboid:
                        case (byte)CastleElementType.wall_blocker_x:
                        case (byte)CastleElementType.wall_blocker_y:
                        case (byte)CastleElementType.wall_blocker_x_xy:
                        case (byte)CastleElementType.wall_blocker_y_xy:
                        case (byte)CastleElementType.wall_angled:
                        case (byte)CastleElementType.wall_angled_90:
                        case (byte)CastleElementType.gatehouse_x:
                        case (byte)CastleElementType.gatehouse_y:
                            // Example: damageLevel 25 becomes 2.5 for these types, while diagonal
                            // gatehouses take the full 25.
                            damageLevel = damageLevel / 10.0f; // big walls take 10x effort
                            break;
                        case (byte)CastleElementType.gatehouse_xy:
                        case (byte)CastleElementType.gatehouse_yx:
                            break;

                        // keeps are indestructable, strongholds are otherwise
                        case (byte)CastleElementType.keep_1:
                        case (byte)CastleElementType.keep_2:
                        case (byte)CastleElementType.keep_3:
                        case (byte)CastleElementType.keep_4:
                        case (byte)CastleElementType.keep_5:
                        case (byte)CastleElementType.keep_6:
                        case (byte)CastleElementType.keep_7:
                        case (byte)CastleElementType.keep_8:
                        case (byte)CastleElementType.keep_9:
                        case (byte)CastleElementType.keep_10:
                        case (byte)CastleElementType.field_hospital:
                        case (byte)CastleElementType.catapult_nest:
                        case (byte)CastleElementType.tunnel_post:
                        case (byte)CastleElementType.tunnel_post_half:
                        case (byte)CastleElementType.tunnel_wall:
                        case (byte)CastleElementType.tunnel_in_y:
                        case (byte)CastleElementType.tunnel_out_y:
                        case (byte)CastleElementType.kings_tent:
                        case (byte)CastleElementType.inner_hive_cage:
                            // These types take no damage, and foundElement is left unset.
                            return -1;

                        // old school missiles only count on solid objects??!?!
                        case (byte)CastleElementType.wall_xy:
                        case (byte)CastleElementType.trench:
                            // wall_xy and trench ignore missile hits but take other damage
                            // normally.
                            if (missiledamage)
                                return -1;
                            break;
                    }
                    foundElement = elem;
                    // Damage is capped at 254. Example: damage 250.6 with level 5 gives (int)250 +
                    // 5 = 255, so it is set to 254. Damage 100.5 with level 5 gives 105.5.
                    if (((int)elem.damage + damageLevel) >= 254)
                    {
                        elem.damage = 254;
                    }
                    else
                    {
                        elem.damage += (float)damageLevel;
                    }
                    return elem.damage;
                }
            }
            return -1;
        }

        /// <summary>
        /// Looks through the troop grid, then the knight grid, then the trebuchet grid, and moves
        /// on only while the current grid's ID is negative. A valid troop ID that fails the
        /// sparse-array lookup returns -1 without trying the others. Troop damage has no cap.
        /// </summary>
        public float damageTroop(int xPos, int yPos, ref CastleElement foundElement, float damageLevel)
        {
            long elemID = elemTroopMap[xPos, yPos];
            if (elemID >= 0L)
            {
                CastleElement elem = (CastleElement)elemArray[elemID];
                if (elem != null && elem.elementID == elemID)
                {
                    foundElement = elem;
                    elem.damage += damageLevel;
                    return elem.damage;
                }
            }
            else
            {
                elemID = elemKnightTroopMap[xPos, yPos];
                if (elemID >= 0L)
                {
                    CastleElement elem = (CastleElement)elemArray[elemID];
                    if (elem != null && elem.elementID == elemID)
                    {
                        foundElement = elem;
                        elem.damage += damageLevel;
                        return elem.damage;
                    }
                }
                else
                {
                    elemID = elemCatapultTroopMap[xPos, yPos];
                    if (elemID >= 0L)
                    {
                        CastleElement elem = (CastleElement)elemArray[elemID];
                        if (elem != null && elem.elementID == elemID)
                        {
                            foundElement = elem;
                            elem.damage += damageLevel;
                            return elem.damage;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds the sparse array on demand, then accepts only non-negative troop IDs.
        /// </summary>
        public CastleElement getTroopElement(int xPos, int yPos)
        {
            if (elemArray == null)
            {
                createSparseArray();
            }
            long elemID = elemTroopMap[xPos, yPos];
            if (elemID >= 0L)
            {
                CastleElement elem = (CastleElement)elemArray[elemID];
                if (elem != null && elem.elementID == elemID)
                    return elem;
            }
            return null;
        }

        /// <summary>
        /// Same as getTroopElement, except that any ID other than NO_ELEM is looked up, negative
        /// ones included.
        /// </summary>
        public CastleElement getTroopElementMover(int xPos, int yPos)
        {
            if (elemArray == null)
            {
                createSparseArray();
            }
            long elemID = elemTroopMap[xPos, yPos];
            if (elemID != Constants.NO_ELEM)
            {
                CastleElement elem = (CastleElement)elemArray[elemID];
                if (elem != null && elem.elementID == elemID)
                    return elem;
            }
            return null;
        }

        /// <summary>
        /// Lookup by ID with the same on-demand build. A missing entry or a mismatched ID gives
        /// null.
        /// </summary>
        public CastleElement getElementFromElemID(long elemID)
        {
            if (elemArray == null)
            {
                createSparseArray();
            }
            CastleElement elem = (CastleElement)elemArray[elemID];
            if (elem != null && elem.elementID == elemID)
                return elem;
            return null;
        }

        /// <summary>
        /// Returns the element only if the troop grid at its own position still holds its ID.
        /// Otherwise the sparse-array entry is removed, so later ID lookups of it return null.
        /// </summary>
        public CastleElement getElementFromElemIDAndValidateAttacker(long elemID)
        {
            if (elemArray == null)
            {
                createSparseArray();
            }
            CastleElement elem = (CastleElement)elemArray[elemID];
            if (elem != null && elem.elementID == elemID)
            {
                if (elemTroopMap[elem.xPos, elem.yPos] == elemID)
                {
                    return elem;
                }
                else
                {
                    // this elemID MUST have been cleaned off the elem troop map for a reason
                    elemArray[elemID] = null;
                }
            }
            return null;
        }

        /// <summary>
        /// Resets the four counters, then counts list elements with a type strictly between 69 and
        /// defender_oil_pot. The total includes types outside the four named ones, which are
        /// counted in the total only.
        /// </summary>
        public int countDefensiveTroops(ref int peasants, ref int archers, ref int pikemen, ref int swordsmen)
        {
            peasants = 0;
            archers = 0;
            pikemen = 0;
            swordsmen = 0;

            int total = 0;
            foreach (CastleElement elem in elements)
            {
                if ((elem.elementType > 69) && (elem.elementType < (byte)CastleElementType.defender_oil_pot))
                {
                    total ++;
                    switch (elem.elementType)
                    {
                        case (byte)CastleElementType.defender_peasant:
                            peasants++;
                            break;
                        case (byte)CastleElementType.defender_archer:
                            archers++;
                            break;
                        case (byte)CastleElementType.defender_pikeman:
                            pikemen++;
                            break;
                        case (byte)CastleElementType.defender_swordsman:
                            swordsmen++;
                            break;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// The eight neighbour steps, clockwise from (0, -1). Even indices are straight moves and
        /// odd indices are diagonals, which isEnclosed relies on through d &amp; 1 and (d ± 1)
        /// &amp; 7.
        /// </summary>
        static short[] dirc8X = {0, 1, 1, 1, 0, -1, -1, -1}; 
        static short[] dirc8Y = {-1, -1, 0, 1, 1, 1, 0, -1};
    }
}
