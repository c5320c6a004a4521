/*
 * Sweeps a tiled gleam image across a card-sized area, clipped to its own bounds; the gleam child
 * waits one full width to the left, out of view, until doGleam slides it across.
 */
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
  public class GleamEffect : CSDImage
  {
    CSDImage gleam = new CSDImage();

    public GleamEffect()
    {
      gleam.Image = GFXLibrary.TouchGleam;
      gleam.Tile = true;
      Size = InterfaceMgr.CardArtSize;
      Width -= InterfaceMgr.border;
      Height -= InterfaceMgr.border;
      addControl(gleam);
      // The clip is set again after the width and height are trimmed by the border, so it matches
      // the final bounds.
      ClipRect = Rectangle;
    }

    public override Size Size
    {
      get
      {
        return base.Size;
      }
      set
      {
        base.Size = value;
        gleam.Size = value;
        // Parking the gleam one width to the left keeps it outside the clip until the next sweep.
        gleam.X = -Width;
        ClipRect = Rectangle;
      }
    }
    
    public override void SetColor(Color c)
    {
      base.SetColor(c);
      gleam.SetColor(c);
    }

    public void doGleam()
    {
      // Starting at -Width and moving by three widths ends at 2×Width; for example, with a width
      // of 200 the gleam goes from -200 to 400, past the clip on both sides.
      EaseMoveBy emb = new EaseMoveBy(
        EaseController.EaseEquation.QUAD,
        EaseController.EaseDirection.OUT,
        EaseController.EaseLoop.NONE,
        0.75f, new Point(Width * 3, 0));

      gleam.X = -Width;
      gleam.SetEasingController(emb);
    }
  }
}
