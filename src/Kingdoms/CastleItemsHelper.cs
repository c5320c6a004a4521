/*
 * Answers castle-editor questions for the current village by reading live GameEngine.Instance
 * state: how many of a capped item are already placed, how many are allowed, whether an item ID
 * counts as a troop, whether any placed buildings or troops exist, and whether research unlocks an
 * item. GetPlacedBuildings and GetAllowedBuildings handle the same six IDs (44, 41, 42, 31, 35,
 * 75), so a caller can compare the two results for one ID. IsTroop splits castle elements between
 * HasPlacedBuildings and HasPlacedTroops. Nothing is cached, so each call reflects the engine's
 * current data.
 */
using CommonTypes;
using System.Linq;

namespace Kingdoms
{
    class CastleItemsHelper
    {
        /// <summary>
        /// Maps each of the six capped IDs to the castle's live count of that element. Any other ID
        /// falls through to 0, which reads the same as none placed.
        /// </summary>
        public static int GetPlacedBuildings(int buildingID)
        {
            if (buildingID == 44)
                return GameEngine.Instance.Castle.countBombards();
            else if (buildingID == 41)
                return GameEngine.Instance.Castle.countTurrets();
            else if (buildingID == 42)
                return GameEngine.Instance.Castle.countBallistas();
            else if (buildingID == 31)
                return GameEngine.Instance.Castle.countGuardHouses();
            else if (buildingID == 35)
                return GameEngine.Instance.Castle.countMoat();
            else if (buildingID == 75)
                return GameEngine.Instance.Castle.countPlacedOilPots();
            return 0;
        }

        /// <summary>
        /// Returns the cap for the same six IDs that GetPlacedBuildings counts. IDs 44, 41 and 42
        /// take their cap straight from the parish capital research levels, so a level of 0 allows
        /// none. Oil pots (75) scale with completed smelters: 4 oil per smelter and 3 completed
        /// smelters allow 12.
        /// </summary>
        public static int GetAllowedBuildings(int buildingID)
        {
            if (buildingID == 44)
                return GameEngine.Instance.Village.m_parishCapitalResearchData.Research_Leadership;
            else if (buildingID == 41)
                return GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Turrets;
            else if (buildingID == 42)
                return GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Ballista;
            else if (buildingID == 31)
            {
                // Integer division: with 50 troops per guard house this gives 400 / 50 = 8, and
                // with 60 it gives 400 / 60 = 6.
                int can_still_build = (400 / GameEngine.Instance.LocalWorldData.castle_troopsPerGuardHouse);
                // A non-capital village gives up 2 of these slots and a capital gives up 5, so the
                // 8 above becomes 6 or 3.
                if (!GameEngine.Instance.World.isCapital(GameEngine.Instance.Village.VillageID))
                    can_still_build -= 2;
                else
                    can_still_build -= 5;
                return can_still_build;
            }
            else if (buildingID == 35)
                return GameEngine.Instance.LocalWorldData.Castle_Max_Moat_Tiles;
            else if (buildingID == 75)
                return GameEngine.Instance.LocalWorldData.castle_oilPerSmelter * GameEngine.Instance.Castle.countCompletedSmelters();
            
            // IDs not handled above return -1 here, while GetPlacedBuildings returns 0 for the
            // same IDs.
            return -1;
        }

        /// <summary>
        /// Matches the listed attacker and defender troop IDs and also 75. As a result,
        /// HasPlacedBuildings and HasPlacedTroops treat oil pots as troops, although
        /// GetPlacedBuildings counts them as a building.
        /// </summary>
        public static bool IsTroop(int itemID)
        {
            return itemID == 90 ||  //Add X DEF Peasant
                itemID == 70 ||     //Add X ATK Peasant
                itemID == 92 ||     //Add X DEF Archer
                itemID == 72 ||     //Add X ATK Archer
                itemID == 93 ||     //Add X DEF Pikeman
                itemID == 73 ||     //Add X ATK Pikeman
                itemID == 91 ||     //Add X DEF Swordsman
                itemID == 71 ||     //Add X ATK Swordsman
                itemID == 89 ||     //Add X DEF Captain
                itemID == 109 ||    //Add X DEF Calvary
                itemID == 85 ||     //Add X ATK Captain
                itemID == 74 ||     //Add X ATK Catapults
                itemID == 94 ||     //Add X DEF Catapults
                itemID == 75;       //Add X Oil Pots
        }

        public static bool HasPlacedBuildings()
        {
            // Only elements whose elementID is below -1 are checked. Among those, any non-troop
            // type makes this true, so placed oil pots alone do not.
            return GameEngine.Instance.Castle.elements.Any(
                X => X.elementID < -1 && !IsTroop(X.elementType));
        }

