/*
 * Runs a touch popup for sending merchants to another village to buy, sell or transfer one
 * resource. On entry it requests stock-exchange levels for the target village. The reply callback
 * caches them by village ID, sets the starting merchant count and opens the popup. The popup's
 * minus and plus handlers change numToSend. Each refresh recomputes the carried amount as
 * merchants times capacity, capped by what is available: from the target's cached exchange levels
 * when buying, or from the local village's resources otherwise. Go routes on tradeMode to a
 * handler that, at most once per three seconds, issues the trade or transfer, plays a resource
 * sound and returns to the world view.
 */
using System;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.GameWorld;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_SendMerchantTrade : ScreenState
    {
        /// <summary>
        /// Passed only to the layout; the trade and transfer calls below act on
        /// GameEngine.Instance.Village instead.
        /// </summary>
        private int sourceVillageID;
        /// <summary>
        /// Village whose exchange data is requested, the destination of every trade or transfer,
        /// and the key read back from cachedExchanges.
        /// </summary>
        private int targetVillageID;
        /// <summary>
        /// Chooses both where the available amount comes from and which of the three Go handlers
        /// runs.
        /// </summary>
        private TradeMode tradeMode;

        /// <summary>
        /// Building-type index derived from the chosen resource; it indexes traderCarryingLevels,
        /// selects the exchange level and the sound, and update skips the capacity lookup while it
        /// is negative.
        /// </summary>
        private int resource_FromBuildingType;

        /// <summary>
        /// Merchants currently selected; decrease keeps it at zero or above and increase keeps it
        /// at most the free trader count.
        /// </summary>
        private int numToSend;
        /// <summary>
        /// Units one merchant carries; stays 50 until update replaces it with the world's level for
        /// this building type, adjusted by cards.
        /// </summary>
        private int carryCapacity = 50;
        /// <summary>
        /// Only set in the data callback and compared there with the starting numToSend.
        /// </summary>
        private int maxMerchants;
        private MerchantPopupLayout layout;
        private CustomSelfDrawPanel.CSDButton goButton;
        /// <summary>
        /// Exchange levels keyed by village ID, filled by the data callback; update,
        /// getAmountAvailable and the plus and minus handlers all read the target's entry, so they
        /// depend on the callback having stored it.
        /// </summary>
        private SparseArray cachedExchanges = new SparseArray();

        /// <summary>
        /// Time of the last accepted Go press; MinValue lets the first press through the
        /// three-second guard.
        /// </summary>
        private DateTime lastTradeTime = DateTime.MinValue;

        public ScreenState_SendMerchantTrade(int sourceVillageID, int targetVillageID, TradeMode tradeMode, GameResource resource)
        {
            this.sourceVillageID = sourceVillageID;
            this.targetVillageID = targetVillageID;
            this.tradeMode = tradeMode;
            // The resource is converted once here, so everything later works with the
            // building-type index rather than the resource value.
            this.resource_FromBuildingType = TradeMenuHelper.GetBuildingFromResource(resource);
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;

            // The callback is registered before the request is sent so the reply reaches
            // getStockExchangeDataCallback, which is what opens the popup; no popup exists until
            // then.
            RemoteServices.Instance.set_GetStockExchangeData_UserCallBack(this.getStockExchangeDataCallback);
            RemoteServices.Instance.GetStockExchangeData(this.targetVillageID, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // Hides any pop-over as well as the popup, then the background that EnterState made
            // visible.
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            panel.popupBgd.Visible = false;
        }

        private void showPopup()
        {
            // The layout gets decrease and increase as its minus and plus handlers, so numToSend
            // changes only through those methods after this point.
            this.layout = new MerchantPopupLayout(this.sourceVillageID, this.targetVillageID, this.decrease, this.increase, this.resource_FromBuildingType, this.tradeMode);
            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(this.layout, true);
            popup.hideCloseButton();

            // Pressing Go calls sendMerchants, which routes on tradeMode.
            this.goButton = popup.AddButton(this.sendMerchants, SK.Text("ScoutPopup_Go", "Go"));
            popup.AddCardButton(262145);

            // Runs only after goButton and layout exist, because update writes to both.
            this.update();
        }

        private void update()
        {
            // A negative building type leaves carryCapacity at its previous value.
            if (this.resource_FromBuildingType >= 0)
            {
                // Base carry level for this building type from world data, then adjusted by the
                // user's cards; the result is what each merchant can carry.
                this.carryCapacity = GameEngine.Instance.LocalWorldData.traderCarryingLevels[this.resource_FromBuildingType];
                this.carryCapacity = CardTypes.adjustTraderCarryLevels(GameEngine.Instance.cardsManager.UserCardData, this.carryCapacity);
            }

            // Capped by the amount available, so the layout shows what would actually be carried
            // rather than full merchant loads.
            int carryingAmount = this.getCarryingAmount();
            StockExchangePanel.StockExchangeInfo exchangeInfo = (StockExchangePanel.StockExchangeInfo)cachedExchanges[targetVillageID];
            this.layout.updateValues(this.tradeMode, this.sourceVillageID, this.targetVillageID, this.numToSend, this.resource_FromBuildingType, carryingAmount, exchangeInfo);
            // Go stays disabled while no merchant is selected.
            this.goButton.Enabled = this.numToSend > 0;
        }

        /// <summary>
        /// True when the selected merchants could carry more than is available; for example, 3
        /// merchants at 50 each give 150 against 120 available, so the last one would travel partly
        /// empty.
        /// </summary>
        private bool isMerchantPartiallyFull()
        {
            int amountAvailable = this.getAmountAvailable();
            return this.numToSend * this.carryCapacity > amountAvailable;
        }

        /// <summary>
        /// Buying reads the target's cached exchange level for this building type; selling or
        /// transferring reads the local resource tracker, updated first and truncated to int.
        /// </summary>
        private int getAmountAvailable()
        {
            int amount;
            StockExchangePanel.StockExchangeInfo exchangeInfo = (StockExchangePanel.StockExchangeInfo)cachedExchanges[targetVillageID];
            if (tradeMode == TradeMode.BUY)
            {
                amount = exchangeInfo.getFakeLevel(this.resource_FromBuildingType);
            }
            else
            {
                // SELL or TRANSFER -- this is our village
                ResourceTracker r = ResourceTracker.Create(VillageMap.getResourceProducedByBuildingType(this.resource_FromBuildingType));
                r.Update();
                amount = (int)r.GetValue();
            }

            return amount;
        }

        /// <summary>
        /// The amount sent is the lower of full loads and what is available; for example, 3 × 50 =
        /// 150 against 120 available gives 120. Each Go handler passes this value to its trade
        /// call.
        /// </summary>
        private int getCarryingAmount()
        {
            int amountAvailable = this.getAmountAvailable();
            int carrying = Math.Min(this.numToSend * this.carryCapacity, amountAvailable);
            return carrying;
        }

        public void increase()
        {
            // The increment happens first, then the result is capped at the free trader count;
            // with 4 selected and 4 free, pressing plus leaves 4.
            this.numToSend = Math.Min(this.numToSend += 1, GameEngine.Instance.Village.numFreeTraders());
            // For a capital target, a step that would leave the last merchant partly empty is
            // undone. For example, with 120 available at 50 per merchant, going from 2 to 3 needs
            // 150, so the count returns to 2. Other targets allow a partly full merchant.
            if (this.isMerchantPartiallyFull() && GameEngine.Instance.World.isCapital(targetVillageID))
            {
                this.numToSend--;
            }

            StockExchangePanel.StockExchangeInfo exchangeInfo = (StockExchangePanel.StockExchangeInfo)cachedExchanges[targetVillageID];
            // Refreshes the layout the same way update does, but without recomputing
            // carryCapacity.
            this.layout.updateValues(this.tradeMode, this.sourceVillageID, this.targetVillageID, this.numToSend, this.resource_FromBuildingType, this.getCarryingAmount(), exchangeInfo);
            this.goButton.Enabled = this.numToSend > 0;
        }

        public void decrease()
        {
            // Decrement, then floor at zero, so pressing minus at zero keeps zero.
            this.numToSend = Math.Max(this.numToSend -= 1, 0);
            StockExchangePanel.StockExchangeInfo exchangeInfo = (StockExchangePanel.StockExchangeInfo)cachedExchanges[targetVillageID];
            this.layout.updateValues(this.tradeMode, this.sourceVillageID, this.targetVillageID, this.numToSend, this.resource_FromBuildingType, this.getCarryingAmount(), exchangeInfo);
            this.goButton.Enabled = this.numToSend > 0;
        }

        private void sendMerchants()
        {
            // A tradeMode outside these three cases makes Go do nothing.
            switch (tradeMode)
            {
                case TradeMode.BUY:
                    this.buyClick();
                    break;
                case TradeMode.SELL:
                    this.sellClick();
                    break;
                case TradeMode.TRANSFER:
                    this.sendClick();
                    break;
            }
        }

        private void buyClick()
        {
            DateTime timeMerchantsSent = DateTime.Now;
            // Presses within three seconds of the last accepted one are ignored; sellClick and
            // sendClick share this guard through lastTradeTime.
            if ((timeMerchantsSent - lastTradeTime).TotalSeconds < 3.0)
                return;

            // The time is recorded before any other check, so even a press that sends nothing
            // blocks the next three seconds.
            lastTradeTime = timeMerchantsSent;

            VillageMap village = GameEngine.Instance.Village;
            if (village != null)
            {
                // Free storage is the resource cap from research, world data and cards, minus the
                // local village's current level of this resource.
                double resourceSpace = GameEngine.Instance.World.UserResearchData.getResourceCap(GameEngine.Instance.LocalWorldData, this.resource_FromBuildingType, GameEngine.Instance.cardsManager.UserCardData, false) - village.getResourceLevel(this.resource_FromBuildingType);
                // Uses full merchant loads, numToSend × carryCapacity, e.g. 3 × 50 = 150, compared
                // against the free space.
                int tradeAmount = (this.numToSend * this.carryCapacity);
                // When storage is short, the player is asked first and BuyClickContinue runs only
                // on Buy.
                if (resourceSpace < Convert.ToDouble(tradeAmount))
                {
                    // The warning text ends with the free space rounded to a whole number by
                    // Convert.ToInt32.
                    InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_BuyResourceConfirmation(SK.Text("Stock_Exchange_Space_Warning", "You do not have enough space to store all of the goods. Do you wish to continue with the trade? You will receive :") + " " + Convert.ToInt32(resourceSpace).ToString(), BuyClickContinue));
                }
                else
                {
                    BuyClickContinue();
                }
            }
        }

        /// <summary>
        /// Places the purchase; the final true marks a buy, against the false used by sellClick.
        /// The amount is recomputed here from the current numToSend and the cached exchange data.
        /// </summary>
        private void BuyClickContinue()
        {
            VillageMap village = GameEngine.Instance.Village;
            village.stockExchangeTrade(this.targetVillageID, this.resource_FromBuildingType, this.getCarryingAmount(), true);

            string sound = string.Empty;
            // Picks an interface sound by building type; a type with no case leaves sound as
            // string.Empty.
            switch (this.resource_FromBuildingType)
            {
                case 6:
                    sound = "MarketResource_Wood";
                    break;
                case 7:
                    sound = "MarketResource_Stone";
                    break;
                case 8:
                    sound = "MarketResource_Iron";
                    break;
                case 9:
                    sound = "MarketResource_Pitch";
                    break;
                case 13:
                    sound = "MarketResource_Apples";
                    break;
                case 14:
                    sound = "MarketResource_Bread";
                    break;
                case 17:
                    sound = "MarketResource_Cheese";
                    break;
                case 16:
                    sound = "MarketResource_Meat";
                    break;
                case 15:
                    sound = "MarketResource_Veg";
                    break;
                case 18:
                    sound = "MarketResource_Fish";
                    break;
                case 12:
                    sound = "MarketResource_Ale";
                    break;
                case 29:
                    sound = "MarketResource_Bows";
                    break;
                case 28:
                    sound = "MarketResource_Pikes";
                    break;
                case 30:
                    sound = "MarketResource_Swords";
                    break;
                case 31:
                    sound = "MarketResource_Armour";
                    break;
                case 32:
                    sound = "MarketResource_Catapults";
                    break;
                case 22:
                    sound = "MarketResource_Venison";
                    break;
                case 21:
                    sound = "MarketResource_Furniture";
                    break;
                case 26:
                    sound = "MarketResource_Metalware";
                    break;
                case 19:
                    sound = "MarketResource_Clothes";
                    break;
                case 33:
                    sound = "MarketResource_Wine";
                    break;
                case 23:
                    sound = "MarketResource_Salt";
                    break;
                case 24:
                    sound = "MarketResource_Spices";
                    break;
                case 25:
                    sound = "MarketResource_Salt";
                    break;
            }
            Kingdoms.Sound.playDelayedInterfaceSound(sound, 100);
            InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_MerchantsDispatched", "Merchants dispatched"));
            // After dispatch, the screen is replaced by the normal world state.
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
        }

        /// <summary>
        /// Sells to the target's exchange without any storage check; the alert and the return to
        /// the world view run even when no village is loaded.
        /// </summary>
        private void sellClick()
        {
            DateTime timeMerchantsSent = DateTime.Now;
            if ((timeMerchantsSent - lastTradeTime).TotalSeconds < 3.0)
                return;

            lastTradeTime = timeMerchantsSent;

            VillageMap village = GameEngine.Instance.Village;
            if (village != null)
            {
                // The false argument marks a sale, in contrast to BuyClickContinue.
                village.stockExchangeTrade(this.targetVillageID, this.resource_FromBuildingType, this.getCarryingAmount(), false);
                string sound = string.Empty;
                switch (this.resource_FromBuildingType)
                {
                    case 6:
                        sound = "MarketResource_Wood";
                        break;
                    case 7:
                        sound = "MarketResource_Stone";
                        break;
                    case 8:
                        sound = "MarketResource_Iron";
                        break;
                    case 9:
                        sound = "MarketResource_Pitch";
                        break;
                    case 13:
                        sound = "MarketResource_Apples";
                        break;
                    case 14:
                        sound = "MarketResource_Bread";
                        break;
                    case 17:
                        sound = "MarketResource_Cheese";
                        break;
                    case 16:
                        sound = "MarketResource_Meat";
                        break;
                    case 15:
                        sound = "MarketResource_Veg";
                        break;
                    case 18:
                        sound = "MarketResource_Fish";
                        break;
                    case 12:
                        sound = "MarketResource_Ale";
                        break;
                    case 29:
                        sound = "MarketResource_Bows";
                        break;
                    case 28:
                        sound = "MarketResource_Pikes";
                        break;
                    case 30:
                        sound = "MarketResource_Swords";
                        break;
                    case 31:
                        sound = "MarketResource_Armour";
                        break;
                    case 32:
                        sound = "MarketResource_Catapults";
                        break;
                    case 22:
                        sound = "MarketResource_Venison";
                        break;
                    case 21:
                        sound = "MarketResource_Furniture";
                        break;
                    case 26:
                        sound = "MarketResource_Metalware";
                        break;
                    case 19:
                        sound = "MarketResource_Clothes";
                        break;
                    case 33:
                        sound = "MarketResource_Wine";
                        break;
                    case 23:
                        sound = "MarketResource_Salt";
                        break;
                    case 24:
                        sound = "MarketResource_Spices";
                        break;
                    case 25:
                        sound = "MarketResource_Salt";
                        break;
                }
                Kingdoms.Sound.playDelayedInterfaceSound(sound, 100);
            }
            InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_MerchantsDispatched", "Merchants dispatched"));
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
        }

        /// <summary>
        /// Moves goods to the target village through sendResources rather than the exchange.
        /// Otherwise it follows sellClick step for step, including the three-second guard and the
        /// alert shown even without a village.
        /// </summary>
        private void sendClick()
        {
            DateTime timeMerchantsSent = DateTime.Now;
            if ((timeMerchantsSent - lastTradeTime).TotalSeconds < 3.0)
                return;

            lastTradeTime = timeMerchantsSent;

            VillageMap village = GameEngine.Instance.Village;
            if (village != null)
            {
                village.sendResources(this.targetVillageID, resource_FromBuildingType, this.getCarryingAmount());
                string sound = string.Empty;
                switch (this.resource_FromBuildingType)
                {
                    case 6:
                        sound = "MarketResource_Wood";
                        break;
                    case 7:
                        sound = "MarketResource_Stone";
                        break;
                    case 8:
                        sound = "MarketResource_Iron";
                        break;
                    case 9:
                        sound = "MarketResource_Pitch";
                        break;
                    case 13:
                        sound = "MarketResource_Apples";
                        break;
                    case 14:
                        sound = "MarketResource_Bread";
                        break;
                    case 17:
                        sound = "MarketResource_Cheese";
                        break;
                    case 16:
                        sound = "MarketResource_Meat";
                        break;
                    case 15:
                        sound = "MarketResource_Veg";
                        break;
                    case 18:
                        sound = "MarketResource_Fish";
                        break;
                    case 12:
                        sound = "MarketResource_Ale";
                        break;
                    case 29:
                        sound = "MarketResource_Bows";
                        break;
                    case 28:
                        sound = "MarketResource_Pikes";
                        break;
                    case 30:
                        sound = "MarketResource_Swords";
                        break;
                    case 31:
                        sound = "MarketResource_Armour";
                        break;
                    case 32:
                        sound = "MarketResource_Catapults";
                        break;
                    case 22:
                        sound = "MarketResource_Venison";
                        break;
                    case 21:
                        sound = "MarketResource_Furniture";
                        break;
                    case 26:
                        sound = "MarketResource_Metalware";
                        break;
                    case 19:
                        sound = "MarketResource_Clothes";
                        break;
                    case 33:
                        sound = "MarketResource_Wine";
                        break;
                    case 23:
                        sound = "MarketResource_Salt";
                        break;
                    case 24:
                        sound = "MarketResource_Spices";
                        break;
                    case 25:
                        sound = "MarketResource_Salt";
                        break;
                }
                Kingdoms.Sound.playDelayedInterfaceSound(sound, 100);
            }
            InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_MerchantsDispatched", "Merchants dispatched"));
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
        }

        /// <summary>
        /// Handles the reply to the request from EnterState. On success it caches the target's
        /// levels and those of any extra villages in the reply, sets the starting merchant count
        /// and opens the popup. Without a loaded village, or on failure, it shows an alert and
        /// leaves.
        /// </summary>
        public void getStockExchangeDataCallback(GetStockExchangeData_ReturnType returnData)
        {
            if (returnData.Success)
            {
                StockExchangePanel.StockExchangeInfo updatedVillageInfo = new StockExchangePanel.StockExchangeInfo();
                // The target's entry is stamped with the current time, while entries for the other
                // villages below get a time one minute ahead.
                updatedVillageInfo.lastTime = DateTime.Now;

                updatedVillageInfo.villageID = returnData.villageID;
                updatedVillageInfo.woodLevel = returnData.woodLevel;
                updatedVillageInfo.stoneLevel = returnData.stoneLevel;
                updatedVillageInfo.ironLevel = returnData.ironLevel;
                updatedVillageInfo.pitchLevel = returnData.pitchLevel;
                updatedVillageInfo.aleLevel = returnData.aleLevel;
                updatedVillageInfo.applesLevel = returnData.applesLevel;
                updatedVillageInfo.breadLevel = returnData.breadLevel;
                updatedVillageInfo.meatLevel = returnData.meatLevel;
                updatedVillageInfo.cheeseLevel = returnData.cheeseLevel;
                updatedVillageInfo.vegLevel = returnData.vegLevel;
                updatedVillageInfo.fishLevel = returnData.fishLevel;
                updatedVillageInfo.bowsLevel = returnData.bowsLevel;
                updatedVillageInfo.pikesLevel = returnData.pikesLevel;
                updatedVillageInfo.swordsLevel = returnData.swordsLevel;
                updatedVillageInfo.armourLevel = returnData.armourLevel;
                updatedVillageInfo.catapultsLevel = returnData.catapultsLevel;
                updatedVillageInfo.furnitureLevel = returnData.furnitureLevel;
                updatedVillageInfo.clothesLevel = returnData.clothesLevel;
                updatedVillageInfo.saltLevel = returnData.saltLevel;

                updatedVillageInfo.venisonLevel = returnData.venisonLevel;
                updatedVillageInfo.silkLevel = returnData.silkLevel;
                updatedVillageInfo.spicesLevel = returnData.spicesLevel;
                updatedVillageInfo.metalwareLevel = returnData.metalwareLevel;
                updatedVillageInfo.wineLevel = returnData.wineLevel;

                // Stored under the village ID the reply names; later reads look up
                // targetVillageID.
                this.cachedExchanges[returnData.villageID] = updatedVillageInfo;

                if (returnData.otherVillages != null)
                {
                    foreach (GetStockExchangeData_ReturnType extraData in returnData.otherVillages)
                    {
                        StockExchangePanel.StockExchangeInfo extraVillageInfo = new StockExchangePanel.StockExchangeInfo();
                        extraVillageInfo.lastTime = DateTime.Now.AddMinutes(1);
                        extraVillageInfo.villageID = extraData.villageID;
                        extraVillageInfo.woodLevel = extraData.woodLevel;
                        extraVillageInfo.stoneLevel = extraData.stoneLevel;
                        extraVillageInfo.ironLevel = extraData.ironLevel;
                        extraVillageInfo.pitchLevel = extraData.pitchLevel;
                        extraVillageInfo.aleLevel = extraData.aleLevel;
                        extraVillageInfo.applesLevel = extraData.applesLevel;
                        extraVillageInfo.breadLevel = extraData.breadLevel;
                        extraVillageInfo.meatLevel = extraData.meatLevel;
                        extraVillageInfo.cheeseLevel = extraData.cheeseLevel;
                        extraVillageInfo.vegLevel = extraData.vegLevel;
                        extraVillageInfo.fishLevel = extraData.fishLevel;
                        extraVillageInfo.bowsLevel = extraData.bowsLevel;
                        extraVillageInfo.pikesLevel = extraData.pikesLevel;
                        extraVillageInfo.swordsLevel = extraData.swordsLevel;
                        extraVillageInfo.armourLevel = extraData.armourLevel;
                        extraVillageInfo.catapultsLevel = extraData.catapultsLevel;
                        extraVillageInfo.furnitureLevel = extraData.furnitureLevel;
                        extraVillageInfo.clothesLevel = extraData.clothesLevel;
                        extraVillageInfo.saltLevel = extraData.saltLevel;

                        extraVillageInfo.venisonLevel = extraData.venisonLevel;
                        extraVillageInfo.silkLevel = extraData.silkLevel;
                        extraVillageInfo.spicesLevel = extraData.spicesLevel;
                        extraVillageInfo.metalwareLevel = extraData.metalwareLevel;
                        extraVillageInfo.wineLevel = extraData.wineLevel;

                        this.cachedExchanges[extraData.villageID] = extraVillageInfo;
                    }
                }
                if (GameEngine.Instance.Village != null)
                {
                    int amountAvailable = this.getAmountAvailable();
                    // Integer division counts whole loads only; for example, 230 available at 50
                    // per merchant gives 4. carryCapacity here is whatever update last set,
                    // initially 50, since update first runs inside showPopup.
                    int merchantsRequired = amountAvailable / this.carryCapacity;
                    // Capped by the village's total traders, not only the free ones.
                    maxMerchants = Math.Min(merchantsRequired, GameEngine.Instance.Village.numTraders());

                    // The default number to send at the start is 1, or the number of free merchants.
                    numToSend = Math.Min(1, GameEngine.Instance.Village.numFreeTraders());

                    // numToSend is 0 with no free traders and 1 otherwise. When even that exceeds
                    // maxMerchants, e.g. less than one full load is available, the village's
                    // trader numbers are refreshed and the popup still opens.
                    if (numToSend > maxMerchants)
                    {
                        GameEngine.Instance.Village.refreshTraderNumbers();
                    }

                    showPopup();
                }
                else
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_VillageStillLoading", "Still loading village, please wait..."));
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
                }
            }
            else
            {
                // The error code is appended to the alert, and this path leaves through
                // TapOutOfMenu rather than the switch to the world view used elsewhere.
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ErrorDownloadingExchangeInfo", "Error downloading exchange info") + " " + returnData.m_errorCode);
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }
    }
}
