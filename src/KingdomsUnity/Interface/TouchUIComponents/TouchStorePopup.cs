/*
 * Store popup: a default-sliced panel that centres itself on screen when built and can be cut down
 * to one centred label. It also provides a factory for a full-screen, near-opaque backdrop that
 * forwards clicks.
 */
using System.Drawing;

using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;


namespace KingdomsUnity.Interface.TouchUIComponents {
  public class TouchStorePopup : TouchStorePanel{
    public static UnityEngine.Color BackgroundColor = new UnityEngine.Color(24f/255f, 33f/255f, 38f/255f);
    public TouchStorePopup(Size size) : base(size) {
      CenterPanel();
    }

    public void SetLabelOnly(CSDLabel label) {
      ClearPanel();
      // The panel becomes four paddings larger than the label on each axis. The padding is read
      // from the corners rebuilt by ClearPanel.
      Size = new Size(label.Width + GetPadding().X*4, label.Height + GetPadding().Y*4);

      label.Position = new Point(Width / 2 - label.Width / 2, Height / 2 - label.Height / 2);
      addControl(label);
    }

    public static CSDImage CreateBackgroundImg(CSD_ClickDelegate onBackgroundClick) {

      CSDImage backgroundImg = new CSDImage();
      backgroundImg.Image = new AssetLoading.BaseImage(BackgroundColor);
      backgroundImg.Alpha = 0.95f;
      backgroundImg.Size = new Size(UnityEngine.Screen.width, UnityEngine.Screen.height);
      backgroundImg.setClickDelegate(onBackgroundClick);
      return backgroundImg;
    }
  }
}
