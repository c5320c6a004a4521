using System;
using System.Drawing;

namespace CommonTypes
{
	/// <summary>
	/// Village and capital building rules: names, what each land type allows, what research a
	/// building needs, costs and times from WorldData, popularity, tax, immigration, honour by
	/// distance from the town centre, and the resources capital buildings take in donations.
	/// Resource types are the types of the buildings that make them (6 wood .. 33 wine).
	/// </summary>
	public class VillageBuildingsData
	{
		private static readonly string[] buildingNames = {
			"Town Centre", "House", "Stockpile", "Granary", "", "Town Hall", "Woodcutter's Hut", "Stone Quarry", "Iron Mine", "Pitch Rig",
			"", "", "Brewery", "Apple Orchard", "Bakery", "Vegetable Farm", "Pig Farm", "Dairy Farm", "Fishing Jetty", "Tailor's Workshop",
			"", "Carpenter's Workshop", "Hunter's Hut", "Salt Pan", "Spice Docks", "Silk Docks", "Metalworks", "", "Pole Turner", "Fletcher",
			"Blacksmith", "Armourer", "Siege Workshop", "Vineyard", "Chapel", "Inn", "Church", "Cathedral", "Small Garden", "",
			"", "Small Garden", "Small Garden", "Small Garden", "Small Garden", "Small Garden", "Shrubbery", "Rounded Hedge", "Conifers", "Large Garden",
			"Large Garden", "Large Garden", "Ponds", "Fish Farm", "Small Statue", "Small Statue", "Small Statue", "Small Statue", "Large Statue", "Large Statue",
			"Dovecote", "Stocks", "Burning Post", "Gibbet", "Stretching Rack", "Maypole", "Bear Pit", "Theatre", "Jesters", "Troubadour",
			"Shrine", "Shrine", "Shrine", "Shrine", "Large Shrine", "Large Shrine", "", "", "Market", "Guild of Woodcutters",
			"Guild of Stonemasons", "Iron Guild", "Pitch Guild", "Guild of Fletchers", "Guild of Pole Arm Makers", "Guild of Coats of Arms", "Guild of Swordmakers", "Guild of Catapult Makers", "Company of Bridlers", "Guild of Cheesemakers",
			"Herdsmen's Guild", "Guild of Wainwrights", "Vegetable Farmers", "Fishermen's Guild", "Guild of Brewers", "Guild of Hunters", "Company of Winemakers", "Guild of Saltmakers", "Guild of Spice Merchants", "Carpenters' Guild",
			"Metalworkers' Guild", "Guild of Tailors", "Guild of Fine Dyers", "Town Walls", "Construction Company", "Keep", "Guard Houses", "Knights", "Barracks", "Peasants",
			"Archers", "Pikemen", "Swordsmen", "Workshop", "Grand Armory", "Bombards", "University Garden", "Town Hall", "Monk House", "Parish Church",
			"University Statue", "Turrets", "Tunnellers", "Ballista Towers",
		};

		// research type a village building needs (level 1), or -1
		private static readonly int[] techRequired = {
			-1, -1, -1, -1, -1, -1, -1, -1, 2, 3, -1, -1, 10, -1, 12, 71, 62, 64, 65, 7,
			-1, 8, 63, 5, 39, 38, 9, -1, 16, 18, 15, 17, 14, 69, 49, 10, 49, 49, 60, -1,
			-1, 60, 60, 60, 60, 60, 60, 60, 60, 60, 60, 60, 60, 60, 59, 59, 59, 59, 59, 59,
			60, 58, 58, 58, 58, 59, 59, 59, 59, 59, 49, 49, 49, 49, 49, 49, -1, -1, 34,
		};

		public static string getBuildingName(int buildingType)
		{
			if (buildingType < 0 || buildingType >= buildingNames.Length || buildingNames[buildingType].Length == 0)
			{
				return SK.Text("GENERIC_Building", "Building");
			}
			string name = buildingNames[buildingType];
			return SK.Text("BuildingTypes_" + name.Replace(' ', '_').Replace("'", ""), name);
		}

