/*
 * Builds the popover for justice buildings (stocks, burning post, gibbet and rack). It can show an
 * honour bonus row and a popularity penalty row through the inherited addBonus and addPenalty. The
 * honour value is a distance-scaled rate for each building type, multiplied by 4 on third-age
 * worlds, and the penalty is a fixed -5 for these four types.
 */
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using CommonTypes;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class JusticeBuildingPopoverLayout : BonusBuildingPopoverLayout
    {
        public JusticeBuildingPopoverLayout(VillageMapBuilding building)
            : base(building)
        {
            int honourBonus = getHonourBonus(building);
            
            // Only a strictly positive honour is shown. -1 (no town centre, or another type) and
            // zero both add no row.
            if(honourBonus > 0 )
                addBonus(SK.Text("VillageMapPanel_Honour_Bonus", "Honour Bonus"), honourBonus, GFXLibrary.TouchVassal);

            int popollarityPenalty = getPopularityPenalty(building);
            
            // The penalty row is added after the honour row, so it stacks beneath it; addPenalty
            // turns -5 into "- 5".
            if (popollarityPenalty < 0)
                addPenalty(SK.Text("VillageMapPanel_Popularity_Penalty", "Popularity Penalty"), popollarityPenalty, GFXLibrary.overview_popularity);
        }

        private int getHonourBonus(VillageMapBuilding building)
        {
            int worldMultiplier = 1;
            if (GameEngine.Instance.World.ThirdAgeWorld)
                worldMultiplier = 4; // multiply by 4 for 4x worlds

            VillageMap village = GameEngine.Instance.Village;
            VillageMapBuilding townCenter = village.findBuildingType((int)BuildingType.TOWN_CENTER);
            if (townCenter == null)
                return -1;

            switch (building.buildingType)
            {
                // Stocks, BPost, Gibbet, Rack
                case (int)BuildingType.STOCKS: return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_Stocks, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);                
                case (int)BuildingType.BURNING_POST: return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_BurningPost, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);                
                case (int)BuildingType.GIBBET: return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_Gibbet, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);                
                case (int)BuildingType.RACK: return (int)(VillageBuildingsData.calcHonourRateBasedOnDistance(GameEngine.Instance.LocalWorldData.HonourBuilding_Rack, townCenter.buildingLocation, building.buildingLocation) * worldMultiplier);                
                default: 
                    return -1;
            }

        }

        private int getPopularityPenalty(VillageMapBuilding building)
        {
            switch (building.buildingType)
            {
                case (int)BuildingType.STOCKS:
                case (int)BuildingType.BURNING_POST:
                case (int)BuildingType.GIBBET:
                case (int)BuildingType.RACK: return -5;
                // Any other type returns 1, which fails the constructor's less-than-zero check, so
                // no penalty row appears.
                default: return 1;
            }
        }
    }
}
