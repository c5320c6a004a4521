/*
 * Draws a resizable store panel as a nine-slice frame: four square corners, four edges stretched
 * between them and an optional centre that fills the rest. The corner side is the top-left image's
 * width. When the panel is smaller than MinPanelSize, it shrinks to half the smaller panel side.
 * createPanel always applies that shrink, while the Size setter applies it only while
 * AdjustBasedOnMinimumSize is true. A bottom button, close buttons, an amount badge, a warning
 * circle and a highlight overlay are added as child controls on demand. The highlight is itself a
 * panel built from highlight slices, and it follows this panel's size. ClearPanel drops these
 * extras and restores the default frame.
 */
using System;
using System.Linq;
using System.Drawing;

using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents {
  public class TouchStorePanel : CSDControl {
    #region Color Definitions
    public static Color Blue = Color.FromArgb(0, 246, 255);
    public static Color Green = Color.FromArgb(122, 217, 38);
    public static Color Yellow = Color.FromArgb(246, 255, 0);
    #endregion Color Definitions

    private CSDImage m_notificationImg;
    private CSDImage m_warningImg;
    private TouchStoreButton m_button;
    private Color m_color;
    private bool m_isHighlighted = false;
    private bool m_isPulsing = false;
    /// <summary>
    /// Created on the first IsHighligthed assignment and resized together with this panel.
    /// </summary>
    private TouchStorePanel m_highlighter = null;

    public TouchStorePanel()
      : this(GFXLibrary.store_panel_TL, GFXLibrary.store_panel_TM, GFXLibrary.store_panel_TR,
             GFXLibrary.store_panel_ML, GFXLibrary.store_panel_MM, GFXLibrary.store_panel_MR,
             GFXLibrary.store_panel_BL, GFXLibrary.store_panel_BM, GFXLibrary.store_panel_BR) {

    }

    private CSDImage m_topLeft = new CSDImage();
    private CSDImage m_topMid = new CSDImage();
    private CSDImage m_topRight = new CSDImage();
    private CSDImage m_midLeft = new CSDImage();
    private CSDImage m_midMid = new CSDImage();
    private CSDImage m_midRight = new CSDImage();
    private CSDImage m_bottomLeft = new CSDImage();
    private CSDImage m_bottomMid = new CSDImage();
    private CSDImage m_bottomRight = new CSDImage();
    private float m_alpha = 1;

    /// <summary>
    /// When false, the Size setter keeps corners at the image's own width even below MinPanelSize.
    /// createPanel does not read this flag.
    /// </summary>
    public bool AdjustBasedOnMinimumSize = true;


    public TouchStorePanel(BaseImage TL_Image, BaseImage TM_Image, BaseImage TR_Image,
                           BaseImage ML_Image, BaseImage MM_Image, BaseImage MR_Image,
                           BaseImage BL_Image, BaseImage BM_IMage, BaseImage BR_Image) {
      createPanel(TL_Image, TM_Image, TR_Image, ML_Image, MM_Image, MR_Image, BL_Image, BM_IMage, BR_Image);
    }

    public TouchStorePanel(Size size)
      : this(size, 
             GFXLibrary.store_panel_TL, GFXLibrary.store_panel_TM, GFXLibrary.store_panel_TR,
             GFXLibrary.store_panel_ML, GFXLibrary.store_panel_MM, GFXLibrary.store_panel_MR,
             GFXLibrary.store_panel_BL, GFXLibrary.store_panel_BM, GFXLibrary.store_panel_BR) {
    }

    /// <summary>
    /// Size is set before createPanel because every slice position and size is computed from Width
    /// and Height.
    /// </summary>
    public TouchStorePanel(Size size, BaseImage TL_Image, BaseImage TM_Image, BaseImage TR_Image,
                           BaseImage ML_Image, BaseImage MM_Image, BaseImage MR_Image, 
                           BaseImage BL_Image, BaseImage BM_IMage, BaseImage BR_Image) {
      Size = size;
      createPanel(TL_Image, TM_Image, TR_Image, ML_Image, MM_Image, MR_Image, BL_Image, BM_IMage, BR_Image);
    }

    /// <summary>
    /// Values above 1 are divided by 256, e.g. 128 gives 0.5. The centre slice is optional, so it
    /// is only updated when it has an image.
    /// </summary>
    public float Alpha {
      set {
        if (value > 1) {
          m_alpha = value / 256;
        }
        else {
          m_alpha = value;
        }
        
        m_topLeft.Alpha = m_alpha;
        m_topMid.Alpha = m_alpha;
        m_topRight.Alpha = m_alpha;
        m_midLeft.Alpha = m_alpha;
        m_midRight.Alpha = m_alpha;
        m_bottomLeft.Alpha = m_alpha;
        m_bottomMid.Alpha = m_alpha;
        m_bottomRight.Alpha = m_alpha;
        if (m_midMid.Image != null) {
          m_midMid.Alpha = m_alpha;
        }
      }
    }

    public Color Color {
      set {
        m_color = value;

        m_topLeft.Colorise = value;
        m_topMid.Colorise = value;
        m_topRight.Colorise = value;
        m_midLeft.Colorise = value;
        m_midRight.Colorise = value;
        m_bottomLeft.Colorise = value;
        m_bottomMid.Colorise = value;
        m_bottomRight.Colorise = value;
        if (m_midMid.Image != null) {
          m_midMid.Colorise = value;
        }
      }
    }

    public override Size Size {
      get {
        return base.Size;
      }
      set {
        // Repeats the createPanel layout for the new size, reusing the slice images already set.
        // For example, with a 40-wide corner image (minimum 84x84), a 60x200 panel gets corners of
        // min(30, 100) = 30.
        base.Size = value;
        if (m_topLeft.Image != null) {
          int size = m_topLeft.Image.Width;
          if ((Width < MinPanelSize.Width || Height < MinPanelSize.Height) && AdjustBasedOnMinimumSize) {
            size = Math.Min(Width / 2, Height / 2);
          }

          m_topLeft.Size = new Size(size, size);
          m_topRight.Size = new Size(size, size);
          m_topRight.Position = new Point(Width - m_topRight.Width, 0);
          m_bottomLeft.Size = new Size(size, size);
          m_bottomLeft.Position = new Point(0, Height - m_bottomLeft.Height);
          m_bottomRight.Size = new Size(size, size);
          m_bottomRight.Position = new Point(Width - m_bottomRight.Width, Height - m_bottomRight.Height);

          m_topMid.Size = new Size(Width - m_topLeft.Width - m_topRight.Width, size);
          m_topMid.Position = new Point(m_topLeft.Width, 0);
          m_midLeft.Size = new Size(size, Height - m_topLeft.Height - m_bottomRight.Width);
          m_midLeft.Position = new Point(0, m_topLeft.Height);
          m_midRight.Size = new Size(size, Height - m_topRight.Height - m_bottomRight.Width);
          m_midRight.Position = new Point(Width - m_midRight.Width, m_topRight.Height);
          m_bottomMid.Size = new Size(Width - m_bottomLeft.Width - m_bottomRight.Width, size);
          m_bottomMid.Position = new Point(m_bottomLeft.Width, Height - m_bottomMid.Height);

          if (m_midMid.Image != null) {
            m_midMid.Position = new Point(m_midLeft.Width, m_topMid.Height);
            m_midMid.Size = new Size(Width - m_midLeft.Width - m_midRight.Width,
                                     Height - m_topMid.Height - m_bottomMid.Height);
          }
        }

        // Keeps the highlight overlay exactly covering the panel after a resize.
        if (m_highlighter != null) {
          m_highlighter.Size = value;
        }
      }
    }

    /// <summary>
    /// The width comes from the default top-left image's height and the height from its width, each
    /// times 2.1. A 40x40 image gives 84x84.
    /// </summary>
    private Size MinPanelSize {
      get { return new Size((int)(GFXLibrary.store_panel_TL.Height * 2.1f), (int)(GFXLibrary.store_panel_TL.Width * 2.1f)); }
    }

    /// <summary>
    /// The first assignment, even to false, builds the overlay at the current size. Later
    /// assignments only toggle its visibility.
    /// </summary>
    public bool IsHighligthed {
      set {
        if (m_highlighter == null) {
          m_highlighter = new TouchStorePanel(Size);
          m_highlighter.createHighlight();
          addControl(m_highlighter);
        }

        m_isHighlighted = value;
        m_highlighter.Visible = value;
      }
    }

    /// <summary>
    /// Each true assignment installs a fresh looping ping-pong easing controller that runs for 1.25
    /// per leg. False removes the controller by passing null.
    /// </summary>
    public bool IsPulsing {
      get { return m_isPulsing; }
      set {
        m_isPulsing = value;
        if (m_isPulsing) {
          Color highlightColor = Color.FromArgb(177, 246, 58);
          EaseController pulseController = new EaseMoveByColorTo(EaseController.EaseEquation.QUAD,
                                                                 EaseController.EaseDirection.INOUT,
                                                                 EaseController.EaseLoop.PINGPONG,
                                                                 1.25f,
                                                                 new Point(0, -10),
                                                                 highlightColor);
          SetEasingController(pulseController);
        }
        else {
          SetEasingController(null);
        }
      }
    }

    public override Point Position {
      get {
        return base.Position;
      }
      set {
        base.Position = value;
        // The double toggle leaves IsPulsing as it was but rebuilds the easing state after the
        // move. A pulsing panel gets a new controller, and a still panel ends with none.
        IsPulsing = !IsPulsing;
        IsPulsing = !IsPulsing;
      }
    }

    /// <summary>
    /// Each call adds another button. The square side is a quarter of the panel height, and the
    /// button pokes 10% past the right edge. Height 200 gives 50x50 at x = Width - 45.
    /// </summary>
    public CSDButton AddCloseButton(CSD_ClickDelegate clickDelegate) {
      CSDButton closeBtn = new CSDButton();
      closeBtn.ImageNorm = GFXLibrary.store_circle_cross;
      closeBtn.Size = new Size(Height / 4, Height / 4);
      closeBtn.Position = new Point(Width - (int)(closeBtn.Width * 0.9f), 0);
      closeBtn.setClickDelegate(clickDelegate);
      closeBtn.animationType = CSDControl.ButtonAnimationTypes.EASE;
      addControl(closeBtn);

      return closeBtn;
    }

    /// <summary>
    /// Only the first call positions the button: centred horizontally, with top Y = Height - panel
    /// padding Y - half the button's padding Y. Later calls resize it, retext it and rebind the
    /// click handler, but leave its position alone.
    /// </summary>
    public TouchStoreButton AddButton(string btnText, Size btnSize, CSD_ClickDelegate clickDelegate) {
      if (m_button == null) {
        m_button = new TouchStoreButton(btnSize);
        m_button.Position = new Point(Width / 2 - m_button.Width / 2,
                                      Height - GetPadding().Y - m_button.GetPadding().Y/2);
        m_button.SetText(btnText);
        m_button.setClickDelegate(clickDelegate);
        m_button.animationType = CSDControl.ButtonAnimationTypes.EASE;
        addControl(m_button);
      }
      else {
        m_button.Size = btnSize;
        m_button.SetText(btnText);
        m_button.setClickDelegate(clickDelegate);
      }

      return m_button;
    }

    /// <summary>
    /// 55% of the current corner side, so a 40-pixel corner gives (22, 22).
    /// </summary>
    public virtual Point GetPadding() {
      return new Point((int)(m_topLeft.Width * 0.55f), (int)(m_topLeft.Height * .55f));
    }

    public override Color GetColor() {
      return m_color;
    }

    public override void SetColor(Color color) {
      Color = color;
    }

    /// <summary>
    /// Does nothing until IsHighligthed has created the overlay.
    /// </summary>
    public void SetHighlightColor(Color color) {
      if (m_highlighter != null) {
        m_highlighter.SetColor(color);
      }
    }

    /// <summary>
    /// Removes every child, including the button, badge and highlight, then rebuilds the default
    /// slices. The badge, warning and highlight fields are reset so they are created again on demand.
    /// </summary>
    public void ClearPanel() {
      clearControls();
      m_button = null;
      m_notificationImg = null;
      m_warningImg = null;
      m_highlighter = null;

      createPanel(GFXLibrary.store_panel_TL, GFXLibrary.store_panel_TM, GFXLibrary.store_panel_TR,
                  GFXLibrary.store_panel_ML, GFXLibrary.store_panel_MM, GFXLibrary.store_panel_MR,
                  GFXLibrary.store_panel_BL, GFXLibrary.store_panel_BM, GFXLibrary.store_panel_BR);
    }

    public void CenterPanel() {
      // Goes through the Position setter, so any pulse animation is rebuilt for the new position.
      Position = new Point(UnityEngine.Screen.width / 2 - Width / 2, UnityEngine.Screen.height / 2 - Height / 2);
    }

    /// <summary>
    /// The default badge side is a fifth of the panel height.
    /// </summary>
    public CSDImage SetAmountIndicator(int amount) {
      return SetAmountIndicator(new Size(Height / 5, Height / 5), amount);
    }

    public CSDImage SetAmountIndicator(Size size, int amount) {

      Color postiveAmountIndicatorColor = Color.FromArgb(84, 221, 10);
      Color negativeAmountIndicatorColor = Color.FromArgb(255, 216, 10);

      // The badge is placed only when first created: at the left edge, three quarters of its
      // height down. Later calls resize it in place.
      if (m_notificationImg == null) {
        m_notificationImg = new CSDImage();
        m_notificationImg.Image = GFXLibrary.store_circle;
        m_notificationImg.Size = size;
        m_notificationImg.Position = new Point(0, (int)(m_notificationImg.Height * .75f));
        addControl(m_notificationImg);
      }
      else {
        m_notificationImg.Size = size;
      }

      // The amount label is rebuilt on every call. It uses a font of 32.5% of the badge height and
      // a centred box of 60% x 40%, so a 50-pixel badge gets a 30x20 label at (10, 15) with font
      // 16.
      m_notificationImg.clearControls();
      CSDLabel amountLabel = CSDLabel.ButtonText();
      amountLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
      amountLabel.SetColor(AssetLoader.styleManager.DarkTextColor());
      amountLabel.Font = FontManager.GetFont("Arial", (int)(m_notificationImg.Height * .325f), FontStyle.Regular);
      amountLabel.Text = amount.ToString("N", GameEngine.NFI);
      amountLabel.Size = new Size((int)(m_notificationImg.Width * 0.6f), (int)(m_notificationImg.Height * 0.4f));
      amountLabel.Position = new Point(m_notificationImg.Width / 2 - amountLabel.Width / 2,
                                       m_notificationImg.Height / 2 - amountLabel.Height / 2);
      amountLabel.FitTextInSize();

      m_notificationImg.addControl(amountLabel);

      // Positive amounts tint the badge green; zero and negatives tint it yellow.
      if (amount > 0) {
        m_notificationImg.SetColor(postiveAmountIndicatorColor);
      }
      else {
        m_notificationImg.SetColor(negativeAmountIndicatorColor);
      }
      return m_notificationImg;
    }

    /// <summary>
    /// Created once, mirroring the badge at the right edge with a "!" label. Later calls return the
    /// existing circle unchanged.
    /// </summary>
    public CSDImage AddWarningCircle() {
      if (m_warningImg == null) {
        m_warningImg = new CSDImage();
        m_warningImg.Image = GFXLibrary.store_circle;
        m_warningImg.Size = new Size(Height / 5, Height / 5);
        m_warningImg.Position = new Point(Width - m_warningImg.Width, (int)(m_warningImg.Height * .75f));
        m_warningImg.SetColor(ARGBColors.OrangeRed);
        addControl(m_warningImg);

        CSDLabel warningLabel = CSDLabel.ButtonText();
        warningLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
        warningLabel.SetColor(AssetLoader.styleManager.LightTextColor());
        warningLabel.Font = FontManager.GetFont("Arial", (int)(m_warningImg.Height * .65f), FontStyle.Regular);
        warningLabel.Text = "!";
        warningLabel.Size = m_warningImg.Size;
        warningLabel.Position = new Point(m_warningImg.Width / 2 - warningLabel.Width / 2,
                                         m_warningImg.Height / 2 - warningLabel.Height / 2);
        warningLabel.FitTextInSize();
        m_warningImg.addControl(warningLabel);
      }
      return m_warningImg;
    }

    /// <summary>
    /// The overlay panel is first built with the default slices. Clearing them and rebuilding into
    /// the same slice fields means Alpha, Color and Size then act on the highlight images.
    /// </summary>
    private void createHighlight() {
      clearControls();

      createPanel(GFXLibrary.store_panel_highlight_TL, GFXLibrary.store_panel_highlight_TM, GFXLibrary.store_panel_highlight_TR,
                  GFXLibrary.store_panel_highlight_ML, GFXLibrary.store_panel_highlight_MM, GFXLibrary.store_panel_highlight_MR,
                  GFXLibrary.store_panel_highlight_BL, GFXLibrary.store_panel_highlight_BM, GFXLibrary.store_panel_highlight_BR);
    }

    private void createPanel(BaseImage TL_Image, BaseImage TM_Image, BaseImage TR_Image,
                           BaseImage ML_Image, BaseImage MM_Image, BaseImage MR_Image,
                           BaseImage BL_Image, BaseImage BM_IMage, BaseImage BR_Image) {
      
      // With a 40-wide top-left image, the minimum is 84x84. A 60x200 panel is below it, so the
      // corner side becomes min(30, 100) = 30.
      int width = TL_Image.Width;
      if (Width < MinPanelSize.Width || Height < MinPanelSize.Height) {
        width = Math.Min(Width / 2, Height / 2);
      }
      m_topLeft.Image = TL_Image;
      m_topLeft.Size = new Size(width, width);
      m_topLeft.Position = new Point(0, 0);
      addControl(m_topLeft);

      m_topRight.Image = TR_Image;
      m_topRight.Size = new Size(width, width);
      m_topRight.Position = new Point(Width - m_topRight.Width, 0);
      addControl(m_topRight);

      m_bottomLeft.Image = BL_Image;
      m_bottomLeft.Size = new Size(width, width);
      m_bottomLeft.Position = new Point(0, Height - m_bottomLeft.Height);
      addControl(m_bottomLeft);

      m_bottomRight.Image = BR_Image;
      m_bottomRight.Size = new Size(width, width);
      m_bottomRight.Position = new Point(Width - m_bottomRight.Width, Height - m_bottomRight.Height);
      addControl(m_bottomRight);

      // Edges are sized after the corners because they fill the gaps between them. For Width 300,
      // Height 200 and 40-pixel corners, the top edge is 220x40 at (40, 0) and the side edges are
      // 40x120 at y = 40.
      m_topMid.Image = TM_Image;
      m_topMid.Size = new Size(Width - m_topLeft.Width - m_topRight.Width, width);
      m_topMid.Position = new Point(m_topLeft.Width, 0);
      addControl(m_topMid);

      m_midLeft.Image = ML_Image;
      m_midLeft.Size = new Size(width, Height - m_topLeft.Height - m_bottomLeft.Width);
      m_midLeft.Position = new Point(0, m_topLeft.Height);
      addControl(m_midLeft);

      m_midRight.Image = MR_Image;
      m_midRight.Size = new Size(width, Height - m_topRight.Height - m_bottomRight.Width);
      m_midRight.Position = new Point(Width - m_midRight.Width, m_topRight.Height);
      addControl(m_midRight);

      m_bottomMid.Image = BM_IMage;
      m_bottomMid.Size = new Size(Width - m_bottomLeft.Width - m_bottomRight.Width, width);
      m_bottomMid.Position = new Point(m_bottomLeft.Width, Height - m_bottomMid.Height);
      addControl(m_bottomMid);

      // A null centre image leaves the middle empty, and it is then skipped by Alpha and Color.
      // Otherwise it fills the inner area, 220x120 at (40, 40) in the example above.
      if (MM_Image != null) {
        m_midMid.Image = MM_Image;
        m_midMid.Size = new Size(Width - m_midLeft.Width - m_midRight.Width,
                                 Height - m_topMid.Height - m_bottomMid.Height);
        m_midMid.Position = new Point(m_midLeft.Width, m_topMid.Height);
        addControl(m_midMid);
      }

    }
  }
}
