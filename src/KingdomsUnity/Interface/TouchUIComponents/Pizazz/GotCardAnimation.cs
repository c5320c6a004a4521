/*
 * A full-screen alert that presents a received card. Begin sets it up, the per-frame update counts
 * down, and done is set once it has cleared itself.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents.Pizazz
{
  public class GotCardAnimation : FullScreenAlert
  {
    private float timer = 0;
    private float duration = 2;
    public bool done = false;
    public bool tapped = false;

    public GotCardAnimation() : base()
    {
    }

    public void Begin(UICard card, string subtext)
    {
      startPizazzGreyout();
      mainText(subtext, card.Definition.Description, duration);
      // Centres the card on the rosette, raised by two paddings.
      card.Position = new Point(alertRosette.Width / 2 - card.Width / 2, alertRosette.Height / 2 - card.Height / 2 - InterfaceMgr.padding * 2);
      card.Rotate = 10;
      alertRosette.addControl(card);

      confirmButton(CommonTypes.SK.Text("QUESTS_Collect", "Collect"));

      timer = duration;
    }

    public override void unityOverridableUpdate(Point parentLocation)
    {
      base.unityOverridableUpdate(parentLocation);
      // Without a tap, the timer stops at or just below 0.5; with a duration of 2, it runs about
      // 1.5 s and then waits. A tap lets it run on to zero.
      if (timer > 0.5f || tapped)
        timer -= Time.deltaTime;

      if (timer <= 0)
      {
        timer = 0;
        clearControls();
        pizazzFill.Alpha = 0;
        hidePizazzGreyout();
        done = true;
      }
    }

    protected override void onTap()
    {
      tapped = true;
    }
  }
}
