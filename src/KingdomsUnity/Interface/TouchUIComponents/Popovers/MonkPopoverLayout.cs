/*
 * Builds a monk popover that holds only a horizontal journey indicator, four button widths wide,
 * from the home village to the target village. The popover takes the indicator's size.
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
  class MonkPopoverLayout : CSDControl
  {
    public JourneyIndicator journey;

    public MonkPopoverLayout(WorldMap.LocalPerson personData) : base()
    {
      journey = new JourneyIndicator(personData.person.homeVillageID, personData.person.targetVillageID, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 4);
      addControl(journey);
      Size = journey.Size;
    }
  }
}
