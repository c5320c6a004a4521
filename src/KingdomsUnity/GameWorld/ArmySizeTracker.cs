/*
 * Derives army figures for the selected village on each Update and keeps them in fields for
 * GetString. Update adds the village's own counts, locally made units and the troops the world
 * reports as out of the village. It then picks a troop cap from command research and stores in the
 * base class's dr the one figure that m_resource asks for. GetString formats either a used/cap
 * pair or dr, so it always shows the numbers from the most recent Update.
 */
using UnityEngine;
using CommonTypes;
using System.Globalization;
using Kingdoms;

namespace KingdomsUnity.GameWorld
{
    public class ArmySizeTracker : ResourceTracker
    {
        /// <summary>
        /// Troop cap from the last Update; a UNIT_SPACE tracker overwrites it with 500.
        /// </summary>
        int maxTroops = 0;
        int currentTroops = 0;
        int totalUnitsUsed = 0;

        public ArmySizeTracker()
        {
        }

        public override void Update()
        {
			// With no village selected nothing is recomputed, so the fields and dr keep their
			// previous values.
			if (GameEngine.Instance.Village != null)
			{
				// Calc the local unit totals
				System.Globalization.NumberFormatInfo numberFormat = GameEngine.NFI;
				VillageMap village = GameEngine.Instance.Village;
				int local_totalPeasants = village.LocallyMade_Peasants;
				int local_totalArchers = village.LocallyMade_Archers;
				int local_totalPikemen = village.LocallyMade_Pikemen;
				int local_totalSwordsmen = village.LocallyMade_Swordsmen;
				int local_totalCatapults = village.LocallyMade_Catapults;
				int local_totalCaptains = village.LocallyMade_Captains;
				// Locally made units are added on top of calcTotalTroops and calcUnitUsages below,
				// so both current totals include them.
				int local_totalTroops = local_totalPikemen + local_totalArchers + local_totalPeasants + local_totalCatapults + local_totalSwordsmen + local_totalCaptains;

				int cycleTotalPeasants = 0;
				int cycleTotalPikemen = 0;
				int cycleTotalArchers = 0;
				int cycleTotalSwordsmen = 0;
				int cycleTotalCatapults = 0;
				int new_recruits = 0;
				int new_recruitArchers = 0;
				int new_recruitPikemen = 0;
				int new_recruitSwordsmen = 0;
				int new_recruitCatapults = 0;
				int new_recruitCaptains = 0;
				int cycleTotalCaptains = 0;
				GameEngine.Instance.World.getTotalTroopsOutOfVillage(village.VillageID, out cycleTotalPeasants, out cycleTotalArchers, out cycleTotalPikemen, out cycleTotalSwordsmen, out cycleTotalCatapults, out cycleTotalCaptains, out new_recruits, out new_recruitArchers, out new_recruitPikemen, out new_recruitSwordsmen,
					out new_recruitCatapults, out new_recruitCaptains);
				// Add the cycle trackingto the local unit totas
				int track_Peasant = 0;
				int track_Pikemen = 0;
				int track_Archers = 0;
				int track_Swordsmen = 0;
				int track_Captains = 0;
				cycleTotalPeasants += village.m_numPeasants + local_totalPeasants;
				cycleTotalPeasants += track_Peasant;
				cycleTotalPeasants += new_recruits;
				cycleTotalArchers += village.m_numArchers + local_totalArchers;
				cycleTotalArchers += track_Archers;
				cycleTotalArchers += new_recruitArchers;
				cycleTotalPikemen += village.m_numPikemen + local_totalPikemen;
				cycleTotalPikemen += track_Pikemen;
				cycleTotalPikemen += new_recruitPikemen;
				cycleTotalSwordsmen += village.m_numSwordsmen + local_totalSwordsmen;
				cycleTotalSwordsmen += track_Swordsmen;
				cycleTotalSwordsmen += new_recruitSwordsmen;
				cycleTotalCatapults += village.m_numCatapults + local_totalCatapults;
				cycleTotalCatapults += new_recruitCatapults;
				// Captains are counted from four sources: out of the village, in the village, made
				// locally and newly recruited.
				cycleTotalCaptains += village.m_numCaptains + local_totalCaptains;
				cycleTotalCaptains += track_Captains;
				cycleTotalCaptains += new_recruitCaptains;

				currentTroops = village.calcTotalTroops() + local_totalTroops;
				totalUnitsUsed = village.calcUnitUsages() + local_totalTroops;

				if (GameEngine.Instance.World.isCapital(village.VillageID))
				{
					// The capital cap grows by 25 per command research level, so level 3 gives (3
					// + 1) * 25 = 100 troops.
					maxTroops = (village.m_parishCapitalResearchData.Research_Command + 1) * 25;
				}
				else
				{
					// Other villages read the cap from a table indexed by the user's own command
					// research level, not the capital's.
					maxTroops = ResearchData.commandResearchTroopLevels[(int)GameEngine.Instance.World.userResearchData.Research_Command];
				}

				switch (m_resource)
				{
					case GameResource.ARMY_CAPACITY:
						{
							// Remaining room, e.g. a cap of 100 with 40 troops gives 60; the
							// result goes negative when the village holds more troops than its
							// cap.
							dr = maxTroops - currentTroops;
						}
						break;
					case GameResource.IDLE_TROOPS:
					case GameResource.TOTAL_TROOPS:
						{
							dr = currentTroops;
							break;
						}
					case GameResource.CAPTAINS:
						{
							dr = cycleTotalCaptains;
							break;
						}
					case GameResource.UNIT_SPACE:
						{
							// Unit space uses a fixed cap of 500, so 320 used units leave 180.
							maxTroops = 500;
							dr = maxTroops - totalUnitsUsed;
							break;
						}
				}
			}
        }

        override public string GetString()
        {
            switch (m_resource)
            {
                case GameResource.ARMY_CAPACITY:
                    {
                        // Shown as used/cap, e.g. "40/100".
                        return currentTroops + "/" + maxTroops;
                    }
                case GameResource.UNIT_SPACE:
                    {
                        return totalUnitsUsed + "/" + maxTroops;
                    }
                default:
                    {
                        return dr.ToString();
                    }
            }
        }
    }
}
