using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// A page of the store: it fills the screen under a title bar that may carry a back button
	/// (to the page before), a close button (out of the store) and the player's crowns. The pages
	/// lay their content out under the bar.
	/// </summary>
	class StoreMenu : CSDImage, IDockedTouchMenu
	{
		protected CSDImage m_topBar = new CSDImage();
		protected CSDLabel m_subTitle;
		protected CSDControl m_content;

		private CSDLabel m_titleLbl = CSDLabel.HeaderText();
		private CSDLabel m_crownsLbl;

		public static Size ScreenSize
		{
			get { return new Size(Screen.width, Screen.height); }
		}

		public StoreMenu()
		{
			Image = (UnityImage)new BaseImage(TouchStorePopup.BackgroundColor);
			Size = ScreenSize;

			m_topBar.Image = (UnityImage)AssetLoader.styleManager.DarkTint();
			m_topBar.Size = new Size(Width, (int)(InterfaceMgr.minButtonSize.Height * 1.5f));
			addControl(m_topBar);

			m_titleLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			m_titleLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			m_titleLbl.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
			m_titleLbl.Size = m_topBar.Size;
			m_topBar.addControl(m_titleLbl);
		}

		protected void AddTopBar(string title)
		{
			m_titleLbl.Text = title;
		}

		protected void AddBackButton()
		{
			CSDButton backBtn = new CSDButton();
			backBtn.ImageNorm = GFXLibrary.store_green_arrow_left;
			backBtn.Size = new Size(m_topBar.Height, m_topBar.Height);
			backBtn.setClickDelegate(goBack);
			backBtn.animationType = CSDControl.ButtonAnimationTypes.EASE;
			m_topBar.addControl(backBtn);
		}

		protected void AddCloseButton()
		{
			CSDButton closeBtn = new CSDButton();
			closeBtn.ImageNorm = GFXLibrary.store_circle_cross;
			closeBtn.Size = new Size(m_topBar.Height, m_topBar.Height);
			closeBtn.Position = new Point(m_topBar.Width - closeBtn.Width, 0);
			closeBtn.setClickDelegate(closeStore);
			closeBtn.animationType = CSDControl.ButtonAnimationTypes.EASE;
			m_topBar.addControl(closeBtn);
		}

		/// <summary>
		/// The crowns held, at the right of the bar, left of the close button.
		/// </summary>
		protected void AddCrownsIndicator()
		{
			CSDImage crownsImg = new CSDImage();
			crownsImg.Image = (UnityImage)GFXLibrary.TouchCrowns;
			crownsImg.Size = new Size(m_topBar.Height * 3 / 4, m_topBar.Height * 3 / 4);
			crownsImg.Position = new Point(m_topBar.Width - m_topBar.Height - InterfaceMgr.padding - crownsImg.Width, m_topBar.Height / 8);
			m_topBar.addControl(crownsImg);

			m_crownsLbl = CSDLabel.HeaderText();
			m_crownsLbl.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
			m_crownsLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			m_crownsLbl.Size = new Size(InterfaceMgr.minButtonSize.Width * 2, m_topBar.Height);
			m_crownsLbl.Position = new Point(crownsImg.X - m_crownsLbl.Width - InterfaceMgr.border, 0);
			m_topBar.addControl(m_crownsLbl);
		}

		protected void UpdateCrowns()
		{
			if (m_crownsLbl != null)
			{
				m_crownsLbl.Text = GameEngine.Instance.World.ProfileCrowns.ToString("N0", GameEngine.NFI);
			}
		}

		public virtual void Show(bool revealEffect)
		{
			Visible = true;
			UpdateCrowns();
		}

		public void Hide()
		{
			Visible = false;
		}

		/// <summary>
		/// A store page covers the whole screen.
		/// </summary>
		public bool isOver(Point mousePos)
		{
			return Visible;
		}

		private void goBack()
		{
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}

		/// <summary>
		/// Back to the screen the store was opened from: past every store page in the back chain,
		/// or to the world map when the chain holds only store pages.
		/// </summary>
		private void closeStore()
		{
			ScreenState state = InterfaceMgr.Instance.GetTouchInterface().currentState.GetPreviousState();
			while (state != null && isStorePage(state))
			{
				state = state.GetPreviousState();
			}
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(state ?? new ScreenState_WorldNormal());
		}

		private static bool isStorePage(ScreenState state)
		{
			return state.GetType().Name.StartsWith("ScreenState_Store_");
		}
	}
}