		public static string getResourceNames(int resourceType)
		{
			switch (resourceType)
			{
				case 6: return SK.Text("GENERIC_Wood", "Wood");
				case 7: return SK.Text("GENERIC_Stone", "Stone");
				case 8: return SK.Text("GENERIC_Iron", "Iron");
				case 9: return SK.Text("GENERIC_Pitch", "Pitch");
				case 12: return SK.Text("GENERIC_Ale", "Ale");
				case 13: return SK.Text("GENERIC_Apples", "Apples");
				case 14: return SK.Text("GENERIC_Bread", "Bread");
				case 15: return SK.Text("GENERIC_Vegetables", "Vegetables");
				case 16: return SK.Text("GENERIC_Meat", "Meat");
				case 17: return SK.Text("GENERIC_Cheese", "Cheese");
				case 18: return SK.Text("GENERIC_Fish", "Fish");
				case 19: return SK.Text("GENERIC_Clothes", "Clothes");
				case 21: return SK.Text("GENERIC_Furniture", "Furniture");
				case 22: return SK.Text("GENERIC_Venison", "Venison");
				case 23: return SK.Text("GENERIC_Salt", "Salt");
				case 24: return SK.Text("GENERIC_Spices", "Spices");
				case 25: return SK.Text("GENERIC_Silk", "Silk");
				case 26: return SK.Text("GENERIC_Metalware", "Metalware");
				case 28: return SK.Text("GENERIC_Pikes", "Pikes");
				case 29: return SK.Text("GENERIC_Bows", "Bows");
				case 30: return SK.Text("GENERIC_Swords", "Swords");
				case 31: return SK.Text("GENERIC_Armour", "Armour");
				case 32: return SK.Text("GENERIC_Catapults", "Catapults");
				case 33: return SK.Text("GENERIC_Wine", "Wine");
			}
			return SK.Text("GENERIC_Unknown", "Unknown");
		}

		public static string getCapitalBuildingHelpText(int buildingType)
		{
			return SK.Text("CapitalBuildingHelp_" + buildingType.ToString(), "Donate resources to raise the level of the parish's") + " " + getBuildingName(buildingType);
		}

		// ==============================================
		// where a building may stand
		// ==============================================

		/// <summary>
		/// Land types: 0 lowland, 1 highland, 2 and 3 river, 4 mountain peak, 5 salt flat, 6 marsh,
		/// 7 plains, 8 valley side, 9 forest. Only the special resources are tied to land.
		/// </summary>
		public static bool isThisBuildingTypeAvailableOnLandType(int buildingType, int landType)
		{
			switch (buildingType)
			{
				case 8: return landType == 0 || landType == 1 || landType == 4;
				case 9: return landType == 1 || landType == 6;
				case 18: return landType == 2 || landType == 3;
				case 23: return landType == 5;
				case 24: return landType == 2;
				case 25: return landType == 3;
				case 33: return landType == 8;
			}
			return true;
		}

		public static bool isThisBuildingTypeAvailableInCapital(int buildingType, int landType)
		{
			return buildingType >= 79 && buildingType < buildingNames.Length;
		}

		public static Research getTechRequirement(int buildingType)
		{
			int type = (buildingType >= 0 && buildingType < techRequired.Length) ? techRequired[buildingType] : -1;
			return new Research(type, (type >= 0) ? 1 : 0);
		}

		public static bool isThisBuildingTypeAvailable(int buildingType, int landType, ResearchData research)
		{
			if (buildingType >= 79 || !isThisBuildingTypeAvailableOnLandType(buildingType, landType))
			{
				return false;
			}
			Research needed = getTechRequirement(buildingType);
			return needed.type < 0 || (research != null && research.isUnlocked(needed));
		}

		// ==============================================
		// costs and times
		// ==============================================

		/// <summary>
		/// Each building of a type already standing makes the next one 25% dearer; each level of
		/// tools research takes 5% off. Capital buildings also cost parish flags.
		/// </summary>
		public static void calcBuildingCosts(WorldData worldData, int buildingType, int numExisting, ref int woodCost, ref int stoneCost, ref int goldCost, ref int foodCost, int toolsLevel, ref int flagCost)
		{
			double scale = (1.0 + (0.25 * Math.Max(0, numExisting))) * Math.Max(0.5, 1.0 - (0.05 * toolsLevel));
			woodCost = (int)(worldData.constrCostsWood[buildingType] * scale);
			stoneCost = (int)(worldData.constrCostsStone[buildingType] * scale);
			goldCost = (int)(worldData.constrCostsGold[buildingType] * scale);
			foodCost = 0;
			flagCost = worldData.constrFlagCost[buildingType];
		}

