// References: CommonTypes, UnityEngine
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents{

  /// <summary>
  /// A rounded button that shows a trade category icon, with its tint changed by the highlight and
  /// enabled setters.
  /// </summary>
  class TradeFilterButton: CSDExtendingPanel{
    public TradeCategory Category { get; private set; }
    CSDImage categoryImg;

    public TradeFilterButton( TradeCategory tradeCategory, Size size ){
      Category = tradeCategory;
      Size = size;
      CreateRounded(); //extending panel function
      tint = AssetLoading.AssetLoader.styleManager.DarkTextColor();
      animationType = ButtonAnimationTypes.EASE;
      //create icon image
      categoryImg = new CSDImage();
      categoryImg.Image = getTradeCategoryImage( Category );
      categoryImg.Size = new Size( (int)(Height * 0.9f), (int)(Height * 0.9f));
      // The icon is a square 90% of the button height, centred both ways.
      categoryImg.Position = new Point( Width/2 - categoryImg.Width/2, Height/2 - categoryImg.Height/2 );
      addControl( categoryImg );
    }

    public bool IsHighlighted{
      get{ return isHighlighted; }
      set {
        isHighlighted = value;
        // Highlighting changes only the tint and leaves Alpha alone.
        tint = isHighlighted ? AssetLoading.AssetLoader.styleManager.ButtonNormalColor() : AssetLoading.AssetLoader.styleManager.DarkTextColor();
      }
    }
    bool isHighlighted = false;

    public bool IsEnabled{
      set{
        isEnabled = value;
        Enabled = value;
        // While highlighted, enabling or disabling leaves the tint and alpha as they are, so the
        // highlight colour stays; otherwise a disabled button turns DarkGray and both panel and
        // icon drop to half alpha.
        if( !IsHighlighted ){
          tint = isEnabled ? AssetLoading.AssetLoader.styleManager.DarkTextColor() : ARGBColors.DarkGray;
          Alpha = isEnabled? 1 : 0.5f;
          categoryImg.Alpha = isEnabled? 1 : 0.5f;
        }
      }
    }
    bool isEnabled = false;

    AssetLoading.BaseImage getTradeCategoryImage( TradeCategory category ){
      switch( category ){
        case TradeCategory.Stockpile:   return GFXLibrary.donate_type_resources;
        case TradeCategory.Food:        return GFXLibrary.donate_type_food;
        case TradeCategory.Weapons:     return GFXLibrary.donate_type_weapons;
        case TradeCategory.Banquet:     return GFXLibrary.donate_type_banquet;
        // Any category not listed here falls back to the same banquet image used for Banquet.
        default: return GFXLibrary.donate_type_banquet;
      }
    }

  }//class
}
