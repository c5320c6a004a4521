using System;
using System.Collections.Generic;

namespace Kingdoms
{
	/// <summary>
	/// The stock exchanges of the trade screens: the player's favourite and recently used
	/// exchanges, and a snapshot of one exchange's stock.
	/// </summary>
	public class StockExchangePanel
	{
		public static List<WorldMap.VillageNameItem> ExchangeFavourites = new List<WorldMap.VillageNameItem>();
		public static List<WorldMap.VillageNameItem> ExchangeHistory = new List<WorldMap.VillageNameItem>();

		/// <summary>
		/// The stock levels of one exchange, as the server sent them at lastTime.
		/// </summary>
		public class StockExchangeInfo : CommonTypes.GetStockExchangeData_ReturnType
		{
			public DateTime lastTime;

			/// <summary>
			/// The level shown to the player and priced from: the stored level, as sent.
			/// </summary>
			public int getFakeLevel(int buildingType)
			{
				return getLevel(buildingType);
			}
		}

		public class ClosestCapitalSortItem
		{
			public int villageID;
			public int distance;
		}
	}
}
