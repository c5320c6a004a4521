/*
 * Serializable bundle for a full update. It carries area and village change lists with matching
 * position counters, faction tables, resource levels and rates, flag changes, renamed villages,
 * traders, people, army data, cards, achievements, quests and treasure ticket counts. Lists and
 * arrays start null, counters and levels start at 0, and times start at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class FullTick_ReturnType : Common_ReturnData {

		public DateTime currentTime;
		public AreaUpdateListItem[] regionUpdateList;
		public AreaUpdateListItem[] countyUpdateList;
		public AreaUpdateListItem[] provinceUpdateList;
		public AreaUpdateListItem[] countryUpdateList;
		/// <summary>
		/// Two-dimensional faction tables, one per area level; they are left null here, so their
		/// shape is fixed only when they are filled in.
		/// </summary>
		public int[,] regionFactions;
		public long currentRegionChangePos;
		public int[,] countyFactions;
		public long currentCountyChangePos;
		public int[,] provinceFactions;
		public long currentProvinceChangePos;
		public int[,] countryFactions;
		public long currentCountryChangePos;
		public AreaUpdateListItem[] villageUpdateList;
		public long currentVillageChangePos;
		public int[,] villageOwnerFactions;
		public List<FactionData> factionsList;
		public long currentFactionChangePos;
		public int[] userCapitals;
		public double currentGoldLevel;
		public double currentGoldRate;
		public double currentHonourLevel;
		public double currentHonourRate;
		public double currentFaithPointsLevel;
		public double currentFaithPointsRate;
		public int currentPoints;
		/// <summary>
		/// Four flag change lists, one per area level, each paired with one of the FlagPos counters
		/// below.
		/// </summary>
		public List<CapitalFlagChangeInfo> parishFlagChanges;
		public List<CapitalFlagChangeInfo> countyFlagChanges;
		public List<CapitalFlagChangeInfo> provinceFlagChanges;
		public List<CapitalFlagChangeInfo> countryFlagChanges;
		public long currentParishFlagPos;
		public long currentCountyFlagPos;
		public long currentProvinceFlagPos;
		public long currentCountryFlagPos;
		public List<NameUpdateListItem> villageChangedNames;
		public long currentVillageNameChangePos;
		public List<MarketTraderData> changedTraders;
		public List<PersonData> people;
		/// <summary>
		/// armyHighestSeen starts at -1, the same default GetArmyData_ReturnType gives its own
		/// armyHighestSeen.
		/// </summary>
		public long armyHighestSeen;
		public GetArmyData_ReturnType armyDataReturn;
		public int numMadeCaptains;
		public CardData m_cardData;
		public List<int> achievements;
		public NewQuestsData m_newQuestsData;
		public DateTime serverDowntime;
		public int mostAge4Villages;
		/// <summary>
		/// Five ticket counters numbered 1 to 5, all starting at 0; LoginUserGuid_ReturnType
		/// carries the same five.
		/// </summary>
		public int wheel_Treasure1Tickets;
		public int wheel_Treasure2Tickets;
		public int wheel_Treasure3Tickets;
		public int wheel_Treasure4Tickets;
		public int wheel_Treasure5Tickets;
		public int m_treasureCastle_AttackGap;


		public FullTick_ReturnType() {
			currentTime = DateTime.MinValue;
			regionUpdateList = null;
			countyUpdateList = null;
			provinceUpdateList = null;
			countryUpdateList = null;
			regionFactions = null;
			currentRegionChangePos = 0;
			countyFactions = null;
			currentCountyChangePos = 0;
			provinceFactions = null;
			currentProvinceChangePos = 0;
			countryFactions = null;
			currentCountryChangePos = 0;
			villageUpdateList = null;
			currentVillageChangePos = 0;
			villageOwnerFactions = null;
			factionsList = null;
			currentFactionChangePos = 0;
			userCapitals = null;
			currentGoldLevel = 0.0;
			currentGoldRate = 0.0;
			currentHonourLevel = 0.0;
			currentHonourRate = 0.0;
			currentFaithPointsLevel = 0.0;
			currentFaithPointsRate = 0.0;
			currentPoints = 0;
			parishFlagChanges = null;
			countyFlagChanges = null;
			provinceFlagChanges = null;
			countryFlagChanges = null;
			currentParishFlagPos = 0;
			currentCountyFlagPos = 0;
			currentProvinceFlagPos = 0;
			currentCountryFlagPos = 0;
			villageChangedNames = null;
			currentVillageNameChangePos = 0;
			changedTraders = null;
			people = null;
			armyHighestSeen = -1;
			// armyDataReturn is the only reference field created up front, so it is non-null on a
			// new instance while every other list and array is null.
			armyDataReturn = new GetArmyData_ReturnType();
			numMadeCaptains = 0;
			m_cardData = null;
			achievements = null;
			m_newQuestsData = null;
			serverDowntime = DateTime.MinValue;
			mostAge4Villages = 0;
			wheel_Treasure1Tickets = 0;
			wheel_Treasure2Tickets = 0;
			wheel_Treasure3Tickets = 0;
			wheel_Treasure4Tickets = 0;
			wheel_Treasure5Tickets = 0;
			// Evaluates to 86400, the number of seconds in a day; LoginUserGuid_ReturnType sets
			// the same default.
			m_treasureCastle_AttackGap = 24*60*60;	// 1 day

		}
	}
}
