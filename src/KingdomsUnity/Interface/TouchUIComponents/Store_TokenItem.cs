/*
 * Builds a store tile for one premium token type: a title at the top, the token's image below it,
 * and a centred row of buttons along the bottom edge. Play is always added, and Buy is added for
 * every type except 4113. The constructor sets neither the amount badge nor whether Play is
 * enabled, so Refresh must be called to match them to the current token count and account state.
 * Play and Buy each push a nested popup screen state that carries TokenType.
 */
using System;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.Menu;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	internal class Store_TokenItem : TouchStorePanel
	{
		public Store_TokenItem(int tokenType, System.Drawing.Size size) : base(size)
		{
			this.TokenType = tokenType;
			this.SetColor(TouchStorePanel.Green);
			// Each button is 40% of the panel width and a third of its height. For example, a
			// 300x240 panel gives 120x80 buttons, so a two-button row is 240 wide and, centred,
			// starts at x=30.
			System.Drawing.Size size2 = new System.Drawing.Size((int)((float)base.Width * 0.4f), base.Height / 3);
			// A plain container groups the buttons so the whole row can be sized and centred as
			// one unit.
			CSDControl csdcontrol = new CSDControl();
			this.m_playBtn = new TouchStoreButton(size2);
			this.m_playBtn.SetColor(TouchStoreButton.Green);
			this.m_playBtn.SetText(SK.Text("WORLD_Play", "Play"));
			this.m_playBtn.setClickDelegate(new CSDControl.CSD_ClickDelegate(this.playToken));
			this.m_playBtn.animationType = CSDControl.ButtonAnimationTypes.EASE;
			csdcontrol.addControl(this.m_playBtn, -1);
			if (tokenType != 4113)
			{
				TouchStoreButton touchStoreButton = new TouchStoreButton(size2);
				touchStoreButton.SetColor(TouchStoreButton.Green);
				touchStoreButton.SetText(SK.Text("GENERIC_Buy", "Buy").ToUpper());
				touchStoreButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(this.buyToken));
				touchStoreButton.animationType = CSDControl.ButtonAnimationTypes.EASE;
				// Buy sits directly right of Play, so the row's width is Buy's right edge.
				touchStoreButton.X = this.m_playBtn.Rectangle.Right;
				csdcontrol.addControl(touchStoreButton, -1);
				csdcontrol.Width = touchStoreButton.Rectangle.Right;
			}
			else
			{
				csdcontrol.Width = this.m_playBtn.Rectangle.Right;
			}
			csdcontrol.Height = this.m_playBtn.Height;
			// Centred horizontally and flush with the panel's bottom edge.
			csdcontrol.Position = new System.Drawing.Point(base.Width / 2 - csdcontrol.Width / 2, base.Height - csdcontrol.Height);
			base.addControl(csdcontrol, -1);
			CSDLabel csdlabel = CSDLabel.TitleText();
			csdlabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			csdlabel.SetColor(AssetLoader.styleManager.LightTextColor());
			csdlabel.Font = FontManager.GetFont("Arial", 30f, FontStyle.Regular);
			csdlabel.Text = this.getTitle();
			// The title is narrower than the panel by 2.25 times the horizontal padding, and its
			// height is then taken from the fitted text.
			csdlabel.Width = base.Width - (int)((float)base.GetPadding().X * 2.25f);
			csdlabel.FitTextOnRow();
			csdlabel.Height = csdlabel.TextSize.Height;
			csdlabel.Position = new System.Drawing.Point(base.Width / 2 - csdlabel.Width / 2, (int)((float)base.GetPadding().Y * 0.85f));
			base.addControl(csdlabel, -1);
			// The icon side is the gap between the title's bottom and the button row's top, plus
			// 90% of the button's vertical padding. For example, a title bottom of 60, a row top
			// of 160 and padding of 10 give 100 + 9 = a 109-pixel square.
			int num = csdcontrol.Rectangle.Top - csdlabel.Rectangle.Bottom + (int)((float)this.m_playBtn.GetPadding().Y * 0.9f);
			CSDImage csdimage = new CSDImage();
			// Uses the first entry of the image set indexed by tokenType.
			csdimage.Image = (UnityImage)GFXLibrary.PremiumTokens[tokenType][0];
			csdimage.Size = new System.Drawing.Size(num, num);
			csdimage.Position = new System.Drawing.Point(base.Width / 2 - csdimage.Width / 2, csdlabel.Rectangle.Bottom);
			base.addControl(csdimage, -1);
		}

		public int TokenType { get; private set; }

		/// <summary>
		/// Read live on each access, and 0 when there is no token manager.
		/// </summary>
		public int Amount
		{
			get
			{
				if (GameEngine.Instance.premiumTokenManager != null)
				{
					return GameEngine.Instance.premiumTokenManager.countPremiumTokensOfType(this.TokenType);
				}
				return 0;
			}
		}

		public void Refresh()
		{
			// The badge is a square whose side is a third of the panel height.
			base.SetAmountIndicator(new System.Drawing.Size(base.Height / 3, base.Height / 3), this.Amount);
			// Play is disabled when the player holds none of this type, and premium accounts see
			// Add Time instead of Play.
			this.m_playBtn.IsEnabled = (this.Amount > 0);
			if (GameEngine.Instance.World.isAccountPremium())
			{
				this.m_playBtn.SetText(SK.Text("TOUCH_Z_AddTime", "Add Time"));
				return;
			}
			this.m_playBtn.SetText(SK.Text("WORLD_Play", "Play"));
		}

		private string getTitle()
		{
			// Types other than the three listed leave the id as string.Empty.
			string id = string.Empty;
			switch (this.TokenType)
			{
			case 4112:
				id = "PremiumCardsPanel_7day";
				break;
			case 4113:
				id = "TOOLTIPS_QUEST_REWARD_PREMIUM_CARD";
				break;
			case 4114:
				id = "PremiumCardsPanel_30day";
				break;
			}
			return SK.Text(id);
		}

		private void buyToken()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_BuyTokenPopup(this.TokenType));
		}

		private void playToken()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_PlayTokenPopup(this.TokenType));
		}

		private TouchStoreButton m_playBtn;
	}
}
