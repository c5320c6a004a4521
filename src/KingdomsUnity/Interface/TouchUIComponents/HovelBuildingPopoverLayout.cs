/*
 * Builds the popover for housing as one line: the building name and a capacity caption, followed
 * by a villager-resource circle holding the number of people the hovel can hold. getCapacity adds
 * the researched housing level to a bonus that depends on the hovel's distance from the town
 * centre.
 */
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using CommonTypes;
using System.Drawing;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    // Housing or Hovels
    public class HovelBuildingPopoverLayout : VillageBuildingPopoverLayout
    {
        public HovelBuildingPopoverLayout(VillageMapBuilding building) : base(building)
        {
            CSDLabel capacityValue = CSDLabel.LabelText();
            capacityValue.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            capacityValue.Text = VillageBuildingsData.getBuildingName(building.buildingType) + " " + SK.Text("VillageMapPanel_Capacity", "Capacity") + ": ";
            capacityValue.Height = capacityValue.TextSize.Height;
            // The caption sits two paddings below the building name label from the base layout.
            capacityValue.Position = new Point(InterfaceMgr.padding, buildingName.Rectangle.Bottom + InterfaceMgr.padding * 2);
            addControl(capacityValue);

            // Need People Icon
            TouchResourceCircle icon = new TouchResourceCircle(GameResource.IDLE_VILLAGERS);            
            icon.ShowCustom(getCapacity(m_building).ToString());
            // The icon is placed to the right of the caption and centred on it vertically: its y
            // is the caption top plus half the caption height minus half the icon height.
            icon.Position = new Point(capacityValue.Rectangle.Right + InterfaceMgr.padding, capacityValue.Rectangle.Top + capacityValue.Height / 2 - icon.Height / 2 );
            addControl(icon);

            Height = icon.Rectangle.Bottom;
        }

        private int getCapacity(VillageMapBuilding building)
        {
            VillageMap village = GameEngine.Instance.Village;
            VillageMapBuilding townCenter = village.findBuildingType((int)BuildingType.TOWN_CENTER);
            // With no town centre the whole capacity is reported as 0, research part included.
            if (townCenter == null)
                return 0;

            int dist = VillageBuildingsData.getMapDistance(townCenter.buildingLocation, building.buildingLocation);

            // The player's housing research level indexes the researched-capacity table, and the
            // distance-based amount is added on top.
            int value = ResearchData.researchHousingLevels[(int)GameEngine.Instance.World.userResearchData.Research_HousingCapacity];
            value += VillageBuildingsData.getHousingCapacityBasedOnDistance(GameEngine.Instance.LocalWorldData, dist);
            return value;
        }
    }
}
