using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents.Pizazz
{
  public class AchievementAnimation : FullScreenAlert
  {
    private float timer = 0;
    private float duration = 2;
    private Rosette rosette;
    public bool done = false;
    public bool tapped = false;

    public AchievementAnimation() : base()
    {
    }

    public void Begin(int id)
    {
      startPizazzGreyout();

      // The low 12 bits carry the achievement ID. The achRank value here is always overwritten by
      // the switch below.
      int achID = id & 0xFFF;
      int achRank = id & 0xFFF;
      int gfxID = 0;

      // Bits 28 to 30 select the rank and rosette graphic. The 0x30000000 value has no case and
      // falls to rank 0.
      switch (id & 0x70000000)
      {
        default:
          achRank = 0;
          gfxID = 0;
          break;
        case 0x10000000:
          achRank = 1;
          gfxID = 1;
          break;
        case 0x20000000:
          achRank = 2;
          gfxID = 2;
          break;
        case 0x40000000:
          achRank = 3;
          gfxID = 3;
          break;
        case 0x50000000:
          achRank = 4;
          gfxID = 53;
          break;
        case 0x60000000:
          achRank = 5;
          gfxID = 54;
          break;
        case 0x70000000:
          achRank = 6;
          gfxID = 55;
          break;
      }     

      BaseImage rosetteImage = GFXLibrary.medal_images[gfxID];
      BaseImage badgeImage = GFXLibrary.medal_images[MedalImage.getAchievementImage(achID)];
      // The full id is passed on, so the rank text comes from the whole value, not from achRank.
      var achTitle = CustomTooltipManager.getAchievementTitle(achID) + " (" + CustomTooltipManager.getAchievementRank(id) + ")";
      rosette = new Rosette(duration);
      rosette.Position = new Point(Width / 2 - rosette.Width / 2, Height / 2 - rosette.Height / 2);
      rosette.SetEasingController(new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 6.0f, new Point(0, -20)));
      pizazzFill.addControl(rosette);

      CSDImage rosetteGFX = new CSDImage();
      rosetteGFX.Image = rosetteImage;
      rosetteGFX.Scale = InterfaceMgr.UIScale * 2;
      rosetteGFX.Position = new Point(rosette.Width / 2 - rosetteGFX.Width / 2 + 3 * InterfaceMgr.UIScale, rosette.Height / 2 - rosetteGFX.Height / 2 + 3 * InterfaceMgr.UIScale);
      rosette.addControl(rosetteGFX);

      CSDImage medalGFX = new CSDImage();
      medalGFX.Image = badgeImage;
      medalGFX.Scale = InterfaceMgr.UIScale * 2;
      medalGFX.Position = new Point(0, 0);
      rosetteGFX.addControl(medalGFX);

      var cl = CSDLabel.ButtonText();
      
      cl.Color = AssetLoader.styleManager.DarkTextColor();
      cl.Size = new Size(Width, InterfaceMgr.bigButtonSize.Height);
      cl.Y = rosette.Rectangle.Bottom + InterfaceMgr.padding;
      cl.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
      cl.Text = CommonTypes.SK.Text("ACHIEVEMENT_OBTAINED", "Achievement Obtained!");
      cl.Height = cl.TextSize.Height;
      pizazzFill.addControl(cl);

      CSDLabel achievementLabel = CSDLabel.HeaderText();
      achievementLabel.Color = AssetLoader.styleManager.DarkTextColor();
      achievementLabel.Size = new Size(Width, InterfaceMgr.bigButtonSize.Height);
      achievementLabel.Y = cl.Rectangle.Bottom + InterfaceMgr.padding;
      achievementLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
      achievementLabel.Text = achTitle;
      achievementLabel.Height = achievementLabel.TextSize.Height;
      pizazzFill.addControl(achievementLabel);

      timer = duration;
    }

    public override void unityOverridableUpdate(Point parentLocation)
    {
      base.unityOverridableUpdate(parentLocation);
      // The timer holds at 0.5 seconds until a tap, then finishes counting down.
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
