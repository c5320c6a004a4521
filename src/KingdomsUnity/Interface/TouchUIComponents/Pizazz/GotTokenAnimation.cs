/*
 * Shows a greyed full-screen alert with the token's picture, its name and a Collect button. Each
 * frame it counts a timer down, and when the timer runs out it clears itself and sets done.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents.Pizazz
{
  /// <summary>
  /// The full screen reward shown when the player receives a premium token: the token's picture
  /// and name, held until tapped, like GotCardAnimation.
  /// </summary>
  public class GotTokenAnimation : FullScreenAlert
  {
    private float timer = 0;
    private float duration = 2;
    public bool done = false;
    public bool tapped = false;

    public GotTokenAnimation() : base()
    {
    }

    public void Begin(CardTypes.PremiumToken token, string subtext)
    {
      startPizazzGreyout();
      mainText(subtext, CardTypes.getDescriptionFromCard(token.Type), duration);
      BaseImage[] images;
      CSDImage tokenImage = new CSDImage();
      // Token types missing from PremiumTokens use the first picture stored under key 4113.
      tokenImage.Image = GFXLibrary.PremiumTokens.TryGetValue(token.Type, out images) ? images[0] : GFXLibrary.PremiumTokens[4113][0];
      tokenImage.Size = InterfaceMgr.CardArtSize;
      tokenImage.Position = new Point(alertRosette.Width / 2 - tokenImage.Width / 2, alertRosette.Height / 2 - tokenImage.Height / 2 - InterfaceMgr.padding * 2);
      alertRosette.addControl(tokenImage);

      confirmButton(CommonTypes.SK.Text("QUESTS_Collect", "Collect"));

      timer = duration;
    }

    public override void unityOverridableUpdate(Point parentLocation)
    {
      base.unityOverridableUpdate(parentLocation);
      // The countdown stops at 0.5 s until a tap, so the 2 s timer runs for about 1.5 s, holds,
      // and ends about 0.5 s after the tap.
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
      // Only marks the tap; the next update lets the timer finish.
      tapped = true;
    }
  }
}
