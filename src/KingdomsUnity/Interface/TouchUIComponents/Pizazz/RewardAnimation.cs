/*
 * A full-screen alert that shows an enlarged resource image. Begin builds the greyout, text, image
 * and Collect button, and the per-frame update counts down, clears everything and sets done when
 * finished.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents.Pizazz
{
  public class RewardAnimation : FullScreenAlert
  {
    private float timer = 0;
    private float duration = 2;
    public bool done = false;
    public bool tapped = false;

    public RewardAnimation() : base()
    {
    }

    public void Begin(GameResource resource, string bigtext, string subtext)
    {
      startPizazzGreyout();
      BaseImage resImage = GFXLibrary.GameResourceImage(resource);
      // Premium tokens use a fixed entry from PremiumTokens instead of the generic resource image.
      if (resource == GameResource.PREMIUM_TOKEN)
        resImage = GFXLibrary.PremiumTokens[4113][0];

      mainText(subtext, bigtext, duration);
      CSDImage chunk = new CSDImage();
      chunk.Image = resImage;
      chunk.Scale = InterfaceMgr.UIScale * 2;
      // The image is centred on the rosette after its scale is set.
      chunk.Position = new Point(alertRosette.Width / 2 - chunk.Width / 2, alertRosette.Height / 2 - chunk.Height / 2);
      alertRosette.addControl(chunk);

      confirmButton(CommonTypes.SK.Text("QUESTS_Collect", "Collect"));

      timer = duration;
    }

    public override void unityOverridableUpdate(Point parentLocation)
    {
      base.unityOverridableUpdate(parentLocation);
      // The countdown holds at about 0.5 s left until the player taps. It then runs to zero,
      // clears the controls, hides the greyout and raises done for the caller to poll.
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
