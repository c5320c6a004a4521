/*
 * Builds a trader popover: a horizontal journey indicator from the home village to the target
 * village. For the player's own trader in certain states, it also shows the resource carried and
 * the amount.
 */
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.TouchUIComponents.Pizazz;
using KingdomsUnity.UnityHelpers;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
  class TraderPopoverLayout : CSDControl
  {
    public JourneyIndicator journey;

    public TraderPopoverLayout(WorldMap.LocalTrader traderData) : base()
    {
      journey = new JourneyIndicator(traderData.trader.homeVillageID, traderData.trader.targetVillageID, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 5);
      addControl(journey);
      // Ownership is judged by comparing the owner of the trader's home village with the current
      // user ID.
      bool isOurs = RemoteServices.Instance.UserID ==
              GameEngine.Instance.World.getVillageUserID(traderData.trader.homeVillageID);

      if (isOurs)
      {
        // Cargo is shown only in states 1, 3 or 6; in any other state the popover shows just the
        // journey.
        if (traderData.trader.traderState == 1 ||
            traderData.trader.traderState == 3 ||
            traderData.trader.traderState == 6)
        {
          CSDLabel ResourceText;
          TouchResourceCircle ResourceImage;

          // The trader's resource field, cast to int, is used as a building type to look up the
          // resource.
          GameResource resourceType = VillageMap.getResourceProducedByBuildingType((int)traderData.trader.resource);

          ResourceText = CSDLabel.LabelText();
          ResourceText.Text = CommonTypes.SK.Text("SelectArmyPanel_Carrying", "Carrying") + ":";
          // Same layout as the army popover: the label sits three paddings under the journey, and
          // the circle sits to its right, centred on the label's height.
          ResourceText.Position = new Point(InterfaceMgr.padding, journey.Rectangle.Bottom + InterfaceMgr.padding * 3);
          addControl(ResourceText);

          ResourceImage = new TouchResourceCircle(resourceType);
          ResourceImage.addLabel(traderData.trader.amount.ToString());
          ResourceImage.Position = new Point(ResourceText.Rectangle.Right + InterfaceMgr.padding, ResourceText.Rectangle.Top + ResourceText.Height / 2 - ResourceImage.Height / 2);
          addControl(ResourceImage);
        }
      }
    }
  }
}
