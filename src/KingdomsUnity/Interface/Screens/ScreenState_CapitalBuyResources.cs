/*
 * Shows a popup for buying wood, stone, iron or pitch from the stock exchange of the player's
 * selected village. EnterState registers getStockExchangeDataCallback and requests the exchange
 * data. The callback caches the returned stock levels in cachedExchanges and only then builds the
 * popup. Tapping a resource calls selectResource, which sets currentResource and bundlesize and
 * caps the slider at the cached level. Each slider move reruns onHandleDragged to refresh the
 * amount and gold-cost text, and the Buy button, added only for the elected leader, sends the
 * trade for the slider amount.
 */
using UnityEngine;
using System;
using System.Drawing;
using Kingdoms;
using CommonTypes;
using KingdomsUnity.GameWorld;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using AssetLoading;
using static Kingdoms.StockExchangePanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_CapitalBuyResources : ScreenState
    {
        /// <summary>
        /// Amount to buy; its Max is the cached exchange level of the current resource, so the
        /// player cannot pick more than the exchange holds.
        /// </summary>
        CSDTrackBar slider;
        /// <summary>
        /// Wide resource-circle button used only as a display; its text holds the unit price, the
        /// tax line and the total gold.
        /// </summary>
        CSDButton goldCost;
        /// <summary>
        /// Building-type index in the scheme listed in selectResource, not a GameResource value; it
        /// starts at 6, which showPopup also selects.
        /// </summary>
        int currentResource = 6;
        CSDLabel transaction = CSDLabel.BodyText();
        /// <summary>
        /// Units per bundle for currentResource, taken from traderCarryingLevels; onHandleDragged
        /// divides the slider value by it to count whole bundles.
        /// </summary>
        int bundlesize;
        /// <summary>
        /// StockExchangeInfo entries keyed by village ID; getAmountAtDestination reads the entry
        /// for OwnSelectedVillage, so anything that uses the slider must run after the callback has
        /// stored that entry.
        /// </summary>
        SparseArray cachedExchanges = new SparseArray();

        public ScreenState_CapitalBuyResources()
            : base()
        {
        }

        /// <summary>
        /// The callback is registered before the request so that the reply reaches this screen; the
        /// popup is not built here but in the callback once the data has arrived.
        /// </summary>
        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
            RemoteServices.Instance.set_GetStockExchangeData_UserCallBack(getStockExchangeDataCallback);
            RemoteServices.Instance.GetStockExchangeData(InterfaceMgr.Instance.OwnSelectedVillage, true);
        }

        private void showPopup()
        {
            // The village may have unloaded while the request was pending; without it there is
            // nothing to trade, so the menu is closed instead.
            if (GameEngine.Instance.Village == null)
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }

            CSDControl popup = new CSDControl();
            CSDLabel instructions = CSDLabel.ButtonText();
            instructions.Alignment = CSD_Text_Alignment.TOP_LEFT;
            instructions.Width = InterfaceMgr.minButtonSize.Width * 6;
            instructions.Text = SK.Text("CapitalTradePanel_", "Purchase Goods");
            instructions.Height = instructions.TextSize.Height;
            popup.addControl(instructions);
            // Layout runs top to bottom: each control is placed below the previous control's
            // Rectangle.Bottom, and the popup size is grown to match.
            popup.Size = new Size(instructions.Width, instructions.Rectangle.Bottom);

            GameResource[] res = { GameResource.WOOD, GameResource.STONE, GameResource.IRON, GameResource.PITCH };
            TouchResourceDisplay display = new TouchResourceDisplay(res);
            
            display.ShowResources();
            popup.addControl(display);
            display.Position = new Point(0, instructions.Rectangle.Bottom + InterfaceMgr.padding);
            // Taps on the resource icons go to clickResource instead of the display's own handler.
            display.OverrideClickDelegate(clickResource);
            popup.Height = display.Rectangle.Bottom;
            goldCost = new CSDButton();

            goldCost.SetAsWideResourceCircle(
                InterfaceMgr.minButtonSize.Width * 3, 
                GFXLibrary.GameResourceImage(GameResource.GOLD));
            goldCost.Position = new Point(display.Rectangle.Right + InterfaceMgr.padding, display.Y);
            popup.addControl(goldCost);
            popup.Width = goldCost.Rectangle.Right;
            transaction.Size = new Size(popup.Width, InterfaceMgr.padding);
            transaction.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            transaction.Y = display.Rectangle.Bottom + InterfaceMgr.padding;
            popup.addControl(transaction);

            // The slider starts with Max 0; selectResource sets the real range once a resource is
            // chosen.
            slider =  new CSDTrackBar();
            slider.Create(InterfaceMgr.minButtonSize.Width * 5,InterfaceMgr.minButtonSize.Height);
            slider.Value = 0;
            slider.Min = 0;
            slider.StepValue = 1;
            slider.Max = 0;
            slider.setValueChangeDelegate(onHandleDragged);
            popup.addControl(slider);
            slider.centerHorizontally(transaction.Rectangle.Bottom);
            popup.Height = slider.Rectangle.Bottom;

            TouchPopup touchPopup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popup, true);

            // Players who are not the elected leader still see prices and the slider but get no
            // Buy button.
            if (InterfaceMgr.Instance.isPlayerElectedLeaderOfSelectedVillage())
            {
                touchPopup.AddButtonAlt(buyGoods, SK.Text("GENERIC_Buy", "Buy"));
            }

            // Selecting index 6 fills the slider range, the tab icon and both texts before the
            // first tap; the slider and goldCost must already exist when this runs.
            selectResource(6);
        }

		private void clickResource()
        {
            // The tapped control carries its GameResource in dataObject; resources outside the
            // four cases leave the selection unchanged.
            CSDControl clickedControl = CustomSelfDrawPanel.StaticClickedControl;
            if (clickedControl != null)
            {
                GameResource resourceID = (GameResource)clickedControl.dataObject;
                switch (resourceID)
                {
                    case GameResource.WOOD:
                        selectResource(6);
                        break;
                    case GameResource.STONE:
                        selectResource(7);
                        break;
                    case GameResource.PITCH:
                        selectResource(9);
                        break;

                    case GameResource.IRON:
                        selectResource(8);
                        break;
                }
            }
        }

        /// <summary>
        /// Switches the traded resource and resets the slider to 0, and its range to what the
        /// exchange holds, then refreshes the texts.
        /// </summary>
        private void selectResource(int resource)
        {
            /// {Ale 0}{Apples 1}{Bow 2}{Bread 3}{Cheese 4}{CrewedCatapult 5}{Wood 6}{Stone 7}{Iron 8}{Pitch 9}{Pole arm 10}{Meat 11}{Vegetables 12}{Fish 13}{Sword 14}{Armour 15}{Catapult 16}{GoldSmith 17}{Pitchrig 18}{Tannery 19}{Apothecary 20}{Inn 21}{Inventor 22}
            currentResource = resource;
            if (currentResource >=0)
            {
                // A negative index keeps the previous bundlesize.
                bundlesize = GameEngine.Instance.LocalWorldData.traderCarryingLevels[currentResource];
            }
            slider.Value = 0;
            // Converts the building index to the GameResource it produces so that the slider tab
            // shows the right icon.
            GameResource resourceInBuilding = VillageMap.getResourceProducedByBuildingType(currentResource);
            slider.SetTabIcon(GFXLibrary.GameResourceImage(resourceInBuilding));
            // For example, a cached level of 300 gives a slider range of 0 to 300.
            slider.Max = getAmountAtDestination();
            // The tab is tinted only when nothing can be bought.
            if (slider.Max == 0) slider.SetTabColor(UnityHelpers.ColorTransforms.LightTint(AssetLoader.styleManager.DarkTextColor()));
            // Called directly because the reset to 0 above has to show up in the texts at once.
            onHandleDragged();
        }

        /// <summary>
        /// Rebuilds the "value/max" label and the gold text from the slider position: the unit
        /// price comes from calcSellCost on the exchange level, and the gold cost from calcGoldCost
        /// between the village's current stock and that stock plus the slider value.
        /// </summary>
        private void onHandleDragged()
        {
            transaction.Text = slider.Value.ToString("N", GameEngine.NFI) + "/" + slider.Max.ToString("N", GameEngine.NFI);
            int unitPrice = TradingCalcs.calcSellCost(GameEngine.Instance.LocalWorldData, getAmountAtDestination(), currentResource);
            
            int existingResource = getAmountHere();
            // Calculate how much goes in the existing stock so it can work out gold cost correctly!
            int goldcost = TradingCalcs.calcGoldCost(GameEngine.Instance.LocalWorldData, existingResource, currentResource, existingResource + slider.Value);
            
            // Integer division: with bundlesize 100, a slider value of 250 gives 2 bundles, and
            // any value below 100 gives 0 bundles and a total of 0.
            int bundles = slider.Value / bundlesize;
            goldcost *= bundles;            

            goldCost.Text.Text = unitPrice + " " + SK.Text("TOUCH_X_costPERsize", "per") + " " + bundlesize
                                 + Environment.NewLine + SK.Text("CapitalTradePanel_25_Tax", "+25% Tax")
                                 + Environment.NewLine + goldcost.ToString("N", GameEngine.NFI);
        }

        /// <summary>
        /// Does nothing and keeps the popup open when the village is gone or the slider is at 0; on
        /// a successful send it alerts and closes the menu without waiting for a reply.
        /// </summary>
        private void buyGoods()
        {
            VillageMap map = GameEngine.Instance.Village;
            if (map != null && slider.Value > 0)
            {
                map.stockExchangeTrade(map.VillageID, currentResource, slider.Value, true);
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ResourcesPurchased", "Resources purchased"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        private void notLeader()
        {
            string description = "leader";

            if (GameEngine.Instance.World.isRegionCapital(InterfaceMgr.Instance.OwnSelectedVillage))
            {
                description = SK.Text("TOUCH_X_ModifySteward", "Only the Steward can modify this castle");
            }
            else if (GameEngine.Instance.World.isCountyCapital(InterfaceMgr.Instance.OwnSelectedVillage))
            {
                description = SK.Text("TOUCH_X_ModifySheriff", "Only the Sheriff can modify this castle");
            }
            else if (GameEngine.Instance.World.isProvinceCapital(InterfaceMgr.Instance.OwnSelectedVillage))
            {
                description = SK.Text("TOUCH_X_ModifyGovernor", "Only the Governor can modify this castle");
            }
            else if (GameEngine.Instance.World.isCountryCapital(InterfaceMgr.Instance.OwnSelectedVillage))
            {
                description = SK.Text("TOUCH_X_ModifyMonarch", "Only the Monarch can modify this castle");
            }
            InterfaceMgr.Instance.showAlert(description);
        }

        /// <summary>
        /// Undoes what EnterState set: hides the popup and background and turns input back on.
        /// </summary>
        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            ignoreDXInput = false;            
            panel.popupBgd.Visible = false;
        }

        /// <summary>
        /// On success, each returned village becomes a StockExchangeInfo snapshot stored under its
        /// ID, which replaces any older entry. The popup is then shown if the village is loaded; on
        /// failure an error alert is shown and the menu is closed.
        /// </summary>
        public void getStockExchangeDataCallback(GetStockExchangeData_ReturnType returnData)
        {
            if (returnData.Success == true)
            {
                StockExchangeInfo thisInfo = new StockExchangeInfo();
                thisInfo.lastTime = DateTime.Now;
                thisInfo.villageID = returnData.villageID;
                thisInfo.woodLevel = returnData.woodLevel;
                thisInfo.stoneLevel = returnData.stoneLevel;
                thisInfo.ironLevel = returnData.ironLevel;
                thisInfo.pitchLevel = returnData.pitchLevel;
                thisInfo.aleLevel = returnData.aleLevel;
                thisInfo.applesLevel = returnData.applesLevel;
                thisInfo.breadLevel = returnData.breadLevel;
                thisInfo.meatLevel = returnData.meatLevel;
                thisInfo.cheeseLevel = returnData.cheeseLevel;
                thisInfo.vegLevel = returnData.vegLevel;
                thisInfo.fishLevel = returnData.fishLevel;
                thisInfo.bowsLevel = returnData.bowsLevel;
                thisInfo.pikesLevel = returnData.pikesLevel;
                thisInfo.swordsLevel = returnData.swordsLevel;
                thisInfo.armourLevel = returnData.armourLevel;
                thisInfo.catapultsLevel = returnData.catapultsLevel;
                thisInfo.furnitureLevel = returnData.furnitureLevel;
                thisInfo.clothesLevel = returnData.clothesLevel;
                thisInfo.saltLevel = returnData.saltLevel;
                thisInfo.venisonLevel = returnData.venisonLevel;
                thisInfo.silkLevel = returnData.silkLevel;
                thisInfo.spicesLevel = returnData.spicesLevel;
                thisInfo.metalwareLevel = returnData.metalwareLevel;
                thisInfo.wineLevel = returnData.wineLevel;

                cachedExchanges[returnData.villageID] = thisInfo;

                if (returnData.otherVillages != null)
                {
                    foreach (GetStockExchangeData_ReturnType thisData in returnData.otherVillages)
                    {
                        StockExchangeInfo otherInfo = new StockExchangeInfo();
                        // Entries for the other villages are stamped one minute later than the
                        // main entry.
                        otherInfo.lastTime = DateTime.Now.AddMinutes(1.0);
                        otherInfo.villageID = thisData.villageID;
                        otherInfo.woodLevel = thisData.woodLevel;
                        otherInfo.stoneLevel = thisData.stoneLevel;
                        otherInfo.ironLevel = thisData.ironLevel;
                        otherInfo.pitchLevel = thisData.pitchLevel;
                        otherInfo.aleLevel = thisData.aleLevel;
                        otherInfo.applesLevel = thisData.applesLevel;
                        otherInfo.breadLevel = thisData.breadLevel;
                        otherInfo.meatLevel = thisData.meatLevel;
                        otherInfo.cheeseLevel = thisData.cheeseLevel;
                        otherInfo.vegLevel = thisData.vegLevel;
                        otherInfo.fishLevel = thisData.fishLevel;
                        otherInfo.bowsLevel = thisData.bowsLevel;
                        otherInfo.pikesLevel = thisData.pikesLevel;
                        otherInfo.swordsLevel = thisData.swordsLevel;
                        otherInfo.armourLevel = thisData.armourLevel;
                        otherInfo.catapultsLevel = thisData.catapultsLevel;
                        otherInfo.furnitureLevel = thisData.furnitureLevel;
                        otherInfo.clothesLevel = thisData.clothesLevel;
                        otherInfo.saltLevel = thisData.saltLevel;
                        otherInfo.venisonLevel = thisData.venisonLevel;
                        otherInfo.silkLevel = thisData.silkLevel;
                        otherInfo.spicesLevel = thisData.spicesLevel;
                        otherInfo.metalwareLevel = thisData.metalwareLevel;
                        otherInfo.wineLevel = thisData.wineLevel;
                        cachedExchanges[thisData.villageID] = otherInfo;
                    }
                }

                // The exchange data can arrive before the village has loaded; in that case the
                // screen switches to ScreenState_WorldNormal instead of showing the popup.
                if (GameEngine.Instance.Village != null)
                {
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
                // The error code is appended to the alert text.
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ErrorDownloadingExchangeInfo", "Error downloading exchange info") + " " + returnData.m_errorCode);
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        /// <summary>
        /// Reads getFakeLevel for currentResource from the cached entry of the selected village;
        /// this needs the callback to have stored that entry.
        /// </summary>
        int getAmountAtDestination()
        {
            StockExchangeInfo info = (StockExchangeInfo)cachedExchanges[InterfaceMgr.Instance.OwnSelectedVillage];
            return info.getFakeLevel(currentResource);
        }

        /// <summary>
        /// Current stock in the player's village: builds a ResourceTracker for the produced
        /// resource, updates it, and truncates its value to an int.
        /// </summary>
        int getAmountHere()
        {
            ResourceTracker resource = ResourceTracker.Create(VillageMap.getResourceProducedByBuildingType(currentResource));
            resource.Update();
            return (int)(resource.GetValue());
        }
    }
}
