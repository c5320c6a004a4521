using System;
using System.Linq;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The banquets a village's town hall can give. A banquet of level n serves n+1 kinds of
	/// goods, the best stocked ones, an equal amount of each (as much as the scarcest of them
	/// allows); the honour is the goods served times the level's multiplier.
	/// </summary>
	public class Banqueting
	{
		public enum Level { LEVEL_1, LEVEL_2, LEVEL_3, LEVEL_4, LEVEL_5, LEVEL_6, LEVEL_7, LEVEL_8 }

		public const int NUM_GOODS = 8;

		/// <summary>
		/// Amount of each good (venison, furniture, metalware, clothes, wine, salt, spices, silk)
		/// a banquet of each level serves; 0 where it serves none.
		/// </summary>
		public int[,] banquetLevels = new int[NUM_GOODS, NUM_GOODS];

		private VillageMap m_village;

		public Banqueting(VillageMap village)
		{
			m_village = village;
		}

		public static string getBanquetName(Level level)
		{
			return SK.Text("Banquet_Level_" + ((int)level + 1), "Banquet") + " " + ((int)level + 1);
		}

		public static double getHonourMultiplier(Level level)
		{
			return (int)level + 1;
		}

		/// <summary>
		/// Works out the banquets from the goods in the town hall now; a level whose kinds of
		/// goods are not all in stock serves nothing.
		/// </summary>
		public void updateLevels(bool unused)
		{
			VillageMap.TownHallLevels hall = new VillageMap.TownHallLevels();
			m_village.getTownHallLevels(hall);
			double[] stock = { hall.venisonLevel, hall.furnitureLevel, hall.metalwareLevel, hall.clothesLevel, hall.wineLevel, hall.saltLevel, hall.spicesLevel, hall.silkLevel };
			int[] byStock = Enumerable.Range(0, NUM_GOODS).OrderByDescending(good => stock[good]).ToArray();
			Array.Clear(banquetLevels, 0, banquetLevels.Length);
			for (int level = 0; level < NUM_GOODS; level++)
			{
				int amount = (int)stock[byStock[level]];
				if (amount <= 0)
					continue;
				for (int i = 0; i <= level; i++)
					banquetLevels[level, byStock[i]] = amount;
			}
		}

		public double getBanquetHonour(Level level)
		{
			int served = 0;
			for (int good = 0; good < NUM_GOODS; good++)
				served += banquetLevels[(int)level, good];
			return served * getHonourMultiplier(level);
		}

		public void holdBanquet(int level)
		{
			int[] goods = new int[NUM_GOODS];
			for (int good = 0; good < NUM_GOODS; good++)
				goods[good] = banquetLevels[level, good];
			m_village.holdBanquet(goods);
		}
	}
}
