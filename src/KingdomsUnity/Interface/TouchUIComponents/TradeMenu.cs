/*
 * Builds a docked touch menu for trading or transferring resources between a source village and a
 * target village. The left half holds a filter bar and a resource list; the right half holds
 * village, buy/sell and merchant panels. InitMenu stores the two village IDs and the mode, fills
 * the list and asks RemoteServices for the target's exchange data. The reply reaches
 * getStockExchangeDataCallback, which stores a StockExchangeInfo per village ID in
 * m_cachedExchanges and rebuilds the list. Selecting a resource refreshes merchant capacity and
 * the buy/sell containers from that cache, and the premium best-price search reuses the same
 * callback to fetch nearby capitals and retarget the menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using Kingdoms;
using CommonTypes;
using System.Linq;
using static Kingdoms.StockExchangePanel;
using static Kingdoms.CustomSelfDrawPanel;
using System.Runtime;
using KingdomsUnity.Interface.Screens;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// Village IDs and the mode are only set by InitMenu, so PopulateMenu, refreshVillageInfo and
	/// the exchange requests all depend on InitMenu having run first.
	/// </summary>
	public class TradeMenu : CSDImage, IDockedTouchMenu
	{
		#region Fields
		/// <summary>
		/// Category filter buttons. PopulateMenu highlights exactly one of them, and enables or
		/// disables the last three according to the mode and the target.
		/// </summary>
		private TradeFilterButton m_stockpileBtn = null;
		private TradeFilterButton m_foodBtn = null;
		private TradeFilterButton m_weaponsBtn = null;
		private TradeFilterButton m_banquetBtn = null;

		/// <summary>
		/// The filter panel sits above the list panel. m_resources_Content lives inside the list
		/// panel and grows in height as items are stacked.
		/// </summary>
		private CSDExtendingPanel m_filterResourcesPanel = null;
		private CSDExtendingPanel m_resourcesPanel = null;
		private CSDControl m_resources_Content = null;

		/// <summary>
		/// Items currently listed, in display order, starting with the header item for
		/// GameResource.NONE. The list is cleared and rebuilt on every PopulateMenu.
		/// </summary>
		private List<ResourceItem> m_resourceItems;

		private CSDExtendingPanel m_villagePanel = null;
		private CSDLabel m_fromVillageLbl = null;
		private CSDLabel m_toVillageLbl = null;
		private CSDLabel m_journeyTimeLbl = null;
		private CSDButton m_changeVillageBtn = null;
		private CSDButton m_switchModeBtn = null;

		private CSDExtendingPanel m_buySellPanel = null;
		/// <summary>
		/// Both containers are positioned and initialised in refreshBuySellInfo, because their
		/// layout depends on the mode.
		/// </summary>
		private TradeContainer m_buyContainer = null;
		private TradeContainer m_sellContainer = null;

		private CSDExtendingPanel m_merchantsPanel = null;
		private CSDLabel m_merchantsAvailableLbl = null;
		private CSDLabel m_merchantsCapacityLbl = null;

		private TouchSmallButton m_openCardsBtn = null;
		private TouchResourceCircle m_goldIndicator = null;

		/// <summary>
		/// m_toVillageID is the village whose exchange is shown, and the best-price search can
		/// replace it.
		/// </summary>
		private int m_fromVillageID;
		private int m_toVillageID;
		/// <summary>
		/// In transfer mode the buy container is hidden, the find-price callbacks are not passed,
		/// and capital targets restrict the enabled categories.
		/// </summary>
		private bool m_isTransferMode = false;

		/// <summary>
		/// Set while a premium multi-capital request is outstanding. It blocks a second search and
		/// tells the data callback to run m_onFindPriceDelegate instead of repopulating.
		/// </summary>
		private bool m_isSearchingForCapitals = false;
		private TradeCategory m_currentCategory = TradeCategory.Stockpile;
		/// <summary>
		/// After PopulateMenu rebuilds the list this still refers to a removed item, and only its
		/// Resource is used to find the matching new item.
		/// </summary>
		private ResourceItem m_selectedResource = null;

		/// <summary>
		/// Cache of StockExchangeInfo objects keyed by village ID. A null entry means no data, and
		/// InitMenu clears the target's entry on purpose.
		/// </summary>
		private SparseArray m_cachedExchanges = null;
		/// <summary>
		/// Capital IDs collected by getCloseCapitals. They are cleared by either find-best method
		/// or by a failed or aborted reply.
		/// </summary>
		private List<int> m_closeCapitals = null;

		/// <summary>
		/// The find-best method to run once the capitals' exchange data is available.
		/// </summary>
		private CSDControl.CSD_ClickDelegate m_onFindPriceDelegate = null;
		#endregion

		#region Constructor
		/// <summary>
		/// The initialise calls must stay in this order, because each later panel sizes or
		/// positions itself from the earlier ones. The village panel uses the filter panel's right
		/// edge, the buy/sell panel uses the village panel's height, and the merchant panel uses
		/// the buy/sell panel's bottom.
		/// </summary>
		public TradeMenu(int menuWidth)
		{
			//Initialise Control
			Size = new Size(menuWidth, UnityEngine.Screen.height);

			initialiseResourcesPanel();
			initialiseVillagesPanel();
			initialiseBuySellPanel();
			initialiseMerchantInfoPanel();

			m_openCardsBtn = new TouchSmallButton(GFXLibrary.TouchScreenCards, SK.Text("GENERIC_Cards", "Cards"));
			// X = Width places the cards button just past the menu's right edge. The gold
			// indicator is stacked under it one border lower.
			m_openCardsBtn.Position = new Point(Width, InterfaceMgr.border);
			m_openCardsBtn.setClickDelegate( delegate
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Cards(262145));
			});
			addControl(m_openCardsBtn);

			m_goldIndicator = new TouchResourceCircle(GameResource.GOLD);
			m_goldIndicator.Position = new Point(Width, m_openCardsBtn.Rectangle.Bottom + InterfaceMgr.border);
			addControl(m_goldIndicator);

			// The list is not populated here. The first InitMenu call fills it once these
			// collections exist.
			m_cachedExchanges = new SparseArray();
			m_closeCapitals = new List<int>();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Weapons are tradable in era, sixth age or seventh age worlds, or in any world that is
		/// neither fourth nor fifth age. For example, a plain fifth age world gives false, which
		/// disables the Weapons filter in trade mode.
		/// </summary>
		public bool IsWeaponTradingEnabled
		{
			get { return GameEngine.Instance.LocalWorldData.EraWorld || GameEngine.Instance.World.SixthAgeWorld
					|| GameEngine.Instance.World.SeventhAgeWorld || (!GameEngine.Instance.World.FourthAgeWorld
					&& !GameEngine.Instance.World.FifthAgeWorld); }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Resets the selection, so PopulateMenu starts at the Stockpile default (wood). It then
		/// registers the callback before sending the request, so the reply lands in
		/// getStockExchangeDataCallback. The capital flag sent is true only in trade mode when the
		/// target is a capital.
		/// </summary>
		public void InitMenu(int fromVillage, int toVillage, bool isTransfer)
		{
			m_fromVillageID = fromVillage;
			m_toVillageID = toVillage;
			m_isTransferMode = isTransfer;

			m_selectedResource = null;

			// Dropping the target's cached entry means the immediate draw below does not reuse old
			// data for that village. The callback repopulates once fresh data arrives.
			m_cachedExchanges[m_toVillageID] = null;

			PopulateMenu(TradeCategory.Stockpile);

			RemoteServices.Instance.set_GetStockExchangeData_UserCallBack(getStockExchangeDataCallback);
			RemoteServices.Instance.GetStockExchangeData(toVillage, !m_isTransferMode && GameEngine.Instance.World.isCapital(toVillage));
		}

		/// <summary>
		/// Rebuilds the list for a category. Each branch highlights its filter, adds its resources,
		/// and selects either the category default or the resource type that was selected before
		/// the rebuild. Filter clicks null the selection first, so they land on the default; the
		/// callback and find-best paths keep the previous resource.
		/// </summary>
		public void PopulateMenu(TradeCategory category = TradeCategory.Stockpile)
		{
			clearResourceItems();

			// m_currentCategory must be set before any item is added, because addResourceItem
			// divides the list height by this category's item count.
			m_currentCategory = category;

			// The header item is added first. selectResource ignores it because it is a header.
			addResourceItem(GameResource.NONE);

			switch (category)
			{
				case TradeCategory.Stockpile:
					m_stockpileBtn.IsHighlighted = true;
					m_foodBtn.IsHighlighted = false;
					m_weaponsBtn.IsHighlighted = false;
					m_banquetBtn.IsHighlighted = false;

					addResourceItem(GameResource.WOOD);
					addResourceItem(GameResource.STONE);
					addResourceItem(GameResource.IRON);
					addResourceItem(GameResource.PITCH);

					// m_selectedResource is an item that clearResourceItems has just removed, so
					// the replacement is found by matching its Resource.
					if (m_selectedResource == null)
						selectResource(m_resourceItems.FirstOrDefault(X => X.Resource == GameResource.WOOD));
					else
						selectResource(m_resourceItems.FirstOrDefault(X => X.Resource == m_selectedResource.Resource));
					break;
				case TradeCategory.Food:
					m_stockpileBtn.IsHighlighted = false;
					m_foodBtn.IsHighlighted = true;
					m_weaponsBtn.IsHighlighted = false;
					m_banquetBtn.IsHighlighted = false;

					addResourceItem(GameResource.APPLES);
					addResourceItem(GameResource.CHEESE);
					addResourceItem(GameResource.MEAT);
					addResourceItem(GameResource.BREAD);
					addResourceItem(GameResource.VEGETABLES);
					addResourceItem(GameResource.FISH);
					addResourceItem(GameResource.ALE);

					if (m_selectedResource == null)
						selectResource(m_resourceItems.FirstOrDefault(X => X.Resource == GameResource.APPLES));
					else
						selectResource(m_resourceItems.FirstOrDefault(X => X.Resource == m_selectedResource.Resource));
					break;
				case TradeCategory.Weapons:
					m_stockpileBtn.IsHighlighted = false;
					m_foodBtn.IsHighlighted = false;
					m_weaponsBtn.IsHighlighted = true;
					m_banquetBtn.IsHighlighted = false;

					addResourceItem(GameResource.BOWS);
					addResourceItem(GameResource.PIKES);
					addResourceItem(GameResource.ARMOUR);
					addResourceItem(GameResource.SWORDS);
					addResourceItem(GameResource.CATAPULTS);

					if (m_selectedResource == null)
						selectResource(m_resourceItems.FirstOrDefault(X => X.Resource == GameResource.BOWS));
					else
						selectResource(m_resourceItems.FirstOrDefault(X => X.Resource == m_selectedResource.Resource));
					break;
				case TradeCategory.Banquet:
					m_stockpileBtn.IsHighlighted = false;
					m_foodBtn.IsHighlighted = false;
					m_weaponsBtn.IsHighlighted = false;
					m_banquetBtn.IsHighlighted = true;

					addResourceItem(GameResource.VENISON);
					addResourceItem(GameResource.FURNITURE);
					addResourceItem(GameResource.METALWARE);
					addResourceItem(GameResource.CLOTHING);
					addResourceItem(GameResource.WINE);
					addResourceItem(GameResource.SALT);
					addResourceItem(GameResource.SPICES);
					addResourceItem(GameResource.SILK);

					if (m_selectedResource == null)
						selectResource(m_resourceItems.FirstOrDefault(X => X.Resource == GameResource.VENISON));
					else
						selectResource(m_resourceItems.FirstOrDefault(X => X.Resource == m_selectedResource.Resource));
					break;
			}

			// When transferring to a capital only Stockpile stays enabled. In trade mode only
			// Weapons can be disabled, through IsWeaponTradingEnabled.
			if (m_isTransferMode)
			{
				m_foodBtn.IsEnabled = !GameEngine.Instance.World.isCapital(m_toVillageID);
				m_weaponsBtn.IsEnabled = !GameEngine.Instance.World.isCapital(m_toVillageID);
				m_banquetBtn.IsEnabled = !GameEngine.Instance.World.isCapital(m_toVillageID);
			}
			else
			{
				m_foodBtn.IsEnabled = true;
				m_weaponsBtn.IsEnabled = IsWeaponTradingEnabled;
				m_banquetBtn.IsEnabled = true;
			}

			// Gold is formatted with "N" using GameEngine.NFI, the same format the merchant
			// capacity uses.
			m_goldIndicator.ShowCustom(GameEngine.Instance.World.getCurrentGold().ToString("N", GameEngine.NFI));

			refreshVillageInfo();
		}

		/// <summary>
		/// Passed to the buy/sell containers as their refresh callback. Unlike InitMenu, it keeps
		/// the cached target entry, so the list shows the old values until the reply repopulates
		/// it. The capital flag depends only on the target, not on the mode.
		/// </summary>
		public void RefreshStockExchangeData()
		{
			RemoteServices.Instance.set_GetStockExchangeData_UserCallBack(getStockExchangeDataCallback);
			RemoteServices.Instance.GetStockExchangeData(m_toVillageID, GameEngine.Instance.World.isCapital(m_toVillageID));
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The left column is half the menu wide. The filter bar is 1.1 times the minimum button
		/// height, and the list panel takes the rest of the screen height.
		/// </summary>
		private void initialiseResourcesPanel()
		{
			m_resourceItems = new List<ResourceItem>();

			m_filterResourcesPanel = new CSDExtendingPanel();
			m_filterResourcesPanel.Size = new Size((int)(Width * 0.5f), (int)(InterfaceMgr.minButtonSize.Height * 1.1f));
			m_filterResourcesPanel.CreateRounded();
			m_filterResourcesPanel.tint = AssetLoader.styleManager.DarkTextColor();
			m_filterResourcesPanel.Alpha = 0.5f;
			addControl(m_filterResourcesPanel);

			m_resourcesPanel = new CSDExtendingPanel();
			m_resourcesPanel.Size = new Size(m_filterResourcesPanel.Width, UnityEngine.Screen.height - m_filterResourcesPanel.Height);
			m_resourcesPanel.CreateRounded();
			m_resourcesPanel.tint = AssetLoader.styleManager.DarkTextColor();
			m_resourcesPanel.Alpha = 0.5f;
			m_resourcesPanel.Y = m_filterResourcesPanel.Rectangle.Bottom;
			addControl(m_resourcesPanel);

			m_resources_Content = new CSDControl();
			// Inset by one border on each side so items sit inside the rounded panel.
			m_resources_Content.Width = m_resourcesPanel.Width - InterfaceMgr.border * 2;
			m_resources_Content.Height = 0;
			m_resources_Content.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
			m_resourcesPanel.addControl(m_resources_Content);

			// Four filters, each a quarter of the bar width, placed left to right by chaining each
			// X to the previous button's right edge.
			Size filterSize = new Size(m_filterResourcesPanel.Width / 4, m_filterResourcesPanel.Height);

			m_stockpileBtn = new TradeFilterButton(TradeCategory.Stockpile, filterSize);
			m_stockpileBtn.setClickDelegate(() =>
			{
				// Clearing the selection makes PopulateMenu pick the new category's default
				// resource instead of searching for the old one.
				m_selectedResource = null;
				PopulateMenu(TradeCategory.Stockpile);
			});
			m_filterResourcesPanel.addControl(m_stockpileBtn);

			m_foodBtn = new TradeFilterButton(TradeCategory.Food, filterSize);
			m_foodBtn.X = m_stockpileBtn.Rectangle.Right;
			m_foodBtn.setClickDelegate(() =>
			{
				m_selectedResource = null;
				PopulateMenu(TradeCategory.Food);
			});
			m_filterResourcesPanel.addControl(m_foodBtn);

			m_weaponsBtn = new TradeFilterButton(TradeCategory.Weapons, filterSize);
			m_weaponsBtn.X = m_foodBtn.Rectangle.Right;
			m_weaponsBtn.setClickDelegate(() =>
			{
				m_selectedResource = null;
				PopulateMenu(TradeCategory.Weapons);
			});
			m_filterResourcesPanel.addControl(m_weaponsBtn);

			m_banquetBtn = new TradeFilterButton(TradeCategory.Banquet, filterSize);
			m_banquetBtn.X = m_weaponsBtn.Rectangle.Right;
			m_banquetBtn.setClickDelegate(() =>
			{
				m_selectedResource = null;
				PopulateMenu(TradeCategory.Banquet);
			});
			m_filterResourcesPanel.addControl(m_banquetBtn);
		}

		private void initialiseVillagesPanel()
		{
			m_villagePanel = new CSDExtendingPanel();
			// Fills the space from the filter panel's right edge to the menu width, 2.5 times the
			// minimum button height tall.
			m_villagePanel.Size = new Size(Width - m_filterResourcesPanel.Rectangle.Right, (int)(InterfaceMgr.minButtonSize.Height * 2.5f));
			m_villagePanel.CreateRounded();
			m_villagePanel.tint = AssetLoader.styleManager.DarkTextColor();
			m_villagePanel.Alpha = 0.75f;
			m_villagePanel.Position = new Point(m_resourcesPanel.Rectangle.Right, 0);
			addControl(m_villagePanel);

			// The "from" pill, arrow and "to" pill split the panel width minus four paddings
			// 40/20/40. The buttons only serve as pill backgrounds with their own text emptied;
			// the labels added to them carry the names.
			CSDButton fromVillage_LBL = new CSDButton();
			fromVillage_LBL.SetAsWideCircle((int)((m_villagePanel.Width - InterfaceMgr.padding * 4) * 0.4f), InterfaceMgr.minButtonSize.Height);
			fromVillage_LBL.Text.Text = string.Empty;
			fromVillage_LBL.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
			m_villagePanel.addControl(fromVillage_LBL);

			CSDImage tradeLBL = new CSDImage();
			tradeLBL.Image = GFXLibrary.TouchMailForward;
			tradeLBL.Width = (int)((m_villagePanel.Width - InterfaceMgr.padding * 4) * 0.2f);
			tradeLBL.Height = (int)(fromVillage_LBL.Height * 0.75f);
			tradeLBL.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			tradeLBL.Position = new Point(fromVillage_LBL.Rectangle.Right + InterfaceMgr.padding, fromVillage_LBL.Height / 2 - tradeLBL.Height / 2 + InterfaceMgr.border);
			m_villagePanel.addControl(tradeLBL);

			CSDButton toVillage_LBL = new CSDButton();
			toVillage_LBL.SetAsWideCircle((int)((m_villagePanel.Width - InterfaceMgr.padding * 4) * 0.4f), InterfaceMgr.minButtonSize.Height);
			toVillage_LBL.Text.Text = string.Empty;
			toVillage_LBL.Position = new Point(tradeLBL.Rectangle.Right + InterfaceMgr.padding, InterfaceMgr.border);
			m_villagePanel.addControl(toVillage_LBL);

			m_fromVillageLbl = CSDLabel.LabelText();
			m_fromVillageLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			m_fromVillageLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
			m_fromVillageLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			m_fromVillageLbl.Width = fromVillage_LBL.Width - (InterfaceMgr.padding * 2);
			m_fromVillageLbl.Height = fromVillage_LBL.Height - (InterfaceMgr.border * 2);
			m_fromVillageLbl.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
			fromVillage_LBL.addControl(m_fromVillageLbl);

			m_toVillageLbl = CSDLabel.ButtonText();
			m_toVillageLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			m_toVillageLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
			m_toVillageLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			m_toVillageLbl.Width = toVillage_LBL.Width - (InterfaceMgr.padding * 2);
			m_toVillageLbl.Height = toVillage_LBL.Height - (InterfaceMgr.border * 2);
			m_toVillageLbl.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
			toVillage_LBL.addControl(m_toVillageLbl);

			// Each bottom button is 40% of the width minus two paddings. Switch-mode sits at the
			// left edge and Change Target at the right.
			int buttonWidth = (int)((m_villagePanel.Width - (InterfaceMgr.padding * 2)) * 0.4f);
			int buttonHeight = InterfaceMgr.minButtonSize.Height;

			m_changeVillageBtn = CSDButton.StandardButton(buttonWidth, buttonHeight);
			m_changeVillageBtn.Text.Text = SK.Text("TOUCH_Z_ChangeTarget", "Change Target");
			m_changeVillageBtn.Text.FitTextInSize();
			m_changeVillageBtn.Position = new Point(m_villagePanel.Width - m_changeVillageBtn.Width - InterfaceMgr.padding, m_villagePanel.Height - m_changeVillageBtn.Height - InterfaceMgr.padding);
			m_changeVillageBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			m_changeVillageBtn.setClickDelegate(() =>
			{
				// Opens the target selection screen for the current source village.
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_SelectTradeTarget(m_fromVillageID));
			});
			m_villagePanel.addControl(m_changeVillageBtn);

			m_switchModeBtn = CSDButton.StandardButton(buttonWidth, buttonHeight);
			m_switchModeBtn.Position = new Point(InterfaceMgr.padding, m_changeVillageBtn.Y);
			m_switchModeBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			// Only visible when the target is a capital; refreshVillageInfo sets both its
			// visibility and its text.
			m_switchModeBtn.setClickDelegate(switchMode);
			m_villagePanel.addControl(m_switchModeBtn);

			m_journeyTimeLbl = CSDLabel.LabelText();
			m_journeyTimeLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			m_journeyTimeLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			// Spans the gap between the two pills plus a border on each side, and vertically from
			// the arrow's bottom to the top of the bottom buttons.
			m_journeyTimeLbl.Width = (toVillage_LBL.Rectangle.Left - fromVillage_LBL.Rectangle.Right) + (InterfaceMgr.border * 2);
			m_journeyTimeLbl.Height = m_switchModeBtn.Rectangle.Top - tradeLBL.Rectangle.Bottom;
			m_journeyTimeLbl.Position = new Point(fromVillage_LBL.Rectangle.Right - InterfaceMgr.border, tradeLBL.Rectangle.Bottom);
			m_villagePanel.addControl(m_journeyTimeLbl);
		}

		private void initialiseBuySellPanel()
		{
			m_buySellPanel = new CSDExtendingPanel();
			// Takes 75% of the screen height left under the village panel. Each container gets
			// half of the inner height.
			m_buySellPanel.Size = new Size(m_villagePanel.Width, (int)((UnityEngine.Screen.height - m_villagePanel.Height) * 0.75f));
			m_buySellPanel.CreateRounded();
			m_buySellPanel.tint = AssetLoader.styleManager.DarkTextColor();
			m_buySellPanel.Alpha = 0.5f;
			m_buySellPanel.Position = new Point(m_resourcesPanel.Rectangle.Right, m_villagePanel.Rectangle.Bottom);
			addControl(m_buySellPanel);

			Size containerSize = new Size(m_buySellPanel.Width - InterfaceMgr.border * 2, (m_buySellPanel.Height - InterfaceMgr.border * 2) / 2);

			m_buyContainer = new TradeContainer(containerSize);
			m_buyContainer.X = InterfaceMgr.border;
			m_buySellPanel.addControl(m_buyContainer);

			m_sellContainer = new TradeContainer(containerSize);
			m_sellContainer.X = InterfaceMgr.border;
			m_buySellPanel.addControl(m_sellContainer);
		}

		private void initialiseMerchantInfoPanel()
		{
			m_merchantsPanel = new CSDExtendingPanel();
			// Fills the rest of the screen under the buy/sell panel, so the right column's three
			// panels stack to the full screen height.
			m_merchantsPanel.Size = new Size(m_villagePanel.Width, UnityEngine.Screen.height - m_buySellPanel.Rectangle.Bottom);
			m_merchantsPanel.CreateRounded();
			m_merchantsPanel.tint = AssetLoader.styleManager.DarkTextColor();
			m_merchantsPanel.Alpha = 0.75f;
			m_merchantsPanel.Position = new Point(m_resourcesPanel.Rectangle.Right, m_buySellPanel.Rectangle.Bottom);
			addControl(m_merchantsPanel);

			// Two rows, each half the inner height. The captions take 60% of the width and are
			// left-aligned, and the values are right-aligned in the remaining 40%.
			CSDLabel merchantsAvailableLbl = CSDLabel.ButtonText();
			merchantsAvailableLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			merchantsAvailableLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
			merchantsAvailableLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			merchantsAvailableLbl.Text = SK.Text("MarketTradeScreen_Merchant_Available", "Merchants Available") + ": ";
			merchantsAvailableLbl.Width = (int)((m_merchantsPanel.Width - (InterfaceMgr.padding * 2)) * 0.6f);
			merchantsAvailableLbl.Height = (m_merchantsPanel.Height - (InterfaceMgr.padding * 2)) / 2;
			merchantsAvailableLbl.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
			merchantsAvailableLbl.FitTextOnRow();
			m_merchantsPanel.addControl(merchantsAvailableLbl);

			CSDLabel merchantCapacityLbl = CSDLabel.ButtonText();
			merchantCapacityLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			merchantCapacityLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
			merchantCapacityLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			merchantCapacityLbl.Text = SK.Text("MarketTradeScreen_Merchant_Capacity", "Merchant Capacity") + ": ";
			merchantCapacityLbl.Width = (int)((m_merchantsPanel.Width - (InterfaceMgr.padding * 2)) * 0.6f);
			merchantCapacityLbl.Height = (m_merchantsPanel.Height - (InterfaceMgr.padding * 2)) / 2;
			merchantCapacityLbl.Position = new Point(InterfaceMgr.padding, merchantsAvailableLbl.Rectangle.Bottom);
			merchantCapacityLbl.FitTextOnRow();
			m_merchantsPanel.addControl(merchantCapacityLbl);

			m_merchantsAvailableLbl = CSDLabel.ButtonText();
			m_merchantsAvailableLbl.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
			m_merchantsAvailableLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
			m_merchantsAvailableLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			m_merchantsAvailableLbl.Width = (int)((m_merchantsPanel.Width - (InterfaceMgr.padding * 2)) * 0.4f);
			m_merchantsAvailableLbl.Height = (m_merchantsPanel.Height - (InterfaceMgr.padding * 2)) / 2;
			m_merchantsAvailableLbl.Position = new Point(merchantsAvailableLbl.Rectangle.Right, merchantsAvailableLbl.Y);
			m_merchantsPanel.addControl(m_merchantsAvailableLbl);

			m_merchantsCapacityLbl = CSDLabel.ButtonText();
			m_merchantsCapacityLbl.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
			m_merchantsCapacityLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
			m_merchantsCapacityLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			m_merchantsCapacityLbl.Width = (int)((m_merchantsPanel.Width - (InterfaceMgr.padding * 2)) * 0.4f);
			m_merchantsCapacityLbl.Height = (m_merchantsPanel.Height - (InterfaceMgr.padding * 2)) / 2;
			m_merchantsCapacityLbl.Position = new Point(merchantCapacityLbl.Rectangle.Right, merchantCapacityLbl.Y);
			m_merchantsPanel.addControl(m_merchantsCapacityLbl);
		}

		private void refreshVillageInfo()
		{
			// Both names are refitted after each change, since switching targets can change their
			// lengths.
			m_fromVillageLbl.Text = GameEngine.Instance.World.getVillageName(m_fromVillageID);
			m_fromVillageLbl.FitTextInSize();

			m_toVillageLbl.Text = GameEngine.Instance.World.getVillageName(m_toVillageID);
			m_toVillageLbl.FitTextInSize();

			// In trade mode the button offers a switch to transfer, and in transfer mode it offers
			// a switch back to trade.
			string transformText = SK.Text("TOUCH_Z_SwitchTransform", "Switch to Transfer");
			if (m_isTransferMode)
				transformText = SK.Text("TOUCH_Z_SwitchTrade", "Switch to Trade");

			m_switchModeBtn.Visible = GameEngine.Instance.World.isCapital(m_toVillageID);
			m_switchModeBtn.Text.Text = transformText;
			m_switchModeBtn.Text.FitTextInSize();

			// The journey time from TradeMenuHelper is cut to an int before formatting. When the
			// card multiplier differs from 1 it is appended in green; for example, 0.5 adds "
			// (x0.5)".
			double cardMultiplier = CardTypes.cards_adjustTradeTimes(GameEngine.Instance.cardsManager.UserCardData);
			m_journeyTimeLbl.Text = "<b><i>" + VillageMap.createBuildTimeString((int)TradeMenuHelper.GetJourneyTime(m_fromVillageID, m_toVillageID, m_isTransferMode)) + "</i></b>";
			if (cardMultiplier != 1)
				m_journeyTimeLbl.Text += "<b><color=green> (x" + cardMultiplier + ")</color></b>";
			m_journeyTimeLbl.SetFontSize(AssetLoader.styleManager.LabelTextSize());
			m_journeyTimeLbl.FitTextOnRow();
		}

		/// <summary>
		/// Capacity is the carrying level for the selected resource's building, times the number of
		/// free traders, times the card multiplier in trade mode when that exceeds 1. For example,
		/// level 50 with 4 free traders and a multiplier of 2 gives 400, with " (x2)" appended.
		/// This needs m_selectedResource set, which selectResource does before calling it.
		/// </summary>
		private void refreshMerchantInfo()
		{
			VillageMap Village = GameEngine.Instance.Village;

			int traderCarrying = GameEngine.Instance.LocalWorldData.traderCarryingLevels[TradeMenuHelper.GetBuildingFromResource(m_selectedResource.Resource)];

			// This stays 0 in transfer mode, so the capacity is not scaled and no suffix is shown.
			int cardMultiplier = 0;
			if (!m_isTransferMode)
				cardMultiplier = CardTypes.adjustTraderCarryLevels(GameEngine.Instance.cardsManager.UserCardData, 1);

			traderCarrying *= Village.numFreeTraders();
			if (cardMultiplier > 1)
				traderCarrying *= cardMultiplier;

			m_merchantsAvailableLbl.Text = Village.numFreeTraders() + "/" + Village.numTraders();
			m_merchantsCapacityLbl.Text = traderCarrying.ToString("N", GameEngine.NFI);

			if (cardMultiplier > 1)
				m_merchantsCapacityLbl.Text += " <color=green>(x" + cardMultiplier + ")</color>";
		}

		/// <summary>
		/// Reads the target's cached exchange data, which is null until the reply arrives, and lays
		/// out the containers for the mode. Trade mode stacks buy above sell, and both get
		/// find-best callbacks. Transfer mode hides buy and vertically centres sell with no
		/// find-best callback.
		/// </summary>
		private void refreshBuySellInfo()
		{
			StockExchangeInfo info = null;
			if (m_cachedExchanges != null)
				info = (StockExchangeInfo)m_cachedExchanges[m_toVillageID];

			VillageMap vill = GameEngine.Instance.Village;

			if (!m_isTransferMode)
			{
				m_buyContainer.Visible = true;

				m_buyContainer.Y = InterfaceMgr.border;
				m_sellContainer.Y = m_buyContainer.Rectangle.Bottom;

				m_buyContainer.Initialise(m_toVillageID, m_selectedResource, info, false, !m_isTransferMode, RefreshStockExchangeData, () => onClickFindBestBuyPrice());
				m_sellContainer.Initialise(m_toVillageID, m_selectedResource, info, true, !m_isTransferMode, RefreshStockExchangeData, () => onClickFindBestSellPrice());
			}
			else
			{
				m_buyContainer.Visible = false;

				m_sellContainer.Y = (m_buySellPanel.Height / 2) - (m_sellContainer.Height / 2);
				m_sellContainer.Initialise(m_toVillageID, m_selectedResource, info, true, !m_isTransferMode, RefreshStockExchangeData, null);
			}
		}

		/// <summary>
		/// Each item's height is the list's inner height divided by the category's item count,
		/// capped at textFieldheight. For example, an inner height of 900 for Food (8) gives 112,
		/// unless textFieldheight is smaller. The village amount comes from the current village, or
		/// 0 when none is loaded. The target amount and price come from the cache through
		/// TradeMenuHelper.
		/// </summary>
		private ResourceItem addResourceItem(GameResource resource)
		{
			int width = (resource == GameResource.NONE) ? m_resourcesPanel.Width : m_resources_Content.Width;

			int height = (m_resourcesPanel.Height - InterfaceMgr.border * 2) / getNumberOfResources(m_currentCategory);

			Size itemSize = new Size(m_resources_Content.Width, Math.Min(height, InterfaceMgr.textFieldheight));

			VillageMap vill = GameEngine.Instance.Village;

			int villageAmount = 0;
			if (vill != null)
				villageAmount = (int)vill.getResourceLevel(TradeMenuHelper.GetBuildingFromResource(resource));

			int targetAmount = TradeMenuHelper.GetResourceAmountAtTarget(m_toVillageID, m_cachedExchanges, resource);
			int targetValue = TradeMenuHelper.GetResourceSellPriceExchange(m_toVillageID, m_cachedExchanges, resource);

			ResourceItem newItem = new ResourceItem(resource, itemSize, m_isTransferMode);
			// Each item is placed at the content's current height plus one border, and then the
			// content grows by the item's height. Items therefore touch each other, and the whole
			// stack is offset by one border.
			newItem.Position = new Point(0, m_resources_Content.Height + InterfaceMgr.border);
			newItem.SetAmounts(villageAmount, targetAmount, targetValue);
			// The closure captures this item, so a tap selects exactly it.
			newItem.setClickDelegate(() => selectResource(newItem));
			m_resources_Content.addControl(newItem);

			m_resources_Content.Height += newItem.Height;
			m_resources_Content.Position = new Point(InterfaceMgr.border, 0);

			m_resourceItems.Add(newItem);

			return newItem;
		}

		/// <summary>
		/// Resetting Y and Height to 0 makes the next addResourceItem start again at the top.
		/// </summary>
		private void clearResourceItems()
		{
			for (int i = 0; i < m_resourceItems.Count; i++)
				m_resources_Content.removeControl(m_resourceItems[i]);

			m_resources_Content.Y = 0;
			m_resources_Content.Height = 0;
			m_resourceItems.Clear();
		}

		/// <summary>
		/// Headers are ignored. The previous item is unhighlighted before the new one is
		/// highlighted, and both refreshes run after the field is set because they read it.
		/// </summary>
		private void selectResource(ResourceItem item)
		{
			if (!item.IsHeader)
			{
				if (m_selectedResource != null)
					m_selectedResource.IsHighlighted = false;
				m_selectedResource = item;
				m_selectedResource.IsHighlighted = true;

				refreshMerchantInfo();
				refreshBuySellInfo();
			}
		}

		/// <summary>
		/// Each count includes the header. For example, Stockpile has 4 resources plus the header,
		/// which gives 5.
		/// </summary>
		private int getNumberOfResources(TradeCategory category)
		{
			int amount = 0;

			switch (category)
			{
				case TradeCategory.Stockpile:
					amount = 5;
					break;
				case TradeCategory.Food:
					amount = 8;
					break;
				case TradeCategory.Weapons:
					amount = 6;
					break;
				case TradeCategory.Banquet:
				default:
					amount = 9;
					break;
			}

			return amount;
		}

		/// <summary>
		/// Premium accounts only, and one search at a time. The sell search picks the capital with
		/// the lowest exchange level of the selected resource.
		/// </summary>
		private void onClickFindBestSellPrice()
		{
			if (!GameEngine.Instance.World.isAccountPremium())
				return;
			if (m_isSearchingForCapitals)
				return;

			m_onFindPriceDelegate = findBestSellPriceCapital;
			getCloseCapitals();
		}

		/// <summary>
		/// Same guards as the sell search, but this one picks the capital with the highest exchange
		/// level.
		/// </summary>
		private void onClickFindBestBuyPrice()
		{
			if (!GameEngine.Instance.World.isAccountPremium())
				return;
			if (m_isSearchingForCapitals)
				return;

			m_onFindPriceDelegate = findBestBuyPriceCapital;
			getCloseCapitals();
		}

		/// <summary>
		/// Among the close capitals that have cached data, this picks the one with the highest
		/// level for the selected resource's building. Ties go to the smaller square distance from
		/// the source. For example, A=500 at 900, B=500 at 400 and C=300 gives B. With no data it
		/// keeps the current target, and PopulateMenu then reselects the same resource.
		/// </summary>
		private void findBestBuyPriceCapital()
		{
			int buildingID = TradeMenuHelper.GetBuildingFromResource(m_selectedResource.Resource);

			int villID = m_fromVillageID;
			int shortestDist = 100000000;
			int capVillID = m_toVillageID;
			// Starting at int.MinValue guarantees the first capital with data wins the first
			// comparison.
			int capExchangeAmount = int.MinValue;
			foreach (int vID in m_closeCapitals)
			{
				if (m_cachedExchanges[vID] != null)
				{
					StockExchangeInfo ecInfo = (StockExchangeInfo)m_cachedExchanges[vID];

					int curAmount = ecInfo.getLevel(buildingID);

					if (curAmount > capExchangeAmount)
					{
						capExchangeAmount = curAmount;
						capVillID = vID;
						shortestDist = GameEngine.Instance.World.getSquareDistance(villID, vID);
					}
					else if (curAmount == capExchangeAmount)
					{
						int checkDist = GameEngine.Instance.World.getSquareDistance(villID, vID);

						if (checkDist < shortestDist)
						{
							capVillID = vID;
							shortestDist = checkDist;
						}
					}
				}
			}
			m_closeCapitals.Clear();
			m_toVillageID = capVillID;
			PopulateMenu(m_currentCategory);
		}

		/// <summary>
		/// Mirror of the buy search: this picks the lowest level, with the same distance tie-break
		/// and fallback to the current target.
		/// </summary>
		private void findBestSellPriceCapital()
		{
			int buildingID = TradeMenuHelper.GetBuildingFromResource(m_selectedResource.Resource);

			int villID = m_fromVillageID;
			int shortestDist = 100000000;
			int capVillID = m_toVillageID;
			// Starting at int.MaxValue guarantees the first capital with data wins the first
			// comparison.
			int capExchangeAmount = int.MaxValue;
			foreach (int vID in m_closeCapitals)
			{
				if (m_cachedExchanges[vID] != null)
				{
					StockExchangeInfo ecInfo = (StockExchangeInfo)m_cachedExchanges[vID];

					int curAmount = ecInfo.getLevel(buildingID);

					if (curAmount < capExchangeAmount)
					{
						capExchangeAmount = curAmount;
						capVillID = vID;
						shortestDist = GameEngine.Instance.World.getSquareDistance(villID, vID);
					}
					else if (curAmount == capExchangeAmount)
					{
						int checkDist = GameEngine.Instance.World.getSquareDistance(villID, vID);

						if (checkDist < shortestDist)
						{
							capVillID = vID;
							shortestDist = checkDist;
						}
					}
				}
			}
			m_closeCapitals.Clear();
			m_toVillageID = capVillID;
			PopulateMenu(m_currentCategory);
		}

		private void switchMode()
		{
			TradeCategory category = m_currentCategory;

			// The mode is flipped before InitMenu runs, so InitMenu reads the new value. InitMenu
			// then clears the selection, starts again at Stockpile and refetches the target's
			// data.
			m_isTransferMode = !m_isTransferMode;

			if (!m_isTransferMode)
			{
				// Switching to trade while Weapons is shown and weapon trading is off, or to
				// transfer to a capital outside Stockpile, clears the selection.
				if (m_currentCategory == TradeCategory.Weapons && !IsWeaponTradingEnabled)
				{
					category = TradeCategory.Stockpile;
					m_selectedResource = null;
				}
			}
			else if (m_currentCategory != TradeCategory.Stockpile && GameEngine.Instance.World.isCapital(m_toVillageID))
			{
				category = TradeCategory.Stockpile;
				m_selectedResource = null;
			}

			InitMenu(m_fromVillageID, m_toVillageID, m_isTransferMode);
		}

		/// <summary>
		/// Collects capitals within a square distance of 40000 (a distance of 200) that allow
		/// exchange trade with the source. It sorts them nearest first and keeps the closest 20.
		/// All kept IDs go into m_closeCapitals, but only those with no cached data, or data a
		/// minute or more old, are requested. If none needs fetching, the pending comparison runs
		/// at once.
		/// </summary>
		private void getCloseCapitals()
		{
			List<ClosestCapitalSortItem> closeCapitals = new List<ClosestCapitalSortItem>();
			foreach (int vID in GameEngine.Instance.World.getCapitalList())
			{
				int squareDist = GameEngine.Instance.World.getSquareDistance(m_fromVillageID, vID);

				if (squareDist < 40000 && GameEngine.Instance.World.allowExchangeTrade(vID, m_fromVillageID))
				{
					ClosestCapitalSortItem capEntry = new ClosestCapitalSortItem();
					capEntry.distance = squareDist;
					capEntry.villageID = vID;
					closeCapitals.Add(capEntry);
				}
			}

			closeCapitals.Sort((ClosestCapitalSortItem a, ClosestCapitalSortItem b) => { return a.distance.CompareTo(b.distance); });

			// After sorting, removing from index 20 keeps the 20 nearest capitals.
			if (closeCapitals.Count > 20)
				closeCapitals.RemoveRange(20, closeCapitals.Count - 20);

			List<int> tempclosevillageList = new List<int>();
			foreach (ClosestCapitalSortItem a in closeCapitals)
			{
				m_closeCapitals.Add(a.villageID);

				bool addToList = true;

				if (m_cachedExchanges[a.villageID] != null)
				{
					StockExchangeInfo ecInfo = (StockExchangeInfo)m_cachedExchanges[a.villageID];

					// Premium replies are stamped one minute ahead in the callback, so those
					// entries count as fresh for about two minutes after arrival.
					if ((DateTime.Now - ecInfo.lastTime).TotalMinutes < 1)
						addToList = false;
				}

				if (addToList)
				{
					tempclosevillageList.Add(a.villageID);
				}
			}

			if (tempclosevillageList.Count > 0)
			{
				RemoteServices.Instance.set_GetStockExchangeData_UserCallBack(getStockExchangeDataCallback);
				RemoteServices.Instance.GetStockExchangePremiumData(m_fromVillageID, tempclosevillageList.ToArray());

				// The flag is set only when a request is actually sent. The callback uses it to
				// run the comparison instead of repopulating.
				m_isSearchingForCapitals = true;
			}
			else
			{
				if (m_onFindPriceDelegate != null)
				{
					m_onFindPriceDelegate.Invoke();
					m_onFindPriceDelegate = null;
					m_isSearchingForCapitals = false;
				}
			}
		}

		/// <summary>
		/// On success this copies each level from the reply into a new StockExchangeInfo, stored by
		/// village ID, and does the same for every entry in otherVillages. With a village loaded it
		/// either finishes a pending search or repopulates. Otherwise, and on failure, it resets
		/// the search state, shows an alert and leaves the menu.
		/// </summary>
		private void getStockExchangeDataCallback(GetStockExchangeData_ReturnType returnData)
		{
			if (returnData.Success)
			{
				// Create The Village Data
				StockExchangeInfo eInfo = new StockExchangeInfo();

				// The main reply is stamped with the current time, unlike the otherVillages
				// entries below.
				eInfo.lastTime = DateTime.Now;
				eInfo.villageID = returnData.villageID;
				eInfo.woodLevel = returnData.woodLevel;
				eInfo.stoneLevel = returnData.stoneLevel;
				eInfo.ironLevel = returnData.ironLevel;
				eInfo.pitchLevel = returnData.pitchLevel;

				eInfo.aleLevel = returnData.aleLevel;
				eInfo.applesLevel = returnData.applesLevel;
				eInfo.breadLevel = returnData.breadLevel;
				eInfo.meatLevel = returnData.meatLevel;
				eInfo.cheeseLevel = returnData.cheeseLevel;
				eInfo.vegLevel = returnData.vegLevel;
				eInfo.fishLevel = returnData.fishLevel;

				eInfo.bowsLevel = returnData.bowsLevel;
				eInfo.pikesLevel = returnData.pikesLevel;
				eInfo.swordsLevel = returnData.swordsLevel;
				eInfo.armourLevel = returnData.armourLevel;
				eInfo.catapultsLevel = returnData.catapultsLevel;

				eInfo.furnitureLevel = returnData.furnitureLevel;
				eInfo.clothesLevel = returnData.clothesLevel;
				eInfo.saltLevel = returnData.saltLevel;
				eInfo.venisonLevel = returnData.venisonLevel;
				eInfo.silkLevel = returnData.silkLevel;
				eInfo.spicesLevel = returnData.spicesLevel;
				eInfo.metalwareLevel = returnData.metalwareLevel;
				eInfo.wineLevel = returnData.wineLevel;

				m_cachedExchanges[returnData.villageID] = eInfo;

				// Store multiple village exchanges if premium
				if (returnData.otherVillages != null)
				{
					foreach (GetStockExchangeData_ReturnType retData in returnData.otherVillages)
					{
						// Create The Village Data
						StockExchangeInfo remoteeInfo = new StockExchangeInfo();

						remoteeInfo.lastTime = DateTime.Now.AddMinutes(1);
						remoteeInfo.villageID = retData.villageID;
						remoteeInfo.woodLevel = retData.woodLevel;
						remoteeInfo.stoneLevel = retData.stoneLevel;
						remoteeInfo.ironLevel = retData.ironLevel;
						remoteeInfo.pitchLevel = retData.pitchLevel;

						remoteeInfo.aleLevel = retData.aleLevel;
						remoteeInfo.applesLevel = retData.applesLevel;
						remoteeInfo.breadLevel = retData.breadLevel;
						remoteeInfo.meatLevel = retData.meatLevel;
						remoteeInfo.cheeseLevel = retData.cheeseLevel;
						remoteeInfo.vegLevel = retData.vegLevel;
						remoteeInfo.fishLevel = retData.fishLevel;

						remoteeInfo.bowsLevel = retData.bowsLevel;
						remoteeInfo.pikesLevel = retData.pikesLevel;
						remoteeInfo.swordsLevel = retData.swordsLevel;
						remoteeInfo.armourLevel = retData.armourLevel;
						remoteeInfo.catapultsLevel = retData.catapultsLevel;

						remoteeInfo.furnitureLevel = retData.furnitureLevel;
						remoteeInfo.clothesLevel = retData.clothesLevel;
						remoteeInfo.saltLevel = retData.saltLevel;
						remoteeInfo.venisonLevel = retData.venisonLevel;
						remoteeInfo.silkLevel = retData.silkLevel;
						remoteeInfo.spicesLevel = retData.spicesLevel;
						remoteeInfo.metalwareLevel = retData.metalwareLevel;
						remoteeInfo.wineLevel = retData.wineLevel;

						m_cachedExchanges[retData.villageID] = remoteeInfo;
					}
				}

				// Create The UI
				if (GameEngine.Instance.Village != null)
				{
					// The find-best methods end by calling PopulateMenu, so this branch needs no
					// separate repopulate.
					if (m_isSearchingForCapitals)
					{
						m_onFindPriceDelegate.Invoke();
						m_onFindPriceDelegate = null;
						m_isSearchingForCapitals = false;
					}
					else
						PopulateMenu(m_currentCategory);
				}
				else
				{
					// Search state is reset before changing screen, so a later search can start.
					m_isSearchingForCapitals = false;
					m_onFindPriceDelegate = null;
					m_closeCapitals.Clear();
					InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_VillageStillLoading", "Still loading village, please wait..."));
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
				}
			}
			else
			{
				m_isSearchingForCapitals = false;
				m_onFindPriceDelegate = null;
				m_closeCapitals.Clear();
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ErrorDownloadingExchangeInfo", "Error downloading exchange info") + " " + returnData.m_errorCode);
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
			}
		}

		/// <summary>
		/// Moves the left panels off the left edge by their own width, and moves the top and bottom
		/// items off the screen vertically. Each one is then eased back by the same offset over 0.5
		/// s. The vertical moves are relative, so they return to wherever those items were when
		/// Show began.
		/// </summary>
		public void Show(bool revealEffect)
		{
			Visible = true;

			m_filterResourcesPanel.X = -m_filterResourcesPanel.Width;
			m_resourcesPanel.X = -m_resourcesPanel.Width;

			m_villagePanel.Y -= UnityEngine.Screen.height;

			m_goldIndicator.Y -= UnityEngine.Screen.height;
			m_openCardsBtn.Y -= UnityEngine.Screen.height;

			m_buySellPanel.Y += UnityEngine.Screen.height;

			m_merchantsPanel.Y += UnityEngine.Screen.height;

			float animTime = 0.5f;

			EaseController filterEasing = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, animTime, new Point(-m_filterResourcesPanel.X, 0));
			// The X offsets were just set to minus each panel's width, so easing by minus X brings
			// each panel back to X = 0.
			EaseController resourcesEasing = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, animTime, new Point(-m_resourcesPanel.X, 0));
			EaseController villageEasing = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, animTime, new Point(0, UnityEngine.Screen.height));

			EaseController goldEasing = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, animTime, new Point(0, UnityEngine.Screen.height));
			EaseController cardDrawerEasing = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, animTime, new Point(0, UnityEngine.Screen.height));
			EaseController buysellEasing = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, animTime, new Point(0, -UnityEngine.Screen.height));
			EaseController merchantsEasing = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, animTime, new Point(0, -UnityEngine.Screen.height));

			m_filterResourcesPanel.SetEasingController(filterEasing);
			m_resourcesPanel.SetEasingController(resourcesEasing);
			m_villagePanel.SetEasingController(villageEasing);
			m_goldIndicator.SetEasingController(goldEasing);
			m_openCardsBtn.SetEasingController(cardDrawerEasing);
			m_buySellPanel.SetEasingController(buysellEasing);
			m_merchantsPanel.SetEasingController(merchantsEasing);
		}

		public void Hide()
		{
			this.Visible = false;
		}

		/// <summary>
		/// A point is over the menu if it lies above the gold indicator's bottom and left of its
		/// right edge, which includes the cards button and gold indicator past Width. It is also
		/// over the menu if it lies below that bottom and left of Width. A point below the gold
		/// indicator but right of Width returns false.
		/// </summary>
		public bool isOver(Point mousePos)
		{
			if (mousePos.Y <= m_goldIndicator.Rectangle.Bottom && mousePos.X <= m_goldIndicator.Rectangle.Right)
				return true;

			if ((mousePos.Y > m_goldIndicator.Rectangle.Bottom) && (mousePos.X < Width))
				return true;

			return false;
		}
		#endregion
	}
}
