using System;
using System.Collections.Generic;

namespace Kingdoms
{
	/// <summary>
	/// The village list's record of travellers: set when scouts, armies or traders leave, so the
	/// list reads them again.
	/// </summary>
	public static class AllVillagesPanel
	{
		public static bool TravellersUpdated;

		public static void travellersChanged()
		{
			TravellersUpdated = true;
		}
	}

	/// <summary>
	/// The villages most recently attacked or scouted, newest first.
	/// </summary>
	public static class AttackTargetsPanel
	{
		private const int MAX_RECENT = 10;
		public static List<int> RecentTargets = new List<int>();

		public static void addRecent(int villageID)
		{
			RecentTargets.Remove(villageID);
			RecentTargets.Insert(0, villageID);
			if (RecentTargets.Count > MAX_RECENT)
			{
				RecentTargets.RemoveAt(MAX_RECENT);
			}
		}
	}

	/// <summary>
	/// The lists of the player's monks and merchants: the world map flags new data, and the
	/// comparers order both by arrival time, soonest first.
	/// </summary>
	public static class AllArmiesPanel2
	{
		public static bool MonksUpdated;
		public static bool TradersUpdated;

		public class MonkComparer : IComparer<WorldMap.LocalPerson>
		{
			public int Compare(WorldMap.LocalPerson x, WorldMap.LocalPerson y)
			{
				return DateTime.Compare(x.serverEndTime, y.serverEndTime);
			}
		}

		public class MerchantComparer : IComparer<WorldMap.LocalTrader>
		{
			public int Compare(WorldMap.LocalTrader x, WorldMap.LocalTrader y)
			{
				return DateTime.Compare(x.serverEndTime, y.serverEndTime);
			}
		}
	}

	/// <summary>
	/// Orders armies and reinforcements by arrival time, soonest first.
	/// </summary>
	public static class VillageReinforcementsPanel2
	{
		public class ArmyComparer : IComparer<WorldMap.LocalArmyData>
		{
			public int Compare(WorldMap.LocalArmyData x, WorldMap.LocalArmyData y)
			{
				return DateTime.Compare(x.serverEndTime, y.serverEndTime);
			}
		}
	}
}
