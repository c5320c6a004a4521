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
		public class StockExchangeInfo
		{
			public DateTime lastTime;
			public int villageID;
			public int woodLevel;
			public int stoneLevel;
			public int ironLevel;
			public int pitchLevel;
			public int aleLevel;
			public int applesLevel;
			public int breadLevel;
			public int meatLevel;
			public int cheeseLevel;
			public int vegLevel;
			public int fishLevel;
			public int bowsLevel;
			public int pikesLevel;
			public int swordsLevel;
			public int armourLevel;
			public int catapultsLevel;
			public int furnitureLevel;
			public int clothesLevel;
			public int saltLevel;
			public int venisonLevel;
			public int silkLevel;
			public int spicesLevel;
			public int metalwareLevel;
			public int wineLevel;

			/// <summary>
			/// The level of the goods made by the building type (ResourceTypes); 0 for any other
			/// type.
			/// </summary>
			public int getLevel(int buildingType)
			{
				switch (buildingType)
				{
					case ResourceTypes.WOOD: return woodLevel;
					case ResourceTypes.STONE: return stoneLevel;
					case ResourceTypes.IRON: return ironLevel;
					case ResourceTypes.PITCH: return pitchLevel;
					case ResourceTypes.ALE: return aleLevel;
					case ResourceTypes.APPLES: return applesLevel;
					case ResourceTypes.BREAD: return breadLevel;
					case ResourceTypes.VEG: return vegLevel;
					case ResourceTypes.MEAT: return meatLevel;
					case ResourceTypes.CHEESE: return cheeseLevel;
					case ResourceTypes.FISH: return fishLevel;
					case ResourceTypes.CLOTHES: return clothesLevel;
					case ResourceTypes.FURNITURE: return furnitureLevel;
					case ResourceTypes.VENISON: return venisonLevel;
					case ResourceTypes.SALT: return saltLevel;
					case ResourceTypes.SPICES: return spicesLevel;
					case ResourceTypes.SILK: return silkLevel;
					case ResourceTypes.METALWARE: return metalwareLevel;
					case ResourceTypes.PIKES: return pikesLevel;
					case ResourceTypes.BOWS: return bowsLevel;
					case ResourceTypes.SWORDS: return swordsLevel;
					case ResourceTypes.ARMOUR: return armourLevel;
					case ResourceTypes.CATAPULTS: return catapultsLevel;
					case ResourceTypes.WINE: return wineLevel;
				}
				return 0;
			}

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
