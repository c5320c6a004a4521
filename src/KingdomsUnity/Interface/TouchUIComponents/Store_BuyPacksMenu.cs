/*
 * Builds touch-store panels: a horizontally scrolling menu of card-pack offers, the pack tile it
 * holds (buy or open), and a tile for one crowns product. The menu's constructor lays out a
 * clipped viewport, an inner content strip, a click-through drag overlay and two arrow hints.
 * PopulateMenu rebuilds the strip by walking PacksOrder and adding one Store_CardPackItem per
 * category with a buyable offer, widening the strip as it goes. The overlay calls onDrag, which
 * clamps the strip inside the viewport and toggles the arrows. Both tile types lay out their parts
 * bottom-up: button, then label, then image, each placed from the one below, so that order must be
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using UnityEngine;
using CommonTypes;
using static CommonTypes.CardTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.Menu;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.TouchUIComponents
{
  /// <summary>
  /// Store menu that lays buyable card packs side by side in a strip the player drags horizontally.
  /// </summary>
  class Store_BuyPacksMenu : StoreMenu
  {
    // Content
    CSDControl m_content_ClipRect;
    /// <summary>
    /// Strip holding the tiles; its X is the scroll offset (0 at the left edge, negative when
    /// scrolled right) and its Width grows as tiles are added.
    /// </summary>
    CSDControl m_content;
    /// <summary>
    /// Covers the viewport and is click-through, so taps still reach the tiles while drag deltas
    /// drive onDrag.
    /// </summary>
    CSDDragPanel m_dragOverlay;
    CSDImage m_leftArrowImg;
    CSDImage m_rightArrowImg;
    List<Store_CardPackItem> m_items;
    /// <summary>
    /// Fixed at construction: a quarter of the menu width wide and 62.5% of the strip height tall.
    /// </summary>
    Size m_itemSize;

    public Store_BuyPacksMenu()
    {
      this.AddTopBar(SK.Text("TOUCH_Z_BuyCardPacks", "Buy Card Packs").ToUpper());
      this.AddBackButton();
      this.AddCloseButton();
      this.AddCrownsIndicator();

      m_items = new List<Store_CardPackItem>();

      m_content_ClipRect = new CSDControl();
      m_content_ClipRect.Width = this.Width;
      // The viewport fills the menu below the top bar, and the ClipRect hides tiles scrolled
      // outside it.
      m_content_ClipRect.Height = this.Height - m_topBar.Height;
      m_content_ClipRect.Position = new Point(0, m_topBar.Rectangle.Bottom);
      m_content_ClipRect.ClipRect = new Rectangle(0, 0, m_content_ClipRect.Width, m_content_ClipRect.Height);
      this.addControl(m_content_ClipRect);

      m_content = new CSDControl();
      // Starts empty; PopulateMenu gives it its real width.
      m_content.Width = 0;
      m_content.Height = m_content_ClipRect.Height;
      m_content_ClipRect.addControl(m_content);

      m_dragOverlay = new CSDDragPanel();
      m_dragOverlay.Position = m_content_ClipRect.Position;
      m_dragOverlay.Size = m_content_ClipRect.Size;
      m_dragOverlay.clickThrough = true;
      m_dragOverlay.setValueChangeDelegate(onDrag);
      this.addControl(m_dragOverlay);

      // Both arrows are a third of the menu height tall and take their width from the right arrow
      // image's aspect ratio, e.g. height 600 gives 198 tall and, at ratio 0.5, 99 wide.
      float arrowRatio = (float)GFXLibrary.store_green_arrow_right.Width / (float)GFXLibrary.store_green_arrow_right.Height;
      int arrowSize = (int)(this.Height * 0.33f);
      m_leftArrowImg = new CSDImage();
      m_leftArrowImg.Image = GFXLibrary.store_green_arrow_left;
      m_leftArrowImg.Size = new Size((int)(arrowSize * arrowRatio), arrowSize);
      m_leftArrowImg.Position = new Point(0, m_content_ClipRect.Height / 2 - m_leftArrowImg.Height / 2);
      m_leftArrowImg.Visible = false;
      m_content_ClipRect.addControl(m_leftArrowImg);

      m_rightArrowImg = new CSDImage();
      m_rightArrowImg.Image = GFXLibrary.store_green_arrow_right;
      m_rightArrowImg.Size = new Size((int)(arrowSize * arrowRatio), arrowSize);
      m_rightArrowImg.Position = new Point(this.Width - m_rightArrowImg.Width, m_content_ClipRect.Height / 2 - m_rightArrowImg.Height / 2);
      // The strip width is still 0 here, so the right arrow starts hidden until onDrag runs.
      m_rightArrowImg.Visible = m_content.Width > m_content_ClipRect.Width;
      m_content_ClipRect.addControl(m_rightArrowImg);

      m_itemSize = new Size((int)(this.Width * 0.25f), (int)(m_content.Height * 0.625f));
    }

    /// <summary>
    /// Rebuilds the strip from scratch; showRevealAnimation makes tiles start one menu height below
    /// and ease up in a stagger.
    /// </summary>
    public void PopulateMenu(bool showRevealAnimation)
    {
      ClearMenu();
      UpdateCrowns();

      // Saved and written back at the end so a rebuild keeps the current scroll offset;
      // ResetContentPosition is the way back to the start.
      int startingX = m_content.X;

      // Width doubles as a running cursor: each tile goes at the current width, then the width
      // grows by the tile. With menu width 1000 the margin is 50; 250-wide tiles land at 50, 300,
      // 550, and three tiles give 50 + 750 + 50 = 850.
      int startingOffset = this.Width / 20;
      m_content.Width = startingOffset;

      float delay = 0;
      float delayIncrement = 0.1f;

      foreach (string category in PacksOrder)
      {
        // Moves the tile up by the menu height over 0.4 s; the delay advances 0.1 s per category
        // before the buyable check, so a skipped category still adds 0.1 s to the stagger.
        EaseController easeController = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.4f, new Point(0, -this.Height));
        easeController.AddDelay(delay);
        delay += delayIncrement;

        // Determine if this pack category has items for purchase
        CardOffer offerInfo = GameEngine.Instance.cardPackManager.getBuyablePackInCategory(category);

        // Categories with nothing buyable get no tile and add no width.
        if (offerInfo.Buyable == 0)
          continue;

        // Instantiate the pack item
        Store_CardPackItem packItem = new Store_CardPackItem(offerInfo, false, m_itemSize, Store_CardPackItem.PackAction.Buying);

        // Position it
        if (showRevealAnimation)
        {
          packItem.X = m_content.Width;
          // Starts one menu height below its resting line so the upward ease ends with the tile
          // centred in the strip.
          packItem.Y = (m_content.Height / 2 - packItem.Height / 2) + Height;
          packItem.SetEasingController(easeController);
        }
        else
        {
          packItem.Position = new Point(m_content.Width, m_content.Height / 2 - packItem.Height / 2);
        }

        // Add it to the menu content
        m_content.addControl(packItem);

        // Extend the content width
        m_content.Width += packItem.Width;

        // Tracked so ClearMenu can remove exactly these tiles.
        m_items.Add(packItem);

      }

      // Trailing margin matching the leading one.
      m_content.Width += startingOffset;
      m_content.X = startingX;
    }

    /// <summary>
    /// Removes only the tiles listed in m_items and zeroes the width, so a later onDrag sees an
    /// empty strip and centres it.
    /// </summary>
    public void ClearMenu()
    {
      foreach (Store_CardPackItem item in m_items)
      {
        m_content.removeControl(item);
      }
      m_items.Clear();

      m_content.Width = 0;
    }

    /// <summary>
    /// Scrolls back to the leftmost position.
    /// </summary>
    public void ResetContentPosition()
    {
      m_content.X = 0;
    }

    /// <summary>
    /// Runs on drag changes from the overlay. A strip narrower than the viewport is centred and
    /// both arrows hidden, e.g. viewport 1000 and strip 850 give X = 500 - 425 = 75.
    /// </summary>
    void onDrag()
    {
      if (m_content.Width < m_content_ClipRect.Width)
      {
        m_content.X = m_content_ClipRect.Width / 2 - m_content.Width / 2;
        m_leftArrowImg.Visible = false;
        m_rightArrowImg.Visible = false;
        return;
      }

      // Caps each step at a tenth of the Unity screen's pixel width so one large delta can't fling
      // the strip.
      int clipOffset   = Screen.width / 10;
      int pendingXDiff = 0;

      // Without a held pointer the step stays 0 and the call only re-clamps the current position.
      if (InterfaceMgr.mouseDownOnDraggable)
      {
        pendingXDiff = Mathf.Clamp(m_dragOverlay.XDiff, -clipOffset, clipOffset);
      }

      // X is kept within [viewport width - strip width, 0], e.g. viewport 1000 and strip 1300
      // allow -300 to 0, so neither end of the strip leaves a gap.
      m_content.Position = new Point(Mathf.Clamp(m_content.X + pendingXDiff, m_content_ClipRect.Width - m_content.Width, 0), m_content.Position.Y);

      // A margin of a twelfth of the menu width hides an arrow near its edge: with width 1200 the
      // left arrow shows only once X is below -100, and the right arrow only while more than 100
      // pixels of strip lie past the right edge.
      int dragMinThreshold = -(Width / 12);
      m_leftArrowImg.Visible  = m_content.X < dragMinThreshold;
      m_rightArrowImg.Visible = m_content.Width + m_content.X + dragMinThreshold > Width;
    }

    /// <summary>
    /// Order in which categories appear; only categories in this list are shown.
    /// </summary>
    public static string[] PacksOrder = new[] { "PLATINUM", "EXCLUSIVE", "RANDOM", "SUPERRANDOM", "ULTIMATERANDOM", "FARMING", "INDUSTRY", "CASTLE", "DEFENCE", "ARMY", "RESEARCH" };
  }

  /// <summary>
  /// Panel for one card-pack offer, either bought or opened depending on PackAction.
  /// </summary>
  class Store_CardPackItem : TouchStorePanel
  {
    CardOffer m_offerInfo;
    CSDImage m_packImg;
    CSDLabel m_packNameLbl;
    TouchStoreButton m_actionBtn;
    PackAction m_packAction;

    public enum PackAction { Buying, Opening }

    public Store_CardPackItem(CardOffer offerInfo, bool isBuying, Size size, PackAction action)
      : base(size)
    {
      m_offerInfo = offerInfo;
      m_packAction = action;

      SetColor(TouchStorePanel.Green);
      animationType = ButtonAnimationTypes.EASE;

      // Action button
      m_actionBtn = new TouchStoreButton(new Size((int)(this.Width * 0.75f), (int)(this.Height * 0.25f)));
      m_actionBtn.SetColor(TouchStoreButton.Green);
      m_actionBtn.Position = new Point(this.Width / 2 - m_actionBtn.Width / 2, this.Height - GetPadding().Y - m_actionBtn.GetPadding().Y / 2);

      this.addControl(m_actionBtn);

      // The whole panel takes the tap, not just the button: buying tiles show the crown cost with
      // a coin and open the purchase popup, opening tiles show "Open" and open the pack-opening
      // screen.
      if (m_packAction == PackAction.Buying)
      {
        // Click action
        setClickDelegate(buyPack);

        m_actionBtn.SetTextAndImage(m_offerInfo.CrownCost.ToString("N", GameEngine.NFI), GFXLibrary.store_coin);
      }
      else
      {
        // Click action
        setClickDelegate(openPack);

        m_actionBtn.SetText(SK.Text("MailScreen_Open", "Open"));
      }

      m_actionBtn.SetLabelColor(AssetLoader.styleManager.LightTextColor());
      m_actionBtn.SetLabelDropshadow(AssetLoader.styleManager.DarkTextColor());

      // Pack Name
      string packNameStringID = GameEngine.Instance.cardPackManager.getCardPackLocalizedStringID(m_offerInfo.Category);
      m_packNameLbl = CSDLabel.ButtonText();
      m_packNameLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
      m_packNameLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
      m_packNameLbl.Font = FontManager.GetFont("Arial", (float)(Height / 16), FontStyle.Regular);
      m_packNameLbl.Text = SK.Text(packNameStringID);
      m_packNameLbl.Width = Width - (int)(GetPadding().X * 1.625f);
      // Label height is the size Unity's GUIStyle.CalcSize reports for a newline in this font;
      // FitTextInSize then fits the name into that box.
      Vector2 lineSize = m_packNameLbl.FontUnityStyle.CalcSize(new GUIContent("\n"));
      m_packNameLbl.Height = (int)lineSize.y;
      m_packNameLbl.FitTextInSize();

      // Takes the higher of two spots, just above the button (overlapping it by 90% of its
      // padding) or just above the bottom padding, so the name never sinks into the padding.
      int nameY = Math.Min(m_actionBtn.Rectangle.Top - m_packNameLbl.Height + (int)(m_actionBtn.GetPadding().Y * 0.9f), this.Height - GetPadding().Y - m_packNameLbl.Height);
      m_packNameLbl.Position = new Point(Width / 2 - m_packNameLbl.Width / 2, nameY);

      this.addControl(m_packNameLbl);

      // Pack image
      BaseImage packImage = GameEngine.Instance.cardPackManager.getCardPackBaseImage(offerInfo.Category);
      // The image's longest edge is scaled to the label's top and its bottom rests on the label,
      // e.g. label top 300 and a 200x400 image give scale 0.75, size 150x300, Y 0.
      float longestImageEdge = Math.Max(packImage.Width, packImage.Height);
      float scale = (float)(m_packNameLbl.Rectangle.Top) / longestImageEdge;
      m_packImg = new CSDImage();
      m_packImg.Image = packImage;
      m_packImg.Size = new Size((int)(packImage.Width * scale), (int)(packImage.Height * scale));
      m_packImg.Position = new Point(Width / 2 - m_packImg.Width / 2, m_packNameLbl.Rectangle.Top - m_packImg.Height);

      this.addControl(m_packImg);

      // Get the amount of packs player currently owns
      int ownedPacks = GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory(offerInfo.Category);

      // Update the amount indicator with the amount of packs
      this.SetAmountIndicator(ownedPacks);
    }

    /// <summary>
    /// Opens the purchase popup nested over the current touch screen state.
    /// </summary>
    void buyPack()
    {
      // Open popup menu, populating it with blister pack
      InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenStates.Menu.ScreenState_Store_BuyPacksPopup(m_offerInfo));
    }

    /// <summary>
    /// Opens the pack-opening screen nested over the current state.
    /// </summary>
    void openPack()
    {
      InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_OpenPackAdvanced(m_offerInfo));
    }

  }

  /// <summary>
  /// Panel for one crowns product, optionally showing a sale bonus and a badge.
  /// </summary>
  class Store_CrownsItem : TouchStorePanel
  {
    CSDImage m_productImg;
    CSDLabel m_amountLbl;
    TouchStoreButton m_buyBtn;
    CSDImage m_valueImg;
    ProductInfo m_productInfo;

    public Store_CrownsItem(ProductInfo productInfo, Size size, bool isSaleActive)
      : base(size)
    {
      this.SetColor(TouchStorePanel.Green);
      animationType = ButtonAnimationTypes.EASE;

      m_productInfo = productInfo;

      // Buy button
      m_buyBtn = AddButton(productInfo.Currency, new Size((int)(this.Width * 0.6f), (int)(this.Height * 0.3f)), null);
      m_buyBtn.SetColor(TouchStoreButton.Green);

      // Amount label
      m_amountLbl = CSDLabel.ButtonText();
      m_amountLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
      m_amountLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
      m_amountLbl.Font = FontManager.GetFont("Arial", (float)(Height / 8), FontStyle.Regular);
      m_amountLbl.Text = productInfo.Crowns.ToString("N", GameEngine.NFI) + " " + SK.Text("BuyCrownsPanel_Crowns", "Crowns");
      m_amountLbl.Width = Width - (int)(GetPadding().X * 1.75f);
      m_amountLbl.FitTextOnRow();
      m_amountLbl.Height = m_amountLbl.TextSize.Height;

      int labelY = Math.Min(m_buyBtn.Rectangle.Top - m_amountLbl.Height + (int)(m_buyBtn.GetPadding().Y * 0.9f), this.Height - GetPadding().Y - m_amountLbl.Height);
      // Sits with its bottom just above the button top, with a 10% extra gap offset by the
      // button's padding.
      m_amountLbl.Position = new Point(Width / 2 - m_amountLbl.Width / 2, m_buyBtn.Rectangle.Top - (int)(m_amountLbl.Height * 1.1f) + m_buyBtn.GetPadding().Y);

      this.addControl(m_amountLbl);

      CSDLabel lbl_BestValue = null;
      // During a sale the new total takes the label's spot in normal style, and the original
      // amount moves above it, smaller, underlined, half transparent and struck through. Example:
      // 1000 crowns at salePercentage 20 adds 200 and shows 1,200 under a struck 1,000.
      if (isSaleActive)
      {
        int bonusCrowns = productInfo.Crowns + getBonusCrowns();

        lbl_BestValue = CSDLabel.ButtonText();
        lbl_BestValue.Alignment = CSD_Text_Alignment.CENTER_CENTER;
        lbl_BestValue.SetColor(AssetLoader.styleManager.DarkTextColor());
        lbl_BestValue.Font = FontManager.GetFont("Arial", m_amountLbl.FontUnityStyle.fontSize, FontStyle.Regular);
        lbl_BestValue.Text = bonusCrowns.ToString("N", GameEngine.NFI) + " " + SK.Text("BuyCrownsPanel_Crowns", "Crowns");
        lbl_BestValue.Width = Width - (int)(GetPadding().X * 1.75f);
        lbl_BestValue.FitTextOnRow();
        lbl_BestValue.Height = m_amountLbl.TextSize.Height;
        lbl_BestValue.X = Width / 2 - lbl_BestValue.Width / 2;
        lbl_BestValue.Y = m_amountLbl.Y;

        this.addControl(lbl_BestValue);
        m_amountLbl.Font = FontManager.GetFont("Arial", lbl_BestValue.FontUnityStyle.fontSize * 0.65f, FontStyle.Underline);

        m_amountLbl.SetColor(Color.FromArgb(125, 0, 0, 0));
        m_amountLbl.Y = lbl_BestValue.Rectangle.Top - m_amountLbl.Height;
        // Spaces are padded in so the stroke runs slightly past the digits.
        m_amountLbl.Text = strikethrough(" "+m_amountLbl.Text+" ");
      }
      // Product image
      BaseImage productImage = getProductImage();
      float longestImageEdge = Math.Max(productImage.Width, productImage.Height);
      float scale = (Math.Min(this.Width, m_amountLbl.Rectangle.Top) * 0.9f) / longestImageEdge;
      m_productImg = new CSDImage();
      m_productImg.Image = productImage;
      m_productImg.Size = new Size((int)(productImage.Width * scale), (int)(productImage.Height * scale));
      labelY = m_amountLbl.Rectangle.Top / 2 - m_productImg.Height / 2 + GetPadding().Y / 4;
      m_productImg.Position = new Point(Width / 2 - m_productImg.Width / 2, labelY);

      this.addControl(m_productImg);
    }

    /// <summary>
    /// Disabled panels stay visible at half alpha; the badge is dimmed too when one exists.
    /// </summary>
    public void SetActive(bool isActive)
    {
      this.Enabled = isActive;

      if (isActive)
      {
        // Reset alpha
        this.Alpha = 1;
        m_buyBtn.Alpha = 1;
        m_productImg.Alpha = 1;
        if (m_valueImg != null)
        {
          m_valueImg.Alpha = 1;
        }
      }
      else
      {
        // Set alpha
        this.Alpha = 0.5f;
        m_buyBtn.Alpha = 0.5f;
        m_productImg.Alpha = 0.5f;
        if (m_valueImg != null)
        {
          m_valueImg.Alpha = 0.5f;
        }
      }
    }
    /// <summary>
    /// Appends the combining long stroke overlay U+0336 after every character, so each glyph
    /// renders crossed out.
    /// </summary>
    string strikethrough(string s)
    {
      string result = string.Empty;
      foreach (char c in s)
      {
        result = result + c + '\u0336';
      }
      return result;
    }

    /// <summary>
    /// Replaces any earlier badge, so this and SetAsMostPopular leave only the last one applied.
    /// The badge overhangs the top-right corner: 15% of its width past the right edge and a sixth
    /// of its height above the top.
    /// </summary>
    public void SetAsBestValue()
    {
      if (m_valueImg != null)
        this.removeControl(m_valueImg);

      m_valueImg = new CSDImage();
      m_valueImg.Image = GFXLibrary.store_crowns_popular;
      m_valueImg.Size = new Size((int)(this.Width * 0.4f), (int)(this.Width * 0.4f));
      m_valueImg.Position = new Point(Width - (int)(m_valueImg.Width * 0.85f), -m_valueImg.Height / 6);

      this.addControl(m_valueImg);

      CSDLabel lbl_BestValue = CSDLabel.ButtonText();
      lbl_BestValue.Alignment = CSD_Text_Alignment.CENTER_CENTER;
      lbl_BestValue.Font = FontManager.GetFont("Arial", (float)(m_valueImg.Height / 4), FontStyle.Regular);
      lbl_BestValue.SetColor(AssetLoader.styleManager.LightTextColor());
      lbl_BestValue.Text = SK.Text("TOUCH_Z_BestValue", "Best Value");
      lbl_BestValue.Width = (int)(m_valueImg.Width * 0.5f);
      lbl_BestValue.Height = (int)(m_valueImg.Height * 0.35f);
      lbl_BestValue.Position = new Point(m_valueImg.Width / 2 - lbl_BestValue.Width / 2, m_valueImg.Height / 2 - lbl_BestValue.Height / 2);
      lbl_BestValue.FitTextInSize();

      m_valueImg.addControl(lbl_BestValue);
    }

    /// <summary>
    /// Same badge image and placement as SetAsBestValue, with different text.
    /// </summary>
    public void SetAsMostPopular()
    {
      if (m_valueImg != null)
        this.removeControl(m_valueImg);

      m_valueImg = new CSDImage();
      m_valueImg.Image = GFXLibrary.store_crowns_popular;
      m_valueImg.Size = new Size((int)(this.Width * 0.4f), (int)(this.Width * 0.4f));
      m_valueImg.Position = new Point(Width - (int)(m_valueImg.Width * 0.85f), -m_valueImg.Height / 6);

      this.addControl(m_valueImg);

      CSDLabel lbl_MostPopular = CSDLabel.ButtonText();
      lbl_MostPopular.Alignment = CSD_Text_Alignment.CENTER_CENTER;
      lbl_MostPopular.Font = FontManager.GetFont("Arial", (float)(m_valueImg.Height / 4), FontStyle.Regular);
      lbl_MostPopular.SetColor(AssetLoader.styleManager.LightTextColor());
      lbl_MostPopular.Text = SK.Text("TOUCH_Z_MostPopular", "Most Popular");
      lbl_MostPopular.Width = (int)(m_valueImg.Width * 0.5f);
      lbl_MostPopular.Height = (int)(m_valueImg.Height * 0.35f);
      lbl_MostPopular.Position = new Point(m_valueImg.Width / 2 - lbl_MostPopular.Width / 2, m_valueImg.Height / 2 - lbl_MostPopular.Height / 2);
      lbl_MostPopular.FitTextInSize();

      m_valueImg.addControl(lbl_MostPopular);
    }

    /// <summary>
    /// Sale percentage of the base crowns, rounded to the nearest integer, e.g. 1000 at 15 gives
    /// 150.
    /// </summary>
    int getBonusCrowns()
    {
      return Mathf.RoundToInt((float)m_productInfo.Crowns * (float)GameEngine.Instance.World.salePercentage * 0.01f);
    }

    /// <summary>
    /// Product IDs 0 to 7 map to eight crown images; any other ID falls back to the question-mark
    /// image.
    /// </summary>
    BaseImage getProductImage()
    {
      switch (m_productInfo.ProductID)
      {
        case 0:
          return GFXLibrary.store_buy_crowns_1;
        case 1:
          return GFXLibrary.store_buy_crowns_2;
        case 2:
          return GFXLibrary.store_buy_crowns_3;
        case 3:
          return GFXLibrary.store_buy_crowns_4;
        case 4:
          return GFXLibrary.store_buy_crowns_5;
        case 5:
          return GFXLibrary.store_buy_crowns_6;
        case 6:
          return GFXLibrary.store_buy_crowns_7;
        case 7:
          return GFXLibrary.store_buy_crowns_8;
        default:
          return GFXLibrary.TouchHelpQuestionMark;
      }
    }
  }
}