        public static bool HasPlacedTroops()
        {
            // True when a matching troop element exists, and also whenever the castle reports that
            // troops are being deleted, even if no such element is left.
            return GameEngine.Instance.Castle.elements.Any(
                X => X.elementID < -1 && IsTroop(X.elementType))
                    || GameEngine.Instance.Castle.isDeletingTroops();
        }

        public static bool CanPlaceCastleItem(int itemID)
        {
            // IDs of 2000 and above are accepted before any research data is read.
            if (itemID >= 2000)
                return true;
            // Defence and fortification levels come from the current village's research data. The
            // capital-only cases further down read Village.m_parishCapitalResearchData instead.
            ResearchData _researchData = GameEngine.Instance.World.GetResearchDataForCurrentVillage(); 
            int fortification = _researchData.Research_Fortification;
            int defence = _researchData.Research_Defences;
            WorldData _wd = GameEngine.Instance.LocalWorldData;            
            switch (itemID)
            {
                // Each defence or fortification case returns true once its level reaches the
                // threshold and otherwise breaks to the final false. For example, defence 4
                // unlocks guard houses (1) and oil smelters (2) but not oil pots or traps (5).
                case 75:    //Add X Oil Pots
                    if (defence >= 5)
                        return true;
                    break;
                case 31:    //Add X Guard Houses
                    if(defence >= 1)
                        return true;
                    break;
                case 36:    //Add X Oil Smelter
                    if (defence >= 2)
                        return true;
                    break;
                case 32:    //Add X Traps
                    if (defence >= 5)
                        return true;
                    break;
                case 35:    //Add X Moat
                    if (defence >= 7)
                        return true;
                    break;
                // Plain and sloped walls, and both kinds of tower, all unlock at fortification 1.
                // The gates, doors and stronger walls below need levels 2 to 8.
                case 33://Add X Walls
                case 66://Add X Sloped Walls
                    if (fortification >= 1)
                        return true;
                    break;
                case 39://Add X Tower
                case 40: //Add X Corner Tower
                    if(fortification >= 1)
                        return true;
                    break;
                
                case 21: //Add 2 Entrance tower
                    if(fortification >= 2)
                        return true;
                    break;
                case 34: //Add 2 barb. Walls
                case 65: //Add 2 barb. Sloped Walls
                    if (fortification >= 3)
                        return true;
                    break;
                case 11://Add Catapult Door
                    if (fortification >= 4)
                        return true;
                    break;
                case 12://Add Castle Door
                    if (fortification >= 5)
                        return true;
                    break;
                case 13://Add Portcolus
                    if (fortification >= 7)
                        return true;
                    break;
                case 14://Add Thick Walls
                    if (fortification >= 8)
                        return true;
                    break;
                case 37://Add 3 Peasant Door
                case 38://Add 3 Soldier Door
                    if (fortification >= 6)
                        return true;
                    break;
                //Troops:
                case 70: //Add X ATK Peasant
                        // The four basic attacker troop types need no research. The attacker
                        // captain below needs a captain research level above 0.
                        return true;
                case 72: //Add X ATK Archer
                        return true;
                case 73: //Add X ATK Pikeman
                        return true;
                case 71: //Add X ATK Swordsman
                        return true;
                case 85: //Add X ATK Captain
                    if (_researchData.Research_Captains > 0)
                        return true;
                    break;
                //Capital only Buildings:
                case 44:
                    // Each capital-only item is refused only when the village and its capital
                    // research data both exist and the matching level is 0 or less. If either of
                    // them is null, the item is allowed.
                    if (GameEngine.Instance.Village != null && GameEngine.Instance.Village.m_parishCapitalResearchData != null &&
                        GameEngine.Instance.Village.m_parishCapitalResearchData.Research_Leadership <= 0)
                        return false;
                    return true;
                case 41:
                    if (GameEngine.Instance.Village != null && GameEngine.Instance.Village.m_parishCapitalResearchData != null &&
                        GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Turrets <= 0)
                        return false;
                    return true;
                case 43:
                    if (GameEngine.Instance.Village != null && GameEngine.Instance.Village.m_parishCapitalResearchData != null &&
                        GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Tunnellors <= 0)
                        return false;
                    return true;
                case 42:
                    if (GameEngine.Instance.Village != null && GameEngine.Instance.Village.m_parishCapitalResearchData != null &&
                        GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Ballista <= 0)
                        return false;
                     return true;
            }
            // Every other ID ends here as not placeable, including all defender troop IDs and the
            // attacker catapult 74.
            return false;
        }
    }
}
