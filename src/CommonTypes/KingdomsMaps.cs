/*
 * Reads world map definitions from a text resource into a list indexed by map type, and adds
 * static helpers for island worlds. The constructor's parsing order fixes the resource layout:
 * type, two names, width, height, density, then counties ending in a negative value. getMapData
 * and numMapTypes read only that list. The sea helpers share no state: getSeaConditions picks the
 * day's entry from a caller-supplied cycle, and adjustTravelTimes turns that entry into a distance
 * multiplier.
 */
using System;

namespace CommonTypes
{
	public class WorldMapTypes
	{
		public const int MAP_DEFINITION_TYPE_UK_WORLD_1 = 0;
		public const int MAP_DEFINITION_TYPE_DE_WORLD_1 = 1;
		public const int MAP_DEFINITION_TYPE_UK_WORLD_2 = 2;

		/// <summary>
		/// Position in this list equals the map type, because the constructor accepts types only in
		/// order from 0.
		/// </summary>
		private System.Collections.Generic.List<WorldMapType> maps = new System.Collections.Generic.List<WorldMapType>();

		public WorldMapTypes()
		{
			string eval = Properties.Resources.maps;

			// Splitting on both '\r' and '\n' leaves an empty entry between CRLF-ended lines, so
			// each Length == 0 check below skips one such entry to reach the next value.
			string[] data = eval.Split('\r', '\n');

			int c = 0;
			int mapType;
			for (; ; )
			{
				if (c >= data.Length)
					break;

				// A non-numeric entry makes Convert.ToInt32 throw FormatException, and that
				// exception leaves the constructor.
				mapType = Convert.ToInt32(data[c++]);
				if (c >= data.Length)
					break;

				if (data[c].Length == 0)
					c++;

				// A type that does not equal the next list index (a gap, a repeat or a negative)
				// stops parsing, keeping only the maps read before it.
				if (mapType != maps.Count)
					break;

				if (mapType < 0)
					break;

				WorldMapType map = new WorldMapType();
				map.worldID = mapType;

				map.mapName = data[c++];
				if (c >= data.Length)
					break;

				if (data[c].Length == 0)
					c++;

				map.tmapName = data[c++];
				if (c >= data.Length)
					break;

				if (data[c].Length == 0)
					c++;

				map.tileMapWidth = Convert.ToInt32(data[c++]);
				if (c >= data.Length)
					break;

				if (data[c].Length == 0)
					c++;

				map.tileMapHeight = Convert.ToInt32(data[c++]);
				if (c >= data.Length)
					break;

				if (data[c].Length == 0)
					c++;

				map.villageDensity = Convert.ToInt32(data[c++]);
				if (c >= data.Length)
					break;

				if (data[c].Length == 0)
					c++;

				// Counties are read until a negative value; that terminator is consumed but not
				// stored.
				for (; ; )
				{
					int castleType = Convert.ToInt32(data[c++]);
					if (c >= data.Length)
						break;

					if (data[c].Length == 0)
						c++;

					if (castleType < 0)
						break;

					map.startingCounties.Add(castleType);
				}

				// Skips one more entry after the terminator. The map is added only if data remains
				// after that, so input ending right there drops the map being built.
				c++;
				if (c >= data.Length)
					break;

				if (data[c].Length == 0)
					c++;

				maps.Add(map);
			}
		}

		/// <summary>
		/// An out-of-range ID gives a new default map (ID 0, empty names, no counties), never null.
		/// </summary>
		public WorldMapType getMapData(int mapID)
		{
			if ((mapID >= 0) && (mapID < maps.Count))
			{
				return ((WorldMapType)maps[mapID]);
			}
			else
			{
				return (new WorldMapType());
			}
		}

		public int numMapTypes()
		{
			if (maps == null)
			{
				return (-1);
			}

			return (maps.Count);
		}

		/// <summary>
		/// Indexed by county ID, and each value is an island number. Counties with equal values
		/// count as the same island in isIslandTravel.
		/// </summary>
		private static int[] philippinesIslandMap = {1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
													1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
													1, 1, 1, 1, 1, 1, 2, 1, 1, 3, 4,
													1, 1, 5, 6, 7, 8, 8, 8, 9, 10,
													10, 11, 12, 13, 14, 14, 14, 14, 14, 14,
													14, 14, 14, 14, 14, 14, 14, 14, 14, 14,
													14, 14, 14, 14, 14, 14, 14, 15, 21, 21,
													34, 35, 36, 37, 22, 23, 23, 23, 23, 24,
													25, 26, 27, 27, 28, 29, 30, 31, 32, 33,
													16, 17, 18, 20, 19, 1, 38, 15};

