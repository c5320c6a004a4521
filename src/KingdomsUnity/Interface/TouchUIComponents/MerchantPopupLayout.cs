/*
 * Builds the touch popup for sending merchants between villages, covering buying, selling and
 * transfers. The constructor lays out a title, a mode label, the journey indicator and a row
 * holding resource amount, minus and plus buttons, merchant count and gold, all showing
 * placeholder "xx" text. updateValues fills in real values: it sets the label for the trade mode
 * and computes travel time through several adjustments. It then works out the merchant count and
 * gold cost, and swaps the positions of the resource and gold circles for buying versus selling. A
 * null exchange aborts the update with an alert and closes the menu.
 */
using UnityEngine;
using Kingdoms;
using StockExchangeInfo = Kingdoms.StockExchangePanel.StockExchangeInfo;
using AssetLoading;
using CommonTypes;
using SK = CommonTypes.SK;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using CSDLabel = Kingdoms.CustomSelfDrawPanel.CSDLabel;
using CSD_Text_Alignment = Kingdoms.CustomSelfDrawPanel.CSD_Text_Alignment;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class MerchantPopupLayout : CSDControl
    {
        CSDLabel title, label, debugtext;
        TouchResourceCircle count, resources, gold;
        JourneyIndicator journey;

        /// <summary>
        /// A building type id: it is mapped to its resource for display and also indexes
        /// traderCarryingLevels.
        /// </summary>
        int m_resourceID = 0;
        /// <summary>
        /// Set in the constructor; updateValues uses its own tradeMode parameter, which shadows
        /// this field.
        /// </summary>
        TradeMode tradeMode;

        public MerchantPopupLayout(int from, int to, CSD_ClickDelegate decrease, CSD_ClickDelegate increase, int resourceID, TradeMode trademode)
        {
            tradeMode = trademode;
            m_resourceID = resourceID;

            title = CSDLabel.ButtonText();
            title.Color = AssetLoader.styleManager.DarkTextColor();
            title.Alignment = CSD_Text_Alignment.TOP_LEFT;
            title.Width = InterfaceMgr.minButtonSize.Width * 7;
            title.Text = SK.Text("GENERIC_Merchants", "Merchants");
            title.Height = title.TextSize.Height;
            addControl(title);

            label = CSDLabel.LabelText();
            label.Color = AssetLoader.styleManager.DarkTextColor();
            label.Alignment = CSD_Text_Alignment.TOP_LEFT;
            label.Width = InterfaceMgr.minButtonSize.Width * 7;
            label.Text = "label";
            label.Height = label.TextSize.Height;
            label.Position = new System.Drawing.Point(0, title.Rectangle.Bottom + InterfaceMgr.padding);
            addControl(label);
            
            journey = new JourneyIndicator(from, to, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 6);
            journey.Position = new System.Drawing.Point(0, label.Rectangle.Bottom + InterfaceMgr.padding);
            addControl(journey);
            
            CSDControl mount = new CSDControl();
            // Sizing the mount like the journey lets gold sit flush with the journey's right edge.
            mount.Size = journey.Size;

            GameResource res = VillageMap.getResourceProducedByBuildingType(resourceID);
            resources = new TouchResourceCircle(res);
            resources.ShowCustom("xx", AssetLoader.styleManager.DarkTextColor());
            resources.Position = new System.Drawing.Point(0, 0);
            mount.addControl(resources);

            gold = new TouchResourceCircle(GameResource.GOLD);
            gold.ShowCustom("xx", AssetLoader.styleManager.DarkTextColor());
            gold.Position = new System.Drawing.Point(mount.Width - gold.Width, 0);
            mount.addControl(gold);

            TouchSmallButton minus = new TouchSmallButton(GFXLibrary.TouchMinus, SK.Text("GENERIC_Remove", "Remove"));
            minus.setClickDelegate(decrease);
            minus.Position = new System.Drawing.Point(resources.Rectangle.Right + InterfaceMgr.padding, 0);
            mount.addControl(minus);
            TouchSmallButton plus = new TouchSmallButton(GFXLibrary.TouchPlus, SK.Text("MailScreen_Add", "Add"));
            plus.setClickDelegate(increase);
            plus.Position = new System.Drawing.Point(minus.Rectangle.Right + InterfaceMgr.padding, 0);
            mount.addControl(plus);
            count = new TouchResourceCircle(GameResource.IDLE_MERCHANTS);
            count.ShowCustom("xx", AssetLoader.styleManager.DarkTextColor());
            // Horizontally centred between the plus button and the gold circle.
            count.Position = new System.Drawing.Point((plus.X + gold.X) / 2, 0);
            mount.addControl(count);

            mount.Height = plus.Rectangle.Bottom;
            mount.Position = new System.Drawing.Point(journey.X, journey.Rectangle.Bottom + InterfaceMgr.padding + InterfaceMgr.padding);
            addControl(mount);

            debugtext = CSDLabel.BodyText();
            debugtext.Width = journey.Width;
            debugtext.Position = new System.Drawing.Point(0, count.Rectangle.Bottom + InterfaceMgr.padding);
            debugtext.Height = debugtext.TextSize.Height;

            // Height ends at the mount, so debugtext below it falls outside the popup's size.
            Size = new System.Drawing.Size(journey.Rectangle.Right, mount.Rectangle.Bottom);
        }

        public void updateValues(TradeMode tradeMode, int from, int to, int numToSend, int resourceID, int resourceAmount, StockExchangeInfo exchange)
        {
            m_resourceID = resourceID;

            // Returns before any field is updated, leaving the placeholders or earlier values in
            // place.
            if (exchange == null)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ErrorCantLoadExchange", "Error: Couldn't load exchange info"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }

            switch (tradeMode)
            {
                case TradeMode.BUY:
                    label.Text = SK.Text("Touch_BuyFromExchange", "Buy resources from exchange");
                    break;
                case TradeMode.SELL:
                    label.Text = SK.Text("Touch_SellToExchange", "Sell resources to exchange");
                    break;
                case TradeMode.TRANSFER:
                    label.Text = SK.Text("GENERIC_Send_Resources", "Send Resources");
                    gold.Visible = false;
                    break;
            }

            WorldData wd = GameEngine.Instance.LocalWorldData;
            int fromReg = GameEngine.Instance.World.getVillageRegion(from);
            int toReg = GameEngine.Instance.World.getVillageRegion(to);
            double distance = GameEngine.Instance.World.getDistance(from, to);

            double time;
            // Trips within one region take a fixed time; otherwise time grows linearly with
            // distance.
            if (fromReg == toReg)
            {
                time = wd.traderStockExchangeSameRegionTime;
            }
            else
            {
                time = distance * wd.traderMoveSpeed * wd.gamePlaySpeed;
            }

            // Adjusted in order by research, a card multiplier, the complete-contract card and
            // finally island travel.
            time = GameEngine.Instance.World.UserResearchData.adjustTradeTimes(time);
            time *= CardTypes.cards_adjustTradeTimes(GameEngine.Instance.cardsManager.UserCardData);
            time = CardTypes.cards_adjustTradeTimesCompleteContract(GameEngine.Instance.cardsManager.UserCardData, time);
            time = GameEngine.Instance.World.adjustIfIslandTravel(time, from, to);

            journey.SetTime(time);

            string s = VillageMap.createBuildTimeString((int)time);

            debugtext.Text = from + " => " + to + "\n\r";
            debugtext.Text += "distance: " + (int)distance + " time: " + s + "\n\r";

            GameResource producedByType = VillageMap.getResourceProducedByBuildingType(m_resourceID);
            resources.Resource = producedByType;
            resources.ShowCustom(resourceAmount.ToString(), AssetLoader.styleManager.DarkTextColor());

            int goldCost = 0;
            // Integer division drops any remainder; for example, 250 units with a carrying level
            // of 100 gives 2 merchants.
            int merchantCount = resourceAmount / GameEngine.Instance.LocalWorldData.traderCarryingLevels[m_resourceID];

            if (tradeMode == TradeMode.BUY)
            {
                // Buying shows gold on the left, as the cost, and resources on the right; selling
                // reverses them.
                gold.Position = System.Drawing.Point.Empty;
                resources.Position = new System.Drawing.Point(journey.Width - resources.Width, 0);

                // The gold price per merchant load comes from the exchange's level for this
                // resource and is multiplied by the merchant count.
                goldCost = merchantCount * CommonTypes.TradingCalcs.calcGoldCost(wd, exchange.getFakeLevel(m_resourceID), m_resourceID);
                gold.ShowCustom("-" + goldCost.ToString(), AssetLoader.styleManager.DarkTextColor());
            }
            else if (tradeMode == TradeMode.SELL)
            {
                gold.Position = new System.Drawing.Point(journey.Width - gold.Width, 0);
                resources.Position = System.Drawing.Point.Empty;

                goldCost = merchantCount * CommonTypes.TradingCalcs.calcSellCost(wd, exchange.getFakeLevel(m_resourceID), m_resourceID);
                gold.ShowCustom("+" + goldCost.ToString(), AssetLoader.styleManager.DarkTextColor());
            }

            // Shows the caller's numToSend rather than the merchantCount computed above.
            count.ShowCustom(numToSend.ToString(), AssetLoader.styleManager.DarkTextColor());
        }
    }
}