		/// <summary>
		/// The world's time for the type, 5% less per architecture level and less again with
		/// construction cards; foodMultiplier tells how much food the work eats (none here).
		/// </summary>
		public static TimeSpan calcConstructionTime(WorldData worldData, int buildingType, int numExisting, int architectureLevel, CardData cardData, ref double foodMultiplier)
		{
			foodMultiplier = 0;
			double seconds = worldData.constrTimes[buildingType] * Math.Max(0.5, 1.0 - (0.05 * architectureLevel));
			seconds *= CardTypes.getCastleConstructionSpeed(cardData);
			return TimeSpan.FromSeconds(seconds);
		}

		// ==============================================
		// popularity, tax and people
		// ==============================================

		// tax levels 0 (large bribe) .. 13 (diabolic): gold per peasant and popularity
		private static readonly double[] taxIncome = { -1.0, -0.6, -0.2, 0, 0.2, 0.4, 0.6, 0.8, 1.0, 1.2, 1.4, 1.6, 1.8, 2.0 };
		private static readonly double[] taxPopularity = { 7, 5, 3, 1, -1, -2, -4, -6, -8, -10, -12, -14, -16, -18 };
		// rations levels 0 (none) .. 6 (quadruple)
		private static readonly double[] rationsPopularity = { -8, -4, 0, 4, 8, 12, 16 };

		public static double getTaxIncomeLevel(int taxLevel, CardData cardData)
		{
			return taxIncome[Math.Max(0, Math.Min(taxLevel, taxIncome.Length - 1))];
		}

		public static double getTaxPopularityLevel(int taxLevel)
		{
			return taxPopularity[Math.Max(0, Math.Min(taxLevel, taxPopularity.Length - 1))];
		}

		public static double getRationsPopularityLevel(int rationsLevel, WorldData worldData, CardData cardData)
		{
			return rationsPopularity[Math.Max(0, Math.Min(rationsLevel, rationsPopularity.Length - 1))];
		}

		/// <summary>
		/// Each kind of food eaten beyond the first adds one.
		/// </summary>
		public static double getNumFoodTypesEatenPopularityLevel(int numFoodTypes)
		{
			return Math.Max(0, numFoodTypes - 1);
		}

		/// <summary>
		/// Ale rations 0 to 4 (fractional while stocks run low) give two points a level.
		/// </summary>
		public static double getAleRationsPopularityLevel(double aleLevel, WorldData worldData, CardData cardData)
		{
			return aleLevel * 2;
		}

		/// <summary>
		/// Spare housing pleases a little (up to 5); overcrowding angers, 2 points per 10% over.
		/// </summary>
		public static double getHousingPopularityLevel(int totalPeople, int housingCapacity)
		{
			double ratio = (double)totalPeople / Math.Max(1, housingCapacity);
			if (ratio > 1.0)
			{
				return -(ratio - 1.0) * 20.0;
			}
			return Math.Min(5.0, (1.0 - ratio) * 10.0);
		}

		/// <summary>
		/// Peasants come while popularity is above zero and leave while it is below, one more
		/// for every ten points.
		/// </summary>
		public static int getImmigrationNumberOfPeasants(int popularity)
		{
			return (popularity > 0) ? 1 + (popularity / 10) : 0;
		}

		public static int getImmigrationNumberOfPeasantsLeaving(int popularity)
		{
			return (popularity < 0) ? 1 + (-popularity / 10) : 0;
		}

		// ==============================================
		// distance from the town centre
		// ==============================================

		public static int getMapDistance(Point from, Point to)
		{
			int dx = to.X - from.X;
			int dy = to.Y - from.Y;
			return (int)Math.Sqrt((dx * dx) + (dy * dy));
		}

