using System;
using System.Collections.Generic;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// What the selected village may recruit: each troop (ids 70 to 74, captains 100) costs gold
	/// and an idle villager, archers, pikemen, swordsmen and catapults also their weapon; scouts
	/// (4), merchants (2) and monks (1) cost gold and unit space.
	/// </summary>
	public class Barracks
	{
		public enum ErrorType
		{
			OK, CAP_REACHED, BUILDING_REQUIRED, NOT_RESEARCHED, NO_ARMYSPACE, NO_UNITSPACE,
			RESOURCES_NEEDED, VILLAGERS_NEEDED, MARKET_NEEDED, NOT_LEADER,
		}

		public Research techRequired;
		public int buildingRequired;

		private VillageMap m_village;
		private WorldData m_worldData;
		private ResearchData m_research;
		private bool m_capital;

		public Barracks()
		{
		}

		public void init()
		{
			m_village = GameEngine.Instance.Village;
			m_worldData = GameEngine.Instance.LocalWorldData;
			m_research = GameEngine.Instance.World.UserResearchData;
			m_capital = InterfaceMgr.Instance.isSelectedVillageACapital();
		}

		/// <summary>
		/// Gold, and for soldiers the weapon, one unit costs.
		/// </summary>
		public Dictionary<GameResource, double> GetRequirements(int unitID)
		{
			Dictionary<GameResource, double> requirements = new Dictionary<GameResource, double>();
			switch (unitID)
			{
				case 70: requirements[GameResource.GOLD] = m_worldData.Barracks_GoldCost_Peasant; break;
				case 72: requirements[GameResource.GOLD] = m_worldData.Barracks_GoldCost_Archer; requirements[GameResource.BOWS] = 1; break;
				case 73: requirements[GameResource.GOLD] = m_worldData.Barracks_GoldCost_Pikeman; requirements[GameResource.PIKES] = 1; break;
				case 71: requirements[GameResource.GOLD] = m_worldData.Barracks_GoldCost_Swordsman; requirements[GameResource.SWORDS] = 1; requirements[GameResource.ARMOUR] = 1; break;
				case 74: requirements[GameResource.GOLD] = m_worldData.Barracks_GoldCost_Catapult; requirements[GameResource.CATAPULTS] = 1; break;
				case 100: requirements[GameResource.GOLD] = m_worldData.CaptainGoldCost; break;
				case 4: requirements[GameResource.GOLD] = m_worldData.ScoutGoldCost; break;
				case 2: requirements[GameResource.GOLD] = m_worldData.TraderGoldCost; break;
				case 1: requirements[GameResource.GOLD] = m_worldData.getMonkCost(1); break;
			}
			return requirements;
		}

		private int weaponBuilding(GameResource weapon)
		{
			switch (weapon)
			{
				case GameResource.BOWS: return 29;
				case GameResource.PIKES: return 28;
				case GameResource.SWORDS: return 30;
				case GameResource.ARMOUR: return 31;
				case GameResource.CATAPULTS: return 32;
			}
			return -1;
		}

		/// <summary>
		/// How many units of this kind the village could recruit now, from its gold, weapons, idle
		/// villagers and space.
		/// </summary>
		public int GetMax(int unitID)
		{
			if (m_village == null)
				return 0;
			int max = int.MaxValue;
			foreach (KeyValuePair<GameResource, double> requirement in GetRequirements(unitID))
			{
				if (requirement.Value <= 0)
					continue;
				double have = requirement.Key == GameResource.GOLD ? GameEngine.Instance.World.getCurrentGold() : m_village.getResourceLevel(weaponBuilding(requirement.Key));
				max = Math.Min(max, (int)(have / requirement.Value));
			}
			if (unitID > 4)
			{
				max = Math.Min(max, GetRemainingArmySpace());
				if (!m_capital)
					max = Math.Min(max, m_village.m_spareWorkers);
			}
			int cap = GetCap(unitID);
			if (cap > 0)
				max = Math.Min(max, cap - GetCount(unitID));
			return max == int.MaxValue ? 0 : Math.Max(0, max);
		}

		/// <summary>
		/// Troops the village may still add: the command research limit less those it has.
		/// </summary>
		public int GetRemainingArmySpace()
		{
			int maxTroops;
			if (m_capital && m_village.m_parishCapitalResearchData != null)
				maxTroops = (m_village.m_parishCapitalResearchData.Research_Command + 1) * 25;
			else
				maxTroops = ResearchData.commandResearchTroopLevels[m_research.Research_Command];
			int current = m_village.calcTotalTroops() + m_village.LocallyMade_Peasants + m_village.LocallyMade_Archers + m_village.LocallyMade_Pikemen
				+ m_village.LocallyMade_Swordsmen + m_village.LocallyMade_Catapults + m_village.LocallyMade_Captains;
			return maxTroops - current;
		}

		public bool canRecruitTroop(int unitID)
		{
			return GetMax(unitID) > 0;
		}

		public bool canRecruitUnit(int unitID)
		{
			return GetMax(unitID) > 0 && m_worldData.Village_UnitCapacity - m_village.calcUnitUsages() > 0;
		}

		/// <summary>
		/// Whether the research (and for merchants the market) the unit needs is there; if not,
		/// techRequired or buildingRequired says what is missing.
		/// </summary>
		public bool checkUnit(int unitID, ref ErrorType errorType)
		{
			techRequired = null;
			buildingRequired = 0;
			if (m_capital && !InterfaceMgr.Instance.isPlayerElectedLeaderOfSelectedVillage())
			{
				errorType = ErrorType.NOT_LEADER;
				return false;
			}
			switch (unitID)
			{
				case 70: techRequired = m_research.Research_Conscription > 0 ? null : new Research(30, 1); break;
				case 72: techRequired = m_research.Research_LongBow > 0 ? null : new Research(29, 1); break;
				case 73: techRequired = m_research.Research_Pike > 0 ? null : new Research(28, 1); break;
				case 71: techRequired = m_research.Research_Sword > 0 ? null : new Research(27, 1); break;
				case 74: techRequired = m_research.Research_Catapult > 0 ? null : new Research(26, 1); break;
				case 100: techRequired = m_research.Research_Captains > 0 ? null : new Research(25, 1); break;
				case 4: techRequired = m_research.isResearchBranchOpen(75) ? null : new Research(75, 1); break;
				case 1: techRequired = m_research.canCreateMonks() ? null : new Research(52, 1); break;
				case 2:
					if (!m_research.isResearchBranchOpen(34))
						techRequired = new Research(34, 1);
					else if (m_village.countBuildingType(78) == 0)
						buildingRequired = 78;
					break;
			}
			return techRequired == null && buildingRequired == 0;
		}

		/// <summary>
		/// The units the village has, troops recruited and not yet answered by the server included.
		/// </summary>
		public int GetCount(int unitID)
		{
			switch (unitID)
			{
				case 70: return m_village.m_numPeasants + m_village.LocallyMade_Peasants;
				case 72: return m_village.m_numArchers + m_village.LocallyMade_Archers;
				case 73: return m_village.m_numPikemen + m_village.LocallyMade_Pikemen;
				case 71: return m_village.m_numSwordsmen + m_village.LocallyMade_Swordsmen;
				case 74: return m_village.m_numCatapults + m_village.LocallyMade_Catapults;
				case 100: return m_village.m_numCaptains + m_village.LocallyMade_Captains;
				case 4: return m_village.calcTotalScoutsAtHome();
				case 2: return m_village.numTraders();
				case 1: return m_village.calcTotalMonksAtHome();
			}
			return 0;
		}

		/// <summary>
		/// No unit has a cap of its own here (0): army and unit space limit them.
		/// </summary>
		public int GetCap(int unitID)
		{
			return 0;
		}
	}
}
