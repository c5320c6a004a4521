/*
 * Shows one trade row for a selected resource: a slider to choose an amount, a two-row readout of
 * amount and cost, income or merchant count, a Buy, Sell or Send button and, for premium trading,
 * a Find Price button. The constructor only lays out the controls. Initialise must then be called
 * with the resource, exchange and delegates. It picks the mode (BUY or SELL when trading, TRANSFER
 * otherwise), works out the per-merchant carry capacity and the free merchants, and then either
 * shows a warning or sets the slider range. Each slider change runs onAmountChange, which snaps
 * the amount to whole merchant loads, prices it and enables the action button. The action handlers
 * dispatch merchants through the current village and hand it the refresh delegate given to
 * Initialise.
 */
using System;
using Kingdoms;
using System.Linq;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;
using KingdomsUnity.Interface.Screens;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using static Kingdoms.StockExchangePanel;
using System.Drawing;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// A rounded, half-transparent panel whose controls are built once in the constructor and
    /// reused. Initialise sets every control's visibility on each run, so a warning shown by an
    /// earlier run is cleared.
    /// </summary>
    class TradeContainer : CSDExtendingPanel
    {
        /// <summary>
        /// Village the trade or transfer goes to; passed to the exchange range check and to the
        /// dispatch calls.
        /// </summary>
        private int m_toVillageID;

        private GameResource m_resource;
        public GameResource Resource { get { return m_resource; } }

        /// <summary>
        /// Chosen in Initialise; decides which dispatch handler the action button runs and how
        /// onAmountChange prices the amount.
        /// </summary>
        private TradeMode m_mode;
        public TradeMode TradeMode { get { return m_mode; } }

        /// <summary>
        /// May be null; onAmountChange then zeroes the readout for BUY and SELL, while TRANSFER
        /// never reads it.
        /// </summary>
        private StockExchangeInfo m_exchange;
        public StockExchangeInfo Exchange { get { return m_exchange; } }

        private CSDButton m_sellBuyBtn;
        private CSDButton m_findPriceBtn;

        /// <summary>
        /// Holds the two-by-two readout labels; hidden together with the slider and action button
        /// when a warning is shown.
        /// </summary>
        private CSDExtendingPanel m_infoContainer;
        /// <summary>
        /// Takes over the area above the buttons to show the text passed to showWarningMessage.
        /// </summary>
        private CSDLabel m_noResourcesLbl;

        private CSDLabel m_topLblDescr;
        private CSDLabel m_topLblAmount;
        private CSDLabel m_bottomLblDescr;
        private CSDLabel m_bottomLblAmount;

        private CSDTrackBar m_slider;

        /// <summary>
        /// Amount the action button dispatches; in BUY and SELL onAmountChange keeps it a whole
        /// multiple of m_carryCapacity.
        /// </summary>
        private int m_amount;
        /// <summary>
        /// Free traders in the current village, or zero with no village; the action button stays
        /// disabled at zero.
        /// </summary>
        private int m_availableMerchants;
        /// <summary>
        /// Units one merchant carries for this resource, card-adjusted when trading; used as the
        /// slider step and as the order size.
        /// </summary>
        private int m_carryCapacity;
        /// <summary>
        /// Carry capacity times free merchants; caps the slider together with the stock on the
        /// supplying side.
        /// </summary>
        private int m_maxCapacity;

        /// <summary>
        /// Passed to the village dispatch calls.
        /// </summary>
        private CSDControl.CSD_ClickDelegate m_refreshMenuDelegate;
        /// <summary>
        /// Run by findPrice after both buttons are disabled.
        /// </summary>
        private CSDControl.CSD_ClickDelegate m_findPriceDelegate;

        public TradeContainer(Size size)
        {
            Size = size;
            CreateRounded();
            tint = AssetLoader.styleManager.DarkTextColor();
            Alpha = 0.5f;

            // Each button is a third of the width left after three paddings and 40% of the panel
            // height, e.g. a 600x100 panel with padding 10 gives (600 - 30) / 3 = 190 by 100 / 2.5
            // = 40.
            int buttonWidth = (Width - InterfaceMgr.padding * 3) / 3;
            int buttonHeight = (int)((float)Height / 2.5f);

            m_sellBuyBtn = CSDButton.StandardButton(buttonWidth, buttonHeight);
            // Anchored to the bottom-right corner inside the border; the Find Price button and the
            // info container are placed relative to it.
            m_sellBuyBtn.Position = new Point(Width - m_sellBuyBtn.Width - InterfaceMgr.border, Height - m_sellBuyBtn.Height - InterfaceMgr.border);
            m_sellBuyBtn.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
            addControl(m_sellBuyBtn);

            m_findPriceBtn = CSDButton.StandardButton(buttonWidth, buttonHeight);
            // Sits one padding to the left of the action button on the same row.
            m_findPriceBtn.Position = new Point(m_sellBuyBtn.Rectangle.Left - m_findPriceBtn.Width - InterfaceMgr.padding, m_sellBuyBtn.Y);
            m_findPriceBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            m_findPriceBtn.setClickDelegate(findPrice);
            addControl(m_findPriceBtn);

            m_infoContainer = new CSDExtendingPanel();
            // Half the inner width, and the height left above the button row after two borders,
            // placed on the right.
            m_infoContainer.Size = new Size((int)((Width - InterfaceMgr.border * 2) * 0.5f), Height - m_sellBuyBtn.Height - InterfaceMgr.border * 2);
            m_infoContainer.CreateRounded();
            m_infoContainer.SetColor(AssetLoader.styleManager.DarkTextColor());
            m_infoContainer.Alpha = 0.75f;
            m_infoContainer.Position = new Point(Width - m_infoContainer.Width - InterfaceMgr.border, InterfaceMgr.border);
            addControl(m_infoContainer);

            m_topLblDescr = CSDLabel.LabelText();
            m_topLblDescr.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            m_topLblDescr.Font = FontManager.GetFont("Arial", 17.5f * InterfaceMgr.UIScale, FontStyle.Regular);
            m_topLblDescr.SetColor(AssetLoader.styleManager.LightTextColor());
            // All four labels share this size, half the container's inner width and half its inner
            // height, forming two rows with a description on the left and a value on the right.
            m_topLblDescr.Size = new Size((m_infoContainer.Width - InterfaceMgr.padding * 2) / 2, (m_infoContainer.Height - InterfaceMgr.border * 2) / 2);
            m_topLblDescr.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
            m_infoContainer.addControl(m_topLblDescr);

            m_topLblAmount = CSDLabel.LabelText();
            m_topLblAmount.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
            m_topLblAmount.Font = FontManager.GetFont("Arial", 17.5f * InterfaceMgr.UIScale, FontStyle.Regular);
            m_topLblAmount.SetColor(AssetLoader.styleManager.LightTextColor());
            m_topLblAmount.Size = new Size((m_infoContainer.Width - InterfaceMgr.padding * 2) / 2, (m_infoContainer.Height - InterfaceMgr.border * 2) / 2);
            // Value labels start where their description label ends, on the same row.
            m_topLblAmount.Position = new Point(m_topLblDescr.Rectangle.Right, InterfaceMgr.border);
            m_infoContainer.addControl(m_topLblAmount);

            m_bottomLblDescr = CSDLabel.LabelText();
            m_bottomLblDescr.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            m_bottomLblDescr.Font = FontManager.GetFont("Arial", 17.5f * InterfaceMgr.UIScale, FontStyle.Regular);
            m_bottomLblDescr.SetColor(AssetLoader.styleManager.LightTextColor());
            m_bottomLblDescr.Size = new Size((m_infoContainer.Width - InterfaceMgr.padding * 2) / 2, (m_infoContainer.Height - InterfaceMgr.border * 2) / 2);
            // The second row starts at the bottom of the first.
            m_bottomLblDescr.Position = new Point(InterfaceMgr.padding, m_topLblDescr.Rectangle.Bottom);
            m_infoContainer.addControl(m_bottomLblDescr);

            m_bottomLblAmount = CSDLabel.LabelText();
            m_bottomLblAmount.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
            m_bottomLblAmount.Font = FontManager.GetFont("Arial", 17.5f * InterfaceMgr.UIScale, FontStyle.Regular);
            m_bottomLblAmount.SetColor(AssetLoader.styleManager.LightTextColor());
            m_bottomLblAmount.Size = new Size((m_infoContainer.Width - InterfaceMgr.padding * 2) / 2, (m_infoContainer.Height - InterfaceMgr.border * 2) / 2);
            m_bottomLblAmount.Position = new Point(m_bottomLblDescr.Rectangle.Right, m_topLblAmount.Rectangle.Bottom);
            m_infoContainer.addControl(m_bottomLblAmount);

            m_slider = new CSDTrackBar();
            // The slider fills the width to the left of the info container and is 75% of its
            // height.
            m_slider.Create(Width - m_infoContainer.Width - (InterfaceMgr.border * 2), (int)((float)m_infoContainer.Height * 0.75f));
            // Centred vertically on the middle of the info container.
            m_slider.Position = new Point(InterfaceMgr.border, InterfaceMgr.border + (m_infoContainer.Height / 2) - (m_slider.Height / 2));
            // Every value change reprices the amount through onAmountChange.
            m_slider.setValueChangeDelegate(onAmountChange);
            addControl(m_slider);

            m_noResourcesLbl = CSDLabel.HeaderText();
            m_noResourcesLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_noResourcesLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            m_noResourcesLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            // Covers the full width above the button row; stays empty until a warning is shown.
            m_noResourcesLbl.Size = new Size(Width - InterfaceMgr.padding * 2, Height - m_sellBuyBtn.Height - InterfaceMgr.padding * 2);
            m_noResourcesLbl.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            addControl(m_noResourcesLbl);
        }

        /// <summary>
        /// Configures the panel for one resource and mode. A null selectedResource leaves
        /// everything as it was; otherwise it resets visibility, picks the mode, computes the carry
        /// capacity, and either shows a warning and stops or sets the slider, labels and action
        /// delegate before a first onAmountChange.
        /// </summary>
        public void Initialise(int targetVillage, ResourceItem selectedResource, StockExchangeInfo exchange, bool isSending, bool isTrading, CSDControl.CSD_ClickDelegate refreshMenuDelegate, CSDControl.CSD_ClickDelegate findPriceDelegate)
        {
            if (selectedResource == null) { return; }

            m_resource = selectedResource.Resource;
            m_exchange = exchange;
            m_toVillageID = targetVillage;
            m_refreshMenuDelegate = refreshMenuDelegate;
            m_findPriceDelegate = findPriceDelegate;

            // Find Price is shown only for premium accounts while trading; the TRANSFER case below
            // hides it again.
            m_findPriceBtn.Visible = (GameEngine.Instance.World.isAccountPremium() && isTrading);
            m_sellBuyBtn.Visible = true;
            m_infoContainer.Visible = true;
            m_slider.Visible = true;
            m_noResourcesLbl.Visible = false;

            // On the warning paths this button is hidden anyway; otherwise onAmountChange sets
            // this state again at the end.
            m_sellBuyBtn.Enabled = (m_amount > 0 && m_availableMerchants > 0);
            m_findPriceBtn.Enabled = GameEngine.Instance.World.isAccountPremium();

            if (isTrading)
            {
                // Sending while trading means selling to the exchange, receiving means buying from
                // it.
                m_mode = (isSending) ? KingdomsUnity.Interface.TouchUIComponents.TradeMode.SELL : KingdomsUnity.Interface.TouchUIComponents.TradeMode.BUY;
            }
            else
            {
                m_mode = KingdomsUnity.Interface.TouchUIComponents.TradeMode.TRANSFER;
            }

            // Base carry level, looked up by the resource's building id.
            m_carryCapacity = GameEngine.Instance.LocalWorldData.traderCarryingLevels[TradeMenuHelper.GetBuildingFromResource(m_resource)];

            if (isTrading)
            {
                // Only exchange trades apply card bonuses to the carry level; transfers use the
                // base value.
                m_carryCapacity = CardTypes.adjustTraderCarryLevels(GameEngine.Instance.cardsManager.UserCardData, m_carryCapacity);
            }

            // BUY and SELL need at least one full merchant load on the supplying side, e.g. with
            // carry 100 a market holding 80 shows the warning; TRANSFER only needs a positive
            // local amount.
            if (m_mode == KingdomsUnity.Interface.TouchUIComponents.TradeMode.BUY && selectedResource.TargetAmount < m_carryCapacity)
            {
                showWarningMessage(SK.Text("TOUCH_Z_CapitalNoResources", "The Capital Market does not have enough") + " " + GameResourceLayout.getResourceName(m_resource));
                return;
            }
            else if (m_mode == KingdomsUnity.Interface.TouchUIComponents.TradeMode.SELL && selectedResource.LocalAmount < m_carryCapacity)
            {
                showWarningMessage(SK.Text("TOUCH_Z_VillageNoResources", "Your Village does not have enough") + " " + GameResourceLayout.getResourceName(m_resource));
                return;
            }
            else if (m_mode == KingdomsUnity.Interface.TouchUIComponents.TradeMode.TRANSFER && selectedResource.LocalAmount <= 0)
            {
                showWarningMessage(SK.Text("TOUCH_Z_VillageNoResources", "Your Village does not have enough") + " " + GameResourceLayout.getResourceName(m_resource));
                return;
            }

            // With no current village there are no free merchants, so the slider maximum becomes
            // zero and the button stays disabled.
            VillageMap village = GameEngine.Instance.Village;

            if (village != null)
            {
                m_availableMerchants = village.numFreeTraders();
            }
            else
            {
                m_availableMerchants = 0;
            }

            // E.g. carry 100 and 4 free merchants give 400, the most one dispatch can move.
            m_maxCapacity = m_carryCapacity * m_availableMerchants;

            m_slider.Min = 0;
            // The slider moves in whole carry loads.
            m_slider.StepValue = m_carryCapacity;
            m_slider.SetTabIcon(GFXLibrary.GameResourceImage(m_resource));

            switch (m_mode)
            {
                case KingdomsUnity.Interface.TouchUIComponents.TradeMode.BUY:
                    // Limited by what the merchants can carry and what the target market holds,
                    // e.g. min(400, 250) = 250, and the slider starts at that maximum.
                    m_slider.Max = Math.Min(m_maxCapacity, selectedResource.TargetAmount);
                    m_slider.Value = m_slider.Max;

                    m_sellBuyBtn.setClickDelegate(tryToBuy);
                    m_sellBuyBtn.Text.Text = SK.Text("GENERIC_Buy", "Buy");
                    m_sellBuyBtn.Text.FitTextInSize();

                    m_findPriceBtn.Text.Text = SK.Text("TOUCH_Z_BestBuyPrice", "Find Best Buy Price");
                    m_findPriceBtn.Text.FitTextInSize();

                    m_topLblDescr.Text = SK.Text("TOUCH_Z_Amount", "Amount") + ":";
                    m_topLblDescr.SetFontSize(17.5f * InterfaceMgr.UIScale);
                    m_topLblDescr.FitTextOnRow();

                    m_bottomLblDescr.Text = SK.Text("CapitalTradePanel_Cost", "Cost") + ":";
                    m_bottomLblDescr.SetFontSize(17.5f * InterfaceMgr.UIScale);
                    m_bottomLblDescr.FitTextOnRow();

                    // These starting values are replaced by the onAmountChange call at the end of
                    // Initialise.
                    m_topLblAmount.Text = m_amount.ToString("N", GameEngine.NFI);
                    m_bottomLblAmount.Text = 0 + string.Empty;
                    break;
                case KingdomsUnity.Interface.TouchUIComponents.TradeMode.SELL:
                    // Selling is limited by the local stock instead of the market's.
                    m_slider.Max = Math.Min(m_maxCapacity, selectedResource.LocalAmount);
                    m_slider.Value = m_slider.Max;

                    m_sellBuyBtn.setClickDelegate(sellResources);
                    m_sellBuyBtn.Text.Text = SK.Text("CapitalTradePanel_Sell", "Sell");
                    m_sellBuyBtn.Text.FitTextInSize();

                    m_findPriceBtn.Text.Text = SK.Text("TOUCH_Z_BestSellPrice", "Find Best Sell Price");
                    m_findPriceBtn.Text.FitTextInSize();

                    m_topLblDescr.Text = SK.Text("TOUCH_Z_Amount", "Amount") + ":";
                    m_topLblDescr.SetFontSize(17.5f * InterfaceMgr.UIScale);
                    m_topLblDescr.FitTextOnRow();

                    m_bottomLblDescr.Text = SK.Text("TRADE_Income", "Income") + ":";
                    m_bottomLblDescr.SetFontSize(17.5f * InterfaceMgr.UIScale);
                    m_bottomLblDescr.FitTextOnRow();

                    m_topLblAmount.Text = m_amount.ToString("N", GameEngine.NFI);
                    m_bottomLblAmount.Text = 0 + string.Empty;
                    break;
                case KingdomsUnity.Interface.TouchUIComponents.TradeMode.TRANSFER:
                    m_slider.Max = Math.Min(m_maxCapacity, selectedResource.LocalAmount);
                    m_slider.Value = m_slider.Max;

                    // Transfers have no price, so Find Price is always hidden in this mode.
                    m_findPriceBtn.Visible = false;
                    m_sellBuyBtn.setClickDelegate(transferResources);
                    m_sellBuyBtn.Text.Text = SK.Text("MarketTradeScreen_Send", "Send");
                    m_sellBuyBtn.Text.FitTextInSize();

                    m_topLblDescr.Text = SK.Text("TOUCH_Z_Amount", "Amount") + ":";
                    m_topLblDescr.SetFontSize(17.5f * InterfaceMgr.UIScale);
                    m_topLblDescr.FitTextOnRow();

                    // In TRANSFER the bottom row shows the number of merchants needed instead of a
                    // price.
                    m_bottomLblDescr.Text = SK.Text("TradeScreen_Merchants", "Merchants") + ":";
                    m_bottomLblDescr.SetFontSize(17.5f * InterfaceMgr.UIScale);
                    m_bottomLblDescr.FitTextOnRow();

                    m_topLblAmount.Text = m_amount.ToString("N", GameEngine.NFI);
                    m_bottomLblAmount.Text = 0 + string.Empty;
                    break;
            }

            // Applies the slider's starting value so that the readout and the button state match
            // it.
            onAmountChange();
        }

        /// <summary>
        /// Recomputes m_amount from the slider for the current mode, writes the amount and the
        /// price or merchant count to the labels, writes m_amount back to the slider, and enables
        /// the action button only when both the amount and the free merchants are positive.
        /// </summary>
        private void onAmountChange()
        {
            // If there is no exchange there is nothing to price, so the amount and both labels are
            // reset to zero. Transfers do not need an exchange, so they are not affected by this.
            if (m_exchange == null && m_mode != KingdomsUnity.Interface.TouchUIComponents.TradeMode.TRANSFER)
            {
                m_amount = 0;
                m_topLblAmount.Text = 0 + string.Empty;
                m_bottomLblAmount.Text = 0 + string.Empty;
                return;
            }

            int resourceBuildingID = TradeMenuHelper.GetBuildingFromResource(m_resource);

            if (m_mode == KingdomsUnity.Interface.TouchUIComponents.TradeMode.TRANSFER)
            {
                // Transfers are not snapped to carry loads; any slider value is sent.
                m_amount = m_slider.Value;

                // Merchants needed is a division rounded up, e.g. 250 with carry 100 gives 2, plus
                // 1 for the remainder, so 3.
                int transfers = m_amount / m_carryCapacity;
                if (m_amount > 0 && m_amount % m_carryCapacity != 0) { transfers++; }

                m_bottomLblAmount.Text = transfers.ToString("N", GameEngine.NFI);
                m_bottomLblAmount.SetFontSize(17.5f * InterfaceMgr.UIScale);
                m_bottomLblAmount.FitTextOnRow();
            }
            else if (m_mode == KingdomsUnity.Interface.TouchUIComponents.TradeMode.BUY)
            {
                // Rounds the slider value down to whole loads, e.g. 350 with carry 100 gives 3
                // orders and an amount of 300.
                int orders = m_slider.Value / m_carryCapacity;
                m_amount = m_carryCapacity * orders;

                // The order is priced from the exchange's current level and the level left after
                // m_amount is taken out.
                int cost = TradingCalcs.calcGoldCost(GameEngine.Instance.LocalWorldData, m_exchange.getLevel(resourceBuildingID), resourceBuildingID, m_exchange.getLevel(resourceBuildingID) - m_amount);
                // The last factor is the integer ratio of the card-adjusted carry level to the
                // base level, e.g. 200 over 100 gives 2, so the total is cost times orders times
                // that ratio.
                int goldCost = cost * orders * (m_carryCapacity / GameEngine.Instance.LocalWorldData.traderCarryingLevels[TradeMenuHelper.GetBuildingFromResource(m_resource)]);

                int gold = (int)GameEngine.Instance.World.getCurrentGold();

                if (gold < goldCost)
                {
                    // When gold falls short, orders are cut to what current gold covers, e.g. 1000
                    // gold, a cost of 300 and a ratio of 1 give 3 orders, and the cost is then
                    // worked out again for that smaller amount.
                    orders = gold / cost / (m_carryCapacity / GameEngine.Instance.LocalWorldData.traderCarryingLevels[TradeMenuHelper.GetBuildingFromResource(m_resource)]);
                    m_amount = m_carryCapacity * orders;
                    cost = TradingCalcs.calcGoldCost(GameEngine.Instance.LocalWorldData, m_exchange.getLevel(resourceBuildingID), resourceBuildingID, m_exchange.getLevel(resourceBuildingID) - m_amount);
                    goldCost = cost * orders * (m_carryCapacity / GameEngine.Instance.LocalWorldData.traderCarryingLevels[TradeMenuHelper.GetBuildingFromResource(m_resource)]);

                    // Moves the slider down to the affordable amount.
                    m_slider.Value = m_amount;
                }

                m_bottomLblAmount.Text = goldCost.ToString("N", GameEngine.NFI);
                if (goldCost > 0)
                {
                    // A tax note is added on a second line in red rich text; FitTextInSize is used
                    // below because the text then spans two rows.
                    m_bottomLblAmount.Text += "\n<color=red>(" + SK.Text("CapitalTradePanel_25_Tax", "+25% Tax") + ")</color>";
                }
                m_bottomLblAmount.SetFontSize(17.5f * InterfaceMgr.UIScale);
                m_bottomLblAmount.FitTextInSize();
            }
            else if (m_mode == KingdomsUnity.Interface.TouchUIComponents.TradeMode.SELL)
            {
                int orders = m_slider.Value / m_carryCapacity;
                m_amount = m_carryCapacity * orders;

                // A sale raises the exchange level by m_amount, and calcSellCost turns that gold
                // cost into the sell price.
                int cost = TradingCalcs.calcGoldCost(GameEngine.Instance.LocalWorldData, m_exchange.getLevel(resourceBuildingID), resourceBuildingID, m_exchange.getLevel(resourceBuildingID) + m_amount);
                cost = TradingCalcs.calcSellCost(GameEngine.Instance.LocalWorldData, cost);

                int goldCost = cost * orders * (m_carryCapacity / GameEngine.Instance.LocalWorldData.traderCarryingLevels[TradeMenuHelper.GetBuildingFromResource(m_resource)]);

                m_bottomLblAmount.Text = goldCost.ToString("N", GameEngine.NFI);
                m_bottomLblAmount.SetFontSize(17.5f * InterfaceMgr.UIScale);
                m_bottomLblAmount.FitTextOnRow();
            }

            // Writes the snapped or reduced amount back so the slider matches the readout.
            m_slider.Value = m_amount;

            m_topLblAmount.Text = m_amount.ToString("N", GameEngine.NFI);

            m_sellBuyBtn.Enabled = (m_amount > 0 && m_availableMerchants > 0);
        }

        /// <summary>
        /// Replaces the readout with a message by hiding the action button, info container and
        /// slider and showing the message label. The Find Price caption is set here because
        /// Initialise returns before its switch would set it, and the button keeps the visibility
        /// Initialise gave it.
        /// </summary>
        private void showWarningMessage(string message)
        {
            if (m_mode == KingdomsUnity.Interface.TouchUIComponents.TradeMode.BUY)
            {
                m_findPriceBtn.Text.Text = SK.Text("TOUCH_Z_BestBuyPrice", "Find Best Buy Price");
                m_findPriceBtn.Text.FitTextInSize();
            }
            else if (m_mode == KingdomsUnity.Interface.TouchUIComponents.TradeMode.SELL)
            {
                m_findPriceBtn.Text.Text = SK.Text("TOUCH_Z_BestSellPrice", "Find Best Sell Price");
                m_findPriceBtn.Text.FitTextInSize();
            }

            m_findPriceBtn.Enabled = GameEngine.Instance.World.isAccountPremium();

            m_sellBuyBtn.Visible = false;
            m_infoContainer.Visible = false;
            m_slider.Visible = false;
            m_noResourcesLbl.Visible = true;

            m_noResourcesLbl.Text = message;
        }

        /// <summary>
        /// Both buttons are disabled before the delegate runs, so neither can be tapped again while
        /// it works.
        /// </summary>
        private void findPrice()
        {
            m_sellBuyBtn.Enabled = false;
            m_findPriceBtn.Enabled = false;

            m_findPriceDelegate();
        }

        /// <summary>
        /// Checks storage room before buying: room is the research-based cap for the building minus
        /// the village's current level. If the amount exceeds it, a nested confirmation screen
        /// opens with buyResources as its confirm action and the amount that fits in the message;
        /// otherwise buyResources runs at once. Nothing happens without a current village.
        /// </summary>
        private void tryToBuy()
        {
            int buildingId = TradeMenuHelper.GetBuildingFromResource(m_resource);
            VillageMap village = GameEngine.Instance.Village;

            if (village != null)
            {
                double sCAvailable = (GameEngine.Instance.World.UserResearchData.getResourceCap(GameEngine.Instance.LocalWorldData, buildingId, GameEngine.Instance.cardsManager.UserCardData, false)) - village.getResourceLevel(buildingId);

                if (sCAvailable < Convert.ToDouble(m_amount))
                {
                    string confirmation = SK.Text("Stock_Exchange_Space_Warning", "You do not have enough space to store all of the goods. Do you wish to continue with the trade? You will receive :") +
                            "\n\n<b>" + Convert.ToInt32(sCAvailable).ToString() + " " + GameResourceLayout.getResourceName(m_resource) + "</b>";

                    InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_BuyResourceConfirmation(confirmation, buyResources));
                }
                else
                {
                    buyResources();
                }
            }
        }

        /// <summary>
        /// Disables both buttons, then dispatches the buy only if the exchange is within trading
        /// range of the village. When out of range only Find Price is enabled again, so the action
        /// button stays off until Initialise or onAmountChange turns it back on.
        /// </summary>
        private void buyResources()
        {
            m_sellBuyBtn.Enabled = false;
            m_findPriceBtn.Enabled = false;

            VillageMap village = GameEngine.Instance.Village;
            if (village != null)
            {
                bool allowTrade = GameEngine.Instance.World.allowExchangeTrade(m_toVillageID, village.VillageID);
                if (allowTrade)
                {
                    // The true argument marks this exchange trade as a buy; sellResources passes
                    // false.
                    village.stockExchangeTrade(m_toVillageID, TradeMenuHelper.GetBuildingFromResource(m_resource), m_amount, true, m_refreshMenuDelegate);

                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_MerchantsDispatched", "Merchants dispatched"));
                }
                else
                {
                    m_findPriceBtn.Enabled = true;
                    InterfaceMgr.Instance.showAlert(SK.Text("VillageMap_Stock_Exchange_Too_Far", "The Stock Exchange is too far away for you to trade with."));
                }
            }
        }

        /// <summary>
        /// Same flow as buyResources, but m_amount goes to the exchange as a sale.
        /// </summary>
        private void sellResources()
        {
            m_sellBuyBtn.Enabled = false;
            m_findPriceBtn.Enabled = false;

            VillageMap village = GameEngine.Instance.Village;
            if (village != null)
            {
                bool allowTrade = GameEngine.Instance.World.allowExchangeTrade(m_toVillageID, village.VillageID);
                if (allowTrade)
                {
                    village.stockExchangeTrade(m_toVillageID, TradeMenuHelper.GetBuildingFromResource(m_resource), m_amount, false, m_refreshMenuDelegate);

                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_MerchantsDispatched", "Merchants dispatched"));
                }
                else
                {
                    m_findPriceBtn.Enabled = true;
                    InterfaceMgr.Instance.showAlert(SK.Text("VillageMap_Stock_Exchange_Too_Far", "The Stock Exchange is too far away for you to trade with."));
                }
            }
        }

        /// <summary>
        /// Transfers skip the range check and send m_amount straight through the village; both
        /// buttons stay disabled after the dispatch.
        /// </summary>
        private void transferResources()
        {
            m_sellBuyBtn.Enabled = false;
            m_findPriceBtn.Enabled = false;

            VillageMap village = GameEngine.Instance.Village;
            if (village != null)
            {
                village.sendResources(m_toVillageID, TradeMenuHelper.GetBuildingFromResource(m_resource), m_amount, m_refreshMenuDelegate);

                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_MerchantsDispatched", "Merchants dispatched"));
            }
        }
    }
}
