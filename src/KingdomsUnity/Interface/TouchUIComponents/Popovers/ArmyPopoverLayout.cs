/*
 * Builds an army popover: a horizontal journey indicator from the source village to the target
 * village. For the player's own scouts carrying loot, it also adds a "Carrying:" label with a
 * resource circle showing the loot level.
 */
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.Pizazz;
using KingdomsUnity.UnityHelpers;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
  class ArmyPopoverLayout : CSDControl
  {
    public JourneyIndicator journey;

    public ArmyPopoverLayout(WorldMap.LocalArmyData armyData) : base()
    {
      journey = new JourneyIndicator(armyData.travelFromVillageID, armyData.targetVillageID, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 5);
      addControl(journey);
      bool isOurs = armyData.userID == RemoteServices.Instance.UserID;
      if (isOurs && armyData.isScouts() && armyData.lootLevel > 0)
      {
        CSDLabel ResourceText;
        TouchResourceCircle ResourceImage;

        // The resource is found by taking the target village's special value, less 100, as a
        // building type.
        int buildingType = GameEngine.Instance.World.getSpecial(armyData.targetVillageID);
        GameResource resourceType = VillageMap.getResourceProducedByBuildingType(buildingType - 100);

        ResourceText = CSDLabel.LabelText();
        ResourceText.Text = CommonTypes.SK.Text("SelectArmyPanel_Carrying", "Carrying") + ":";
        // The label sits three paddings below the journey; the circle sits to its right, with its
        // centre level with the label's centre.
        ResourceText.Position = new Point(InterfaceMgr.padding, journey.Rectangle.Bottom + InterfaceMgr.padding * 3);
        addControl(ResourceText);

        ResourceImage = new TouchResourceCircle(resourceType);
        ResourceImage.addLabel(armyData.lootLevel.ToString());
        ResourceImage.Position = new Point(ResourceText.Rectangle.Right + InterfaceMgr.padding, ResourceText.Rectangle.Top + ResourceText.Height / 2 - ResourceImage.Height / 2);
        addControl(ResourceImage);
      }
    }
  }
}
