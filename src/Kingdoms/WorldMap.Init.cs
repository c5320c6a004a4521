/*
 * Sets up a world map for a given map type. It looks up the map's data record, loads that map's
 * data by file name and builds its tile grid. It then patches specific entries of the loaded
 * region, village and province lists for particular map files, and finally builds the village
 * tree. Each per-map block is chosen by comparing the lowercased map name with a lowercased
 * literal, so several blocks can run for one map: the uk2 and ukai names each match three blocks.
 * Region edits follow two patterns: either append triangles built from existing border points, or
 * drop every triangle touching a chosen border point, then rebuild regionBorderList without a
 * contiguous run of indices. Every index is hard-coded, so each edit depends on the exact lists
 * that loadData produced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonTypes;

namespace Kingdoms
{
    public partial class WorldMap
    {
        #region Methods

        /// <summary>
        /// The steps run in a fixed order: reset the stored positions, load data, build tiles,
        /// apply the per-map edits, build the village tree, then call experimentalStuff. The map
        /// record comes from GameEngine.Instance.WorldMapTypesData, so that must be available
        /// before this is called.
        /// </summary>
        public void initWorldMap(int mapType)
        {
            // Resets the stored faction positions to -1 on every call, so initialising another map
            // does not keep positions left over from the previous one.
            storedRegionFactionsPos = -1;
            storedCountyFactionsPos = -1;
            storedProvinceFactionsPos = -1;
            storedVillageFactionsPos = -1;
            storedCountryFactionsPos = -1;
            storedFactionChangesPos = -1;

            // The stored flag positions get the same -1 reset.
            storedParishFlagsPos = -1;
            storedCountyFlagsPos = -1;
            storedProvinceFlagsPos = -1;
            storedCountryFlagsPos = -1;

            // currentMapType is assigned before the null checks below, so a call that throws still
            // leaves it set to the requested type.
            currentMapType = mapType;
            CommonTypes.WorldMapType wmtd = GameEngine.Instance.WorldMapTypesData.getMapData(mapType);
            // Both checks throw before loadData runs, so nothing is loaded for an unknown type or
            // for a record without a map name.
            if (wmtd == null) throw new Exception("Map Data was null");
            if (wmtd.mapName == null) throw new Exception("Map Data Name was null");
            // The region, village, province and point lists edited below all come from this call;
            // every hard-coded index afterwards assumes the layout of the data loaded here.
            loadData(wmtd.mapName);

            // The tile map is set up from its own name and its own width and height in the same
            // record, separate from mapName.
            initMapTiles(wmtd.tmapName, wmtd.tileMapWidth, wmtd.tileMapHeight);

            // fixing uk regions

            if (wmtd.mapName.ToLower() == "uk.wmpData".ToLower())
            {
                // These locals are reused by each region edit in this block: regions holds the
                // region being edited, tris collects its new triangle list and border collects its
                // new border list.
                WorldPointList regions;
                List<Triangle> tris;
                List<WorldPoint> border;

                // Region 2399 keeps all of its existing triangles and gains two built from border
                // points 9 to 12. Points 9 through 12 are then removed so the outline no longer
                // runs through them.
                regions = regionList[2399];
                tris = new List<Triangle>();
                tris.AddRange(regions.triangleList);
                // makeTriangle reads from the border as loaded, which is why the triangles are
                // added before regionBorderList is replaced; trimming first would make these
                // indices name different vertices.
                tris.Add(makeTriangle(regions.regionBorderList[9],
                    regions.regionBorderList[11], regions.regionBorderList[10]));
                tris.Add(makeTriangle(regions.regionBorderList[11],
                    regions.regionBorderList[9], regions.regionBorderList[12]));
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    // Keeps indices 0-8 and 13 onward; a 20-point border, for example, comes out
                    // with 16 points.
                    if (j < 9 || j > 12)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 2399 fix

                regions = regionList[3152];
                // Region 3152 follows the same pattern with one triangle over points 10, 12 and
                // 11, after which those three points are removed from the border.
                tris = new List<Triangle>();
                tris.AddRange(regions.triangleList);
                tris.Add(makeTriangle(regions.regionBorderList[10],
                    regions.regionBorderList[12], regions.regionBorderList[11]));
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    if (j < 10 || j > 12)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 3152 fix

                regions = regionList[1880];
                // Region 1880 gets one triangle over border points 4, 5 and 6, and those three
                // points are then dropped.
                tris = new List<Triangle>();
                tris.AddRange(regions.triangleList);
                tris.Add(makeTriangle(regions.regionBorderList[4],
                    regions.regionBorderList[5], regions.regionBorderList[6]));
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    if (j < 4 || j > 6)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 1880 fix

                regions = regionList[907];
                // Here the triangle spans points 9, 10 and 11, but only point 10 is removed, so
                // the outline now steps from point 9 straight to point 11 along that triangle's
                // edge.
                tris = new List<Triangle>();
                tris.AddRange(regions.triangleList);
                tris.Add(makeTriangle(regions.regionBorderList[9],
                    regions.regionBorderList[10], regions.regionBorderList[11]));
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    if (j != 10)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 907 fix

                regions = regionList[35];
                // Region 35 works like region 907, using points 2, 3 and 4: the triangle is added
                // and only point 3 leaves the border.
                tris = new List<Triangle>();
                tris.AddRange(regions.triangleList);
                tris.Add(makeTriangle(regions.regionBorderList[2],
                    regions.regionBorderList[4], regions.regionBorderList[3]));
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    if (j != 3)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 35 fix
            }//end of UK map fixes

            // fixing uk2 regions

            if (wmtd.mapName.ToLower() == "uk2.wmpData".ToLower()
                || wmtd.mapName.ToLower() == "ukai.wmpData".ToLower())
            {
                WorldPointList regions;

                // For uk2 and ukai, region 1162 keeps its point and triangle counts. Border point
                // 2 is moved, and the second vertex of triangle 4 is given the same coordinates so
                // the border and the triangle agree on that vertex.
                regions = regionList[1162];
                regions.regionBorderList[2].x = 1826;
                regions.regionBorderList[2].y = 2747;
                regions.triangleList[4].x2 = 1826;
                regions.triangleList[4].y2 = 2747;
                // end of 1162 fix
            }// end of UK2 map fixes

            // fixing German regions

            if (wmtd.mapName.ToLower() == "de.wmpData".ToLower())
            {
                WorldPointList regions;
                List<Triangle> tris;
                List<WorldPoint> border;

                // Region 4058 follows the append-then-trim pattern over border points 4, 5 and 6.
                regions = regionList[4058];
                tris = new List<Triangle>();
                tris.AddRange(regions.triangleList);
                tris.Add(makeTriangle(regions.regionBorderList[4],
                    regions.regionBorderList[6], regions.regionBorderList[5]));
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    if (j < 4 || j > 6)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 4058 fix

                regions = regionList[551];
                // Region 551 uses the removal pattern. Each triangle with any vertex equal in both
                // x and y to border point 5 is dropped (the empty branches just skip it), and
                // every other triangle is kept in its original order.
                tris = new List<Triangle>();
                for (int j = 0; j < regions.triangleList.Length; ++j)
                {
                    // The checks form an else-if chain, so a triangle touching the point at more
                    // than one vertex is still skipped only once.
                    if (regions.triangleList[j].x1 == regions.regionBorderList[5].x
                        && regions.triangleList[j].y1 == regions.regionBorderList[5].y)
                    {
                    }
                    else if (regions.triangleList[j].x2 == regions.regionBorderList[5].x
                        && regions.triangleList[j].y2 == regions.regionBorderList[5].y)
                    {
                    }
                    else if (regions.triangleList[j].x3 == regions.regionBorderList[5].x
                        && regions.triangleList[j].y3 == regions.regionBorderList[5].y)
                    {
                    }
                    else
                    {
                        tris.Add(regions.triangleList[j]);
                    }
                }
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    // Border points 3, 4 and 5 are all dropped, not just point 5, so the outline
                    // now goes from point 2 to the old point 6.
                    if (j < 3 || j > 5)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 551 fix

                regions = regionList[2890];
                // Region 2890 drops triangles touching border point 7, then adds one triangle over
                // points 6, 13 and 10, indexed into the border before it is trimmed.
                tris = new List<Triangle>();
                for (int j = 0; j < regions.triangleList.Length; ++j)
                {
                    if (regions.triangleList[j].x1 == regions.regionBorderList[7].x
                        && regions.triangleList[j].y1 == regions.regionBorderList[7].y)
                    {
                    }
                    else if (regions.triangleList[j].x2 == regions.regionBorderList[7].x
                        && regions.triangleList[j].y2 == regions.regionBorderList[7].y)
                    {
                    }
                    else if (regions.triangleList[j].x3 == regions.regionBorderList[7].x
                        && regions.triangleList[j].y3 == regions.regionBorderList[7].y)
                    {
                    }
                    else
                    {
                        tris.Add(regions.triangleList[j]);
                    }
                }

                // Index 13 means this region's loaded border must have at least 14 points, or this
                // line throws.
                tris.Add(makeTriangle(regions.regionBorderList[6],
                    regions.regionBorderList[13], regions.regionBorderList[10]));
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    // Removes points 6, 7 and 8; point 6 is among them even though the triangle
                    // just added uses it as a vertex.
                    if (j < 6 || j > 8)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 2890 fix

                regions = regionList[3725];
                // Region 3725 drops triangles touching border point 4, then fills the area with
                // three triangles, (3,4,8), (8,4,9) and (4,6,9), all indexed into the border as
                // loaded.
                tris = new List<Triangle>();
                for (int j = 0; j < regions.triangleList.Length; ++j)
                {
                    if (regions.triangleList[j].x1 == regions.regionBorderList[4].x
                        && regions.triangleList[j].y1 == regions.regionBorderList[4].y)
                    {
                    }
                    else if (regions.triangleList[j].x2 == regions.regionBorderList[4].x
                        && regions.triangleList[j].y2 == regions.regionBorderList[4].y)
                    {
                    }
                    else if (regions.triangleList[j].x3 == regions.regionBorderList[4].x
                        && regions.triangleList[j].y3 == regions.regionBorderList[4].y)
                    {
                    }
                    else
                    {
                        tris.Add(regions.triangleList[j]);
                    }
                }
                tris.Add(makeTriangle(regions.regionBorderList[3],
                    regions.regionBorderList[4], regions.regionBorderList[8]));
                tris.Add(makeTriangle(regions.regionBorderList[8],
                    regions.regionBorderList[4], regions.regionBorderList[9]));
                tris.Add(makeTriangle(regions.regionBorderList[4],
                    regions.regionBorderList[6], regions.regionBorderList[9]));
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    // The rebuild keeps indices 0-2, adds points 3, 4, 6 and 9 at index 3, skips
                    // indices 4-9 and keeps 10 onward. For a 12-point border the new order is
                    // 0,1,2,3,4,6,9,10,11, which removes only points 5, 7 and 8.
                    if (j < 3 || j > 9)
                    {
                        border.Add(regions.regionBorderList[j]);
                    }
                    else if (j == 3)
                    {
                        border.Add(regions.regionBorderList[j]);
                        border.Add(regions.regionBorderList[4]);
                        border.Add(regions.regionBorderList[6]);
                        border.Add(regions.regionBorderList[9]);
                    }
                }
                regions.regionBorderList = border.ToArray();
                // end of 3725 fix

                regions = regionList[624];
                // Region 624 drops triangles touching border point 6 and adds none, then removes
                // border points 4, 5 and 6.
                tris = new List<Triangle>();
                for (int j = 0; j < regions.triangleList.Length; ++j)
                {
                    if (regions.triangleList[j].x1 == regions.regionBorderList[6].x
                        && regions.triangleList[j].y1 == regions.regionBorderList[6].y)
                    {
                    }
                    else if (regions.triangleList[j].x2 == regions.regionBorderList[6].x
                        && regions.triangleList[j].y2 == regions.regionBorderList[6].y)
                    {
                    }
                    else if (regions.triangleList[j].x3 == regions.regionBorderList[6].x
                        && regions.triangleList[j].y3 == regions.regionBorderList[6].y)
                    {
                    }
                    else
                    {
                        tris.Add(regions.triangleList[j]);
                    }
                }
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    if (j < 4 || j > 6)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 624 fix

                regions = regionList[274];
                // Region 274 uses the append pattern with a triangle over points 7, 9 and 8, after
                // which those three points are trimmed from the border.
                tris = new List<Triangle>();
                tris.AddRange(regions.triangleList);
                tris.Add(makeTriangle(regions.regionBorderList[7],
                    regions.regionBorderList[9], regions.regionBorderList[8]));
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    if (j < 7 || j > 9)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 274 fix

                regions = regionList[1704];
                // Region 1704 drops triangles touching border point 5, but unlike the other
                // regions it replaces regionBorderList before building its new triangles.
                tris = new List<Triangle>();
                for (int j = 0; j < regions.triangleList.Length; ++j)
                {
                    if (regions.triangleList[j].x1 == regions.regionBorderList[5].x
                        && regions.triangleList[j].y1 == regions.regionBorderList[5].y)
                    {
                    }
                    else if (regions.triangleList[j].x2 == regions.regionBorderList[5].x
                        && regions.triangleList[j].y2 == regions.regionBorderList[5].y)
                    {
                    }
                    else if (regions.triangleList[j].x3 == regions.regionBorderList[5].x
                        && regions.triangleList[j].y3 == regions.regionBorderList[5].y)
                    {
                    }
                    else
                    {
                        tris.Add(regions.triangleList[j]);
                    }
                }

                // Trimming here, before any makeTriangle call, shifts every index after 7 down by
                // three for the triangles built below.
                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    if (j < 5 || j > 7)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();

                // These indices refer to the trimmed border. New index 4 is old 4, 5 is old 8, 6
                // is old 9 and 8 is old 11, so in loaded numbering the triangles are (4,8,11) and
                // (8,9,11), which needs at least 12 loaded points.
                tris.Add(makeTriangle(regions.regionBorderList[4],
                    regions.regionBorderList[5], regions.regionBorderList[8]));
                tris.Add(makeTriangle(regions.regionBorderList[5],
                    regions.regionBorderList[6], regions.regionBorderList[8]));
                regions.triangleList = tris.ToArray();
                // end of 1704 fix

                regions = regionList[737];
                // Region 737 drops triangles touching border point 9, adds (10,6,7) and (10,7,8)
                // over the border as loaded, then removes points 8, 9 and 10.
                tris = new List<Triangle>();
                for (int j = 0; j < regions.triangleList.Length; ++j)
                {
                    if (regions.triangleList[j].x1 == regions.regionBorderList[9].x
                        && regions.triangleList[j].y1 == regions.regionBorderList[9].y)
                    {
                    }
                    else if (regions.triangleList[j].x2 == regions.regionBorderList[9].x
                        && regions.triangleList[j].y2 == regions.regionBorderList[9].y)
                    {
                    }
                    else if (regions.triangleList[j].x3 == regions.regionBorderList[9].x
                        && regions.triangleList[j].y3 == regions.regionBorderList[9].y)
                    {
                    }
                    else
                    {
                        tris.Add(regions.triangleList[j]);
                    }
                }

                tris.Add(makeTriangle(regions.regionBorderList[10],
                    regions.regionBorderList[6], regions.regionBorderList[7]));
                tris.Add(makeTriangle(regions.regionBorderList[10],
                    regions.regionBorderList[7], regions.regionBorderList[8]));
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    if (j < 8 || j > 10)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 737 fix

                regions = regionList[2002];
                // Region 2002 drops triangles touching border point 7 without adding any, then
                // removes points 6, 7 and 8.
                tris = new List<Triangle>();
                for (int j = 0; j < regions.triangleList.Length; ++j)
                {
                    if (regions.triangleList[j].x1 == regions.regionBorderList[7].x
                        && regions.triangleList[j].y1 == regions.regionBorderList[7].y)
                    {
                    }
                    else if (regions.triangleList[j].x2 == regions.regionBorderList[7].x
                        && regions.triangleList[j].y2 == regions.regionBorderList[7].y)
                    {
                    }
                    else if (regions.triangleList[j].x3 == regions.regionBorderList[7].x
                        && regions.triangleList[j].y3 == regions.regionBorderList[7].y)
                    {
                    }
                    else
                    {
                        tris.Add(regions.triangleList[j]);
                    }
                }
                regions.triangleList = tris.ToArray();

                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    if (j < 6 || j > 8)
                        border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();
                // end of 2002 fix
            }// end of de map fixes

            // fixing French regions

            if (wmtd.mapName.ToLower() == "fr.wmpData".ToLower())
            {
                WorldPointList regions;
                List<Triangle> tris;
                List<WorldPoint> border;

                // Region 1286 gains a point: the last entry of pointList is inserted before border
                // index 2, so a border a,b,c,d becomes a,b,P,c,d.
                regions = regionList[1286];
                border = new List<WorldPoint>();
                for (int j = 0; j < regions.regionBorderList.Length; ++j)
                {
                    // The insert happens inside the copy loop, so it only takes place when the
                    // border has at least three points.
                    if (j == 2)
                        border.Add(pointList[pointList.Length - 1]);
                    border.Add(regions.regionBorderList[j]);
                }
                regions.regionBorderList = border.ToArray();

                // All existing triangles are kept and one more is added over new indices 1, 2 and
                // 3, which are old point 1, the inserted point and old point 2; the border is
                // rebuilt first so that these indices include the new point.
                tris = new List<Triangle>();
                for (int j = 0; j < regions.triangleList.Length; ++j)
                {
                    tris.Add(regions.triangleList[j]);
                }
                tris.Add(makeTriangle(regions.regionBorderList[1],
                    regions.regionBorderList[2], regions.regionBorderList[3]));
                regions.triangleList = tris.ToArray();


                // end of  1286 fix
            } // end of fr map fixes

            // white names and flags for UK villages

            if (wmtd.mapName.ToLower() == "uk.wmpData".ToLower()
                || wmtd.mapName.ToLower() == "ukai.wmpData".ToLower()
                || wmtd.mapName.ToLower() == "uk2.wmpData".ToLower())
            {
                // Village IDs are used directly as indices into villageList. A few IDs appear
                // twice, which has no extra effect because each entry only sets whiteName to true.
                // Villages not listed keep whatever value loadData gave them.
                int[] whiteNameVillages = new int[]
                {
                    92752, 104470, 35971, 40877, 79880, 15606, 47150, 38968, 887, 63242,
                    48860, 9814, 63346, 7048, 26822, 92323, 20064, 101024, 4990, 57072,
                    68411, 97936, 96751, 47510, 100192, 67820, 40584, 7023, 20886, 47609,
                    51105, 17224, 40621, 78266, 99511, 86735, 96213, 5939, 33068, 96920,
                    72446, 65059, 80891, 37030, 44474, 92875, 1260, 98708, 84603, 13420,
                    102192, 61617, 6298, 1849, 1922, 46926, 8269, 47460, 69904, 73159,
                    90296, 2333, 75785, 61988, 95778, 4907, 80977, 63648, 59676, 97400,
                    73745, 6110, 89402, 66929, 71819, 4096, 77463, 48655, 70438, 67537,
                    81005, 74711, 78992, 73367, 16549, 88967, 11626, 90169, 6870, 3419,
                    16513, 82509, 28871, 26127, 34202, 73281, 35297, 97838, 83438, 5667,
                    84766, 8931, 104362, 40448, 56972, 55864, 70568, 28572, 92022, 70772,
                    72672, 5411, 1399, 72492, 15605, 104772, 67668, 50526, 72429, 46961,
                    50526, 72429, 27672, 21519, 22470, 10316, 64236, 27672, 42421, 55689,
                    35377, 1925, 81147, 97051, 61137, 8703, 28286, 38025, 6812, 14536,
                    76156, 73071, 23995, 43806, 93282, 98715, 18253, 85156, 1479, 46961,
                    43811, 86963
                };
                foreach (int villageID in whiteNameVillages)
                {
                    villageList[villageID].whiteName = true;
                }

                // whiteFlags is set the same way. The two lists overlap but are independent, so a
                // village can end up with either flag or both.
                int[] whiteFlagVillages = new int[]
                {
                    92752, 104470, 35971, 40877, 79880, 15606, 47150, 38968, 887, 63242,
                    48860, 9814, 63346, 35630, 40448, 82058, 84107, 42482, 59108, 29859,
                    7023, 20886, 47609, 30203, 38132, 31740, 84652, 102224, 101258, 57133,
                    43001, 5939, 33068, 96920, 72446, 65059, 80891, 37030, 44474, 92875,
                    1260, 98708, 84603, 13420, 102192, 61617, 50767, 90761, 20978, 105064,
                    26816, 55705, 73094, 28559, 90770, 53288, 83101, 91326, 3767, 11626,
                    90169, 6870, 3419, 16513, 82509, 73071, 66848, 63476, 42267, 77643,
                    100192, 82907, 65895, 102469, 57072, 78406, 97936, 35377, 38025, 76156,
                    26815, 66929, 71819, 10586, 16433, 74985, 34202, 86448, 102588, 99511,
                    86735, 64236, 4325
                };
                foreach (int villageID in whiteFlagVillages)
                {
                    villageList[villageID].whiteFlags = true;
                }
            } // end of white names and flags

            // For uk2 and ukai, province 24's parentID is set to 3, overriding the loaded value.
            if (wmtd.mapName.ToLower() == "uk2.wmpData".ToLower()
                || wmtd.mapName.ToLower() == "ukai.wmpData".ToLower())
            {
                provincesList[24].parentID = 3;
            }// end of uk2 map fixes

            // fix Philippines location of village

            if (wmtd.mapName.ToLower() == "ph.wmpData".ToLower())
            {
                // On the ph map, village 18492 gets new coordinates and takes the regionID and
                // countyID of village 63857. Only these four fields change; every other field
                // keeps its loaded value.
                villageList[18492].x = 2263;
                villageList[18492].y = 1758;
                villageList[18492].regionID = villageList[63857].regionID;
                villageList[18492].countyID = villageList[63857].countyID;
            } // fixed ph

            // building hierarchical map village tree

            buildVillageTree();

            // experimentalStuff receives the lowercased name, the same form used for every map
            // check above. buildVillageTree runs just before it, after all the list edits, so
            // anything it reads from villageList already includes them.
            experimentalStuff(wmtd.mapName.ToLower());
        }
        #endregion
    } // end of class

} // namespace Kingdoms