		/// <summary>
		/// Only IDs 1300 through 1398 count, since the upper bound is exclusive.
		/// </summary>
		public static bool isIslandWorld(int worldID)
		{
			if ((worldID >= 1300) && (worldID < 1399))
			{
				return (true);
			}

			return (false);
		}

		public static bool isIslandTravel(int worldID, int countyID1, int countyID2)
		{
			if (isIslandWorld(worldID))
			{
				return isIslandTravel(countyID1, countyID2);
			}

			return (false);
		}

		/// <summary>
		/// Counties 26 and 27 map to 2 and 1, so travel between them gives true; counties 0 and 25
		/// both map to 1, giving false. An ID outside the array gives false.
		/// </summary>
		public static bool isIslandTravel(int countyID1, int countyID2)
		{
			if ((countyID1 >= 0) && (countyID1 < philippinesIslandMap.Length) && 
				(countyID2 >= 0) && (countyID2 < philippinesIslandMap.Length))
			{
				int island1 = philippinesIslandMap[countyID1];
				int island2 = philippinesIslandMap[countyID2];

				return island1 != island2;
			}

			return false;
		}

		public const int SEA_CHANGE_HOUR = 19;

		/// <summary>
		/// Days are counted from 19:00 on the start date, less one and floored at 0, then wrapped
		/// over the array. For a start on day D and a current time of D+3 at 20:00, 3.04 days
		/// truncate to 3, giving index 2. A null array gives 0, and an empty one throws
		/// DivideByZeroException at the modulo.
		/// </summary>
		public static int getSeaConditions(System.DateTime startingDate, System.DateTime currentTime, int[] seaConditionsData)
		{
			if (seaConditionsData == null)
			{
				return (0);
			}

			System.DateTime t = new System.DateTime(startingDate.Year, startingDate.Month, startingDate.Day, SEA_CHANGE_HOUR ,0, 0);

			TimeSpan elapsed = currentTime - t;

			int days = (int)elapsed.TotalDays - 1;

			if (days < 0)
				days = 0;

			return seaConditionsData[(int)days % seaConditionsData.Length];
		}

		public static decimal adjustTravelTimes(Decimal currentDistance,
												System.DateTime startingDate, System.DateTime currentTime,
												int[] seaConditionData)
		{
			int conditions = getSeaConditions(startingDate, currentTime, seaConditionData);

			return adjustTravelTimes(currentDistance, conditions);
		}

		/// <summary>
		/// Casting to decimal throws OverflowException for NaN or a magnitude beyond decimal's
		/// range.
		/// </summary>
		public static double adjustTravelTimes(double currentDistance,
												System.DateTime startingDate, System.DateTime currentTime,
												int[] seaConditionData)
		{
			int conditions = getSeaConditions(startingDate, currentTime, seaConditionData);

			return (double)adjustTravelTimes((decimal)currentDistance, conditions);
		}

		private static decimal[] seaEffects = { 5.0M, 4.0M, 3.0M, 2.0M, 1.0M, 0.5M, 0.33M, 0.25M, 0.20M };

		/// <summary>
		/// Adding 4 maps conditions -4..4 onto indexes 0..8, and values outside that range are
		/// clamped. Condition 0 keeps the distance (×1.0), -2 triples it (×3.0), and 2 gives ×0.33.
		/// </summary>
		private static decimal adjustTravelTimes(Decimal currentDistance, int conditions)
		{
			conditions += 4;
			if (conditions < 0)
				conditions = 0;
			else if (conditions > 8)
				conditions = 8;

			return (currentDistance * seaEffects[conditions]);
		}

		public static double adjustTravelTimes(double currentDistance, int seaCondtions)
		{
			return ((double)adjustTravelTimes((decimal)currentDistance, (int)seaCondtions));
		}
	}

	/// <summary>
	/// Filled in by the WorldMapTypes constructor, and its defaults are what getMapData returns for
	/// an unknown ID.
	/// </summary>
	public class WorldMapType
	{
		public int worldID;
		public int tileMapWidth;
		public int tileMapHeight;
		public int villageDensity;
		public string mapName = string.Empty;
		public string tmapName = string.Empty;
		public System.Collections.Generic.List<int> startingCounties = new System.Collections.Generic.List<int>();
	}
}
