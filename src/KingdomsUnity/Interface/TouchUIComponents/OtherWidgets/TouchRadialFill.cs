/*
 * A resource button that draws a radial fill behind its icon, showing Number as a share of
 * MaxValue through an alpha-test material.
 */
using AssetLoading;
using Kingdoms;
using UnityEngine;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
  public class TouchRadialFill : TouchSmallButton
  {
    private Material m_radialMaterial;
    /// <summary>
    /// The shader is loaded once and shared by every instance, while each instance has its own
    /// material so their cutoffs don't clash.
    /// </summary>
    static Shader cutoutShader;
    private BaseImage m_radialImage = GFXLibrary.RadialFillBarFull;
    public double Number;
    public double MaxValue = 1;

    private Rect full = new Rect(0, 0, 1, 1);


    public TouchRadialFill(GameResource resource)
    {
      BaseImage ResourceImage = GFXLibrary.GameResourceImage(resource);
      this.ImageNorm = ResourceImage;

      if (cutoutShader == null) 
        cutoutShader = (Shader)Resources.Load("Shaders/DefaultResourcesExtra/Unlit/Unlit-AlphaTest");

      m_radialMaterial = new Material(cutoutShader);
      m_radialMaterial.SetColor("_Color", new Color(1, 0, 0));
    }

    public void setValues(double curValue, double maxValue)
    {
      Number = curValue;
      MaxValue = maxValue;
    }



    public override void draw(Point parentLocation)
    {
      Rectangle displayRect = Rectangle;
      displayRect.X += parentLocation.X;
      displayRect.Y += parentLocation.Y;

      Rect spriteRect = new Rect(displayRect.X, displayRect.Y, displayRect.Width, displayRect.Height);
      
      // InverseLerp clamps to 0..1; for example, Number 30 with MaxValue 120 gives 0.25, which
      // becomes 0.2501. Texels whose alpha is below the cutoff are not drawn, so the visible part
      // of the radial image follows this fraction.
      m_radialMaterial.SetFloat("_Cutoff", Mathf.InverseLerp(0.0f, (float)MaxValue, (float)Number) + .0001f);

      // The fill is drawn only on Repaint events, and base.draw then puts the button's icon on
      // top.
      if (Event.current.type.Equals(EventType.Repaint))
      {
        Graphics.DrawTexture(spriteRect, m_radialImage.UnityTexture2D, m_radialMaterial);
      }
      base.draw(parentLocation);
    }
  }
}
