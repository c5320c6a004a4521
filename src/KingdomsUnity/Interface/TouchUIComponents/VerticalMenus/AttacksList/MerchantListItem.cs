/*
 * Draws one travelling merchant as a side-menu row, built like the army rows: the journey on the
 * left, and a right-aligned label over it with the direction, the time left and the trader state.
 * A resource circle shows the cargo. The overridden Size setter places the cargo circle and
 * narrows the labels whenever the row is resized, and unityOverridableUpdate refreshes the
 * countdown on each update.
 */
namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.AttacksList
{
	using Kingdoms;
	using static Kingdoms.CustomSelfDrawPanel;
	using CommonTypes;
	using System.Drawing;
	using AssetLoading;
	using TouchUIComponents.OtherWidgets;
	using static Kingdoms.WorldMap;

	class MerchantListItem : SideNavItem
	{
		LocalTrader m_merchant;
		string journey;
		string description;
		bool friendly;

		CSDLabel timeLabel = CSDLabel.LabelText();
		TouchResourceCircle res;

		public MerchantListItem(LocalTrader merchant)
		{
			m_merchant = merchant;

			string homeName = GameEngine.Instance.World.getVillageNameOrType(m_merchant.trader.homeVillageID);
			string targetName = GameEngine.Instance.World.getVillageNameOrType(m_merchant.trader.targetVillageID);

			if (homeName.Length > 20)
				homeName = homeName.Substring(0, 17) + "...";
			if (targetName.Length > 20)
				targetName = targetName.Substring(0, 17) + "...";

			journey = SK.Text("AllArmiesPanel_From", "From") + ": " + homeName + "\n\r" + SK.Text("SelectArmyPanel_To", "To") + ": " + targetName;

			// Outgoing means the trader's home village belongs to the player; anything else is
			// shown as incoming.
			friendly = GameEngine.Instance.World.isUserVillage(m_merchant.trader.homeVillageID);

			int resource = m_merchant.trader.resource;
			int quantity = merchant.trader.amount;
			// The cargo circle is added only for a positive amount; it is placed when the row is
			// sized.
			if (quantity > 0)
			{
				// The trader's resource value is passed through the building-type mapping to
				// choose the circle's resource.
				GameResource gr = VillageMap.getResourceProducedByBuildingType(resource);
				res = new TouchResourceCircle(gr);

				addControl(res);
				res.ShowCustom(VillageMap.createShortQuantityString(quantity));
			}

			if (friendly)
			{
				description = SK.Text("Touch_OutgoingMerchant", "Outgoing Merchant");
			}
			else
			{
				description = SK.Text("Touch_IncomingMerchant","Incoming Merchant");
			}

			Icon = GFXLibrary.MerchantIcon;

			timeLabel.Color = AssetLoader.styleManager.LightTextColor();
			timeLabel.Alignment = CSD_Text_Alignment.CENTER_RIGHT;

			addControl(timeLabel);

			label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Underline);
			label.Alignment = CSD_Text_Alignment.TOP_LEFT;

			label.Text = journey;
		}

		/// <summary>
		/// The cargo circle sits left of the arrow icon, inset by the padding, and the labels end
		/// left of it.
		/// </summary>
		public override Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
				// For example, actionIcon.X 300, a circle width of 40 and padding 5 put the circle
				// at 255. With label.X 50 the label becomes 200 wide, and the time label copies
				// that width on the next update. Rows without cargo keep the base layout.
				if (res != null)
				{
					res.X = actionIcon.X - res.Width - InterfaceMgr.padding;
					label.Width = res.X - label.X - InterfaceMgr.padding;
				}
			}
		}

		public override void unityOverridableUpdate(Point parentLocation)
		{
			timeLabel.Size = label.Size;
			timeLabel.Position = label.Position;

			timeLabel.Text = description + "\n\r";

			double gameTime = DXGraphics.DXTimer.GetCurrentMilliseconds() / 1000.0;
			double dTime = m_merchant.localEndTime - gameTime;

			if (dTime <= 0)
				timeLabel.Text += SK.Text("MarketTradeScreen_At_Target", "At Target");
			else
				timeLabel.Text += VillageMap.createBuildTimeString((int)dTime);

			// The raw traderState value is appended after the countdown, including when the
			// merchant is at its target.
			timeLabel.Text += " (" + m_merchant.trader.traderState + ")";
		}

		TouchArtButton artButton(BaseImage sprite, int number, int xpos)
		{
			TouchArtButton button = new TouchArtButton();
			button.ImageNorm = sprite;
			button.Size = InterfaceMgr.minButtonSize;
			button.addLabel(number.ToString());
			button.Position = new Point(xpos, 0);

			addControl(button);

			return button;
		}
	}
}
