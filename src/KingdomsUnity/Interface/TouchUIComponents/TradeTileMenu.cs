/*
 * Shows a touch menu of resource tiles for moving goods from the local village (sourceID) to a
 * target village, either as a plain transfer or as trade against the target's exchange. Both Init
 * methods reset the menu, register getStockExchangeDataCallback and request the target's exchange
 * data. The callback stores the returned levels in cachedExchanges and then calls popuplateMenu,
 * which adds the category buttons and info circles; setTradeCategory then builds the tiles, whose
 * amounts and prices read that cache, so the reply must arrive before any tile is built. In
 * advanced trade mode the find-best buttons pick up to CLOSEST_SEARCH_NUMBER nearby capitals and
 * request their data. When that reply comes back, the callback runs the stored findPriceDelegate,
 * which chooses a capital and reinitialises trade mode against it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using AssetLoading;

using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;

using StockExchangePanel = Kingdoms.StockExchangePanel;

using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// Tile menu whose top row holds category buttons and info circles and whose content holds one
    /// tile per resource; the same instance is reinitialised in place whenever the target or the
    /// mode changes.
    /// </summary>
    internal class TradeTileMenu : HorizontalTileMenu
    {
        // source and target villages
        private int sourceID;
        private int targetID;

        #region Buttons

        // category buttons
        private TouchSmallButton stockpileButton;
        /// <summary>
        /// Category buttons are created once in the constructor and added again to the top row by
        /// popuplateMenu after each clearTopRow.
        /// </summary>
        private TouchSmallButton foodButton;
        private TouchSmallButton weaponsButton;
        private TouchSmallButton banquetButton;

        /// <summary>
        /// Toggles advanced trade mode when premium is in play, otherwise opens a premium-required
        /// popover; popuplateMenu adds it only in trade mode.
        /// </summary>
        private TouchSmallButton advancedPremiumButton;

        #endregion Buttons

        /// <summary>
        /// Tiles of the current category; setTradeCategory clears this list and MenuContent
        /// together, so layoutTiles only ever positions the tiles that are currently shown.
        /// </summary>
        private List<MenuTile> tiles = new List<MenuTile>();

        // search delegate
        private CSDControl.CSD_ClickDelegate findPriceDelegate;

        // determine if it is needed to get capital stock exchange info
        private bool isSearchingForCapitals;

        // capitals to test
        private List<int> capitalsToTest = new List<int>();

        // exchange of trade village
        private SparseArray cachedExchanges = new SparseArray();

        // mode
        private bool isAdvancedMode;
        /// <summary>
        /// Picks the tile builder in addResourceTile and the set of category buttons in
        /// popuplateMenu; each Init method sets it explicitly.
        /// </summary>
        private bool isTransferMode;

        // current trade category
        private TradeCategory currentCategory;

        /// <summary>
        /// Category shown when an Init method is called without one.
        /// </summary>
        private const TradeCategory DEFAULT_CATEGORY = TradeCategory.Stockpile;
        /// <summary>
        /// Upper bound on how many of the nearest eligible capitals getCapitalsToTest keeps after
        /// sorting by distance.
        /// </summary>
        private const int CLOSEST_SEARCH_NUMBER = 20;

        /// <summary>
        /// Each category button's handler only calls setTradeCategory, which rebuilds the tiles
        /// from the data already cached, with no network request.
        /// </summary>
        public TradeTileMenu()
        {
            stockpileButton = new TouchSmallButton(GFXLibrary.donate_type_resources,
                () =>
                {
                    setTradeCategory(TradeCategory.Stockpile);
                }, true);

            foodButton = new TouchSmallButton(GFXLibrary.donate_type_food,
                () =>
                {
                    setTradeCategory(TradeCategory.Food);
                }, true);

            weaponsButton = new TouchSmallButton(GFXLibrary.donate_type_weapons,
                () =>
                {
                    setTradeCategory(TradeCategory.Weapons);
                }, true);

            banquetButton = new TouchSmallButton(GFXLibrary.donate_type_banquet,
                () =>
                {
                    setTradeCategory(TradeCategory.Banquet);
                }, true);

            // onClickPremiumAdvancedButton either opens a popover or reinitialises the menu with
            // the advanced flag inverted.
            advancedPremiumButton = new TouchSmallButton(GFXLibrary.TradeMenu_AdvancedMode, onClickPremiumAdvancedButton, true);
        }

        #region Menu initialization

        /// <summary>
        /// Nothing is drawn here: the menu stays empty until getStockExchangeDataCallback receives
        /// the target's data and calls popuplateMenu.
        /// </summary>
        public void InitTransferMode(int sourceVillageID, int targetVillageID, TradeCategory category = DEFAULT_CATEGORY)
        {
            // Top row, tiles, exchange cache and capital list are all emptied, so every tile built
            // afterwards reads only data fetched by this call; capitalsToTest is appended to by
            // getCapitalsToTest, and clearing it here keeps IDs from earlier searches out of the
            // next one.
            clearTopRow();

            MenuContent.clearControls();
            tiles.Clear();
            cachedExchanges.Clear();
            capitalsToTest.Clear();

            resetPosition();

            this.sourceID = sourceVillageID;
            this.targetID = targetVillageID;

            currentCategory = category;

            isTransferMode = true;

            // The callback is registered before the request so the reply reaches this menu;
            // getCapitalsToTest registers the same callback for the premium request, and the
            // callback tells the two replies apart by isSearchingForCapitals.
            RemoteServices.Instance.set_GetStockExchangeData_UserCallBack(getStockExchangeDataCallback);
            RemoteServices.Instance.GetStockExchangeData(targetVillageID, true);
        }

        /// <summary>
        /// Same reset and data request as InitTransferMode, but also records the advanced flag; the
        /// flag defaults to false, so any caller that omits it, such as the find-best delegates,
        /// returns the menu to normal mode.
        /// </summary>
        public void InitTradeMode(int sourceVillageID, int targetVillageID, TradeCategory category = DEFAULT_CATEGORY, bool isAdvancedMode = false)
        {
            clearTopRow();

            MenuContent.clearControls();
            tiles.Clear();
            cachedExchanges.Clear();
            capitalsToTest.Clear();

            resetPosition();

            this.sourceID = sourceVillageID;
            this.targetID = targetVillageID;

            currentCategory = category;

            this.isAdvancedMode = isAdvancedMode;
            // Keeps the button's highlight in step with the mode the tiles are about to be built
            // in.
            advancedPremiumButton.Highlighted = isAdvancedMode;

            isTransferMode = false;

            RemoteServices.Instance.set_GetStockExchangeData_UserCallBack(getStockExchangeDataCallback);
            RemoteServices.Instance.GetStockExchangeData(targetVillageID, true);
        }

        /// <summary>
        /// Called only from getStockExchangeDataCallback on a normal load, once the local village
        /// exists and the target's data is cached; it fills the top row and then builds the tiles
        /// for currentCategory.
        /// </summary>
        private void popuplateMenu()
        {
            if (isTransferMode)
            {
                addOption(stockpileButton);

                // A transfer to a capital offers only the stockpile category.
                if (!GameEngine.Instance.World.isCapital(targetID))
                {
                    addOption(foodButton);
                    addOption(weaponsButton);
                    addOption(banquetButton);
                }
            }
            else
            {
                addOption(stockpileButton);
                addOption(foodButton);

                // In trade mode, weapons are offered only in worlds where one of these three flags
                // is set.
                if(GameEngine.Instance.LocalWorldData.EraWorld ||
                        GameEngine.Instance.World.FourthAgeWorld ||
                        GameEngine.Instance.World.FifthAgeWorld)
                {
                    addOption(weaponsButton);
                }

                addOption(banquetButton);
                addOption(advancedPremiumButton);
            }

            AddCardButton(262145);

            var stockpile = GameEngine.Instance.Village;

            // Shows free and total traders, for example "2/5"; the circle takes the cancel colour
            // when no trader is free, the same case that disables every Sell, Buy and Transfer
            // button.
            var freeTradersCircle = new TouchResourceCircle(GameResource.IDLE_MERCHANTS);
            freeTradersCircle.ShowCustom(stockpile.numFreeTraders() + "/" + stockpile.numTraders(), AssetLoader.styleManager.DarkTextColor());

            if (stockpile.numFreeTraders() == 0)
            {
                freeTradersCircle.SetColor(AssetLoader.styleManager.ButtonCancelColor());
            }
            else
            {
                freeTradersCircle.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            }

            addResource(freeTradersCircle);

            var journeyTimeButton = new CSDButton();
            journeyTimeButton.SetAsWideResourceCircle((int)(InterfaceMgr.minButtonSize.Width * 2.5), GFXLibrary.TimeIcon);
		    // The journey time between source and target is truncated to whole units before
		    // createBuildTimeString formats it.
		    journeyTimeButton.Text.Text = VillageMap.createBuildTimeString( (int)TradeMenuHelper.GetJourneyTime(sourceID, targetID, isTransferMode) );
		    addResource(journeyTimeButton);

            var villageButton = new CSDButton();
            villageButton.SetAsWideResourceCircle((int)(InterfaceMgr.minButtonSize.Width * 2.5), GFXLibrary.VillageIcon);
            villageButton.Text.Text = GameEngine.Instance.World.getVillageName(targetID);
            villageButton.Text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            addResource(villageButton);

            // Builds the tiles for the category stored by the Init call, which is either the
            // caller's choice or DEFAULT_CATEGORY.
            setTradeCategory(currentCategory);
        }

        /// <summary>
        /// Rebuilds only the tile area from the cached data: it clears content and tiles,
        /// highlights the chosen button and clears the other three, then adds tiles in a fixed
        /// order (4 for stockpile, 7 for food, 5 for weapons, 8 for banquet) and lays them out. Any
        /// other category value leaves the area empty, and the advanced button's highlight is left
        /// alone.
        /// </summary>
        private void setTradeCategory(TradeCategory category)
        {
            MenuContent.clearControls();
            tiles.Clear();
            resetPosition();
            currentCategory = category;

            switch (category)
            {
                // Exactly one category button ends up highlighted in each case.
                case TradeCategory.Stockpile:

                    stockpileButton.Highlighted = true;
                    foodButton.Highlighted = false;
                    weaponsButton.Highlighted = false;
                    banquetButton.Highlighted = false;

                    addResourceTile(GameResource.WOOD);
                    addResourceTile(GameResource.STONE);
                    addResourceTile(GameResource.IRON);
                    addResourceTile(GameResource.PITCH);

                    break;
                case TradeCategory.Food:

                    foodButton.Highlighted = true;
                    stockpileButton.Highlighted = false;
                    weaponsButton.Highlighted = false;
                    banquetButton.Highlighted = false;

                    addResourceTile(GameResource.APPLES); 
                    addResourceTile(GameResource.CHEESE); 
                    addResourceTile(GameResource.MEAT); 
                    addResourceTile(GameResource.BREAD); 
                    addResourceTile(GameResource.VEGETABLES);
                    addResourceTile(GameResource.FISH); 
                    addResourceTile(GameResource.ALE);

                    break;
                case TradeCategory.Weapons:
                    weaponsButton.Highlighted = true;
                    stockpileButton.Highlighted = false;
                    foodButton.Highlighted = false;
                    banquetButton.Highlighted = false;

                    addResourceTile(GameResource.BOWS); 
                    addResourceTile(GameResource.PIKES); 
                    addResourceTile(GameResource.ARMOUR); 
                    addResourceTile(GameResource.SWORDS); 
                    addResourceTile(GameResource.CATAPULTS);

                    break;
                case TradeCategory.Banquet:

                    banquetButton.Highlighted = true;
                    stockpileButton.Highlighted = false;
                    foodButton.Highlighted = false;
                    weaponsButton.Highlighted = false;

                    addResourceTile(GameResource.VENISON); 
                    addResourceTile(GameResource.FURNITURE); 
                    addResourceTile(GameResource.METALWARE);
                    addResourceTile(GameResource.CLOTHING); 
                    addResourceTile(GameResource.WINE); 
                    addResourceTile(GameResource.SALT); 
                    addResourceTile(GameResource.SPICES); 
                    addResourceTile(GameResource.SILK);

                    break;
            }

            // Positions every tile gathered by the addResourceTile calls above.
            layoutTiles(tiles);
        }

        /// <summary>
        /// Chooses the tile layout for the current mode; both builders add the tile to tiles before
        /// returning it.
        /// </summary>
        private MenuTile addResourceTile(GameResource resource)
        {
            if(isTransferMode)
            {
                return addTransferResourceTile(resource);
            }

            return addTradeResourceTile(resource);
        }

        /// <summary>
        /// Builds a trade tile with two labels, two price buttons and two action buttons. The
        /// labels show the village's own stock and the target market's stock; the price buttons
        /// show prices from the cached exchange data; the action buttons depend on isAdvancedMode.
        /// </summary>
        private MenuTile addTradeResourceTile(GameResource resource)
        {
            var tile = new MenuTile();

            var resourceImage = GFXLibrary.GameResourceImage(resource);
            var vMap = GameEngine.Instance.Village;

            tile.tileName.Text = GameResourceLayout.getResourceName(resource);

            // Own stock is read from the local village through the building mapped to this
            // resource.
            var ownAmount = vMap.getResourceLevel(TradeMenuHelper.GetBuildingFromResource(resource));
            // Target stock comes from cachedExchanges, so it reflects the data saved by the last
            // callback rather than live values.
            var targetAmount = TradeMenuHelper.GetResourceAmountAtTarget(targetID, cachedExchanges, resource);

            // add middle image
            var frame = tile.addCircleFrame();
            // Centres the frame horizontally and overlaps its top with the lower quarter of the
            // tile name.
            frame.Position = new Point(tile.Width / 2 - frame.Width / 2, tile.tileName.Rectangle.Bottom - tile.tileName.Height / 4);

            // The resource image is scaled by the UI scale and placed one padding below the
            // frame's top edge.
            var side1 = new CircleFramePage(resourceImage, resourceImage.Size * InterfaceMgr.UIScale);
            side1.Position = new Point(side1.Position.X, frame.Rectangle.Top + InterfaceMgr.padding);

            frame.addPage(side1);

            // The overlay covers the whole frame and is centred over it.
            var amount1 = side1.addOverlay();
            amount1.Size = frame.Size;
            amount1.centerHorizontally();
            amount1.centerVertically();

            var resourceAmount = CSDLabel.LabelText();
            // Own stock goes on the upper half of the frame and the target market's stock on the
            // lower half; both span the tile width minus the border.
            resourceAmount.Size = new Size(tile.Width - InterfaceMgr.border, frame.Height / 2);
            resourceAmount.Position = new Point(0, frame.Rectangle.Top);
            resourceAmount.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            resourceAmount.Color = AssetLoader.styleManager.LightTextColor();
            resourceAmount.Text = SK.Text("TOUCH_Z_VillageStockpile", "Village Stockpile") + ": " + ownAmount;
            tile.addControl(resourceAmount);

            var capitalAmount = CSDLabel.LabelText();
            capitalAmount.Size = new Size(tile.Width - InterfaceMgr.border, frame.Height / 2);
            capitalAmount.Position = new Point(0, frame.Rectangle.Bottom - capitalAmount.Height);
            capitalAmount.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            capitalAmount.Color = AssetLoader.styleManager.LightTextColor();
            capitalAmount.Text = SK.Text("TOUCH_Z_CapitalAmount", "Capital Market") + ": " + targetAmount;
            tile.addControl(capitalAmount);

            // buyButton sits at the left under the frame; when the village holds any of the
            // resource it shows the target exchange's sell price, otherwise it shows a two-line
            // "stockpile empty" notice.
            var buyButton = new CSDButton();
            if(ownAmount > 0)
            {
                buyButton.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 2, GFXLibrary.GameResourceImage(GameResource.GOLD));
                buyButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
                buyButton.Position = new Point(InterfaceMgr.padding, frame.Rectangle.Bottom + InterfaceMgr.padding);
                buyButton.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Italic);
                buyButton.Text.Text = SK.Text("TOUCH_Z_SellPrice", "Sell price") + ":\n" + TradeMenuHelper.GetResourceSellPriceExchange(targetID, cachedExchanges, resource);
            }
            else
            {
                buyButton.Width = InterfaceMgr.minButtonSize.Width * 2;
                buyButton.Height = InterfaceMgr.minButtonSize.Height;
                buyButton.setRoundImage();
                buyButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
                buyButton.Position = new Point(InterfaceMgr.padding, frame.Rectangle.Bottom + InterfaceMgr.padding);
                buyButton.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Italic);
                buyButton.Text.Color = AssetLoader.styleManager.LightTextColor();
                buyButton.Text.Text = CSDButton.splitStringAcrossTwoLines(SK.Text("TOUCH_Z_VillageStockpileEmpty", "Village Stockpile empty"));
            }
            tile.addControl(buyButton);

            // sellButton sits at the right under the frame; when the target market has stock it
            // shows the exchange's buy price, otherwise it shows a two-line "market empty" notice.
            var sellButton = new CSDButton();
            if(targetAmount > 0)
            {
                sellButton.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 2, GFXLibrary.GameResourceImage(GameResource.GOLD));
                sellButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
                sellButton.Position = new Point(tile.Width - sellButton.Width - InterfaceMgr.padding, frame.Rectangle.Bottom + InterfaceMgr.padding);
                sellButton.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Italic);
                sellButton.Text.Text = SK.Text("CapitalTradePanel_Buy_Price", "Buy Price")
                        + ":\n" + TradeMenuHelper.GetResourceBuyPriceExchange(targetID, cachedExchanges, resource);
            }
            else
            {
                sellButton.Width = InterfaceMgr.minButtonSize.Width * 2;
                sellButton.Height = InterfaceMgr.minButtonSize.Height;
                sellButton.setRoundImage();
                sellButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
                sellButton.Position = new Point(tile.Width - sellButton.Width - InterfaceMgr.padding, frame.Rectangle.Bottom + InterfaceMgr.padding);
                sellButton.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Italic);
                sellButton.Text.Color = AssetLoader.styleManager.LightTextColor();
                sellButton.Text.Text = CSDButton.splitStringAcrossTwoLines(SK.Text("TOUCH_Z_CapitalMarketEmpty", "Capital Market empty"));
            }
            tile.addControl(sellButton);

            // Advanced mode swaps the Sell and Buy actions for the two find-best searches; the
            // placeholder text passed to addGenericButton is replaced a few lines later.
            if(isAdvancedMode)
            {
                var bestSellPrice = tile.addGenericButton("test test test",
                    () =>
                    {
                        onClickFindBestSellPrice(resource);
                    });

                bestSellPrice.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
                bestSellPrice.Text.Text = CSDButton.splitStringAcrossTwoLines(SK.Text("TOUCH_Z_BestSellPrice", "Find Best Sell Price"));
                bestSellPrice.Text.Alignment = CSD_Text_Alignment.CENTER_CENTER;

                var bestBuyPrice = tile.addGenericButton("test test test",
                    () =>
                    {
                        onClickFindBestBuyPrice(resource);
                    });

                bestBuyPrice.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
                bestBuyPrice.Text.Text = CSDButton.splitStringAcrossTwoLines(SK.Text("TOUCH_Z_BestBuyPrice", "Find Best Buy Price"));
                bestBuyPrice.Text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            }
            else
            {
                var sellResource = tile.addGenericButton(SK.Text("TRADE_Sell", "Sell"),
                    () =>
                    {
                        onClickSellButton(resource);
                    });

                // Sell needs own stock above zero and at least one free trader; Buy, below, needs
                // stock at the target and a free trader.
                sellResource.Enabled = ownAmount > 0 && GameEngine.Instance.Village.numFreeTraders() != 0;

                var buyResource = tile.addGenericButton(SK.Text("GENERIC_Buy", "Buy"),
                    () =>
                    {
                        onClickBuyButton(resource);
                    });

                buyResource.Enabled = targetAmount > 0 && GameEngine.Instance.Village.numFreeTraders() != 0;
            }

            // The tile is laid out only later, by layoutTiles in setTradeCategory.
            tiles.Add(tile);
            return tile;
        }

        /// <summary>
        /// Builds a transfer tile that shows only the village's own stock, written inside a circle
        /// frame centred in the tile, above a single Transfer button.
        /// </summary>
        private MenuTile addTransferResourceTile(GameResource resource)
        {
            var tile = new MenuTile();

            var resourceImage = GFXLibrary.GameResourceImage(resource);
            var vMap = GameEngine.Instance.Village;

            tile.tileName.Text = GameResourceLayout.getResourceName(resource);

            var ownAmount = vMap.getResourceLevel(TradeMenuHelper.GetBuildingFromResource(resource));

            var targetAmount = TradeMenuHelper.GetResourceAmountAtTarget(targetID, cachedExchanges, resource);

            // add middle image
            var frame = tile.addCircleFrame();
            // Unlike the trade tile, this frame is centred vertically as well as horizontally,
            // because no labels sit above or below it.
            frame.Position = new Point(tile.Width / 2 - frame.Width / 2, tile.Height / 2 - frame.Height / 2);

            var side1 = new CircleFramePage(resourceImage, resourceImage.Size * InterfaceMgr.UIScale);
            side1.Position = new Point(side1.Position.X, frame.Rectangle.Top + InterfaceMgr.padding);

            frame.addPage(side1);

            var amount1 = side1.addOverlay();
            amount1.Size = frame.Size;
            amount1.centerHorizontally();
            amount1.centerVertically();

            // add controls in the middle of the circle frame
            var resourceAmount = CSDLabel.HeaderText();
            resourceAmount.Size = frame.Size;
            resourceAmount.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            resourceAmount.Color = AssetLoader.styleManager.LightTextColor();
            // Concatenating with the empty string turns the amount into text.
            resourceAmount.Text = "" + ownAmount;
            frame.addControl(resourceAmount);

            var transferResource = tile.addGenericButton(SK.Text("VillageMapPanel_Transfer", "Transfer"),
                () =>
                {
                    onClickTransferButton(resource);
                });

            // Transfer follows the same rule as Sell: own stock above zero and a free trader.
            transferResource.Enabled = ownAmount > 0 && GameEngine.Instance.Village.numFreeTraders() != 0;

            tiles.Add(tile);
            return tile;
        }

        #endregion Menu initialization

        #region Resource onclicks

        /// <summary>
        /// Each action handler opens a nested ScreenState_SendMerchantTrade for the same source,
        /// target and resource and differs only in the TradeMode passed.
        /// </summary>
        private void onClickSellButton(GameResource resource)
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_SendMerchantTrade(sourceID, targetID, TradeMode.SELL, resource) );
        }

        private void onClickBuyButton(GameResource resource)
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_SendMerchantTrade(sourceID, targetID, TradeMode.BUY, resource) );
        }

        private void onClickTransferButton(GameResource resource)
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_SendMerchantTrade(sourceID, targetID, TradeMode.TRANSFER, resource) );
        }

        /// <summary>
        /// Does nothing unless the account is premium and no search is running; the running-search
        /// check matters because findPriceDelegate, capitalsToTest and the callback slot are shared
        /// by every search. The building ID is stored in StaticClickedControl.Data so that the
        /// delegate, which runs later from the callback, can read it.
        /// </summary>
        private void onClickFindBestSellPrice(GameResource resource)
        {
            // only premium accounts can search for the best capital
            if (!GameEngine.Instance.World.isAccountPremium() || isSearchingForCapitals) return;

            // store the building id
            StaticClickedControl.Data = TradeMenuHelper.GetBuildingFromResource(resource);

            findPriceDelegate = findBestSellPriceCapital;
            getCapitalsToTest();
        }

        /// <summary>
        /// Same guard and setup as the sell search, but stores findBestBuyPriceCapital as the
        /// delegate.
        /// </summary>
        private void onClickFindBestBuyPrice(GameResource resource)
        {
            // only premium accounts can search for the best capital
            if(!GameEngine.Instance.World.isAccountPremium() || isSearchingForCapitals) return;

            // store the building id
            StaticClickedControl.Data = TradeMenuHelper.GetBuildingFromResource(resource);

            findPriceDelegate = findBestBuyPriceCapital;
            getCapitalsToTest();
        }

        /// <summary>
        /// Without premium in play, it closes any open popover and anchors a
        /// PremiumTokenRequiredPopover at the clicked control, showing nothing if no control is
        /// recorded. With premium in play, it reinitialises trade mode with the advanced flag
        /// inverted, which fetches the target's data again and rebuilds the whole menu.
        /// </summary>
        private void onClickPremiumAdvancedButton()
        {
            if(!GameEngine.Instance.premiumTokenManager.PremiumInPlay)
            {
                // The clicked control is read before closePopover runs; its DrawRectangle anchors
                // the new popover.
                CSDControl clickedControl = StaticClickedControl;

                InterfaceMgr.Instance.closePopover();

                if (clickedControl == null) return;

                var popover = InterfaceMgr.Instance.getPopover(clickedControl.DrawRectangle, true);

                PremiumTokenRequiredPopover placeholderScene = new PremiumTokenRequiredPopover();
                popover.AttachLayout(placeholderScene);
            }
            else
            {
                InitTradeMode(sourceID, targetID, currentCategory, !isAdvancedMode);
            }
        }

        #endregion Resource onclicks

        #region Find best capital

        /// <summary>
        /// Picks, among capitalsToTest that have cached data, the one with the lowest level of the
        /// stored building, breaking ties by the smaller getSquareDistance from the source. For
        /// example, with A at level 50 and distance 900, B at 20 and 2500, and C at 20 and 400, C
        /// wins. If no candidate has data, the current target is kept.
        /// </summary>
        private void findBestSellPriceCapital()
        {
            findPriceDelegate = null;

            // The building ID stored by the click handler before the network request was sent.
            int building = StaticClickedControl.Data;

            var sourceVillage = sourceID;
            var distance = 100000000;

            int targetVillage = targetID;
            // Starting at int.MaxValue makes the first capital with data win unless its level is
            // itself int.MaxValue; the starting distance only comes into play on ties.
            int amount = int.MaxValue;

            foreach (int id in capitalsToTest)
            {
                // Capitals that the premium reply did not cover have no cache entry and are
                // skipped.
                if (cachedExchanges[id] != null)
                {
                    var info = (StockExchangePanel.StockExchangeInfo)cachedExchanges[id];
                    int aux = info.getLevel(building);

                    if (aux < amount)
                    {
                        amount = aux;
                        targetVillage = id;
                        distance = GameEngine.Instance.World.getSquareDistance(sourceVillage, id);
                    }
                    else if (aux == amount)
                    {
                        int auxDistance = GameEngine.Instance.World.getSquareDistance(sourceVillage, id);

                        if (auxDistance < distance)
                        {
                            targetVillage = id;
                            distance = auxDistance;
                        }
                    }
                }
            }

            // Reinitialising with the default flag leaves advanced mode and fetches the chosen
            // capital's data, which then rebuilds the menu through the normal callback path.
            InitTradeMode(sourceID, targetVillage, currentCategory);
        }

        /// <summary>
        /// Mirror of findBestSellPriceCapital that picks the highest level instead, with ties again
        /// going to the nearer capital; amount starts at int.MinValue so the first capital with
        /// data is taken.
        /// </summary>
        private void findBestBuyPriceCapital()
        {
            findPriceDelegate = null;

            int building = StaticClickedControl.Data;

            var sourceVillage = sourceID;
            var distance = 100000000;

            int targetVillage = targetID;
            int amount = int.MinValue;

            foreach (int id in capitalsToTest)
            {
                if (cachedExchanges[id] != null)
                {
                    StockExchangePanel.StockExchangeInfo info = (StockExchangePanel.StockExchangeInfo)cachedExchanges[id];
                    int aux = info.getLevel(building);

                    if (aux > amount)
                    {
                        amount = aux;
                        targetVillage = id;
                        distance = GameEngine.Instance.World.getSquareDistance(sourceVillage, id);
                    }
                    else if (aux == amount)
                    {
                        int auxDistance = GameEngine.Instance.World.getSquareDistance(sourceVillage, id);

                        if (auxDistance < distance)
                        {
                            targetVillage = id;
                            distance = auxDistance;
                        }
                    }
                }
            }

            InitTradeMode(sourceID, targetVillage, currentCategory);
        }

        #endregion Find best capital

        #region Network

        /// <summary>
        /// Collects every capital other than the source whose getSquareDistance from the source is
        /// below 40000 and with which allowExchangeTrade permits trading, sorts them nearest first
        /// and keeps the first CLOSEST_SEARCH_NUMBER. Each kept ID is added to capitalsToTest, but
        /// only IDs with no cache entry or a stale one are requested from the server.
        /// </summary>
        private void getCapitalsToTest()
        {
            var closestCapitalList = new List<StockExchangePanel.ClosestCapitalSortItem>();

            foreach (int capitalID in GameEngine.Instance.World.getCapitalList() )
            {
                // The source village is never a candidate, even when it is a capital.
                if (capitalID == sourceID) continue;

                int distance = GameEngine.Instance.World.getSquareDistance(sourceID, capitalID);

                if (distance < 40000 && GameEngine.Instance.World.allowExchangeTrade(capitalID, sourceID) )
                {
                    var sortItem = new StockExchangePanel.ClosestCapitalSortItem();
                    sortItem.distance = distance;
                    sortItem.villageID = capitalID;

                    closestCapitalList.Add(sortItem);
                }
            }

            // sort the list for the closest capital
            closestCapitalList.Sort(
                delegate(StockExchangePanel.ClosestCapitalSortItem a, StockExchangePanel.ClosestCapitalSortItem b)
                {
                    // Sorts in ascending order of distance, so RemoveRange below drops the
                    // farthest capitals.
                    return a.distance.CompareTo(b.distance);
                }
            );

            // if there are more than CLOSEST_SEARCH_NUMBER in it, delete the rest of the capitals
            if (closestCapitalList.Count > CLOSEST_SEARCH_NUMBER)
                closestCapitalList.RemoveRange(CLOSEST_SEARCH_NUMBER, closestCapitalList.Count - CLOSEST_SEARCH_NUMBER);

            // cache the distance villageIDs test
            var newIDList = new List<int>();

            foreach (StockExchangePanel.ClosestCapitalSortItem capitalSort in closestCapitalList)
            {
                // cache now all the villages that needs to be tried, even if they are cached and need to be updated
                // for the distance sorted
                capitalsToTest.Add(capitalSort.villageID);

                // Capitals are fetched by default; only a cache entry younger than one minute
                // prevents that.
                bool updateInfo = true;

                // check cached 
                if (cachedExchanges[capitalSort.villageID] != null )
                {
                    var info = (StockExchangePanel.StockExchangeInfo)cachedExchanges[capitalSort.villageID];

                    // check if the cached village needs to be updated
                    if ((System.DateTime.Now - info.lastTime).TotalMinutes < 1d)
                        updateInfo = false;
                }

                // add new villages to be pre-cached as part of the network call
                if (updateInfo)
                    newIDList.Add(capitalSort.villageID);
            }

            // if there are new capitals to cache, call the network
            if (newIDList.Count > 0)
            {
                RemoteServices.Instance.set_GetStockExchangeData_UserCallBack(getStockExchangeDataCallback);
                // The reply goes to getStockExchangeDataCallback, which caches every village it
                // contains and, because isSearchingForCapitals is set, runs findPriceDelegate
                // instead of populating the menu.
                RemoteServices.Instance.GetStockExchangePremiumData(sourceID, newIDList.ToArray());

                // This flag is what routes the next reply to the search path; it also blocks
                // further find-best clicks until it is cleared.
                isSearchingForCapitals = true;
            }
            else // else, reload the trade menu
            {
                // With nothing left to fetch, trade mode is reinitialised against the current
                // target.
                InitTradeMode(sourceID, targetID, currentCategory);
            }
        }

        /// <summary>
        /// Handles both the plain target request and the premium capital request. On success it
        /// caches the reply's main village and any other villages keyed by village ID, replacing
        /// older entries. It then either runs the pending search or builds the menu, or, if the
        /// local village is not loaded yet, shows an alert and leaves for the world view.
        /// </summary>
        private void getStockExchangeDataCallback(GetStockExchangeData_ReturnType returnData)
        {
            if (returnData.Success)
            {
                // main village
                StockExchangePanel.StockExchangeInfo mainInfo = new StockExchangePanel.StockExchangeInfo();
                // The main entry is stamped now, so getCapitalsToTest treats it as fresh for one
                // minute.
                mainInfo.lastTime = System.DateTime.Now;
                mainInfo.villageID = returnData.villageID;
                mainInfo.woodLevel = returnData.woodLevel;
                mainInfo.stoneLevel = returnData.stoneLevel;
                mainInfo.ironLevel = returnData.ironLevel;
                mainInfo.pitchLevel = returnData.pitchLevel;
                mainInfo.aleLevel = returnData.aleLevel;
                mainInfo.applesLevel = returnData.applesLevel;
                mainInfo.breadLevel = returnData.breadLevel;
                mainInfo.meatLevel = returnData.meatLevel;
                mainInfo.cheeseLevel = returnData.cheeseLevel;
                mainInfo.vegLevel = returnData.vegLevel;
                mainInfo.fishLevel = returnData.fishLevel;
                mainInfo.bowsLevel = returnData.bowsLevel;
                mainInfo.pikesLevel = returnData.pikesLevel;
                mainInfo.swordsLevel = returnData.swordsLevel;
                mainInfo.armourLevel = returnData.armourLevel;
                mainInfo.catapultsLevel = returnData.catapultsLevel;
                mainInfo.furnitureLevel = returnData.furnitureLevel;
                mainInfo.clothesLevel = returnData.clothesLevel;
                mainInfo.saltLevel = returnData.saltLevel;
                mainInfo.venisonLevel = returnData.venisonLevel;
                mainInfo.silkLevel = returnData.silkLevel;
                mainInfo.spicesLevel = returnData.spicesLevel;
                mainInfo.metalwareLevel = returnData.metalwareLevel;
                mainInfo.wineLevel = returnData.wineLevel;

                // The target's levels must be stored here before popuplateMenu runs, because every
                // tile reads them from the cache.
                cachedExchanges[returnData.villageID] = mainInfo;

                // other villages
                if (returnData.otherVillages != null)
                {
                    foreach (GetStockExchangeData_ReturnType data in returnData.otherVillages)
                    {
                        // With lastTime one minute in the future, the age computed in
                        // getCapitalsToTest stays below one minute for two minutes, so these
                        // capitals are not fetched again during that time.
                        var province = new StockExchangePanel.StockExchangeInfo();
                        // add one minute for precached villages
                        province.lastTime = System.DateTime.Now.AddMinutes(1d);
                        province.villageID = data.villageID;
                        province.woodLevel = data.woodLevel;
                        province.stoneLevel = data.stoneLevel;
                        province.ironLevel = data.ironLevel;
                        province.pitchLevel = data.pitchLevel;
                        province.aleLevel = data.aleLevel;
                        province.applesLevel = data.applesLevel;
                        province.breadLevel = data.breadLevel;
                        province.meatLevel = data.meatLevel;
                        province.cheeseLevel = data.cheeseLevel;
                        province.vegLevel = data.vegLevel;
                        province.fishLevel = data.fishLevel;
                        province.bowsLevel = data.bowsLevel;
                        province.pikesLevel = data.pikesLevel;
                        province.swordsLevel = data.swordsLevel;
                        province.armourLevel = data.armourLevel;
                        province.catapultsLevel = data.catapultsLevel;
                        province.furnitureLevel = data.furnitureLevel;
                        province.clothesLevel = data.clothesLevel;
                        province.saltLevel = data.saltLevel;
                        province.venisonLevel = data.venisonLevel;
                        province.silkLevel = data.silkLevel;
                        province.spicesLevel = data.spicesLevel;
                        province.metalwareLevel = data.metalwareLevel;
                        province.wineLevel = data.wineLevel;

                        cachedExchanges[data.villageID] = province;
                    }
                }

                // Tiles read stock from GameEngine.Instance.Village, so the menu is built only
                // once that village exists.
                if(GameEngine.Instance.Village != null )
                {
                    // searching for location or populate menu
                    if(isSearchingForCapitals)
                    {
                        // The delegate picks a capital and calls InitTradeMode, which sends a new
                        // request. The flag and delegate are cleared only after it returns, so a
                        // reply handled after this point takes the normal populate path.
                        findPriceDelegate();
                        isSearchingForCapitals = false;
                        findPriceDelegate = null;
                    }
                    else
                        popuplateMenu();
                }
                else
                {
                    // village still loading
                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_VillageStillLoading", "Still loading village, please wait..."));
                    // Leaves the menu for the normal world view after the alert.
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
                }
            }
            else
            {
                // communication problem!
                InterfaceMgr.Instance.showAlert( SK.Text("TOUCH_X_ErrorDownloadingExchangeInfo", "Error downloading exchange info") + " " + returnData.m_errorCode );
                // On failure the menu closes and any search flag is cleared.
                isSearchingForCapitals = false;
                findPriceDelegate = null;
                // The menu is dismissed after the alert instead of being left empty.
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        #endregion Network
    }
}
