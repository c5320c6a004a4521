/*
 * Builds the popover for decorative buildings such as gardens, statues, ponds and the dovecote,
 * showing the honour each one earns. The constructor asks getHonourBonus for a value and adds a
 * single bonus row through the inherited addBonus only when that value is not negative.
 * getHonourBonus sorts building types into honour tiers, reads the tier's base rate from the local
 * world data, and scales it by the building's position relative to the town centre.
 */
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using Kingdoms;
using AssetLoading;


namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class DecorativeBuildingPopoverLayout : BonusBuildingPopoverLayout
    {
        public DecorativeBuildingPopoverLayout(VillageMapBuilding building) : base(building) 
        {
            int bonus = getHonourBonus(building);

            // -1 marks the cases with nothing to show: no town centre, or a type outside the list.
            // Zero still passes this check, so a building earning nothing shows a grey "+ 0".
            if (bonus >= 0)
                addBonus(SK.Text("VillageMapPanel_Honour_Bonus", "Honour Bonus"), bonus, GFXLibrary.TouchVassal);
        }

        private int getHonourBonus(VillageMapBuilding building)
        {
            VillageMap village = GameEngine.Instance.Village;
            VillageMapBuilding townCenter = village.findBuildingType((int)BuildingType.TOWN_CENTER);
            if (townCenter == null)
                return -1;

            // Third-age worlds multiply every tier's result by 4; on other worlds the result is
            // unchanged.
            int worldMultiplier = 1;
            if (GameEngine.Instance.World.ThirdAgeWorld)
                worldMultiplier = 4; // multiply by 4 for 4x worlds

            switch (building.buildingType)
            {
                // Gardens : Small to Huge
                case (int)BuildingType.SMALL_GARDEN1:
                case (int)BuildingType.SMALL_GARDEN2:
                case (int)BuildingType.SMALL_GARDEN3:
                case (int)BuildingType.SMALL_GARDEN4:
                case (int)BuildingType.SMALL_GARDEN5:
                case (int)BuildingType.SMALL_GARDEN6:
                    // The multiplication happens inside the int cast, so a fractional rate is
                    // scaled before the fraction is dropped. A rate of 2.5 on a third-age world
                    // gives 10, not 8.
                    return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_SmallGarden, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);
                case (int)BuildingType.SHRUBBERY:
                case (int)BuildingType.ROUNDED_HEDGE:
                case (int)BuildingType.CONIFERS:
                    return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_MediumGarden, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);
                case (int)BuildingType.VEG_PATCH:
                case (int)BuildingType.LAWN_WITH_FOUNTAIN:
                case (int)BuildingType.LAWN_WITH_TREES:
                    return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_LargeGarden, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);
                case (int)BuildingType.PONDS:
                case (int)BuildingType.BIASS_FISH_FARM:
                    return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_WaterGarden, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);

                // Statues: Small to Huge
                //Small Statues are bronze, stone, iron and gold
                case (int)BuildingType.BRONZE_STATUE:
                case (int)BuildingType.STONE_STATUE:
                case (int)BuildingType.IRON_STATUE:
                case (int)BuildingType.GOLDEN_STATUES:
                    return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_SmallStatue, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);
                case (int)BuildingType.HERO_STATUE1:
                case (int)BuildingType.HERO_STATUE2:
                    return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_LargeStatue, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);
                // Dovecotes have their own rate rather than sharing a statue or garden tier.
                case (int)BuildingType.DOVECOTE: 
                    return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_Dovecote, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);
                // Types not named above get -1, which the constructor treats as having no bonus
                // row.
                default: 
                    return -1;
            }
        }
    }
}
