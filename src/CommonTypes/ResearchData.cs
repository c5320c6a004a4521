/*
 * Holds one player's or capital's research levels, points and queue, and answers the rules that
 * depend on them. A flat table with six columns per research type (name, category, levels, parent
 * type, parent level, rank needed) drives the category layouts, names, unlock checks and level
 * caps through tableValue. Per-level arrays turn a level into a multiplier or count, read through
 * byLevel or by direct indexing. level() is the guarded read of the research array, so a type out
 * of range reads as zero. The running research sits in researchingType with queued research in
 * research_queueEntries, and copyAndAdd returns a new instance instead of changing this one.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	/// <summary>
	/// A player's (or a capital's) research: the level reached in each research type, the points
	/// to spend, what is being researched and what is queued, plus the tables that turn levels into
	/// effects. Research types follow the research illustrations (0 stone quarrying .. 86 forced
	/// march); 87 to 89 are the capital-only turret, ballista and tunneller upgrades. A capital
	/// stores the level of each capital building under the research type that building maps to.
	/// </summary>
	[Serializable]
	public class ResearchData
	{
		/// <summary>
		/// Values match column 1 of researchTable; capital-only rows store (Category)(-1), which
		/// equals none of these, so those types appear in no layout.
		/// </summary>
		public enum Category
		{
			Industry = 0,
			Military = 1,
			Food = 2,
			Education = 3,
		}

		/// <summary>
		/// Indexed by research type and sized to the 90 table rows, so each row has a slot.
		/// </summary>
		public byte[] research = new byte[NUM_RESEARCH_TYPES];
		/// <summary>
		/// Points ready to spend; copyAndAdd with spendPoint takes one from the copy.
		/// </summary>
		public int research_points;
		/// <summary>
		/// Count of points bought so far; calcPointGoldCost prices the next one from it.
		/// </summary>
		public int research_pointCount;
		/// <summary>
		/// -1 means nothing is being researched; canDoMoreResearch and QueueResearch both test for
		/// it.
		/// </summary>
		public int researchingType = -1;
		public DateTime research_completionTime = DateTime.MinValue;
		/// <summary>
		/// May be null, which getResearchInSlot, canDoMoreResearch and QueueResearch treat as an
		/// empty queue.
		/// </summary>
		public int[] research_queueEntries;
		/// <summary>
		/// When set, getCapitalResourceFromBuildingType caps capital building levels at 3.
		/// </summary>
		public bool seventhAge;

		/// <summary>
		/// Matches the number of six-column rows in researchTable (540 entries / 6 = 90).
		/// </summary>
		public const int NUM_RESEARCH_TYPES = 90;
		/// <summary>
		/// Only canDoMoreResearch reads this; QueueResearch appends without checking it.
		/// </summary>
		private const int MAX_QUEUE_ENTRIES = 5;

		// name, category (-1 for capital only), levels, parent type, parent level, rank needed
		private static readonly object[] researchTable = new object[]
		{
			"Stone Quarrying", Category.Industry, 10, -1, 0, 0,
			"Forestry", Category.Industry, 10, -1, 0, 0,
			"Iron Mining", Category.Industry, 10, 0, 1, 2,
			"Pitch Extraction", Category.Industry, 10, 1, 1, 3,
			"Tools", Category.Industry, 10, -1, 0, 0,
			"Salt Working", Category.Industry, 10, 6, 1, 6,
			"Craftsmanship", Category.Industry, 10, 4, 1, 1,
			"Tailoring", Category.Industry, 10, 6, 2, 8,
			"Carpentry", Category.Industry, 10, 6, 1, 5,
			"Metal Working", Category.Industry, 10, 2, 1, 7,
			"Brewing", Category.Food, 10, 67, 1, 4,
			"Butchery", Category.Food, 10, 62, 1, 5,
			"Bakery", Category.Food, 10, 70, 1, 3,
			"Weapon Making", Category.Industry, 1, 4, 2, 3,
			"Siege Mechanics", Category.Industry, 10, 13, 1, 14,
			"Blacksmithing", Category.Industry, 10, 13, 1, 12,
			"Pole Turning", Category.Industry, 10, 13, 1, 10,
			"Armour Working", Category.Industry, 10, 13, 1, 9,
			"Fletching", Category.Industry, 10, 13, 1, 5,
			"Castellation", Category.Military, 10, 23, 1, 3,
			"Construction", Category.Military, 10, -1, 0, 1,
			"Defences", Category.Military, 10, 23, 2, 4,
			"Vaults", Category.Military, 10, 21, 1, 6,
			"Fortification", Category.Military, 10, -1, 0, 0,
			"Command", Category.Military, 10, 74, 1, 5,
			"Captains", Category.Military, 5, 74, 1, 11,
			"Catapult", Category.Military, 5, 27, 1, 14,
			"Sword", Category.Military, 5, 28, 1, 12,
			"Pike", Category.Military, 5, 29, 1, 10,
			"Long Bows", Category.Military, 5, 30, 1, 5,
			"Conscription", Category.Military, 5, -1, 0, 0,
			"Espionage", Category.Military, 10, 75, 1, 4,
			"Mathematics", Category.Industry, 10, 4, 1, 2,
			"Architecture", Category.Industry, 10, 4, 1, 2,
			"Merchant Guilds", Category.Industry, 10, 32, 1, 4,
			"Trade Agreements", Category.Industry, 10, 34, 1, 6,
			"Land Trade", Category.Industry, 10, 34, 2, 7,
			"Foraging", Category.Industry, 10, 75, 1, 2,
			"Silk Trade", Category.Industry, 10, 35, 1, 12,
			"Spice Trade", Category.Industry, 10, 35, 1, 10,
			"Engineering", Category.Industry, 10, 33, 2, 5,
			"Hall Capacity", Category.Industry, 10, 40, 1, 6,
			"Housing Capacity", Category.Industry, 10, 33, 1, 1,
			"Armoury Capacity", Category.Industry, 10, 40, 1, 5,
			"Inn Capacity", Category.Industry, 10, 40, 1, 3,
			"Granary Capacity", Category.Industry, 10, 40, 1, 2,
			"Stockpile Capacity", Category.Industry, 10, 40, 1, 2,
			"Literature", Category.Education, 10, 59, 1, 1,
			"Philosophy", Category.Education, 10, 47, 1, 5,
			"Theology", Category.Education, 10, 47, 2, 6,
			"Extreme Unction", Category.Education, 5, 52, 1, 8,
			"Confession", Category.Education, 5, 52, 1, 8,
			"Ordination", Category.Education, 5, 49, 1, 7,
			"Eucharist", Category.Education, 5, 52, 1, 9,
			"Confirmation", Category.Education, 5, 52, 1, 9,
			"Baptism", Category.Education, 5, 52, 1, 10,
			"Marriage", Category.Education, 5, 52, 1, 10,
			"Diplomacy", Category.Education, 10, 48, 1, 8,
			"Justice", Category.Education, 10, 48, 1, 6,
			"Arts", Category.Education, 10, -1, 0, 0,
			"Gardening", Category.Education, 10, 59, 1, 2,
			"Animal Husbandry", Category.Food, 10, -1, 0, 0,
			"Pig Breeding", Category.Food, 10, 61, 1, 2,
			"Hunting", Category.Food, 10, 61, 2, 8,
			"Dairy Farming", Category.Food, 10, 61, 1, 1,
			"Fishing", Category.Food, 10, 68, 1, 2,
			"Apple Farming", Category.Food, 10, -1, 0, 0,
			"Hops Farming", Category.Food, 10, 68, 1, 3,
			"Plough", Category.Food, 10, 66, 1, 0,
			"Wine Production", Category.Food, 10, 67, 2, 9,
			"Wheat Farming", Category.Food, 10, 68, 1, 1,
			"Vegetable Cropping", Category.Food, 10, 68, 1, 1,
			"Pilgrimage", Category.Education, 10, 49, 1, 9,
			"Tactics", Category.Military, 5, 25, 1, 12,
			"Leadership", Category.Military, 10, -1, 0, 1,
			"Scouts", Category.Military, 5, -1, 0, 0,
			"Horsemanship", Category.Military, 10, 75, 1, 2,
			"Surveillance", Category.Military, 10, 31, 1, 6,
			"Pillage", Category.Military, 10, 30, 1, 3,
			"Intelligence Gathering", Category.Military, 10, 77, 1, 8,
			"Counter Surveillance", Category.Military, 10, 77, 1, 8,
			"Bounties", Category.Military, 10, 79, 1, 10,
			"Logistics", Category.Military, 10, 24, 1, 9,
			"Civil Service", Category.Education, 10, 57, 1, 10,
			"Sally Forth", Category.Military, 10, 22, 1, 8,
			"Ransacking", Category.Military, 10, 78, 1, 6,
			"Forced March", Category.Military, 10, 82, 1, 10,
			"Turrets", (Category)(-1), 5, -1, 0, 0,
			"Ballista Towers", (Category)(-1), 5, -1, 0, 0,
			"Tunnellers", (Category)(-1), 5, -1, 0, 0,
		};

		/// <summary>
		/// These run during static initialisation, and static field initialisers run in text order,
		/// so researchTable must stay declared above them or it would still be null when typesIn
		/// reads it.
		/// </summary>
		public static int[] industryResearchLayout = typesIn(Category.Industry);
		public static int[] militaryResearchLayout = typesIn(Category.Military);
		public static int[] farmingResearchLayout = typesIn(Category.Food);
		public static int[] educationResearchLayout = typesIn(Category.Education);
		public static int[] educationResearchLayout2 = typesIn(Category.Education);

		// Effects by level (index 0 is no research; one entry beyond the highest level).
		public static double[] conscriptionBonus = { 1.0, 1.0, 1.05, 1.1, 1.15, 1.2, 1.25, 1.3, 1.35, 1.4, 1.5 };
		public static double[] longBowBonus = { 1.0, 1.0, 1.05, 1.1, 1.15, 1.2, 1.25, 1.3, 1.35, 1.4, 1.5 };
		public static double[] pikeBonus = { 1.0, 1.0, 1.05, 1.1, 1.15, 1.2, 1.25, 1.3, 1.35, 1.4, 1.5 };
		public static double[] swordBonus = { 1.0, 1.0, 1.05, 1.1, 1.15, 1.2, 1.25, 1.3, 1.35, 1.4, 1.5 };
		/// <summary>
		/// Below one from level 2 on, so multiplying by it shrinks the value as the level rises:
		/// level 5 gives 0.8.
		/// </summary>
		public static double[] catapultFireRate = { 1.0, 1.0, 0.95, 0.9, 0.85, 0.8, 0.75, 0.7, 0.65, 0.6, 0.55 };
		public static float[] defencesResearch = { 1.0f, 0.95f, 0.9f, 0.85f, 0.8f, 0.75f, 0.7f, 0.65f, 0.6f, 0.55f, 0.5f };
		public static double[] vaultResearch = { 1.0, 1.1, 1.2, 1.3, 1.4, 1.5, 1.6, 1.7, 1.8, 1.9, 2.0 };
		public static double[] CastleConstructionTimes = { 1.0, 0.9, 0.8, 0.7, 0.6, 0.5, 0.45, 0.4, 0.35, 0.3, 0.25 };
		public static double[] CastleConstructionTimes_Capitals = { 1.0, 0.9, 0.8, 0.7, 0.6, 0.5, 0.45, 0.4, 0.35, 0.3, 0.25 };
		public static double[] ParishResearchIncreases_Guilds = { 1.0, 1.05, 1.1, 1.15, 1.2, 1.25, 1.3, 1.35, 1.4, 1.45, 1.5 };
		public static double[] ParishTownHallIncreases_Guilds = { 1.0, 0.95, 0.9, 0.85, 0.8, 0.75, 0.7, 0.65, 0.6, 0.55, 0.5 };
		public static double[] ScoutTimes = { 1.0, 0.95, 0.9, 0.85, 0.8, 0.75, 0.7, 0.65, 0.6, 0.55, 0.5 };
		public static double[] ArmyTimes = { 1.0, 0.95, 0.9, 0.85, 0.8, 0.75, 0.7, 0.65, 0.6, 0.55, 0.5 };
		public static double[] CaptainTimes = { 1.0, 0.95, 0.9, 0.85, 0.8, 0.75, 0.7, 0.65, 0.6, 0.55, 0.5 };
		private static double[] TradeTimes = { 1.0, 0.95, 0.9, 0.85, 0.8, 0.75, 0.7, 0.65, 0.6, 0.55, 0.5 };
		private static double[] PriestTimes = { 1.0, 0.95, 0.9, 0.85, 0.8, 0.75, 0.7, 0.65, 0.6, 0.55, 0.5 };
		public static double[] artsResearchAffect = { 0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20 };
		/// <summary>
		/// Chosen over leadershipVillages2 when alternateRuleset is false in getEffectText; level 9
		/// gives 20 villages against 10 in the other table.
		/// </summary>
		public static int[] leadershipVillages = { 1, 2, 3, 4, 6, 8, 10, 13, 16, 20, 25 };
		public static int[] leadershipVillages2 = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12 };
		public static int[] commandResearchTroopLevels = { 100, 150, 200, 250, 300, 350, 400, 450, 500, 550, 600 };
		public static int[] researchHousingLevels = { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 };
		public static int[] pillageLevels = { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 };
		public static int[] ransackLevels = { 0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20 };
		public static int[] foragingResearch = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

		/// <summary>
		/// Walks the table row by row (type * 6 is the row start) and keeps types whose column 1
		/// matches, so each layout lists types in ascending order; Food yields 10, 11, 12, 61, 62
		/// and so on up to 71.
		/// </summary>
		private static int[] typesIn(Category category)
		{
			List<int> types = new List<int>();
			for (int type = 0; type * 6 < researchTable.Length; type++)
			{
				if ((Category)researchTable[(type * 6) + 1] == category)
				{
					types.Add(type);
				}
			}
			return types.ToArray();
		}

		/// <summary>
		/// Returns -1 for a type outside the table, which callers read as no such research. Only
		/// columns 1 to 5 are meant here: column 0 holds the name string, which Convert.ToInt32
		/// cannot parse as a number.
		/// </summary>
		private static int tableValue(int type, int column)
		{
			if (type < 0 || (type * 6) >= researchTable.Length)
			{
				return -1;
			}
			return Convert.ToInt32(researchTable[(type * 6) + column]);
		}

		/// <summary>
		/// Clamps level into the table, so a level past the end reads the last entry and a negative
		/// one reads entry 0; with an 11-entry table, level 12 gives index 10.
		/// </summary>
		private static double byLevel(double[] table, int level)
		{
			return table[Math.Max(0, Math.Min(level, table.Length - 1))];
		}

		/// <summary>
		/// Reads zero for a negative type, a type past the array or a null array, so callers need
		/// no bounds check of their own.
		/// </summary>
		private int level(int type)
		{
			return (type >= 0 && research != null && type < research.Length) ? research[type] : 0;
		}

		public int Research_Tools { get { return level(4); } }
		public int Research_Craftsmanship { get { return level(6); } }
		public int Research_Defences { get { return level(21); } }
		public int Research_Fortification { get { return level(23); } }
		public int Research_Command { get { return level(24); } }
		public int Research_Captains { get { return level(25); } }
		public int Research_Catapult { get { return level(26); } }
		public int Research_Sword { get { return level(27); } }
		public int Research_Pike { get { return level(28); } }
		public int Research_LongBow { get { return level(29); } }
		public int Research_Conscription { get { return level(30); } }
		public int Research_Architecture { get { return level(33); } }
		public int Research_Commerce { get { return level(34); } }
		public int Research_Merchant_Guilds { get { return level(34); } }
		public int Research_Foraging { get { return level(37); } }
		public int Research_HousingCapacity { get { return level(42); } }
		public int Research_Justice { get { return level(58); } }
		public int Research_Arts { get { return level(59); } }
		public int Research_Gardening { get { return level(60); } }
		public int Research_Tactics { get { return level(73); } }
		public int Research_Leadership { get { return level(74); } }
		public int Research_Horsemanship { get { return level(76); } }
		public int Research_Pillaging { get { return level(78); } }
		public int Research_Courtiers { get { return level(83); } }
		public int Research_Ransack { get { return level(85); } }
		public int Research_ForcedMarch { get { return level(86); } }
		public int Research_CAP_Turrets { get { return level(87); } }
		public int Research_CAP_Ballista { get { return level(88); } }
		public int Research_CAP_Tunnellors { get { return level(89); } }

		/// <summary>
		/// Column 2 (levels) is positive in each row, so a negative value only comes from
		/// tableValue's out-of-range -1. The key is built from the name with spaces as underscores,
		/// e.g. "ResearchTypes_Stone_Quarrying", and the name itself is passed as the second
		/// argument.
		/// </summary>
		public static string getResearchName(int type)
		{
			if (tableValue(type, 2) < 0)
			{
				return SK.Text("GENERIC_Unknown", "Unknown");
			}
			string name = (string)researchTable[type * 6];
			return SK.Text("ResearchTypes_" + name.Replace(' ', '_'), name);
		}

		/// <summary>
		/// Level 0 or below reads as "Unlocks", any higher level as "Improves".
		/// </summary>
		public static string getDescriptionText(int type, int level)
		{
			string name = getResearchName(type);
			if (level <= 0)
			{
				return SK.Text("ResearchDescriptions_Unlock", "Unlocks") + " " + name;
			}
			return SK.Text("ResearchDescriptions_Improve", "Improves") + " " + name;
		}

		/// <summary>
		/// What the next level (level + 1) of a research gives.
		/// </summary>
		public static string getEffectText(int type, int level, bool thirdAge, bool fourthAge, bool sixthAge, bool alternateRuleset, WorldData worldData)
		{
			// Describes the step after level; the effect tables have 11 entries, so Math.Min(next,
			// 10) keeps the index inside them. Command at level 3 gives next 4 and an army size of
			// 300.
			int next = level + 1;
			switch (type)
			{
				case 24:
					return SK.Text("ResearchEffect_Army_Size", "Army Size") + ": " + commandResearchTroopLevels[Math.Min(next, 10)].ToString();
				case 74:
					return SK.Text("ResearchEffect_Villages", "Villages") + ": " + (alternateRuleset ? leadershipVillages2 : leadershipVillages)[Math.Min(next, 10)].ToString();
				case 42:
					return SK.Text("ResearchEffect_Housing", "Housing") + ": +" + researchHousingLevels[Math.Min(next, 10)].ToString();
				case 78:
					return SK.Text("ResearchEffect_Pillage", "Pillage") + ": " + pillageLevels[Math.Min(next, 10)].ToString() + "%";
				case 85:
					return SK.Text("ResearchEffect_Ransack", "Ransack") + ": " + ransackLevels[Math.Min(next, 10)].ToString() + "%";
				case 84:
					return SK.Text("ResearchEffect_X_Knights", "Knights") + ": " + next.ToString();
				case 59:
					return SK.Text("ResearchEffect_Honour", "Honour") + ": +" + byLevel(artsResearchAffect, next).ToString();
			}
			// Types without a case above fall through to generic text: next 1 reads as an unlock,
			// anything higher as a level number.
			if (next == 1)
			{
				return SK.Text("ResearchEffect_Unlocks", "Unlocks") + " " + getResearchName(type);
			}
			return SK.Text("ResearchEffect_Level", "Level") + " " + next.ToString();
		}

		/// <summary>
		/// The research that opens once type reaches level; the blockers list up to three more.
		/// </summary>
		public static int getOpenedResearch(int type, int level, int alternateRuleset, ref int blocker1, ref int blocker2, ref int blocker3)
		{
			// Keeps rows whose parent is type and whose parent level equals level exactly, so a
			// research opening at level 2 is not reported for level 1 or 3. Matches come in type
			// order; Weapon Making (13) at level 1 returns 14 with blockers 15, 16 and 17.
			List<int> opened = new List<int>();
			for (int child = 0; child * 6 < researchTable.Length; child++)
			{
				if (tableValue(child, 3) == type && tableValue(child, 4) == level)
				{
					opened.Add(child);
				}
			}
			// An unused blocker is set to -1, so the ref values never keep what the caller passed
			// in.
			blocker1 = (opened.Count > 1) ? opened[1] : -1;
			blocker2 = (opened.Count > 2) ? opened[2] : -1;
			blocker3 = (opened.Count > 3) ? opened[3] : -1;
			return (opened.Count > 0) ? opened[0] : -1;
		}

		public static int getNumLevels(int type)
		{
			// Clamped at zero, so an unknown type has no levels rather than -1.
			return Math.Max(0, tableValue(type, 2));
		}

		/// <summary>
		/// Levels open at a rank: none below the research's rank, then one more per rank above it.
		/// </summary>
		public static int getNumLevels(int type, int rank, WorldData worldData)
		{
			// -1 here means the type is outside the table. Iron Mining needs rank 2 and has 10
			// levels; at rank 4 it offers min(10, 1 + 4 - 2) = 3 levels, and at rank 1 none.
			int rankNeeded = tableValue(type, 5);
			if (rankNeeded < 0 || rank < rankNeeded)
			{
				return 0;
			}
			return Math.Min(getNumLevels(type), 1 + rank - rankNeeded);
		}

		public bool isResearchStepOpen(int type, int currentLevel, int rank, int subRank, ref int researchBlocker, ref bool blockedByEffect, bool eraWorld)
		{
			// Set to false here and not changed below.
			blockedByEffect = false;
			// The parent test comes first: Iron Mining (2) needs Stone Quarrying (0) at level 1,
			// so with no stone research the blocker is 0 and the rank cap is not reached.
			int parent = tableValue(type, 3);
			if (parent >= 0 && level(parent) < tableValue(type, 4))
			{
				researchBlocker = parent;
				return false;
			}
			researchBlocker = -1;
			// With no world data passed, the rank rule alone decides how far the step can go.
			return currentLevel < getNumLevels(type, rank, null);
		}

		public bool isResearchBranchOpen(int type)
		{
			return level(type) > 0;
		}

		public bool isUnlocked(Research research)
		{
			// A type of -1 reads level 0 through level(), so a requirement of (-1, 0) is met.
			return level(research.type) >= research.level;
		}

		public int getValidResearch(int type)
		{
			return level(type);
		}

		public int numBranchesComplete(WorldData worldData)
		{
			int count = 0;
			for (int type = 0; type * 6 < researchTable.Length; type++)
			{
				// Skips capital-only rows (category -1), so at most 87 player branches count; a
				// branch counts once its level reaches the table's level count.
				if (tableValue(type, 1) >= 0 && level(type) >= getNumLevels(type))
				{
					count++;
				}
			}
			return count;
		}

		public bool canCreateMonks()
		{
			// Any level of row 52 of the table is enough.
			return isResearchBranchOpen(52);
		}

		/// <summary>
		/// Without premium only one research runs at a time; premium queues up to five behind it.
		/// </summary>
		public bool canDoMoreResearch(bool premium)
		{
			// With nothing running a new research can start, premium or not; with one running, a
			// premium player may queue while fewer than five entries wait.
			if (researchingType < 0)
			{
				return true;
			}
			return premium && (research_queueEntries == null || research_queueEntries.Length < MAX_QUEUE_ENTRIES);
		}

		public int getResearchInSlot(int slot)
		{
			// Slot 0 or below is the running research; slots from 1 map to queue index slot - 1,
			// so slot 2 reads research_queueEntries[1], and a slot past the queue gives -1.
			if (slot <= 0)
			{
				return researchingType;
			}
			if (research_queueEntries == null || slot > research_queueEntries.Length)
			{
				return -1;
			}
			return research_queueEntries[slot - 1];
		}

		public void QueueResearch(int type)
		{
			// An empty running slot takes the type directly, so the first call leaves the queue
			// untouched.
			if (researchingType < 0)
			{
				researchingType = type;
				return;
			}
			// The array is rebuilt one longer on each append rather than grown in place.
			List<int> queue = new List<int>();
			if (research_queueEntries != null)
			{
				queue.AddRange(research_queueEntries);
			}
			queue.Add(type);
			research_queueEntries = queue.ToArray();
		}

		/// <summary>
		/// A copy with one more level of type; a queued step (spendPoint) also takes its point.
		/// </summary>
		public ResearchData copyAndAdd(int type, bool spendPoint)
		{
			// MemberwiseClone copies field values only, so the research array is cloned separately
			// to keep this instance's levels unchanged; research_queueEntries stays the same array
			// object in both until one side replaces it, as QueueResearch does.
			ResearchData copy = (ResearchData)MemberwiseClone();
			copy.research = (byte[])research.Clone();
			// An out-of-range type adds no level, but a copy is still returned and the point can
			// still be spent.
			if (type >= 0 && type < copy.research.Length)
			{
				copy.research[type]++;
			}
			if (spendPoint)
			{
				copy.research_points--;
			}
			return copy;
		}

		/// <summary>
		/// Each point takes longer than the one before: 30 seconds for the first, growing with the
		/// square of the count, to at most two days.
		/// </summary>
		public TimeSpan calcResearchTime(int pointCount, CardData cardData, WorldData worldData)
		{
			// Thirty seconds times (pointCount + 1) squared: point 0 takes 30 s, point 9 takes
			// 3000 s; from pointCount 75 (76² × 30 = 173,280 s) the two-day cap of 172,800 s
			// applies. Card and world data do not enter here.
			double seconds = Math.Min(30.0 * (pointCount + 1) * (pointCount + 1), 2 * 24 * 3600);
			return TimeSpan.FromSeconds(seconds);
		}

		public double calcPointGoldCost(CardData cardData, WorldData worldData)
		{
			// 500 gold times the points bought plus one: after three points the next costs 2000.
			return 500.0 * (research_pointCount + 1);
		}

		public static int getVillageBuyHonourCost(int numVillages)
		{
			// Grows with the square of the count: three villages cost 1000 × 3 × 3 = 9000 honour,
			// and fewer than one cost nothing.
			return (numVillages < 1) ? 0 : 1000 * numVillages * numVillages;
		}

		public double adjustTradeTimes(double time)
		{
			// Uses type 36's level; at level 4 a trade time is multiplied by 0.8.
			return time * byLevel(TradeTimes, level(36));
		}

		public double adjustPriestTimes(double time)
		{
			// Uses type 72's level, clamped into the table by byLevel.
			return time * byLevel(PriestTimes, level(72));
		}

		/// <summary>
		/// Storage room for one resource type: the base for its store, raised 25% per level of the
		/// store's capacity research (a capital's store takes no player research); with card data
		/// the cards' multiplier applies too.
		/// </summary>
		public double getResourceCap(WorldData worldData, int resourceType, bool capital)
		{
			int baseCap;
			int capacityResearch;
			// Wood, stone, iron and pitch (6 to 9) use type 46; food (13 to 18) type 45; ale (12)
			// type 44; weapons and armour (28 to 32) type 43; anything else falls to base 250 and
			// type 41.
			switch (resourceType)
			{
				case 6: case 7: case 8: case 9:
					baseCap = 5000;
					capacityResearch = 46;
					break;
				case 13: case 14: case 15: case 16: case 17: case 18:
					baseCap = 2000;
					capacityResearch = 45;
					break;
				case 12:
					baseCap = 1000;
					capacityResearch = 44;
					break;
				case 28: case 29: case 30: case 31: case 32:
					baseCap = 500;
					capacityResearch = 43;
					break;
				default:
					baseCap = 250;
					capacityResearch = 41;
					break;
			}
			// Wood with level 4 of type 46 holds 5000 × (1 + 0.25 × 4) = 10,000; a capital's wood
			// stays at 5000 whatever the level. worldData is not read.
			return baseCap * (1.0 + (capital ? 0 : 0.25 * level(capacityResearch)));
		}

		public double getResourceCap(WorldData worldData, int resourceType)
		{
			return getResourceCap(worldData, resourceType, false);
		}

		public double getResourceCap(WorldData worldData, int resourceType, CardData cardData, bool capital)
		{
			// The card multiplier is applied on top of the research-raised cap.
			return getResourceCap(worldData, resourceType, capital) * CardTypes.getResourceCapMultiplier(resourceType, cardData);
		}

		/// <summary>
		/// The research type that a capital building's level is kept under, or -1.
		/// </summary>
		public static int getCapitalResearchFromBuildingType(int buildingType)
		{
			// Guild buildings 79 to 102 map by offset into guildResearch, e.g. building 80 reads
			// entry 1, type 0; other capital buildings have their own cases, and anything else
			// gives -1.
			if (buildingType >= 79 && buildingType <= 102)
			{
				return guildResearch[buildingType - 79];
			}
			switch (buildingType)
			{
				case 103: return 23;
				case 104: return 40;
				case 105: return 49;
				case 106: return 21;
				case 107: return 84;
				case 108: return 24;
				case 109: return 30;
				case 110: return 29;
				case 111: return 28;
				case 112: return 27;
				case 113: return 26;
				case 114: return 43;
				case 115: return 74;
				case 116: return 60;
				case 117: return 20;
				case 118: return 52;
				case 119: return 72;
				case 120: return 58;
				case 121: return 87;
				case 122: return 89;
				case 123: return 88;
			}
			return -1;
		}

		// woodcutters .. catapults, apples .. ale, venison .. silk (guild building types 79 to 102)
		private static int[] guildResearch = { 1, 0, 2, 3, 18, 16, 17, 15, 14, 66, 64, 62, 12, 71, 65, 10, 63, 69, 5, 39, 8, 9, 7, 38 };

		public int getCapitalResourceFromBuildingType(int buildingType)
		{
			int type = getCapitalResearchFromBuildingType(buildingType);
			// -1 means the building keeps no research level.
			if (type < 0)
			{
				return -1;
			}
			int result = level(type);
			// In a seventh-age capital a stored level of 5 reads as 3.
			return seventhAge ? Math.Min(result, seventhAgeCapitalResearchLevels(result, type)) : result;
		}

		/// <summary>
		/// Each of these three caps ignores type and returns numLevels limited to 7, 5 or 3.
		/// </summary>
		public static int thirdAgeCapitalResearchLevels(int numLevels, int type)
		{
			return Math.Min(numLevels, 7);
		}

		public static int fourthAgeCapitalResearchLevels(int numLevels, int type)
		{
			return Math.Min(numLevels, 5);
		}

		public static int seventhAgeCapitalResearchLevels(int numLevels, int type)
		{
			return Math.Min(numLevels, 3);
		}
	}
}
