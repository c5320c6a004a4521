/*
 * Builds the veteran levels screen: a subtitle under the top bar, and below it a content area
 * filling the rest of the screen height that holds either a loading message or the grid of level
 * tiles. ShowLoading and PopulateMenu both clear the content area first, so either can be called
 * repeatedly. PopulateMenu is also handed to every tile as its completion callback, so a
 * successful unlock rebuilds the whole grid from the newly imported data.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	internal class Store_VeteranMenu : StoreMenu
	{
		public Store_VeteranMenu()
		{
			base.AddBackButton();
			base.AddCloseButton();
			this.m_subTitle = CSDLabel.TitleText();
			this.m_subTitle.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			// The font size is a quarter of the top bar height.
			this.m_subTitle.Font = FontManager.GetFont("Arial", this.m_topBar.Height * 0.25f, FontStyle.Regular);
			this.m_subTitle.SetColor(AssetLoader.styleManager.LightTextColor());
			this.m_subTitle.Text = SK.Text("TOUCH_Z_VeteranLevel", "Veteran Level");
			this.m_subTitle.Width = this.m_topBar.Width;
			this.m_subTitle.Height = this.m_subTitle.TextSize.Height;
			this.m_subTitle.Position = new System.Drawing.Point(base.Width / 2 - this.m_subTitle.Width / 2, this.m_topBar.Rectangle.Bottom);
			base.addControl(this.m_subTitle, -1);
			this.m_content = new CSDControl();
			this.m_content.Width = this.m_topBar.Width;
			// Spans from the subtitle's bottom to the bottom of the screen, centred horizontally
			// on the screen.
			this.m_content.Height = UnityEngine.Screen.height - this.m_subTitle.Rectangle.Bottom;
			this.m_content.Position = new System.Drawing.Point(UnityEngine.Screen.width / 2 - this.m_content.Width / 2, this.m_subTitle.Rectangle.Bottom);
			base.addControl(this.m_content, -1);
		}

		private int CurrentVeteranLvl
		{
			get
			{
				// Zero or negative levels are reported as 0.
				if (GameEngine.Instance.World.FreeCardInfo != null && GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel > 0)
				{
					return GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel;
				}
				return 0;
			}
		}

		private int CurrentCardsPerWeek
		{
			get
			{
				// 0 here selects the upgrade banner in PopulateMenu.
				if (GameEngine.Instance.World.FreeCardInfo != null && this.CurrentVeteranLvl > 0)
				{
					return GameEngine.Instance.World.FreeCardInfo.freeCardsPerWeek(this.CurrentVeteranLvl);
				}
				return 0;
			}
		}

		public void ShowLoading()
		{
			this.m_content.clearControls();
			this.m_subTitle.Visible = false;
			base.AddTopBar(SK.Text("TOUCH_Z_VeteranLevel", "Veteran Level"));
			CSDLabel csdlabel = CSDLabel.TitleText();
			csdlabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			csdlabel.SetColor(AssetLoader.styleManager.LightTextColor());
			csdlabel.Font = FontManager.GetFont("Arial", (float)(UnityEngine.Screen.height / 10), FontStyle.Regular);
			csdlabel.Text = SK.Text("TOUCH_Z_LoadingVeteranLvls", "Loading Veteran Levels") + "...";
			csdlabel.Size = this.m_content.Size;
			this.m_content.addControl(csdlabel, -1);
		}

		public void PopulateMenu()
		{
			this.m_content.clearControls();
			if (this.CurrentCardsPerWeek > 0)
			{
				// The top bar is replaced with the weekly card count, and the subtitle shows the
				// current level.
				base.AddTopBar(this.CurrentCardsPerWeek + " " + SK.Text("FreeCardsPanel_Cards_Per_Week", "Cards per week"));
				this.m_subTitle.Text = SK.Text("TOUCH_Z_VeteranLevel", "Veteran Level") + " " + this.CurrentVeteranLvl;
				this.m_subTitle.Visible = true;
			}
			else
			{
				base.AddTopBar(SK.Text("TOUCH_Z_UpgradeVeteranLvl", "Upgrade Veteran Level to get Free Cards"));
				this.m_subTitle.Visible = false;
			}
			// num is a spacing gap of a quarter of the top bar height.
			int num = this.m_topBar.Height / 4;
			// Tiles are a fifth of the content width, five per row, and half its height less the
			// gap.
			System.Drawing.Size size = new System.Drawing.Size(this.m_content.Width / 5, this.m_content.Height / 2 - num);
			for (int i = 0; i < GameEngine.Instance.World.FreeCardInfo.VeteranStages.Length; i++)
			{
				// freeCardsPerWeek takes the level one-based, while the tile takes it zero-based.
				int num2 = GameEngine.Instance.World.FreeCardInfo.freeCardsPerWeek(i + 1);
				Store_VeteranItem store_VeteranItem = new Store_VeteranItem(i, num2, size, new EaseController.OnEaseComplete(this.PopulateMenu));
				// Column is i % 5 and row is i / 5. For example, i = 7 goes to column 2 of row 1.
				store_VeteranItem.Position = new System.Drawing.Point(size.Width * (i % 5), size.Height * (i / 5) + num / 3);
				this.m_content.addControl(store_VeteranItem, -1);
				// Only the second row gets an extra third of the gap. With num = 12 and a tile
				// height of 200, row 0 sits at y = 4 and row 1 at 200 + 4 + 4 = 208.
				if (i / 5 == 1)
				{
					store_VeteranItem.Y += num / 3;
				}
			}
		}

		private CSDLabel m_subTitle;

		private CSDControl m_content;
	}
}
