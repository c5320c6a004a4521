/*
 * Draws a horizontally stretchable store button from three image slices: a left and right cap
 * sized from the left image's aspect ratio, and a middle slice that fills the width between them.
 * Content goes in a container that is 60% of the button height and centred vertically. SetText or
 * SetTextAndImage fill that container, then set its width and centre it horizontally. Alpha and
 * Color affect only the three slices, while IsEnabled dims the label and icon instead. The label
 * is created lazily, so the label helper methods do nothing until one of the text setters has run.
 */
using System;
using System.Linq;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents {
  public class TouchStoreButton : CSDControl {
    protected CSDLabel m_label;
    protected CSDImage m_img;
    protected CSDControl m_container;

    #region Color Definitions
    public static Color Blue = Color.FromArgb(0, 216, 233);
    public static Color Blue_SolidInset = Color.FromArgb(0, 144, 176);
    public static Color Green = Color.FromArgb(91, 227, 8);
    public static Color Green_SolidInset = Color.FromArgb(00, 147, 0);
    public static Color Yellow = Color.FromArgb(255, 255, 0);
    private Color m_color;
    #endregion Color Definitions

    /// <summary>
    /// Uses the default store button slices. Height should be set through size, because the cap
    /// widths come from it.
    /// </summary>
    public TouchStoreButton(Size size)
      : this(size, GFXLibrary.store_button_L, GFXLibrary.store_button_M, GFXLibrary.store_button_R) {

    }

    protected CSDImage m_leftImg = new CSDImage();
    protected CSDImage m_midImg = new CSDImage();
    protected CSDImage m_rightImg = new CSDImage();
    private float m_alpha = 1;
    private bool m_isEnabled = true;


    /// <summary>
    /// Size is assigned before createButton because the slice layout reads Width and Height. The
    /// container starts with width 0 and only gets a width from the text setters; for Height 100 it
    /// is 60 high at Y = 50 - 30 = 20.
    /// </summary>
    public TouchStoreButton(Size size, BaseImage leftImg, BaseImage midImg, BaseImage rightImg) {
      Size = size;
      createButton(leftImg, midImg, rightImg);

      m_container = new CSDControl();
      m_container.Size = new Size(0, (int)(Height * .6f));
      m_container.Y = Height / 2 - m_container.Height / 2;
      addControl(m_container);

    }

    /// <summary>
    /// Values above 1 are treated as a 0–255 style alpha and divided by 256, so 128 becomes 0.5;
    /// values of 1 or less are used directly.
    /// </summary>
    public float Alpha {
      set {
        if (value > 1) {
          m_alpha = value / 256;
        }
        else {
          m_alpha = value;
        }
        m_leftImg.Alpha = m_alpha;
        m_midImg.Alpha = m_alpha;
        m_rightImg.Alpha = m_alpha;
      }
    }

    public Color Color {
      set {
        m_color = value;
        m_leftImg.Colorise = value;
        m_midImg.Colorise = value;
        m_rightImg.Colorise = value;
      }

    }


    /// <summary>
    /// When resizing, only positions and widths are recomputed: the slice heights and the middle
    /// height come from the caps as built, not from the new Height.
    /// </summary>
    public override Size Size {
      get {
        return base.Size;
      }
      set {
        base.Size = value;
        // Layout is skipped until the left cap has an image, since every slice position depends on
        // the cap widths.
        if (m_leftImg.Image != null) {
          m_rightImg.Position = new Point(Width - m_rightImg.Width, 0);
          m_midImg.Position = new Point(m_leftImg.Width, 0);
          m_midImg.Size = new Size(Width - m_leftImg.Width - m_rightImg.Width, m_leftImg.Height);
        }
      }
    }

    /// <summary>
    /// Disabling halves the label alpha to 125, drops its shadow, fades the icon to 0.49 and turns
    /// off the press animation. Enabling restores full alpha and the ease animation.
    /// </summary>
    public bool IsEnabled {
      set {
        m_isEnabled = value;
        Enabled = value;

        if (value) {
          if (m_label != null) {
            m_label.SetColor(Color.FromArgb(255, m_label.Color));
            m_label.DropShadowColor = m_label.DropShadowColor;
          }

          if (m_img != null) {
            m_img.Alpha = 1.0f;
          }

          animationType = ButtonAnimationTypes.EASE;
        }
        else {
          if (m_label != null) {
            m_label.SetColor(Color.FromArgb(125, m_label.Color));
            m_label.clearDropShadow();
          }
          if (m_img != null) {
            m_img.Alpha = 0.49f;
          }
          animationType = ButtonAnimationTypes.NONE;
        }
      }
    }


    /// <summary>
    /// Removes any icon first, so a button that had text and image becomes text-only. Font size is
    /// Height / 5, e.g. 20 for a 100-high button.
    /// </summary>
    public virtual void SetText(string btnText) {

      if (m_img != null) {
        m_container.removeControl(m_img);
        m_img = null;
      }

      if (m_label == null) {
        m_label = CSDLabel.ButtonText();
        m_label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
        m_label.SetColor(AssetLoader.styleManager.LightTextColor());
        m_label.DropShadowColor = AssetLoader.styleManager.DarkTextColor();

        m_container.addControl(m_label);
      }

      // The label gets the full width minus horizontal padding on both sides. Its width after
      // FitTextOnRow then becomes the container width, so the text ends up centred on the button.
      m_label.Size = new Size(Width - GetPadding().X * 2, m_container.Height);
      m_label.Position = new Point(0, 0);
      m_label.Font = FontManager.GetFont("Arial", (int)(Height / 5), FontStyle.Regular);
      m_label.Text = btnText;
      m_label.FitTextOnRow();

      m_container.Width = m_label.Width;
      m_container.X = Width / 2 - m_container.Width / 2;
    }

    /// <summary>
    /// The icon is as tall as the container and keeps its aspect ratio: a 200x100 image in a
    /// 60-high container becomes 120x60. A label created here gets dark text. A label kept from
    /// SetText keeps its earlier colours.
    /// </summary>
    public virtual void SetTextAndImage(string text, BaseImage img) {


      #region 
      if (m_img == null) {
        m_img = new CSDImage();
        m_container.addControl(m_img);
      }

      float aspectRatio = (float)img.Width / (float)img.Height;
      int size = m_container.Height;
      m_img.Image = img;
      m_img.Size = new Size((int)(size * aspectRatio), size);
      m_img.Position = new Point(0, m_container.Height / 2 - m_img.Height / 2);
      #endregion

      #region
      if (m_label == null) {
        m_label = CSDLabel.ButtonText();
        m_label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
        m_label.SetColor(AssetLoader.styleManager.DarkTextColor());
        m_label.Height = m_container.Height;

        m_container.addControl(m_label);
      }

      // The gap is 5% of the icon width, so 6 pixels for a 120-wide icon.
      int spacer = (int)(m_img.Width * .05f);
      m_label.Font = FontManager.GetFont("Arial", (int)(Height / 5), FontStyle.Regular);
      m_label.Text = text;
      UnityEngine.Vector2 requiredLabelSize = m_label.FontUnityStyle.CalcSize(new UnityEngine.GUIContent(text));
      // The label is only as wide as the measured text, capped by the space left after the icon,
      // the gap and one padding.
      m_label.Width = Math.Min(Width - m_img.Width - spacer - GetPadding().X, (int)requiredLabelSize.x);

      m_label.FitTextInSize();
      m_label.Position = new Point(m_img.Rectangle.Right + spacer, 0);
      #endregion

      // The container ends at the label's right edge, so the icon and label are centred together
      // as one group.
      m_container.Width = m_label.Rectangle.Right;
      m_container.X = Width / 2 - m_container.Width / 2;
    }

    /// <summary>
    /// Derived from the left cap, which has the button's height: a 50x100 cap gives (33, 25).
    /// </summary>
    public virtual Point GetPadding() {
      return new Point((int)(m_leftImg.Width * 0.66f), (int)(m_leftImg.Height * .25f));
    }

    /// <summary>
    /// This and the following label helpers are no-ops until SetText or SetTextAndImage has created
    /// the label.
    /// </summary>
    public void SetLabelFont(FontManager.FontUnityPackage font) {
      if (m_label != null) {
        m_label.Font = font;
        m_label.FitTextInSize();
      }
    }

    public void FitTextOnRow() {
      if (m_label != null) {
        m_label.FitTextOnRow();
      }
    }

    public void SetFontSize(float fontSize) {
      if (m_label != null) {
        m_label.SetFontSize(fontSize);
      }
    }

    public void SetLabelColor(Color color) {
      if (m_label != null) {
        m_label.SetColor(color);
      }
    }

    public void SetLabelDropshadow(Color dropshadowColor) {
      if (m_label != null) {
        m_label.DropShadowColor = dropshadowColor;
      }
    }

    public void SetColor(Color color) {
      Color = color;
    }

    /// <summary>
    /// Both caps use the left image's aspect ratio at the button's height. Caps are placed first
    /// because the middle slice fills what they leave. For example, Height 80 with a 40x80 left
    /// image gives 40x80 caps; at Width 300 the middle is 220 wide at x = 40.
    /// </summary>
    private void createButton(BaseImage left_Image, BaseImage mid_Image, BaseImage right_Image) {
      float aspectRatio = (float)left_Image.Width / (float)left_Image.Height;
      m_leftImg.Image = left_Image;
      m_leftImg.Size = new Size((int)(Height * aspectRatio), Height);
      m_leftImg.Position = new Point(0, 0);
      addControl(m_leftImg);

      m_rightImg.Image = right_Image;
      m_rightImg.Size = new Size((int)(Height * aspectRatio), Height);
      m_rightImg.Position = new Point(Width - m_rightImg.Width, 0);
      addControl(m_rightImg);

      m_midImg.Image = mid_Image;
      m_midImg.Size = new Size(Width - m_leftImg.Width - m_rightImg.Width, Height);
      m_midImg.Position = new Point(m_leftImg.Width, 0);
      addControl(m_midImg);
    }

  }
}
