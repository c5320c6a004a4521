// References: CommonTypes, UnityEngine
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents{

  /// <summary>
  /// Used for displaying various data sorts.  The most common include [Header] [This/Local/From]  [Other/To/Market]  [Price]
  /// </summary>
  class ResourceItem: VerticalMenus.SideMenuItem{

    /// <summary>
    /// Resource set to GameResource.NONE turns the row into a header row (see IsHeader), which
    /// changes its colours, click handling and the text SetAmounts writes.
    /// </summary>
    public GameResource Resource { get; private set; }
    /// <summary>
    /// LocalAmount and TargetAmount are only assigned by SetAmounts on non-header rows, and they
    /// keep negative values as given even though these display as "?".
    /// </summary>
    public int LocalAmount { get; private set; }
    public int TargetAmount { get; private set; }

    int price;

    /// <summary>
    /// In transfer mode the price column is hidden, and the header's second column reads "At
    /// Target" instead of "At Exchange".
    /// </summary>
    bool isTransferMode;

    #region Controls

    CSDLabel fromAmountLbl, toAmountLbl, priceLbl;

    #endregion

    //constructor for element rows; inheriting sidemenuitem gives rectangle property
    public ResourceItem( GameResource resource, Size size, bool isTransferMode ){
      Resource = resource;
      Size = size;
      Icon = null;
      Text = string.Empty;
      this.isTransferMode = isTransferMode;

      //setup header colors
      if( IsHeader ){
        // Header rows get no animation and no click delegate, so they don't respond like the
        // selectable resource rows.
        animationType = ButtonAnimationTypes.NONE;
        setClickDelegate( null );
        SetColor( AssetLoading.AssetLoader.styleManager.ButtonNormalColor() );
      } else SetColor( AssetLoading.AssetLoader.styleManager.DarkTextColor() );//setup row colors
      Alpha = 0.95f;

      //setup resource icon
      CSDImage resourceImg = new CSDImage();
      resourceImg.Image = IsHeader ? null : GFXLibrary.GameResourceImage( resource );
      // The icon is a square 90% of the row height, centred vertically; for a 50-pixel row it is
      // 45x45 at y = 25 - 22 = 3, since both halves use integer division.
      resourceImg.Size = new Size( (int)(this.Height * 0.9f),(int)(this.Height * 0.9f) );
      resourceImg.Position = new Point( InterfaceMgr.border, this.Height/2 - resourceImg.Height/2 );
      addControl( resourceImg );

      //setup from column
      fromAmountLbl = CSDLabel.ButtonText();
      fromAmountLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
      fromAmountLbl.SetColor( AssetLoading.AssetLoader.styleManager.LightTextColor() );
      // The three columns take 0.35, 0.45 and 0.2 of the width left after subtracting the icon's
      // Rectangle.Bottom; for Width 300 and Bottom 48 that is 88, 113 and 50 after truncation.
      fromAmountLbl.Width = (int)((Width - resourceImg.Rectangle.Bottom)*0.35f);
      fromAmountLbl.Height = Height - InterfaceMgr.padding*2;
      // The columns are chained left to right: each label starts at the previous control's right
      // edge, so changing one width shifts every column after it.
      fromAmountLbl.Position = new Point( resourceImg.Rectangle.Right, InterfaceMgr.padding );
      addControl( fromAmountLbl );

      //setup to column
      toAmountLbl = CSDLabel.ButtonText();
      toAmountLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
      toAmountLbl.SetColor( AssetLoading.AssetLoader.styleManager.LightTextColor() );
      toAmountLbl.Width = (int)((Width - resourceImg.Rectangle.Bottom)*0.45f);
      toAmountLbl.Height = Height - InterfaceMgr.padding*2;
      toAmountLbl.Position = new Point( fromAmountLbl.Rectangle.Right, InterfaceMgr.padding );
      addControl( toAmountLbl );

      //setup price column
      priceLbl = CSDLabel.ButtonText();
      priceLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
      priceLbl.SetColor( AssetLoading.AssetLoader.styleManager.LightTextColor() );
      priceLbl.Width = (int)((Width - resourceImg.Rectangle.Bottom)*0.2f);
      priceLbl.Height = Height - InterfaceMgr.padding*2;
      priceLbl.Position = new Point( toAmountLbl.Rectangle.Right, InterfaceMgr.padding );
      addControl( priceLbl );

      //alter view if is transfer mode
      if( isTransferMode ){
        priceLbl.Visible = false;
        fromAmountLbl.X = resourceImg.Rectangle.Right + InterfaceMgr.padding;
        toAmountLbl.X = Width - toAmountLbl.Width - InterfaceMgr.padding;
      }
    }

    public bool IsHeader{ get{ return this.Resource == GameResource.NONE; } }

    /// <summary>
    /// The labels stay empty until this is called; on a header row the arguments are ignored and
    /// localized titles are shown instead.
    /// </summary>
    public void SetAmounts( int fromAmount, int toAmount, int price ){
      if( IsHeader){
        //text for header row
        fromAmountLbl.Font = FontManager.GetFont( "Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular );
        toAmountLbl.Font = FontManager.GetFont( "Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular );
        priceLbl.Font = FontManager.GetFont( "Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular );
        fromAmountLbl.Text = CommonTypes.SK.Text( "TRADE_Local", "Local" );
        if( isTransferMode )
          toAmountLbl.Text = CommonTypes.SK.Text( "MarketTradeScreen_At_Target","At Target" );
        else
          toAmountLbl.Text = CommonTypes.SK.Text( "TRADE_At_Exchange", "At Exchange" );
        priceLbl.Text = CommonTypes.SK.Text( "TRADE_Price", "Price" );
      }else{
        //text for normal rows
        fromAmountLbl.Font = FontManager.GetFont( "Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize(), FontStyle.Bold );
        toAmountLbl.Font = FontManager.GetFont( "Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize(), FontStyle.Bold  );
        priceLbl.Font = FontManager.GetFont( "Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize(), FontStyle.Bold  );
        // A negative amount or price is displayed as "?"; other values use the "N" format with
        // GameEngine.NFI.
        fromAmountLbl.Text = fromAmount >= 0  ?  fromAmount.ToString( "N", GameEngine.NFI ) : "?";
        toAmountLbl.Text = toAmount >= 0 ?  toAmount.ToString( "N", GameEngine.NFI ) : "?";
        priceLbl.Text = price >= 0 ? price.ToString( "N", GameEngine.NFI ) : "?";
        //store local, target and price values for Transfer or Trade screen to use
        LocalAmount = fromAmount;
        TargetAmount = toAmount;
        this.price = price;
      }
      //fit all the text on the row
      fromAmountLbl.FitTextOnRow();
      toAmountLbl.FitTextOnRow();
      priceLbl.FitTextOnRow();
    }

    bool isHighlighted = false;
    /// <summary>
    /// Highlighting sets gold at half alpha; clearing it restores DarkTextColor at 0.95, even on a
    /// header row that started with ButtonNormalColor.
    /// </summary>
    public bool IsHighlighted {
      set{
        isHighlighted = value;
        if( isHighlighted ){
          SetColor( ARGBColors.Gold );
          Alpha = 0.5f;
        }else {
          SetColor( AssetLoading.AssetLoader.styleManager.DarkTextColor() );
          Alpha = 0.95f;
        }
      }
    }

  }

}
