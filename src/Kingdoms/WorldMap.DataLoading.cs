using CommonTypes;
using Kingdoms.Unity.Helper;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Kingdoms
{
	/// <summary>This class holds all the world map data - data is downloaded from the server and currently stored
	/// both in memory and in temporary files</summary>
	public partial class WorldMap
	{
		//
		// Methods
		//
		
		/// <summary>
		/// load the data from the embedded binary file
		/// we can't load with a streamreader because it's encoded binary
		/// it can of course be loaded from a file locally but in production environment you can't read filesystem so an embedded resource is the only way
		/// </summary>
		public void loadData(string dataName)
		{
			LogHelper.ProfileStep("maploader-begin_loaddata");
			
			drawFakeProvinceBorders = false; // switch used for partitioned countries, see comments in calculateTriangles.cs
			EUMap = false;
			GSMap = false;
			yMarkerOffset = 0; // will be upped to -10 for south america
			int extraProvinces = 0;
			bool ukMap = false;
			bool uk2Map = false;
			bool deMap = false;
			bool esMap = false;
			bool frMap = false;
			bool aiWorldMap = false;
			bool frgalAiWorldMap = false;
			chMap = false;
			
			//set the filename so we can save any world map data we receive
			mapDataFilename = dataName;
			
			if (dataName.ToLower() == "de.wmpData".ToLower())
			{
				deMap = true;
			}

			if (dataName.ToLower() == "sa.wmpData".ToLower())
			{
				yMarkerOffset = -10;
			}

			if (dataName.ToLower() == "uk.wmpData".ToLower())
			{
				ukMap = true;
			}
			
			if (dataName.ToLower() == "ukai.wmpData".ToLower())
			{
				aiWorldMap = true;
			}

			if (dataName.ToLower() == "uk2.wmpData".ToLower())
			{
				uk2Map = true;
			}
			
			if (dataName.ToLower() == "fr.wmpData".ToLower())
			{
				extraProvinces = 1;
				frMap = true;
			}
			if (dataName.ToLower() == "es.wmpData".ToLower())
			{
				extraProvinces = 1;
				esMap = true;
			}
			
			smallMapFont = false;
			if (dataName.ToLower() == "eu.wmpData".ToLower() || dataName.ToLower() == "wrld.wmpData".ToLower() || dataName.ToLower() == "ch.wmpData".ToLower())
			{
				smallMapFont = true;
				EUMap = true;

				if (dataName.ToLower() == "ch.wmpData".ToLower())
				{
					chMap = true;
				}
			}

			if (dataName.ToLower() == "wrld.wmpData".ToLower())
			{
				GSMap = true;
			}
			
			if (dataName.ToLower() == "euai.wmpData".ToLower())
			{
				smallMapFont = true;
				EUMap = true;
				frgalAiWorldMap = true;
			}
			
			TextAsset mapfile = Resources.Load(dataName) as TextAsset;
			if (mapfile == null)	
			{
				throw new System.NullReferenceException("WorldMap.loadData() couldn't find map file " + dataName);
			}
			
			Stream stream = new MemoryStream(mapfile.bytes);
			BinaryReader br = new BinaryReader(stream) as BinaryReader;
			LogHelper.ProfileStep("maploader-opened_mapdata");
			
			int stringCount = br.ReadInt32();
			for (int i = 0; i < stringCount; i++)
			{
				// just discard it - it's just a comma separated row of values
				// we must keep reading to get to the integers though, which is what actually matters
				string str = br.ReadString();
			}
			
			int integerCount = br.ReadInt32();
			int[] ints = new int[integerCount];
			
			for (int i = 0; i < integerCount; i++)
			{
				ints[i] = br.ReadInt32();
			}
			
			br.Close();
			stream.Close();
			LogHelper.ProfileStep("maploader-closed_mapdata");
			
			// The integer stream is read strictly in order through pos: size, points, countries,
			// provinces, counties, villages, parishes, seas, islands. Each section's count
			// precedes its entries, so adding or removing a read anywhere shifts every later
			// section.
			int pos = 0;
			this.worldMapWidth = ints[pos++];
			this.worldMapHeight = ints[pos++];
			this.villageMapWidth = ints[pos++];
			this.villageMapHeight = ints[pos++];

			LogHelper.ProfileStep("maploader-load_worldpoints");
			
			int n = ints[pos++];
			// Sized n + extraProvinces so the French map can append one point at index n; for
			// Spain the extra slot stays null.
			pointList = new WorldPoint[n + extraProvinces];
			for (int i = 0; i < n; i++)
			{
				WorldPoint wp = new WorldPoint();
				wp.x = ints[pos++];
				wp.y = ints[pos++];
				pointList[i] = wp;
			}
			
			// the french map doesn't include the mediterranean island from spain in
			// its calculations, so we add it in here - we're not at war with spain yet,
			// so it shouldn't break anything
			if (frMap)
			{
				WorldPoint wp = new WorldPoint();
				wp.x = 1885;
				wp.y = 2204;
				pointList[n] = wp;
			}
			
			LogHelper.ProfileStep("maploader-load_countries");
			
			int N = ints[pos++];
			countryList = new WorldPointList[N];
			for (int i = 0; i < N; i++)
			{
				WorldPointList wpl = new WorldPointList();
				
				wpl.parentID = ints[pos++];
				wpl.capitalVillage = ints[pos++];
				int x = ints[pos++];
				int y = ints[pos++];
				wpl.marker = new System.Drawing.Point(x, y);
				int villageToMark = ints[pos++]; // not used right now - designed for an advisor - eg. highlight capital
				
				int borderLength = ints[pos++];
				wpl.borderList = new int[borderLength];
				for (int j = 0; j < borderLength; j++)
				{
					wpl.borderList[j] = ints[pos++];
					// Border entries are indices into pointList, so points must be loaded before
					// any country, province or county.
					wpl.updateBounds(pointList[wpl.borderList[j]]);
				}
				
				int childListLength = ints[pos++];
				wpl.childList = new int[childListLength];
				for (int j = 0; j < childListLength; j++)
				{
					wpl.childList[j] = ints[pos++];
				}
				
				int triangleCount = ints[pos++];
				wpl.triangleList = new Triangle[triangleCount];
				for (int j = 0; j < triangleCount; j++)
				{
					Triangle triangle = new Triangle();
					// Triangle coordinates are stored as integers scaled by 10000, e.g. 12345
					// becomes 1.2345f.
					triangle.x1 = ints[pos++] / 10000f;
					triangle.y1 = ints[pos++] / 10000f;
					triangle.x2 = ints[pos++] / 10000f;
					triangle.y2 = ints[pos++] / 10000f;
					triangle.x3 = ints[pos++] / 10000f;
					triangle.y3 = ints[pos++] / 10000f;
					wpl.triangleList[j] = triangle;
				}
				
				countryList[i] = wpl;
			}
			
			int M = ints[pos++];
			provincesList = new WorldPointList[M];
			for (int i = 0; i < M; i++)
			{
				WorldPointList wpl = new WorldPointList();
				
				wpl.parentID = ints[pos++];
				wpl.capitalVillage = ints[pos++];
				int x = ints[pos++];
				int y = ints[pos++];
				wpl.marker = new System.Drawing.Point(x, y);
				int villageToMark = ints[pos++]; // not used right now - designed for an advisor - eg. highlight capital
				
				int borderLength = ints[pos++];
				wpl.borderList = new int[borderLength];
				for (int j = 0; j < borderLength; j++)
				{
					wpl.borderList[j] = ints[pos++];
					wpl.updateBounds(pointList[wpl.borderList[j]]);
				}
				
				int childListLength = ints[pos++];
				wpl.childList = new int[childListLength];
				for (int j = 0; j < childListLength; j++)
				{
					wpl.childList[j] = ints[pos++];
				}
				
				int triangleCount = ints[pos++];
				wpl.triangleList = new Triangle[triangleCount];
				for (int j = 0; j < triangleCount; j++)
				{
					Triangle triangle = new Triangle();
					triangle.x1 = ints[pos++] / 10000f;
					triangle.y1 = ints[pos++] / 10000f;
					triangle.x2 = ints[pos++] / 10000f;
					triangle.y2 = ints[pos++] / 10000f;
					triangle.x3 = ints[pos++] / 10000f;
					triangle.y3 = ints[pos++] / 10000f;
					wpl.triangleList[j] = triangle;
				}
				
				provincesList[i] = wpl;
			}
			
			int O = ints[pos++];
			countyList = new WorldPointList[O];
			
			for (int i = 0; i < O; i++)
			{
				WorldPointList wpl = new WorldPointList();
				
				wpl.parentID = ints[pos++];
				wpl.capitalVillage = ints[pos++];
				int x = ints[pos++];
				int y = ints[pos++];
				wpl.marker = new System.Drawing.Point(x, y);
				int villageToMark = ints[pos++]; // not used right now - designed for an advisor - eg. highlight capital
				
				int borderLength = ints[pos++];
				wpl.borderList = new int[borderLength];
				for (int j = 0; j < borderLength; j++)
				{
					wpl.borderList[j] = ints[pos++];
					wpl.updateBounds(pointList[wpl.borderList[j]]);
				}
				
				int childListLength = ints[pos++];
				wpl.childList = new int[childListLength];
				for (int j = 0; j < childListLength; j++)
				{
					wpl.childList[j] = ints[pos++];
				}
				
				int triangleCount = ints[pos++];
				wpl.triangleList = new Triangle[triangleCount];
				for (int j = 0; j < triangleCount; j++)
				{
					Triangle triangle = new Triangle();
					triangle.x1 = ints[pos++] / 10000f;
					triangle.y1 = ints[pos++] / 10000f;
					triangle.x2 = ints[pos++] / 10000f;
					triangle.y2 = ints[pos++] / 10000f;
					triangle.x3 = ints[pos++] / 10000f;
					triangle.y3 = ints[pos++] / 10000f;
					wpl.triangleList[j] = triangle;
				}
				
				countyList[i] = wpl;
			}
			
			int p = ints[pos++];
			villageList = new VillageData[p];
			
			for (int i = 0; i < p; i++)
			{
				VillageData v = new VillageData();
				v.id = ints[pos++];
				// Coordinates, county and region IDs are narrowed to short; stored values above
				// 32767 would wrap.
				v.x = (short) ints[pos++];
				v.y = (short) ints[pos++];
				
				// Index 94886 is a position in villageList, not a village id, so it relies on the
				// German file's village order.
				if (i == 94886 && deMap) //account for moving kempten north 1 spot on germany map
				{
					v.y--;
				}
				
				v.countyID = (short) ints[pos++];
				v.regionID = (short) ints[pos++];
				
				// Bit 1 marks a parish capital, 8 a county capital, 16 a province capital and 32 a
				// country capital; other bits are ignored.
				int parishFlags = ints[pos++];
				if ((parishFlags & 1) != 0)
					v.regionCapital = true;
				else
					v.regionCapital = false;
				
				if ((parishFlags & 8) != 0)
					v.countyCapital = true;
				else
					v.countyCapital = false;
				
				if ((parishFlags & 16) != 0)
					v.provinceCapital = true;
				else
					v.provinceCapital = false;
				
				if ((parishFlags & 32) != 0)
					v.countryCapital = true;
				else
					v.countryCapital = false;
				
				villageList[i] = v;
				
				// This value is read only to advance pos; each village record is always seven
				// integers.
				int eq = ints[pos++]; // if we are skipping an index in the WMP villageList array
			}
			
			int Q = ints[pos++];
			regionList = new WorldPointList[Q];
			for (int i = 0; i < Q; i++)
			{
				WorldPointList wpl = new WorldPointList();
				wpl.parentID = ints[pos++];
				// The stored parish capital is skipped; it is rebuilt from the village flags after
				// all parishes exist.
				int eq = ints[pos++]; // ignore the capital - we'll set it later (save a few bytes per parish)
				
				int childListLength = ints[pos++];
				wpl.childList = new int[childListLength];
				for (int j = 0; j < childListLength; j++)
				{
					wpl.childList[j] = ints[pos++];
				}
				
				int triangleCount = ints[pos++];
				wpl.triangleList = new Triangle[triangleCount];
				for (int j = 0; j < triangleCount; j++)
				{
					Triangle triangle = new Triangle();
					triangle.x1 = ints[pos++] / 10000f;
					triangle.y1 = ints[pos++] / 10000f;
					triangle.x2 = ints[pos++] / 10000f;
					triangle.y2 = ints[pos++] / 10000f;
					triangle.x3 = ints[pos++] / 10000f;
					triangle.y3 = ints[pos++] / 10000f;
					wpl.triangleList[j] = triangle;
				}
				
				// Parishes have no point-index border list, so their bounds come from their
				// triangles.
				wpl.updateBoundsFromTriangles();
				
				int borderLength = ints[pos++];
				wpl.regionBorderList = new WorldPoint[borderLength];
				
				for (int j = 0; j < borderLength; j++)
				{
					WorldPoint borderPoint = new WorldPoint();
					borderPoint.x = ints[pos++];
					borderPoint.y = ints[pos++];
					wpl.regionBorderList[j] = borderPoint;
				}
				
				regionList[i] = wpl;
			}
			
			// update capitals - have to do this afterwards so that when we add villages we don't encounter capitals that don't exist yet
			foreach (VillageData village in villageList)
			{
				if (village.regionCapital)
				{
					VillageData capital = village;
					// regionID indexes regionList directly, so it must be below the parish count;
					// if several villages in a parish carry the flag, the last one wins.
					regionList[(int) village.regionID].capitalVillage = capital.id;
				}
			}
			
			int S = ints[pos++];
			List<WorldPointList> seaListList = new List<WorldPointList>();
			
			int overWriting;
			for (int i = 0; i < S; i++)
			{
				WorldPointList wpl = new WorldPointList();
				// A non-negative value is a real sea. A negative value instead extends an existing
				// province or country with extra border points and triangles.
				wpl.data = ints[pos++];
				if (wpl.data >= 0)
				{
					overWriting = ints[pos++];
					wpl.triangleList = new Triangle[overWriting];
					for (int j = 0; j < overWriting; j++)
					{
						Triangle triangle = new Triangle();
						triangle.x1 = ints[pos++] / 10000f;
						triangle.y1 = ints[pos++] / 10000f;
						triangle.x2 = ints[pos++] / 10000f;
						triangle.y2 = ints[pos++] / 10000f;
						triangle.x3 = ints[pos++] / 10000f;
						triangle.y3 = ints[pos++] / 10000f;
						wpl.triangleList[j] = triangle;
					}
					wpl.updateBoundsFromTriangles();
					
					seaListList.Add(wpl);
				}
				else
				{
					// Any extension record turns on fake province borders for the whole map.
					drawFakeProvinceBorders = true;
					
					if (wpl.data > -2000)
					{
						// Values from -1000 down to -1999 map to province indices, e.g. -1005
						// gives province 5.
						int arrayPos = (-1) * wpl.data - 1000;
						
						WorldPointList origWPL = provincesList[arrayPos];
						
						List<int> biggerBorderList = new List<int>();
						
						if (!origWPL.rebuiltBorderList)
						{
							origWPL.rebuiltBorderList = true;
						}
						
						biggerBorderList.AddRange(origWPL.borderList);
						// -1 separates the original border ring from the appended one, so border
						// consumers must treat -1 as a break, not a point index.
						biggerBorderList.Add(-1);
						
						overWriting = ints[pos++];
						for (int j = 0; j < overWriting; j++)
						{
							int wpIndex = ints[pos++];
							biggerBorderList.Add(wpIndex);
							origWPL.updateBounds(pointList[wpIndex]);
						}
						
						origWPL.borderList = biggerBorderList.ToArray();

						int triangleCount = ints[pos++];
						
						List<Triangle> biggerTriangleList = new List<Triangle>();
						biggerTriangleList.AddRange(origWPL.triangleList);
						
						for (int j = 0; j < triangleCount; j++)
						{
							Triangle triangle = new Triangle();
							triangle.x1 = ints[pos++] / 10000f;
							triangle.y1 = ints[pos++] / 10000f;
							triangle.x2 = ints[pos++] / 10000f;
							triangle.y2 = ints[pos++] / 10000f;
							triangle.x3 = ints[pos++] / 10000f;
							triangle.y3 = ints[pos++] / 10000f;
							biggerTriangleList.Add(triangle);
						}
						
						origWPL.triangleList = biggerTriangleList.ToArray();
					}
					else
					{
						// Values of -2000 and below map to country indices, e.g. -3002 gives
						// country 2; values from -2000 to -2999 would give a negative index.
						int arrayPos = (-1) * wpl.data - 3000;
						WorldPointList origWPL = countryList[arrayPos];
						
						List<int> biggerBorderList = new List<int>();
						
						if (!origWPL.rebuiltBorderList)
						{
							origWPL.rebuiltBorderList = true;
						}
						
						biggerBorderList.AddRange(origWPL.borderList);
						biggerBorderList.Add(-1);
						
						overWriting = ints[pos++];
						for (int j = 0; j < overWriting; j++)
						{
							int wpIndex = ints[pos++];
							biggerBorderList.Add(wpIndex);
							origWPL.updateBounds(pointList[wpIndex]);
						}
						
						origWPL.borderList = biggerBorderList.ToArray();

						int triangleCount = ints[pos++];
						
						List<Triangle> biggerTriangleList = new List<Triangle>();
						biggerTriangleList.AddRange(origWPL.triangleList);
						
						for (int j = 0; j < triangleCount; j++)
						{
							Triangle triangle = new Triangle();
							triangle.x1 = ints[pos++] / 10000f;
							triangle.y1 = ints[pos++] / 10000f;
							triangle.x2 = ints[pos++] / 10000f;
							triangle.y2 = ints[pos++] / 10000f;
							triangle.x3 = ints[pos++] / 10000f;
							triangle.y3 = ints[pos++] / 10000f;
							biggerTriangleList.Add(triangle);
						}
						
						origWPL.triangleList = biggerTriangleList.ToArray();						
					}
				}
			}
			
			// Only the real seas go into seaList; extension records were merged into provinces or
			// countries.
			seaList = seaListList.ToArray();
			
			int T = ints[pos++];
			islandList = new IslandInfoList[T];
			WorldPointList[] tmpCLList = new WorldPointList[T];
			WorldPointList[] tmpPLList = new WorldPointList[T];
			WorldPointList[] tmpCnLList = new WorldPointList[T];
			
			for (int i = 0; i < T; i++)
			{
				IslandInfoList island = new IslandInfoList();
				island.county = ints[pos++];
				island.province = ints[pos++];
				island.country = ints[pos++];
				island.sx = ints[pos++];
				island.sy = ints[pos++];
				island.ex = ints[pos++];
				island.ey = ints[pos++];
				islandList[i] = island;
			}
			
			// temp holds the county of each island, in island order, and is passed to the country
			// and province loads.
			WorldPointList[] temp = new WorldPointList[islandList.Length];
			int counter = 0;

			foreach (IslandInfoList islandsInCounty in islandList)
			{
				WorldPointList countyWPL = countyList[islandsInCounty.county];

				temp[counter] = countyWPL;
				counter++;
			}
			
			// The polygon facade is loaded before the hand-placed village moves below, so those
			// moves do not affect the polygons.
			MapPolyFacade.Instance.Load(MapPolyType.COUNTRY, countryList, temp);
			MapPolyFacade.Instance.Load(MapPolyType.PROVINCE, provincesList, temp);
			MapPolyFacade.Instance.Load(MapPolyType.COUNTY, countyList, null); //can be used for when islands assigned to counties
			MapPolyFacade.Instance.Load(MapPolyType.PARISH, regionList, null);
			MapPolyFacade.Instance.Load(MapPolyType.SEA, seaList, null);
			
			// make hacky fix to move villages (just a couple) if we're on UK map
			if (ukMap)
			{
				// These fixed indices are positions in the UK village array and only hold while
				// that file's village order is unchanged.
				villageList[42538].x = 1255; // temple_cowley (reading)
				villageList[42538].y = 1044;
				
				villageList[22358].x = 1078; // manchester
				villageList[22358].y = 525;
				
				villageList[73093].x = 1060; // salford
				villageList[73093].y = 528;
				
				villageList[49242].x = 1081; // moss_side (manchester)
				villageList[49242].y = 533;
				
				villageList[77800].x = 1070 ; // chorlton (manchester)
				villageList[77800].y = 529;
				
				villageList[69149].x = 1041; // press_wood (manchester?)
				villageList[69149].y = 545;
				
				// Dover and Ostrov are dups, so moved Dover/Ostrov
				villageList[49042].x = 614;
				villageList[49042].y = 2070;
				
				//Raclawice and new Torres Novas are dups, so moved Raclawice
				villageList[55962].x = 1527;
				villageList[55962].y = 1303;
				
				//Norwich and new Torres Novas are dups, so moved Norwich
				villageList[98865].x = 1532;
				villageList[98865].y = 1298;
				
				//Colchester and West Kensington are dups, so moved Colchester
				villageList[65073].x = 978;
				villageList[65073].y = 950;
				
				//Cardiff and Blandford Forum (original Blandford Forum is now removed) are dups, so moved Cardiff
				villageList[19033].x = 1120;
				villageList[19033].y = 867;
				
				// "Bristol" and Durham Heights End are dups, so moved Durham Heights End
				villageList[38352].x = 1115;
				villageList[38352].y = 874;
			}
			
			if (ukMap || uk2Map || aiWorldMap)
			{
				villageList[69936].x = 1826;
				villageList[69936].y = 2747;
			}
			
			if (deMap)
			{
				// Wentzendorf vs Wulfingenstein
				villageList[8650].x = 1701;
				villageList[8650].y = 2637;
			}
			
			if (esMap)
			{
				// Torrellas, Cuevas de Vinroma and something else were overlapping
				villageList[59419].x = 1452;
				villageList[59419].y = 1396;
				
				villageList[26428].x = 1466;
				villageList[26428].y = 1275;
				
				// Torrejon del Rey and Alcala del Rio
				villageList[32451].x = 1450;
				villageList[32451].y = 1269;
			}
			
			// These are reset on every load so a non-AI map does not keep invasion lines or
			// special villages from an earlier AI map.
			aiWorldTreeBuilding = false;
					
			aiWorldInvasionLineList = null;
			aiWorldSpecialVillages.Clear();    					
			
			if (aiWorldMap || frgalAiWorldMap)
			{
				aiWorldTreeBuilding = true;
				
				aiWorldInvasionLineList = new List<IslandInfoList>();
				
				foreach (VillageData village in villageList) 
				{
					int startX = (int) village.x;
					int startY = (int) village.y;
					
					int targetX = (int) village.x;
					int targetY = (int) village.y;

					// The village is only moved, and an invasion line only added, when the AI
					// settings supply a target position.
					if (AIWorldSettings.getAIWorldVillageLocation(village.id, ref targetX, ref targetY, frgalAiWorldMap))
					{
						village.x = (short) targetX;
						village.y = (short) targetY;
						
						IslandInfoList targetLineInfo = new IslandInfoList();
						
						targetLineInfo.villageID = village.id;

						double sx = startX;
						double sy = startY;

						double ex = village.x;
						double ey = village.y;
						
						double deltaX = (sx - ex);
						double deltaY = (sy - ey);
						
						// If the target equals the start, length is 0 and the unit vector becomes
						// NaN, so the line's integer ends are undefined.
						double length = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
						
						deltaX = deltaX / length;
						deltaY = deltaY / length;
						
						// The line starts 50 units back behind the old position and ends 25 units
						// short of the new one. For a move from (0,0) to (100,0), it runs from
						// (-50,0) to (75,0).
						sx = sx - deltaX * 50;
						sy = sy - deltaY * 50;
						ex = ex + deltaX * 25;
						ey = ey + deltaY * 25;						
						
						targetLineInfo.sx = (int) sx;
						targetLineInfo.sy = (int) sy;
						targetLineInfo.ex = (int) ex;
						targetLineInfo.ey = (int) ey;
						
						aiWorldInvasionLineList.Add(targetLineInfo);						
						
						aiWorldSpecialVillages.Add(village.id);
					}
				}
			}
			
			// Runs last because it depends on the finished village positions.
			initUserVillages();
		}
		
		public void buildVillageTree()
		{
			// The tree covers the village map size, not the world map size, starting at depth 0.
			m_baseNode = new VillageQuadNode(0, 0, villageMapWidth, villageMapHeight, 0);
			m_baseNode.setWorld(this);
			foreach (VillageData village in villageList) 
			{
				m_baseNode.addVillage(village, 0);
			}
            
			UniversalDebugLog.Log(VillageQuadNode.level0Nodes + " level 0 nodes");
			UniversalDebugLog.Log(VillageQuadNode.level1Nodes + " level 1 nodes");
			UniversalDebugLog.Log(VillageQuadNode.level2Nodes + " level 2 nodes");
			UniversalDebugLog.Log(VillageQuadNode.level3Nodes + " level 3 nodes");
			UniversalDebugLog.Log(VillageQuadNode.level4Nodes + " level 4 nodes");
			UniversalDebugLog.Log(VillageQuadNode.level5Nodes + " level 5 nodes");
			UniversalDebugLog.Log(VillageQuadNode.level6Nodes + " level 6 nodes");
			UniversalDebugLog.Log(VillageQuadNode.level7Nodes + " level 7 nodes");
			UniversalDebugLog.Log(VillageQuadNode.level8Nodes + " level 8 nodes");
			UniversalDebugLog.Log(VillageQuadNode.level9Nodes + " level 9 nodes");
			
			UniversalDebugLog.Log(villageList.Length + " villages in total. " + VillageQuadNode.villagesInNodes + " in nodes");
			
			UniversalDebugLog.Log(VillageQuadNode.parishesInNodes + " parishes");
			
			UniversalDebugLog.Log(VillageQuadNode.capitalsInNodes + " capitals");
			
			//initialise the screen pos and zoom
			WorldZoom = 4.0f;
			// The view starts centred on the world map, e.g. a 4000 by 3000 map centres at (2000,
			// 1500).
			m_screenCentreX = this.worldMapWidth / 2.0f;
			m_screenCentreY = this.worldMapHeight / 2.0f;
		}
		
		/// <summary>
		/// load in the saved data first so the user doesn't have to wait for it all to download before they see the map
		/// </summary>
		public void loadLocalWorldData()
		{
			m_factionData.Clear();
			// m_factionData is cleared before the cached files are read, so stale entries never
			// mix with the cached ones.
			m_downloadedDataSafely = true;
			
			if (!m_cachesFlushed)
			{
				m_dataLoaded = loadFactionData();
				m_namesLoaded = loadNamesData();
				UniversalDebugLog.Log("m_dataLoaded = " + m_dataLoaded);
				UniversalDebugLog.Log("m_namesLoaded = " + m_namesLoaded);
				
				int missingNames = 0;
				int visibleVillages = 0;
				
				foreach (VillageData village in villageList) 
				{
					if (village.villageName.Length == 0)
					{
						missingNames++;
					}
					
					if (village.visible)
					{
						visibleVillages++;
					}
				}
				
				// The cache counts as unusable if more than 500 villages have no name or fewer
				// than 2 are visible; both flags are then cleared so a full download follows.
				if (missingNames > 500 || visibleVillages < 2)
				{
					m_dataLoaded = false;
					m_namesLoaded = false;
				}
			}
			else
			{
				// A flush skips the cache for exactly one load and then clears itself.
				m_cachesFlushed = false;
				m_dataLoaded = false;
				m_namesLoaded = false;
			}
		}
		
		/// <summary>
		/// invalidates the logged in user's current data - this will ensure updates/downloads
		/// the latest version from the server (for now)
		/// we need to download account history again, for adding to a new purchased account
		/// </summary>
		public void invalidateWorldData()
		{
			m_dataLoaded = false;
			loginHistory = null;
			m_userVillages = null;
		}
		
		public void flushCaches()
		{
			m_cachesFlushed = true;
		}
		
		/// <summary>
		/// Updates the ownership information in a thread
		/// </summary>
		public void updateWorldMapOwnership()
		{			
			// All progress flags are reset before the thread starts so the completion checks do
			// not report the previous run.
			downloadingCounter = 0;
			downloadComplete = false;
			downloadFullyComplete = false;
			delayedFactionSave = false;
			// A new thread is created on every call; any earlier worker is not stopped here.
			m_WorkerThread = new System.Threading.Thread(updateWorldMapOwnershipX);
			m_WorkerThread.Name = "Downloading";
			m_WorkerThread.Start();
		}
		
		/// <summary>
		/// Is the downloading complete?
		/// </summary>
		public bool isDownloadComplete()
		{
			return downloadComplete;
		}
		
		/// <summary>
		/// Is the downloading fully complete?
		/// </summary>
		public bool isDownloadFullyComplete()
		{
			return downloadFullyComplete;
		}
		
		/// <summary>
		/// Is the worker thread still alive?
		/// </summary>
		public bool isWorkerThreadAlive()
		{
			if (m_WorkerThread != null)
			{
				return m_WorkerThread.IsAlive;
			}
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// waits between server requests, then until the request queue has been processed
		/// called from two loops, hence the common method
		/// </summary>
		private void downloadWait()
		{
			// Each request is first spaced out by threadDelaySize, then the loop waits for the
			// request queue and result processing to finish.
			System.Threading.Thread.Sleep(threadDelaySize);
			//to prevent an infinite loop if we get cut off from the server we should only wait a certain time
			//or stop if the user cancels the login
			// this wait time should be enough to allow most page loads to succeed
			DateTime startTime = System.DateTime.Now;
			while (!RemoteServices.Instance.queueEmpty() || RemoteServices.Instance.InResultsProcessing)
			{
				System.Threading.Thread.Sleep(20);
				if (GameEngine.Instance.loginCancelled())
				{
					// Abort is called on m_WorkerThread, so this method is meant to run on that
					// worker thread and ends it when login is cancelled.
					m_WorkerThread.Abort();
				}
				DateTime curTime = System.DateTime.Now;
				// we'll give up waiting on a page or two if it's taking really long...
				if ((curTime - startTime).TotalMinutes > ARMY_ARROW_ZOOM_THRESHOLD)
				{
					break;
				}
			}
			
			if (GameEngine.Instance.loginCancelled() == true)
			{
				m_WorkerThread.Abort();
			}
			
			// The counter only advances on success, so a failed step is retried after a random 2
			// to 3 second back-off.
			if (!loadingErrored)
			{
				downloadingCounter++;
			}
			else
			{
				// we'll delay for a bit before repeating if we got a loading error
				System.Threading.Thread.Sleep(2000 + new System.Random().Next(1000));
			}
			
			GarbageCollector.Collect(true);
		}
		
		public void maybeMultiAccount(int level)
		{
		}
	}
}