		/// <summary>
		/// Honour a day from a building that awards one point every baseRate seconds: full next
		/// to the town centre, falling to a quarter at 48 tiles and beyond.
		/// </summary>
		public static double calcHonourRateBasedOnDistance(double baseRate, Point townCentre, Point building)
		{
			double factor = Math.Max(0.25, 1.0 - (getMapDistance(townCentre, building) / 64.0));
			return (86400.0 / baseRate) * factor;
		}

		public static int getHousingCapacityBasedOnDistance(WorldData worldData, int distance)
		{
			return worldData.baseHousingPerHouse + Math.Max(0, 4 - (distance / 5));
		}

		public static int getBuildingPopularityBasedOnDistance(WorldData worldData, int distance)
		{
			return Math.Max(1, 4 - (distance / 10));
		}

		// ==============================================
		// capital donations
		// ==============================================

		/// <summary>
		/// The resource a capital building takes in a donation slot (0 to 7), or -1: wood and
		/// stone always, then the building's own goods.
		/// </summary>
		public static int getRequiredResourceType(int buildingType, int slot)
		{
			int[] needs = capitalNeeds(buildingType);
			return (needs != null && slot >= 0 && slot < needs.Length) ? needs[slot] : -1;
		}

		private static int[] capitalNeeds(int buildingType)
		{
			if (buildingType >= 79 && buildingType <= 102)
			{
				return new int[] { 6, 7, guildGoods[buildingType - 79] };
			}
			switch (buildingType)
			{
				case 103: return new int[] { 6, 7, 9 };
				case 105: return new int[] { 6, 7, 8 };
				case 106: return new int[] { 6, 7, 31 };
				case 107: return new int[] { 8, 30, 31 };
				case 109: return new int[] { 6, 13 };
				case 110: return new int[] { 6, 29 };
				case 111: return new int[] { 6, 28 };
				case 112: return new int[] { 8, 30 };
				case 113: return new int[] { 6, 32 };
				case 115: return new int[] { 8, 9 };
				case 118: return new int[] { 6, 7, 12 };
				case 119: return new int[] { 6, 7, 33 };
				case 121: case 123: return new int[] { 6, 7, 29 };
				case 122: return new int[] { 6, 8 };
			}
			return (buildingType > 102 && buildingType < buildingNames.Length) ? new int[] { 6, 7 } : null;
		}

		// woodcutters .. catapults, apples .. ale, venison .. silk (guild building types 79 to 102)
		private static readonly int[] guildGoods = { 6, 7, 8, 9, 29, 28, 31, 30, 32, 13, 17, 16, 14, 15, 18, 12, 22, 33, 23, 24, 21, 26, 19, 25 };

		/// <summary>
		/// The amount of a slot's resource needed to take the building from currentLevel to the
		/// next: 1000 of wood, stone, iron or pitch, 500 of food or ale, 200 of anything else,
		/// times the next level.
		/// </summary>
		public static int getRequiredResourceTypeLevel(int buildingType, int slot, int currentLevel, bool thirdAge, bool fourthAge, bool fifthAge, bool seventhAge, bool eraWorld)
		{
			int resource = getRequiredResourceType(buildingType, slot);
			if (resource < 0)
			{
				return 0;
			}
			int amount = (resource <= 9) ? 1000 : (resource <= 18) ? 500 : 200;
			return amount * (currentLevel + 1);
		}

		public static int getSlotPositionForDonateResource(int buildingType, int resourceType)
		{
			int[] needs = capitalNeeds(buildingType);
			return (needs != null) ? Array.IndexOf(needs, resourceType) : -1;
		}

		// ==============================================
		// era worlds
		// ==============================================

		/// <summary>
		/// Faith points an era-world player may hold, by rank.
		/// </summary>
		public static int[] faithPointCap_EraWorlds = { 500, 600, 700, 800, 1000, 1200, 1400, 1600, 1800, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 6000, 7000, 8000, 9000, 10000, 12500, 15000 };

		public static int getEraWorldGloryLimits(int numAges, bool epicWorld, int worldID)
		{
			return Math.Max(1, numAges) * (epicWorld ? 5000000 : 1000000);
		}
	}
}
