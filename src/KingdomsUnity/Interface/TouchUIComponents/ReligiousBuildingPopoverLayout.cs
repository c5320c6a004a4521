/*
 * Adds up to two bonus rows, faith points and honour, to the base bonus popover for religious
 * buildings. Each value is read from the local world data for the building's type. A helper
 * returning -1 means that row is skipped.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class ReligiousBuildingPopoverLayout : BonusBuildingPopoverLayout
    {
        public ReligiousBuildingPopoverLayout(VillageMapBuilding building)
            : base(building)
        {
            int faithPoints = getFaithPoints(building);
            // Zero still adds a row; only the -1 from an unmatched type skips it. The faith text
            // gets a Bonus suffix and the honour text does not.
            if (faithPoints >= 0)
            {
                string bonusDescription = SK.Text("VillageMapPanel_Faith_Points", "Faith Points");

                // Bonus
                bonusDescription += " " + SK.Text("GENERIC_Bonus", "Bonus");

                addBonus(bonusDescription, faithPoints, GFXLibrary.TouchFaithPoints);
            }

            int honourBonus = getHonourBonus(building);
            if (honourBonus >= 0)
            {
                string bonusDescription = SK.Text("VillageMapPanel_Honour_Bonus", "Honour Bonus");

                addBonus(bonusDescription, honourBonus, GFXLibrary.TouchVassal);
            }

        }

        /// <summary>
        /// Types 70 to 75 and 34, 36 and 37 have a faith value. Only 34, 36 and 37 also get an
        /// honour row.
        /// </summary>
        private int getFaithPoints(VillageMapBuilding building)
        {
            switch(building.buildingType)
            {
                case 70: // Shrines
                case 71:
                case 72:
                case 73:
                    return GameEngine.Instance.LocalWorldData.FaithPoints_SmallShrine;
                case 74: // Large Shrines
                case 75:
                    return GameEngine.Instance.LocalWorldData.FaithPoints_LargeShrine;
                case 34: //Chapel
                    return GameEngine.Instance.LocalWorldData.FaithPoints_Chapel;
                case 36: //Church
                    return GameEngine.Instance.LocalWorldData.FaithPoints_Church;
                case 37: // Cathedral
                    return GameEngine.Instance.LocalWorldData.FaithPoints_Cathedral;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Third-age worlds multiply honour by 4, e.g. a world value of 25 shows 100. The product
        /// is cast to int.
        /// </summary>
        private int getHonourBonus(VillageMapBuilding building)
        {
            int ageMod = 1;
            if (GameEngine.Instance.World.ThirdAgeWorld)
                ageMod = 4;

            switch (building.buildingType)
            {
                case 34: //Chapel
                    return (int)(GameEngine.Instance.LocalWorldData.HonourBuilding_Chapel * ageMod);
                case 36: //Church
                    return (int)(GameEngine.Instance.LocalWorldData.HonourBuilding_Church * ageMod);
                case 37: // Cathedral
                    return (int)(GameEngine.Instance.LocalWorldData.HonourBuilding_Cathedral * ageMod);
                default:
                    return -1;
            }
        }
    }
}
