/*
 * Shows a contest prize as a dimmed backdrop, a title bar holding the prize name and a
 * gold-outlined strip of prize cells that slides in from the left and can be dragged sideways.
 * EnterState builds the backdrop and a hidden rosette, then initialisePrizeContainer creates the
 * nested panels. populatePrizeItems fills them through addPrizeitem, and it must run after
 * initialisation because every cell takes its size from m_prizeSize. Tapping the backdrop closes
 * the view. ExitState removes the controls and slides the strip off to the right, dropping it once
 * the ease finishes. onDrag clamps the strip's scroll position and toggles the arrow hints.
 */
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using Kingdoms;
using AssetLoading;
using CommonTypes;
using static CommonTypes.CardTypes;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.TouchUIComponents;
using UnityEngine;
using Stronghold.AuthClient;
using Kingdoms.Unity;
using KingdomsUnity.Interface.TouchUIComponents.Pizazz;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
	class ScreenState_ViewContestPrize : ScreenState
	{
		CSDImage m_backgroundImg;
		CSDExtendingPanel m_outlinePanel;
		CSDExtendingPanel m_prizeContainer;
		CSDControl m_content_ClipRect;
		CSDControl m_content;
		CSDDragPanel m_dragOverlay;
		TouchStoreButton m_topBar;
		CSDLabel m_prizeNameLbl;
		TouchSmallButton m_leftArrowBtn;
		TouchSmallButton m_rightArrowBtn;
		Rosette m_rosette;

		ContestPrizeContent m_prize;
		List<PrizeCell> m_prizeItems;
		/// <summary>
		/// Each cell is three minimum button widths wide and as tall as the scrolling content.
		/// </summary>
		Size m_prizeSize;
		bool m_showContestMenu;
		bool m_showRosette;

		public ScreenState_ViewContestPrize(ContestPrizeContent prize, bool showContestMenu, bool showRosette = false)
		{
			m_prize = prize;
			m_showContestMenu = showContestMenu;
			m_showRosette = showRosette;
		}

		public override void EnterState (TouchInterfacePanel panel)
		{
			m_backgroundImg = new CSDImage();
			m_backgroundImg.Image = (UnityImage)AssetLoader.styleManager.DarkTint();
			m_backgroundImg.Size = new Size(Screen.width - TouchInterfacePanel.Safe_xOffset * 2, Screen.height);
			m_backgroundImg.X = TouchInterfacePanel.Safe_xOffset / 2;
			// A tap anywhere on the dimmed backdrop closes the view.
			m_backgroundImg.setClickDelegate(close);
			panel.addControl(m_backgroundImg);
			enableControl(m_backgroundImg);

			m_rosette = new Rosette(2.0f);
			m_rosette.Position = new Point(Screen.width / 2 - m_rosette.Width / 2, Screen.height / 2 - m_rosette.Height / 2);
			// The rosette stays hidden until showContainer shows it, and only when m_showRosette
			// was requested.
			m_rosette.Visible = false;
			panel.addControl(m_rosette);
			
			// Set for as long as this screen is open and cleared again in ExitState.
			ignoreDXInput = true;
			panel.contestMenu.Visible = m_showContestMenu;
			
			initialisePrizeContainer(panel);
			populatePrizeItems();
			
			showContainer();
		}

		public override void ExitState (TouchInterfacePanel panel)
		{
			panel.removeControl(m_topBar);
			panel.removeControl(m_backgroundImg);
			panel.removeControl(m_rosette);
			hideContainer(panel);
			ignoreDXInput = false;
		}

		void initialisePrizeContainer(TouchInterfacePanel panel)
		{
			m_outlinePanel = new CSDExtendingPanel();
			m_outlinePanel.Size = new Size(Screen.width, (int)(InterfaceMgr.minButtonSize.Height * 5.0f));
			m_outlinePanel.CreateRounded();
			m_outlinePanel.SetColor(ARGBColors.Gold);
			// Starts one full width off the left edge and vertically centred, so showContainer's
			// move by its own width brings it to x=0.
			m_outlinePanel.Position = new Point(-m_outlinePanel.Width, Screen.height / 2 - m_outlinePanel.Height / 2);
			panel.addControl(m_outlinePanel);
			
			m_prizeContainer = new CSDExtendingPanel();
			m_prizeContainer.Size = new Size(m_outlinePanel.Width - InterfaceMgr.border * 2, m_outlinePanel.Height - InterfaceMgr.border * 2);
			m_prizeContainer.CreateRounded();
			m_prizeContainer.SetColor(AssetLoader.styleManager.DarkTextColor());
			m_prizeContainer.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
			m_prizeContainer.setClickDelegate(delegate { });
			m_outlinePanel.addControl(m_prizeContainer);
			enableControl(m_prizeContainer);
			
			m_content_ClipRect = new CSDControl();
			m_content_ClipRect.Width = m_prizeContainer.Width - InterfaceMgr.border * 2;
			m_content_ClipRect.Height = m_prizeContainer.Height - InterfaceMgr.padding * 2;
			m_content_ClipRect.Position = new Point(InterfaceMgr.border, InterfaceMgr.padding);
			// The clip rect is given in the control's own coordinates, so content scrolled past
			// either side is cut off.
			m_content_ClipRect.ClipRect = new Rectangle(0, 0, m_content_ClipRect.Width, m_content_ClipRect.Height);
			m_prizeContainer.addControl(m_content_ClipRect);
			
			m_content = new CSDControl();
			// Width starts at zero and grows with each cell that addPrizeitem places.
			m_content.Width = 0;
			m_content.Height = m_content_ClipRect.Height;
			m_content_ClipRect.addControl(m_content);
			
			m_dragOverlay = new CSDDragPanel();
			m_dragOverlay.Position = m_content_ClipRect.Position;
			m_dragOverlay.Size = m_content_ClipRect.Size;
			// The overlay lets clicks pass through while reporting drags to onDrag.
			m_dragOverlay.clickThrough = true;
			m_dragOverlay.setValueChangeDelegate(onDrag);
			m_prizeContainer.addControl(m_dragOverlay);
			
			m_prizeSize = new Size(InterfaceMgr.minButtonSize.Width * 3, m_content.Height);

			Size topBarSize = new Size((int)(Screen.width * 0.75f), (int)(Screen.height * 0.175f));
			m_topBar = new TouchStoreButton(topBarSize);
			m_topBar.Position = new Point(Screen.width / 2 - m_topBar.Width / 2, 0);
			m_topBar.SetColor(AssetLoader.styleManager.DarkTextColor());
			panel.addControl(m_topBar);

			m_prizeNameLbl = CSDLabel.TitleText();
			m_prizeNameLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			m_prizeNameLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.TitleTextSize());
			m_prizeNameLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			m_prizeNameLbl.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
			m_prizeNameLbl.Size = new Size(m_topBar.Width - m_topBar.GetPadding().X, m_topBar.Height - m_topBar.GetPadding().Y * 2);
			m_prizeNameLbl.Position = new Point(m_topBar.Width / 2 - m_prizeNameLbl.Width / 2, m_topBar.Height / 2 - m_prizeNameLbl.Height / 2);
			m_topBar.addControl(m_prizeNameLbl);

			// The arrows have empty click handlers; they act only as hints, and their visibility
			// is set in populatePrizeItems and onDrag.
			m_leftArrowBtn = new TouchSmallButton(GFXLibrary.TouchArrowLeft, delegate { });
			m_leftArrowBtn.SetIconOnly();
			m_leftArrowBtn.Position = new Point(0, m_prizeContainer.Height / 2 - m_leftArrowBtn.Height / 2);
			m_prizeContainer.addControl(m_leftArrowBtn);
			
			m_rightArrowBtn = new TouchSmallButton(GFXLibrary.TouchArrowRight, delegate { });
			m_rightArrowBtn.SetIconOnly();
			m_rightArrowBtn.Position = new Point(m_prizeContainer.Width - m_rightArrowBtn.Width, m_prizeContainer.Height / 2 - m_rightArrowBtn.Height / 2);
			m_prizeContainer.addControl(m_rightArrowBtn);
		}

		void populatePrizeItems()
		{
			m_prizeItems = new List<PrizeCell>();

			m_prizeNameLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.TitleTextSize());
			m_prizeNameLbl.Text = m_prize.Name;
			m_prizeNameLbl.FitTextInSize();
			// The title bar is hidden when the prize has no name.
			m_topBar.Visible = !string.IsNullOrEmpty(m_prize.Name);

            // Sorts the prize's own card list in place by descending Amount, so amounts 1, 5, 3
            // become 5, 3, 1.
            m_prize.Cards.Sort((ContestPrizeCardDefinition c1, ContestPrizeCardDefinition c2) =>
            {
                return c2.Amount.CompareTo(c1.Amount);
            });
			foreach(ContestPrizeCardDefinition card in m_prize.Cards)
			{
				PrizeCell item = new PrizeCell(card, m_prizeSize);
				addPrizeitem(item);
			}

			// Packs without a name but with an offer ID above 0 get their offer category's
			// localized name, written onto the prize definition itself.
			foreach(ContestPrizePackDefinition cardPack in m_prize.Packs)
			{
				if (!string.IsNullOrEmpty(cardPack.Name) || cardPack.OfferID <= 0)
					continue;
				
				CardOffer offer = GameEngine.Instance.cardPackManager.GetCardOffer(cardPack.OfferID);
				cardPack.Name = SK.Text(GameEngine.Instance.cardPackManager.getCardPackLocalizedStringID(offer.Category)); 
			}

			// Packs are sorted the same way, after missing names have been filled in.
			m_prize.Packs.Sort((ContestPrizePackDefinition p1, ContestPrizePackDefinition p2) =>
			{
				return p2.Amount.CompareTo(p1.Amount);
			});
			foreach(ContestPrizePackDefinition cardPack in m_prize.Packs)
			{
				BaseImage cardPackImage;
				// Packs with an offer ID use their offer category's image; all others use the
				// generic card-pack image.
				if (cardPack.OfferID > 0)
				{
					CardOffer offer = GameEngine.Instance.cardPackManager.GetCardOffer(cardPack.OfferID);
					cardPackImage = GameEngine.Instance.cardPackManager.getCardPackBaseImage(offer.Category);
				}
				else
				{
					cardPackImage = GFXLibrary.CardPacks;
				}

				PrizeCell item = new PrizeCell(cardPackImage, cardPack.Name, cardPack.Amount, m_prizeSize);
				addPrizeitem(item);
			}
			
			for(int i = 0; i < m_prize.Tokens.Count; i++)
			{
				// Tokens with a zero or negative amount get no cell. A positive TokenType selects
				// that type's first image; otherwise the adventure token image is used.
				if (m_prize.Tokens[i].Amount <= 0)
					continue;
				
				BaseImage tokenImage;
				if (m_prize.Tokens[i].TokenType > 0)
					tokenImage = GFXLibrary.PremiumTokens[m_prize.Tokens[i].TokenType][0];
				else
					tokenImage = GFXLibrary.PremiumTokens[TokenType.TOKEN_ADVENTURE][0];
				
				PrizeCell item = new PrizeCell(tokenImage, m_prize.Tokens[i].Name, m_prize.Tokens[i].Amount, m_prizeSize);
				addPrizeitem(item);
			}
			
			for(int i = 0; i < m_prize.WheelSpins.Count; i++)
			{
				if (m_prize.WheelSpins[i] > 0)
				{
					string wheelSpin = SK.Text("GENERIC_Wheel_Spins", "Wheel Spins");
					// Index i is tier i+1, and only the first five get a suffix: index 2 reads
					// "Wheel Spins(Tier 3)".
					if (i < 5)
						wheelSpin += "(Tier " + (i + 1) + ")";
					PrizeCell item = new PrizeCell(GFXLibrary.GetPrizeWheelTierImage(i + 1), wheelSpin, m_prize.WheelSpins[i], m_prizeSize);
					addPrizeitem(item);
				}
			}
			
			if (m_prize.Gold > 0)
			{
				PrizeCell item = new PrizeCell(GFXLibrary.ContestReward_Gold, SK.Text("GENERIC_Gold", "Gold"), m_prize.Gold, m_prizeSize);
				addPrizeitem(item);
			}
			
			if (m_prize.Honour > 0)
			{
				PrizeCell item = new PrizeCell(GFXLibrary.ContestReward_Honour, SK.Text("GENERIC_Honour", "Honour"), m_prize.Honour, m_prizeSize);
				addPrizeitem(item);
			}
			
			if (m_prize.FaithPoints > 0)
			{
				PrizeCell item = new PrizeCell(GFXLibrary.ContestReward_Faith, SK.Text("VillageMapPanel_Faith_Points", "Faith Points"), m_prize.FaithPoints, m_prizeSize);
				addPrizeitem(item);
			}
			
			// The cell shows how many entries the ShieldCharges list holds.
			if (m_prize.ShieldCharges.Count > 0)
			{
				PrizeCell item = new PrizeCell(GFXLibrary.ContestReward_ShieldCharges, SK.Text("TOUCH_Z_ShieldCharges", "Shield Charges"), m_prize.ShieldCharges.Count, m_prizeSize);
				addPrizeitem(item);
			}
			
			// padding is minus one twelfth of the container width. With a 1200 container it is
			// -100, so content 2000 wide at X=0 hides the left arrow (0 < -100 is false) and shows
			// the right one (2000 + 0 - 100 = 1900 > 1200).
			int padding = -(m_prizeContainer.Width / 12);
			if (m_content.Width > m_prizeContainer.Width)
			{
				m_leftArrowBtn.Visible = m_content.X < padding; 
				m_rightArrowBtn.Visible = m_content.Width + m_content.X + padding > m_prizeContainer.Width;
			}
			else
			{
				m_leftArrowBtn.Visible = false;
				m_rightArrowBtn.Visible = false;
			}
		}

		void addPrizeitem(PrizeCell item)
		{
			// Each cell sits at the current content width, which then grows by the cell's width
			// plus a gap of UIScale. With 240-wide cells and UIScale 1 the cells land at x = 0,
			// 241 and 482.
			item.Position = new Point(m_content.Width, 0);
			m_content.addControl(item);
			m_content.Width += item.Width + 1 * InterfaceMgr.UIScale;
			m_prizeItems.Add(item);
		}

		void showContainer()
		{
			// Moving right by its own width over one second takes the strip from -Width to 0.
			int offset = m_outlinePanel.Width;
			
			EaseController easeController = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 1.0f, new Point(offset, 0));
			m_outlinePanel.SetEasingController(easeController);
			m_rosette.Visible = m_showRosette;
		}
		
		void hideContainer(TouchInterfacePanel panel)
		{
			int offset = m_outlinePanel.Width;
			
			// The exit moves the strip a further width to the right in half a second, off the
			// right edge, and removes it when the ease completes.
			EaseController easeController = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.5f, new Point(offset, 0));
			easeController.onComplete = delegate { panel.removeControl(m_outlinePanel); };
			m_outlinePanel.SetEasingController(easeController);
			m_rosette.Visible = false;
		}

		void onDrag()
		{
			// Content narrower than the clip area is centred and not scrolled.
			if (m_content.Width < m_content_ClipRect.Width)
			{
				m_content.X = m_content_ClipRect.Width / 2 - m_content.Width / 2;
				return;
			}

			int num = 0;
			// The drag offset applies only while the pointer is down on a draggable, and is
			// clamped to one minimum button width either way per call.
			if (InterfaceMgr.mouseDownOnDraggable)
				num = Mathf.Clamp(m_dragOverlay.XDiff, -InterfaceMgr.minButtonSize.Width, InterfaceMgr.minButtonSize.Width);

			// X is kept between clipWidth - contentWidth and 0: with a 1000 clip and 1500 of
			// content, X stays within -500 to 0.
			m_content.Position = new Point(Mathf.Clamp(m_content.X + num, m_content_ClipRect.Width - m_content.Width, 0), m_content.Position.Y);
			
			int padding = -(m_prizeContainer.Width / 12);
			if (m_content.Width > m_prizeContainer.Width)
			{
				m_leftArrowBtn.Visible = m_content.X < padding; 
				m_rightArrowBtn.Visible = m_content.Width + m_content.X + padding > m_prizeContainer.Width;
			}
			else
			{
				m_leftArrowBtn.Visible = false;
				m_rightArrowBtn.Visible = false;
			}
		}

		void close()
		{
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}
	}
}
