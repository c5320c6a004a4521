using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using Stronghold.AuthClient;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// The crown bundles of the platform store, one tile each in a row. Nothing is listed until
	/// the profile server has said whether this account may buy; if it may not, its reason is
	/// shown instead. Tapping a tile asks the platform store for that bundle (tile Data: the
	/// bundle's index in the store's list).
	/// </summary>
	class Store_BuyCrownsMenu : StoreMenu
	{
		private List<Store_CrownsItem> m_items = new List<Store_CrownsItem>();
		private CSDLabel m_messageLbl = CSDLabel.TitleText();

		public Store_BuyCrownsMenu()
		{
			AddTopBar(SK.Text("BuyCrownsPanel_Buy_Crowns", "Buy Crowns").ToUpper());
			AddBackButton();
			AddCloseButton();
			AddCrownsIndicator();

			m_content = new CSDControl();
			m_content.Size = new Size(Width, Height - m_topBar.Height);
			m_content.Position = new Point(0, m_topBar.Rectangle.Bottom);
			addControl(m_content);

			m_messageLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			m_messageLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			m_messageLbl.Size = m_content.Size;
			m_content.addControl(m_messageLbl);
		}

		public void ShowLoading()
		{
			clearItems();
			m_messageLbl.Text = SK.Text("Touch_Loading", "Loading") + "...";
			m_messageLbl.Visible = true;
		}

		public void PopulateMenu(IPurchaseCountryResponse response)
		{
			clearItems();
			UpdateCrowns();
			if (!response.HasSucceeded)
			{
				m_messageLbl.Text = response.Message;
				return;
			}
			m_messageLbl.Visible = false;

			int count = Program.billingBehaviour.GetItemCount();
			if (count == 0)
			{
				return;
			}
			Size itemSize = new Size(Math.Min(Width / count, (int)(Width * 0.25f)), (int)(m_content.Height * 0.625f));
			int x = Width / 2 - itemSize.Width * count / 2;
			for (int i = 0; i < count; i++)
			{
				ProductInfo product = Program.billingBehaviour.GetItem(i);
				if (product == null)
				{
					continue;
				}
				Store_CrownsItem item = new Store_CrownsItem(product, itemSize, isSaleActive());
				item.Data = i;
				item.Position = new Point(x, m_content.Height / 2 - itemSize.Height / 2);
				item.setClickDelegate(buyCrowns);
				item.SetActive(true);
				m_content.addControl(item);
				m_items.Add(item);
				x += itemSize.Width;
			}
		}

		private void clearItems()
		{
			foreach (Store_CrownsItem item in m_items)
			{
				m_content.removeControl(item);
			}
			m_items.Clear();
		}

		/// <summary>
		/// A sale adds its percentage in crowns while the server time is inside its window.
		/// </summary>
		private bool isSaleActive()
		{
			DateTime saleStart = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleStartTime);
			DateTime saleEnd = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);
			return GameEngine.Instance.World.salePercentage > 0 && saleStart <= VillageMap.getCurrentServerTime() && saleEnd > VillageMap.getCurrentServerTime();
		}

		private void buyCrowns()
		{
			ProductInfo product = Program.billingBehaviour.GetItem(CustomSelfDrawPanel.StaticClickedControl.Data);
			if (product != null)
			{
				Program.billingBehaviour.MakePurchase(product);
			}
		}
	}
}
