/*
 * Builds one tile of the veteran level grid for the zero-based level veteranLvl, styling it
 * against the player's current veteran level read from FreeCardInfo. Tiles below the current level
 * are coloured as done. A tile at or above the current level gets a padlock and a visible button:
 * Unlock when it is exactly the current level and its VeteranStages flag is set, otherwise Show,
 * which opens the screen where that level's task is done. Unlocking sends a level-up request to
 * the cards server. On success the callback imports the new state, lifts the padlock and then
 * drops it, and only after that calls the refreshMenu delegate supplied by the menu.
 */
using System;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.Menu;
using Stronghold.AuthClient;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	internal class Store_VeteranItem : TouchStorePanel
	{
		public Store_VeteranItem(int veteranLvl, int cardsPerWeek, System.Drawing.Size size, EaseController.OnEaseComplete refreshMenu) : base(size)
		{
			this.refreshMenu = refreshMenu;
			// The button is 75% of the tile width and a quarter of its height.
			this.m_btnSize = new System.Drawing.Size((int)((float)base.Width * 0.75f), base.Height / 4);
			this.m_veteranLvl = veteranLvl;
			this.m_cardsPerWeek = cardsPerWeek;
			// For example, with PlayerVeteranLevel 3, tile 2 is highlighted green, tiles 0 and 1
			// are yellow, and tiles 3 and above get the padlock branch below.
			if (veteranLvl == this.PlayerVeteranLevel - 1)
			{
				base.SetColor(TouchStorePanel.Green);
				this.IsHighligthed = true;
				base.SetHighlightColor(System.Drawing.Color.FromArgb(120, 255, 0));
			}
			else if (veteranLvl < this.PlayerVeteranLevel - 1)
			{
				base.SetColor(TouchStorePanel.Yellow);
			}
			int y = base.GetPadding().Y;
			CSDLabel csdlabel = CSDLabel.ButtonText();
			csdlabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
			csdlabel.SetColor(AssetLoader.styleManager.DarkTextColor());
			csdlabel.Font = FontManager.GetFont("Arial", (float)(base.Height / 15), FontStyle.Regular);
			// Setting the text to a line break first makes TextSize measure two rows, so the label
			// height is fixed at two lines before the real title is fitted into it.
			csdlabel.Text = "\n";
			csdlabel.Width = base.Width - base.GetPadding().X * 2;
			csdlabel.Height = csdlabel.TextSize.Height;
			csdlabel.Text = this.getTitleText();
			csdlabel.FitTextInSize();
			csdlabel.Position = new System.Drawing.Point(base.Width / 2 - csdlabel.Width / 2, (int)((float)y * 0.9f));
			base.addControl(csdlabel, -1);
			TouchStoreButton touchStoreButton = new TouchStoreButton(this.m_btnSize);
			touchStoreButton.SetColor(TouchStoreButton.Green);
			touchStoreButton.Position = new System.Drawing.Point(base.Width / 2 - touchStoreButton.Width / 2, base.Height - base.GetPadding().Y - touchStoreButton.GetPadding().Y / 2);
			base.addControl(touchStoreButton, -1);
			// Hidden by default; only tiles at or above the current level show it.
			touchStoreButton.Visible = false;
			if (veteranLvl >= this.PlayerVeteranLevel)
			{
				base.SetColor(TouchStorePanel.Green);
				touchStoreButton.Visible = true;
				bool flag = GameEngine.Instance.World.FreeCardInfo.VeteranStages[veteranLvl];
				if (veteranLvl == this.PlayerVeteranLevel && flag)
				{
					touchStoreButton.SetText(SK.Text("Touch_Unlock", "Unlock"));
					this.IsPulsing = true;
					// The click delegate goes on the tile itself, so a tap anywhere on the tile
					// acts, and the button only shows the caption.
					this.setClickDelegate(new CSDControl.CSD_ClickDelegate(this.unlockVeteran));
					this.animationType = CSDControl.ButtonAnimationTypes.EASE;
				}
				else
				{
					touchStoreButton.SetText(SK.Text("TOUCH_Z_Show", "Show"));
					this.setClickDelegate(new CSDControl.CSD_ClickDelegate(this.visit));
					this.animationType = CSDControl.ButtonAnimationTypes.EASE;
				}
				this.m_lockedImg = new CSDImage();
				this.m_lockedImg.Image = (UnityImage)GFXLibrary.store_padlock;
				this.m_lockedImg.Size = new System.Drawing.Size((int)(base.Width * 0.4f), (int)(base.Width * 0.4f));
				// The padlock overhangs the top-right corner: 5% of its width sticks out on the
				// right, and a fifth of its height sits above the tile.
				this.m_lockedImg.Position = new System.Drawing.Point(base.Width - (int)((float)this.m_lockedImg.Width * 0.95f), -this.m_lockedImg.Height / 5);
				base.addControl(this.m_lockedImg, -1);
			}
			CSDLabel csdlabel2 = CSDLabel.ButtonText();
			csdlabel2.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			csdlabel2.SetColor(AssetLoader.styleManager.DarkTextColor());
			csdlabel2.Font = FontManager.GetFont("Arial", (float)(base.Height / 13), FontStyle.Regular);
			// Shows the level one-based, so index 0 reads Level 1.
			csdlabel2.Text = SK.Text("GENERIC_TREASURE_CASTLE_LEVEL", "Level") + " " + (this.m_veteranLvl + 1);
			csdlabel2.Width = base.Width - (int)((float)base.GetPadding().X * 2.5f);
			csdlabel2.FitTextOnRow();
			csdlabel2.Height = csdlabel2.TextSize.Height;
			// Sits just above the button, lowered into it by the button's vertical padding.
			csdlabel2.Position = new System.Drawing.Point(base.Width / 2 - csdlabel2.Width / 2, touchStoreButton.Rectangle.Top - csdlabel2.Height + touchStoreButton.GetPadding().Y);
			base.addControl(csdlabel2, -1);
			BaseImage veteranImg = this.getVeteranImg();
			float num = (float)veteranImg.Width / (float)veteranImg.Height;
			// The image gets the vertical gap between the title and the level label, and its width
			// follows from the aspect ratio. If that width exceeds the panel width less half the
			// padding, the width is clamped and the height recomputed. For example, a ratio of 2
			// and a gap of 100 give a width of 200; on a 180-wide panel with padding 20 the width
			// becomes 170 and the height 85.
			int num2 = csdlabel2.Rectangle.Top - csdlabel.Rectangle.Bottom;
			int num3 = (int)((float)num2 * num);
			if (num3 > base.Width - base.GetPadding().X / 2)
			{
				num3 = base.Width - base.GetPadding().X / 2;
				num2 = (int)((float)num3 / num);
			}
			CSDImage csdimage = new CSDImage();
			csdimage.Image = (UnityImage)veteranImg;
			csdimage.Size = new System.Drawing.Size(num3, num2);
			// Centred vertically within the gap between the title and the level label.
			csdimage.Position = new System.Drawing.Point(base.Width / 2 - csdimage.Width / 2, (csdlabel2.Rectangle.Top - csdlabel.Rectangle.Bottom) / 2 - csdimage.Height / 2 + csdlabel.Rectangle.Bottom);
			base.addControl(csdimage, -1);
			CSDImage csdimage2 = new CSDImage();
			csdimage2.Image = (UnityImage)GFXLibrary.store_veteran_cards;
			csdimage2.Size = new System.Drawing.Size(touchStoreButton.Height, touchStoreButton.Height);
			// The card badge hangs a quarter of its width off the left edge, near the bottom.
			csdimage2.Position = new System.Drawing.Point(-csdimage2.Width / 4, base.Height - (int)((float)csdimage2.Height * 1.25f));
			base.addControl(csdimage2, -1);
			CSDLabel csdlabel3 = CSDLabel.ButtonText();
			csdlabel3.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			csdlabel3.SetColor(AssetLoader.styleManager.LightTextColor());
			csdlabel3.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
			csdlabel3.Font = FontManager.GetFont("Arial", (float)(touchStoreButton.Height / 2), FontStyle.Regular);
			csdlabel3.Text = cardsPerWeek.ToString();
			csdlabel3.Size = new Size(csdimage2.Width / 2, csdimage2.Height / 2);
			csdlabel3.Position = new System.Drawing.Point(csdimage2.Width / 2 - csdlabel3.Width / 2, csdimage2.Height / 2 - csdlabel3.Height / 2);
			csdlabel3.FitTextInSize();
			// The count label is a child of the badge image, so its position is relative to the
			// image's top-left corner.
			csdimage2.addControl(csdlabel3, -1);
		}

		private int PlayerVeteranLevel
		{
			get
			{
				// Treated as level 0 when no free-card data is loaded.
				if (GameEngine.Instance.World.FreeCardInfo != null)
				{
					return GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel;
				}
				return 0;
			}
		}

		private void visit()
		{
			// Maps the zero-based level to the screen where its task is done. Level 0 and any
			// other unlisted level do nothing.
			switch (this.m_veteranLvl)
			{
			case 1:
			case 2:
			case 4:
			case 6:
			case 9:
			{
				ScreenState_RankUp screenState_RankUp = new ScreenState_RankUp();
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(screenState_RankUp);
				return;
			}
			case 3:
			case 8:
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_BuyCrowns());
				return;
			case 5:
			{
				int villageParent = GameEngine.Instance.World.getVillageParent(InterfaceMgr.Instance.OwnSelectedVillage);
				ScreenState_CapitalNormal screenState_CapitalNormal = new ScreenState_CapitalNormal(InterfaceMgr.Instance.OwnSelectedVillage, villageParent);
				// Uses ChangeState here, while the other cases use ChangeStateNested.
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(screenState_CapitalNormal);
				return;
			}
			case 7:
			{
				ScreenState screenState = new ScreenState_PoliticsMenu(PoliticsMenu.PoliticsCategory.Factions_ALL);
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(screenState);
				return;
			}
			default:
				return;
			}
		}

		private void unlockVeteran()
		{
			// The flag is set before any request, so this tile sends at most one request. The menu
			// builds new tiles after a success.
			if (this.m_isUnlocking)
			{
				return;
			}
			this.m_isUnlocking = true;
			// No request is sent once the current level has reached 10.
			if (GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel >= 10)
			{
				return;
			}
			XmlRpcCardsProvider xmlRpcCardsProvider = XmlRpcCardsProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressCards, URLs.ProfileServerPort, URLs.ProfileCardPath, RPCGlobals.XMLRPC);
			// The request is keyed on the user GUID as a string with its hyphens removed.
			XmlRpcCardsRequest request = new XmlRpcCardsRequest(RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty));
			xmlRpcCardsProvider.veteranLevelUp(request, new CardsEndResponseDelegate(this.unlockCallback), this);
		}

		private void unlockCallback(ICardsProvider provider, ICardsResponse response)
		{
			// Only a present SuccessCode equal to 1 counts as success; anything else shows the
			// alert below.
			if (response.SuccessCode.HasValue && response.SuccessCode.Value == 1)
			{
				XmlRpcCardsResponse cardsResponse = (XmlRpcCardsResponse)response;
				// Each of the ten flags is true when the matching response field equals 1. The
				// import sets the expiry to now plus VeteranSecondsLeft seconds.
				bool[] veteranLevelInfo = new bool[10];
				veteranLevelInfo[0] = (cardsResponse.VeteranLevel1 == 1);
				veteranLevelInfo[1] = (cardsResponse.VeteranLevel2 == 1);
				veteranLevelInfo[2] = (cardsResponse.VeteranLevel3 == 1);
				veteranLevelInfo[3] = (cardsResponse.VeteranLevel4 == 1);
				veteranLevelInfo[4] = (cardsResponse.VeteranLevel5 == 1);
				veteranLevelInfo[5] = (cardsResponse.VeteranLevel6 == 1);
				veteranLevelInfo[6] = (cardsResponse.VeteranLevel7 == 1);
				veteranLevelInfo[7] = (cardsResponse.VeteranLevel8 == 1);
				veteranLevelInfo[8] = (cardsResponse.VeteranLevel9 == 1);
				veteranLevelInfo[9] = (cardsResponse.VeteranLevel10 == 1);
				GameEngine.Instance.World.importFreeCardData(cardsResponse.VeteranCurrentLevel.Value, veteranLevelInfo, DateTime.Now.AddSeconds((double)cardsResponse.VeteranSecondsLeft.Value), DateTime.Now);
				// The padlock first rises by its own height over 0.25s, then its completion starts
				// a 0.4s drop of 1.25 times its height. m_lockedImg exists here because only tiles
				// that built a padlock can register unlockVeteran.
				EaseController easeController = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.25f, new System.Drawing.Point(0, -this.m_lockedImg.Height));
				EaseController easeDown = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.4f, new System.Drawing.Point(0, (int)((float)this.m_lockedImg.Height * 1.25f)));
				easeController.onComplete = delegate()
				{
					this.m_lockedImg.SetEasingController(easeDown);
				};
				// The menu is rebuilt only once the drop finishes.
				easeDown.onComplete = this.refreshMenu;
				this.m_lockedImg.SetEasingController(easeController);
				return;
			}
			InterfaceMgr.Instance.showAlert(SK.Text("FreeCardsPanel_Unable_Increase", "Unable to increase level."));
		}

		private string getTitleText()
		{
			// Levels past 9 give an empty title.
			switch (this.m_veteranLvl)
			{
			case 0:
				return SK.Text("TOUCH_X_PlaceVillage", "Place Village");
			case 1:
				return SK.Text("TOUCH_Z_RankOfYokel", "Rank of Yokel");
			case 2:
				return SK.Text("TOUCH_Z_RankOfVillein", "Rank of Villein");
			case 3:
				return SK.Text("TOUCH_Z_FirstPurchase", "First Crown Purchase");
			case 4:
				return SK.Text("TOUCH_Z_RankOfCommoner", "Rank of Commoner");
			case 5:
				return SK.Text("TOUCH_Z_DonateResources", "Donate Resources to Parish Capital");
			case 6:
				return SK.Text("TOUCH_Z_RankOfYeoman", "Rank of Yeoman");
			case 7:
				return SK.Text("FreeCardsPanel_Factions", "Create or Join a Faction");
			case 8:
				return SK.Text("TOUCH_Z_SecondPurchase", "Second Crown Purchase");
			case 9:
				return SK.Text("TOUCH_Z_RankOfSquire", "Rank of Squire");
			default:
				return string.Empty;
			}
		}

		private BaseImage getVeteranImg()
		{
			// Levels 3 and 8 share the crowns image, and levels outside 0 to 9 get a question
			// mark.
			switch (this.m_veteranLvl)
			{
			case 0:
				return GFXLibrary.store_veteran_lvl_1;
			case 1:
				return GFXLibrary.store_veteran_lvl_2;
			case 2:
				return GFXLibrary.store_veteran_lvl_3;
			case 3:
				return GFXLibrary.store_crowns_stack;
			case 4:
				return GFXLibrary.store_veteran_lvl_5;
			case 5:
				return GFXLibrary.store_veteran_lvl_6;
			case 6:
				return GFXLibrary.store_veteran_lvl_7;
			case 7:
				return GFXLibrary.store_veteran_lvl_8;
			case 8:
				return GFXLibrary.store_crowns_stack;
			case 9:
				return GFXLibrary.store_veteran_lvl_10;
			default:
				return GFXLibrary.TouchHelpQuestionMark;
			}
		}

		/// <summary>
		/// Zero-based, unlike the level shown on the tile's label.
		/// </summary>
		private int m_veteranLvl;

		private int m_cardsPerWeek;

		private CSDImage m_lockedImg;

		private System.Drawing.Size m_btnSize;

		/// <summary>
		/// Supplied by the menu and called after the unlock animation ends.
		/// </summary>
		private EaseController.OnEaseComplete refreshMenu;

		private bool m_isUnlocking;
	}
}
