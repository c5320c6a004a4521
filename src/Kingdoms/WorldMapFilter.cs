using System;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// Which villages and moving people the world map shows. The filter modes are numbered as the
	/// map filter menu sets them: 0 everything, 1 your faction, 2 your house, 3 your scouts,
	/// 4 your trades, 6 your attacks, 7 factions open to applications, 8 AI villages, 9 your own
	/// villages (picking where to attack from), 11 county capitals (picking a village).
	/// </summary>
	public class WorldMapFilter
	{
		public enum MapFilterMode
		{
			PICK_START_COUNTY = 12,
			DISPLAY_NEUTRAL = 13,
		}

		int m_filterMode = 0;
		public bool FilterAlwaysShowYourVillages = true;
		public bool FilterShowHouseSymbols = true;
		public bool FilterShowFactionSymbols = true;
		public bool FilterShowUserSymbols = true;

		public int FilterMode
		{
			get { return m_filterMode; }
		}

		public void setFilterMode(int mode)
		{
			m_filterMode = mode;
		}

		public void setFilterMode(MapFilterMode mode)
		{
			m_filterMode = (int)mode;
		}

		public bool showVillage(VillageData village)
		{
			return village != null && showVillage(village.id) >= 0;
		}

		/// <summary>
		/// 0 when the village is shown, -1 when the filter hides it.
		/// </summary>
		public int showVillage(int villageID)
		{
			WorldMap world = GameEngine.Instance.World;
			if (villageID < 0)
			{
				return -1;
			}
			if (FilterAlwaysShowYourVillages && world.isUserVillage(villageID))
			{
				return 0;
			}
			bool shown = true;
			int factionID = world.getVillageFaction(villageID);
			switch (m_filterMode)
			{
				case 1:
					shown = factionID >= 0 && factionID == RemoteServices.Instance.UserFactionID;
					break;
				case 2:
				{
					FactionData faction = world.getFaction(factionID);
					shown = faction != null && faction.houseID > 0 && faction.houseID == world.YourHouse;
					break;
				}
				case 3:
					shown = hasYourArmy(villageID, true);
					break;
				case 4:
					shown = world.isVillageTrading(villageID) || world.isVillageMarketTrading(villageID);
					break;
				case 6:
					shown = hasYourArmy(villageID, false);
					break;
				case 7:
				{
					FactionData faction = world.getFaction(factionID);
					shown = faction != null && faction.openForApplications;
					break;
				}
				case 8:
					shown = world.isSpecialAIPlayer(villageID);
					break;
				case 9:
					shown = world.isUserVillage(villageID);
					break;
				case 11:
				case (int)MapFilterMode.PICK_START_COUNTY:
					shown = world.isCountyCapital(villageID);
					break;
				case (int)MapFilterMode.DISPLAY_NEUTRAL:
					shown = world.getVillageUserID(villageID) < 0 || world.isCapital(villageID);
					break;
			}
			return shown ? 0 : -1;
		}

		/// <summary>
		/// True when one of your scouting (or, with scouts false, attacking) armies is going to
		/// or coming from the village.
		/// </summary>
		bool hasYourArmy(int villageID, bool scouts)
		{
			foreach (WorldMap.LocalArmyData army in GameEngine.Instance.World.getArmyArray())
			{
				if (army.userID == RemoteServices.Instance.UserID && !army.dead && army.isScouts() == scouts
					&& (army.targetVillageID == villageID || army.travelFromVillageID == villageID))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// People are shown unfiltered, and in the filtered modes only your own.
		/// </summary>
		public bool showPeople(WorldMap.LocalPerson person)
		{
			if (m_filterMode == 0)
			{
				return true;
			}
			return person.person != null && GameEngine.Instance.World.isUserVillage(person.person.homeVillageID);
		}

		public bool showTrader(WorldMap.LocalTrader trader)
		{
			if (m_filterMode == 0)
			{
				return true;
			}
			return trader.trader != null && GameEngine.Instance.World.isUserVillage(trader.trader.homeVillageID);
		}
	}
}
