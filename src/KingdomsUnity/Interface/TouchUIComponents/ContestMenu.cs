/*
 * Builds and drives a touch-screen contest panel: a title bar across the top, a tier leaderboard
 * filling the left half, and prize and player-stats panels stacked on the right. The constructor
 * lays out every control once, and each later refresh goes through PopulateMenu, which clears the
 * leaderboard and prize rows and rebuilds them from ContestManager.Instance. The tier arrows and
 * the load-more row fetch data asynchronously through updateLeaderboard or
 * RetrieveLeaderboardEntries, showing loading labels via ShowLoading and then calling HideLoading
 * followed by PopulateMenu. The per-frame update keeps the countdown and last-update text current,
 * and the drag overlay scrolls the clipped leaderboard content.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FontStyle = System.Drawing.FontStyle;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// Docked menu whose layout is fixed at construction and whose contents are rebuilt from the
	/// contest manager's current contest, tier, leaderboard and prizes on every PopulateMenu call.
	/// </summary>
	public class ContestMenu : CSDImage, IDockedTouchMenu
	{
		CSDExtendingPanel titlePanel;
		CSDLabel titleLbl, descrLbl;
		/// <summary>
		/// Tinted panel placed behind the prize-winning rows; it is added to the leaderboard
		/// content once and only ever hidden or resized, never removed.
		/// </summary>
		CSDExtendingPanel posWinnerHighlightPanel;
		CSDExtendingPanel leaderboardPanel, leaderboard_HeaderBgd;
		CSDLabel leaderboard_HeaderLbl, leaderboardLevelsLbl;
		/// <summary>
		/// The clip rect is the visible leaderboard window; the content control inside it grows in
		/// height as rows are stacked and is scrolled by changing its Y.
		/// </summary>
		CSDControl leaderboard_ContentClipRect, leaderboard_Content;
		CSDDragPanel leaderboard_DragOverlay;
		CSDLabel leaderboard_LoadingLbl;
		/// <summary>
		/// Every row added to the leaderboard content (entries, placeholder rows and the load-more
		/// row), kept so clearLeaderboard can remove them all.
		/// </summary>
		List<SideMenuItem> leaderboardItems;
		TouchSmallButton leftTierBtn, rightTierBtn;
		CSDExtendingPanel prizesPanel, prizes_HeaderBgd, prizesContainer;
		CSDLabel prizes_HeaderLbl, prizes_LoadingLbl;
		CSDButton showPrizesBtn;
		CSDLabel contestEndLbl;
		RuntimeImage contestImg;
		/// <summary>
		/// Prize rows currently in prizesContainer; populatePrizes also inspects it to decide where
		/// the next zero-score prize goes.
		/// </summary>
		List<ContestPrizeItem> prizeItems;
		CSDExtendingPanel statsPanel; 
		CSDLabel userTierLbl;
		CSDImage statsLineImg;
		CSDLabel userPositionLbl, userScoreLbl, userUnrankedLbl;
		CSDLabel lastUpdateLbl;
		CSDLabel stats_LoadingLbl;
		CSDButton recentEventsBtn;
		TouchExtendingButton updateInfoBtn;

		/// <summary>
		/// When true, an available contest image is shown instead of the prize list; PopulateMenu
		/// passes its negation to populatePrizes, and showPrizeBundles sets it false so later
		/// refreshes keep showing prizes.
		/// </summary>
		public bool DisplayContestImage = true;

		/// <summary>
		/// The menu spans the full screen height; the four initialisers must run in this order
		/// because each one positions its panel from the bottom or right edge of a panel built by
		/// an earlier one.
		/// </summary>
		public ContestMenu(int menuWidth)
		{
			this.Size = new System.Drawing.Size(menuWidth, Screen.height);

			initialiseTitle();
			initialiseLeaderboard();
			initialisePrizes();
			initialiseStats();
		}

		/// <summary>
		/// Rebuilds every part of the menu from ContestManager.Instance, so the current contest and
		/// leaderboard must already be loaded; callers that fetched data call HideLoading first,
		/// and this method then re-hides the stats labels that do not apply.
		/// </summary>
		public void PopulateMenu()
		{
			// Save the current leaderboard position, so we can change it later to this position
			Point currentContentPos = this.leaderboard_Content.Position;

			// Clear all leaderboard and prize items
			this.clearLeaderboard();
			// clearLeaderboard resets the content Y to 0, which is why the scroll position is
			// captured beforehand.
			this.clearPrizes();

			// Update all the parts of the menu with the current contest
			this.setTitle(ContestManager.Instance.CurrentContest.ContestName);
			this.setDescription("( " + ContestManager.Instance.CurrentContest.ContestDescription + " )");
			this.populateLeaderboard();

			// Prizes are listed outright once the user has asked for them; otherwise
			// populatePrizes decides between the list and the contest image itself.
			this.populatePrizes(!DisplayContestImage);

			this.populateStats();

			// Set the buttons correct, so it can not be pressed below of over the limit (1-3)
			if (ContestManager.Instance.CurrentTier >= 3)
				this.rightTierBtn.Enabled = false;
			else
				this.rightTierBtn.Enabled = true;

			// Tiers run from 1 to 3, matching the bounds checked in increaseTier and decreaseTier.
			if (ContestManager.Instance.CurrentTier <= 1)
				this.leftTierBtn.Enabled = false;
			else
				this.leftTierBtn.Enabled = true;
			
			// The saved scroll offset is restored only when the rebuilt list is taller than the
			// visible area; a short list stays pinned at the top.
			if (isLeaderboardDraggable())
				leaderboard_Content.Position = currentContentPos;
		}

		/// <summary>
		/// Clears the rows and swaps every data-bearing label and button for the three loading
		/// labels; HideLoading is the exact inverse of these visibility changes.
		/// </summary>
		public void ShowLoading()
		{
			this.clearLeaderboard();
			this.clearPrizes();

			leftTierBtn.Visible = false;
			rightTierBtn.Visible = false;
			leaderboard_HeaderLbl.Visible = false;
			leaderboardLevelsLbl.Visible = false;
			prizes_HeaderLbl.Visible = false;
			contestEndLbl.Visible = false;
			showPrizesBtn.Visible = false;
			userTierLbl.Visible = false;
			statsLineImg.Visible = false;
			userPositionLbl.Visible = false;
			userScoreLbl.Visible = false;
			userUnrankedLbl.Visible = false;
			lastUpdateLbl.Visible = false;
			recentEventsBtn.Visible = false;
			updateInfoBtn.Visible = false;

			leaderboard_LoadingLbl.Visible = true;
			prizes_LoadingLbl.Visible = true;
			stats_LoadingLbl.Visible = true;
		}

		/// <summary>
		/// Makes every data control visible again regardless of the contest state, so it must be
		/// followed by PopulateMenu, which hides the stats controls that do not apply (for example
		/// the unranked label for a ranked user).
		/// </summary>
		public void HideLoading()
		{
			leftTierBtn.Visible = true;
			rightTierBtn.Visible = true;
			leaderboard_HeaderLbl.Visible = true;
			leaderboardLevelsLbl.Visible = true;
			prizes_HeaderLbl.Visible = true;
			contestEndLbl.Visible = true;
			showPrizesBtn.Visible = true;
			userTierLbl.Visible = true;
			statsLineImg.Visible = true;
			userPositionLbl.Visible = true;
			userScoreLbl.Visible = true;
			userUnrankedLbl.Visible = true;
			lastUpdateLbl.Visible = true;
			recentEventsBtn.Visible = true;
			updateInfoBtn.Visible = true;

			leaderboard_LoadingLbl.Visible = false;
			prizes_LoadingLbl.Visible = false;
			stats_LoadingLbl.Visible = false;
		}

		/// <summary>
		/// Title panel is 1.25 minimum button heights tall; the name label takes 60% of the inner
		/// height and the description label the 40% directly below it.
		/// </summary>
		void initialiseTitle()
		{
			titlePanel = new CSDExtendingPanel();
			titlePanel.Size = new Size(this.Width, (int)(InterfaceMgr.minButtonSize.Height * 1.25f));
			titlePanel.CreateRounded();
			titlePanel.tint = AssetLoader.styleManager.ButtonNormalColor();
			this.addControl(titlePanel);

			titleLbl = CSDLabel.TitleText();
			titleLbl.Alignment = CSD_Text_Alignment.TOP_CENTER;
			titleLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.TitleTextSize());
			titleLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			titleLbl.Width = titlePanel.Width - InterfaceMgr.padding * 2;
			titleLbl.Height = (int)((titlePanel.Height - InterfaceMgr.border * 2) * 0.6f);
			titleLbl.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
			titlePanel.addControl(titleLbl);

			descrLbl = CSDLabel.ButtonText();
			descrLbl.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
			descrLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Bold);
			descrLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			descrLbl.Width = titlePanel.Width - InterfaceMgr.padding * 2;
			descrLbl.Height = (int)((titlePanel.Height - InterfaceMgr.border * 2) * 0.4f);
			descrLbl.Position = new Point(InterfaceMgr.padding, titleLbl.Rectangle.Bottom);
			titlePanel.addControl(descrLbl);

			// Two trumpet icons, each 80% of the panel height, sit at the left and right padding;
			// the right one is flipped so the pair mirror each other.
			CSDImage img = new CSDImage();
			img.Image = GFXLibrary.TouchTrumpet; // Image left
			img.Size = new System.Drawing.Size((int)(titlePanel.Height * 0.8f), (int)(titlePanel.Height * 0.8f));
			titlePanel.addControl(img);
			img.centerVertically(InterfaceMgr.padding);

			img = new CSDImage();
			img.Image = GFXLibrary.TouchTrumpet; // Image right
			img.Size = new System.Drawing.Size((int)(titlePanel.Height * 0.8f), (int)(titlePanel.Height * 0.8f));
			img.flip180 = true;
			titlePanel.addControl(img);
			img.centerVertically(titlePanel.Rectangle.Right - img.Width - InterfaceMgr.padding);
		}

		/// <summary>
		/// The leaderboard occupies the left half of the menu from the bottom of the title bar down
		/// to the bottom of the menu.
		/// </summary>
		void initialiseLeaderboard()
		{
			leaderboardPanel = new CSDExtendingPanel();
			leaderboardPanel.Size = new Size((int)(this.Width * 0.5f), this.Height - titlePanel.Rectangle.Bottom);
			leaderboardPanel.Position = new Point(0, titlePanel.Rectangle.Bottom);
			leaderboardPanel.CreateRounded();
			leaderboardPanel.tint = AssetLoader.styleManager.DarkTextColor();
			leaderboardPanel.Alpha = 0.5f;
			this.addControl(leaderboardPanel);

			leaderboard_HeaderBgd = new CSDExtendingPanel();
			leaderboard_HeaderBgd.Size = new Size(leaderboardPanel.Width, (int)(InterfaceMgr.minButtonSize.Height * 1f));
			leaderboard_HeaderBgd.CreateRounded();
			leaderboard_HeaderBgd.tint = AssetLoader.styleManager.ButtonNormalColor();
			leaderboard_HeaderBgd.Alpha = 0.5f;
			leaderboardPanel.addControl(leaderboard_HeaderBgd);

			leaderboard_HeaderLbl = CSDLabel.HeaderText();
			leaderboard_HeaderLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			leaderboard_HeaderLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
			leaderboard_HeaderLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			// The header label is narrowed by two minimum button widths and offset by one, leaving
			// room for the tier arrow buttons at each end of the header.
			leaderboard_HeaderLbl.Size = new Size(leaderboard_HeaderBgd.Width - InterfaceMgr.minButtonSize.Width * 2, (int)(leaderboard_HeaderBgd.Height * 0.6f));
			leaderboard_HeaderLbl.Position = new Point(InterfaceMgr.minButtonSize.Width, 0);
			leaderboard_HeaderBgd.addControl(leaderboard_HeaderLbl);

			leaderboardLevelsLbl = CSDLabel.ButtonText();
			leaderboardLevelsLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			leaderboardLevelsLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Bold);
			leaderboardLevelsLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			leaderboardLevelsLbl.Size = new Size(leaderboard_HeaderBgd.Width - InterfaceMgr.minButtonSize.Width * 2, leaderboard_HeaderBgd.Height - leaderboard_HeaderLbl.Height - (InterfaceMgr.border * 2));
			leaderboardLevelsLbl.Position = new Point(InterfaceMgr.minButtonSize.Width, leaderboard_HeaderLbl.Rectangle.Bottom);
			leaderboard_HeaderBgd.addControl(leaderboardLevelsLbl);

			// The clip rect starts a border above the header bottom and clips drawing to its own
			// bounds, so only the part of the content control lying inside it is seen.
			leaderboard_ContentClipRect = new CSDControl();
			leaderboard_ContentClipRect.Width = leaderboardPanel.Width - InterfaceMgr.border * 2;
			leaderboard_ContentClipRect.Height = leaderboardPanel.Height - leaderboard_HeaderBgd.Rectangle.Bottom;
			leaderboard_ContentClipRect.Position = new System.Drawing.Point(InterfaceMgr.border, leaderboard_HeaderBgd.Rectangle.Bottom - InterfaceMgr.border);
			leaderboard_ContentClipRect.ClipRect = new Rectangle(0, 0, leaderboard_ContentClipRect.Width, leaderboard_ContentClipRect.Height);
			leaderboardPanel.addControl(leaderboard_ContentClipRect);

			leaderboard_Content = new CSDControl();
			leaderboard_Content.Width = leaderboard_ContentClipRect.Width;
			// Height starts at zero and grows by one row height plus a small gap for each row
			// added.
			leaderboard_Content.Height = 0;
			leaderboard_ContentClipRect.addControl(leaderboard_Content);

			// The drag overlay covers the same rectangle as the clip rect and is click-through, so
			// taps still reach the rows beneath while drags report value changes to
			// onLeaderboardDrag.
			leaderboard_DragOverlay = new CSDDragPanel();
			leaderboard_DragOverlay.Position = leaderboard_ContentClipRect.Position;
			leaderboard_DragOverlay.Size = leaderboard_ContentClipRect.Size;
			leaderboard_DragOverlay.clickThrough = true;
			leaderboard_DragOverlay.setValueChangeDelegate(onLeaderboardDrag);
			leaderboardPanel.addControl(leaderboard_DragOverlay);

			leaderboard_LoadingLbl = CSDLabel.HeaderText();
			leaderboard_LoadingLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			leaderboard_LoadingLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
			leaderboard_LoadingLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			leaderboard_LoadingLbl.Text = SK.Text("TOUCH_Z_LoadingLeaderboards", "Loading Leaderboards...");
			leaderboard_LoadingLbl.Size = new Size(leaderboardPanel.Width, (leaderboardPanel.Height - leaderboard_HeaderBgd.Rectangle.Bottom));
			leaderboard_LoadingLbl.Position = new Point(0, leaderboard_HeaderBgd.Rectangle.Bottom);
			leaderboardPanel.addControl(leaderboard_LoadingLbl);

			// Added to the content before any rows are, and left in place by clearLeaderboard,
			// which only hides it.
			posWinnerHighlightPanel = new CSDExtendingPanel();
			posWinnerHighlightPanel.Visible = false;
			leaderboard_Content.addControl(posWinnerHighlightPanel);

			leaderboardItems = new List<SideMenuItem>();

			leftTierBtn = new TouchSmallButton(GFXLibrary.TouchArrowLeft);
			leftTierBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			// Arrow buttons are shrunk to 90% of their default size to fit inside the header
			// strip.
			leftTierBtn.Size = new Size((int)(leftTierBtn.Width * 0.9f), (int)(leftTierBtn.Height * 0.9f));
			leftTierBtn.setClickDelegate(decreaseTier);
			leftTierBtn.SetIconOnly();
			leaderboard_HeaderBgd.addControl(leftTierBtn);
			leftTierBtn.centerVertically(InterfaceMgr.padding);

			rightTierBtn = new TouchSmallButton(GFXLibrary.TouchArrowRight);
			rightTierBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			rightTierBtn.Size = new Size((int)(rightTierBtn.Width * 0.9f), (int)(rightTierBtn.Height * 0.9f));
			rightTierBtn.setClickDelegate(increaseTier);
			rightTierBtn.SetIconOnly();
			leaderboard_HeaderBgd.addControl(rightTierBtn);
			rightTierBtn.centerVertically(leaderboard_HeaderBgd.Rectangle.Right - rightTierBtn.Width - InterfaceMgr.padding);
		}

		/// <summary>
		/// The prizes panel fills the right half below the title, taking 70% of the remaining
		/// height; the stats panel takes what is left under it.
		/// </summary>
		void initialisePrizes()
		{
			prizesPanel = new CSDExtendingPanel();
			prizesPanel.Size = new Size(this.Width - leaderboardPanel.Width, (int)((this.Height - titlePanel.Rectangle.Bottom) * 0.7f));
			prizesPanel.Position = new Point(leaderboardPanel.Rectangle.Right, titlePanel.Rectangle.Bottom);
			prizesPanel.CreateRounded();
			prizesPanel.tint = AssetLoader.styleManager.DarkTextColor();
			prizesPanel.Alpha = 0.5f;
			this.addControl(prizesPanel);

			prizes_HeaderBgd = new CSDExtendingPanel();
			prizes_HeaderBgd.Size = new Size(prizesPanel.Width, (int)(InterfaceMgr.minButtonSize.Height * 1f));
			prizes_HeaderBgd.CreateRounded();
			prizes_HeaderBgd.tint = AssetLoader.styleManager.ButtonNormalColor();
			prizes_HeaderBgd.Alpha = 0.5f;
			prizesPanel.addControl(prizes_HeaderBgd);

			prizes_HeaderLbl = CSDLabel.HeaderText();
			prizes_HeaderLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			prizes_HeaderLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
			prizes_HeaderLbl.Text = SK.Text("GENERIC_Prizes", "Prizes");
			prizes_HeaderLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			prizes_HeaderLbl.Size = new Size(prizes_HeaderBgd.Width - InterfaceMgr.padding * 2, prizes_HeaderBgd.Height - InterfaceMgr.border * 2);
			prizes_HeaderLbl.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
			prizes_HeaderBgd.addControl(prizes_HeaderLbl);

			// The container holds either the prize rows or the contest image and takes 85% of the
			// panel height below the header, starting half a padding above the header bottom.
			prizesContainer = new CSDExtendingPanel();
			prizesContainer.Size = new Size(prizesPanel.Width, (int)((prizesPanel.Height - prizes_HeaderBgd.Rectangle.Bottom) * 0.85f));
			prizesContainer.CreateRounded();
			prizesContainer.SetColor(AssetLoader.styleManager.DarkTextColor());
			prizesContainer.Alpha = 0.6f;
			prizesContainer.Position = new Point(0, prizes_HeaderBgd.Rectangle.Bottom - InterfaceMgr.padding / 2);
			prizesPanel.addControl(prizesContainer);

			prizes_LoadingLbl = CSDLabel.HeaderText();
			prizes_LoadingLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			prizes_LoadingLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
			prizes_LoadingLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			prizes_LoadingLbl.Text = SK.Text("TOUCH_Z_LoadingPrizes", "Loading Prizes") + "...";
			prizes_LoadingLbl.Size = new Size(prizesContainer.Width, prizesContainer.Height);
			prizes_LoadingLbl.Position = new Point(0, 0);
			prizesContainer.addControl(prizes_LoadingLbl);

			// The end-time label takes 60% of the inner width in the strip under the container,
			// and the show-prizes button fills the rest of that strip to its right.
			contestEndLbl = CSDLabel.LabelText();
			contestEndLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			contestEndLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
			contestEndLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			contestEndLbl.Width = (int)((prizesPanel.Width - InterfaceMgr.padding * 2) * 0.6f);
			contestEndLbl.Height = prizesPanel.Height - prizesContainer.Rectangle.Bottom - InterfaceMgr.border;
			contestEndLbl.Position = new Point(InterfaceMgr.padding, prizesContainer.Rectangle.Bottom);
			prizesPanel.addControl(contestEndLbl);

			showPrizesBtn = CSDButton.StandardButton(prizesPanel.Width - contestEndLbl.Rectangle.Right - InterfaceMgr.border, contestEndLbl.Height);
			showPrizesBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			showPrizesBtn.Text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			showPrizesBtn.Text.Text = SK.Text("TOUCH_Z_ShowPrizeBundles", "Show Prize Bundles");
			showPrizesBtn.Text.Width = showPrizesBtn.Width - InterfaceMgr.padding * 2;
			showPrizesBtn.Text.Height = showPrizesBtn.Height - InterfaceMgr.border * 4;
			showPrizesBtn.Text.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border * 2);
			showPrizesBtn.Text.FitTextInSize();
			showPrizesBtn.Position = new Point(contestEndLbl.Rectangle.Right, prizesContainer.Rectangle.Bottom);
			showPrizesBtn.setClickDelegate(showPrizeBundles);
			prizesPanel.addControl(showPrizesBtn);

			prizeItems = new List<ContestPrizeItem>();
		}

		/// <summary>
		/// Stats panel fills the right column below the prizes panel; its upper 65% holds the
		/// user's tier, position and score, and the strip below holds the help button, last-update
		/// text and past-tourneys button.
		/// </summary>
		void initialiseStats()
		{
			statsPanel = new CSDExtendingPanel();
			statsPanel.Size = new Size(this.Width - leaderboardPanel.Rectangle.Right, this.Height - prizesPanel.Rectangle.Bottom);
			statsPanel.Position = new Point(leaderboardPanel.Rectangle.Right, prizesPanel.Rectangle.Bottom);
			statsPanel.CreateRounded();
			statsPanel.tint = AssetLoader.styleManager.DarkTextColor();
			statsPanel.Alpha = 0.6f;
			this.addControl(statsPanel);

			CSDExtendingPanel userStatsPanel = new CSDExtendingPanel();
			userStatsPanel.Size = new Size(statsPanel.Width, (int)(statsPanel.Height * 0.65f));
			userStatsPanel.Position = new Point(0, 0);
			userStatsPanel.CreateRounded();
			userStatsPanel.tint = AssetLoader.styleManager.DarkTextColor();
			userStatsPanel.Alpha = 0.6f;
			statsPanel.addControl(userStatsPanel);

			// Tier label uses 40% of the inner height, and the position and score labels share the
			// remaining 60% side by side below the divider line.
			userTierLbl = CSDLabel.ButtonText();
			userTierLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			userTierLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
			userTierLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			userTierLbl.Size = new Size(userStatsPanel.Width - InterfaceMgr.padding * 2, (int)((userStatsPanel.Height - InterfaceMgr.border * 4) * 0.4f));
			userTierLbl.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
			userStatsPanel.addControl(userTierLbl);

			statsLineImg = new CSDImage();
			statsLineImg.Image = GFXLibrary.panel_black_mid_mid;
			statsLineImg.SetColor(AssetLoader.styleManager.LightTextColor());
			statsLineImg.Width = userStatsPanel.Width - InterfaceMgr.padding * 2;
			statsLineImg.Position = new Point(InterfaceMgr.padding, userTierLbl.Rectangle.Bottom);
			userStatsPanel.addControl(statsLineImg);

			userPositionLbl = CSDLabel.ButtonText();
			userPositionLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			userPositionLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
			userPositionLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			userPositionLbl.Size = new Size(userStatsPanel.Width / 2 - InterfaceMgr.padding * 2, (int)((userStatsPanel.Height - InterfaceMgr.border * 4) * 0.6f));
			userPositionLbl.Position = new Point(InterfaceMgr.padding, statsLineImg.Rectangle.Bottom + InterfaceMgr.border);
			userStatsPanel.addControl(userPositionLbl);

			userScoreLbl = CSDLabel.ButtonText();
			userScoreLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			userScoreLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
			userScoreLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			userScoreLbl.Size = new Size(userStatsPanel.Width / 2 - InterfaceMgr.padding * 2, (int)((userStatsPanel.Height - InterfaceMgr.border * 4) * 0.6f));
			userScoreLbl.Position = new Point(userPositionLbl.Rectangle.Right + InterfaceMgr.padding, statsLineImg.Rectangle.Bottom + InterfaceMgr.border);
			userStatsPanel.addControl(userScoreLbl);

			// The unranked message covers the whole user-stats area; populateStats shows either it
			// or the tier, position and score labels.
			userUnrankedLbl = CSDLabel.HeaderText();
			userUnrankedLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			userUnrankedLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
			userUnrankedLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			userUnrankedLbl.Text = SK.Text("TOUCH_Z_TourneyUnranked", "You are currently unranked in this tourney.");
			userUnrankedLbl.Size = new Size(userStatsPanel.Width - InterfaceMgr.padding * 2, userStatsPanel.Height - InterfaceMgr.border * 2);
			userUnrankedLbl.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
			userStatsPanel.addControl(userUnrankedLbl);

			// The help button is square, with its side equal to the height of the strip below the
			// user-stats area.
			int heightLeft = statsPanel.Height - userStatsPanel.Rectangle.Bottom;
			updateInfoBtn = new TouchExtendingButton(heightLeft, heightLeft);
			updateInfoBtn.SetImage(GFXLibrary.TouchHelpQuestionMark);
			updateInfoBtn.Position = new Point(InterfaceMgr.border, statsPanel.Height - updateInfoBtn.Height - InterfaceMgr.border);
			// Each tap builds a new 400 by 150 panel scaled by the UI scale, fits the explanation
			// text inside it and shows it in a popover from the touch overlay.
			updateInfoBtn.setClickDelegate(() => {
				CSDExtendingPanel panel = new CSDExtendingPanel();
				panel.Size = new System.Drawing.Size(400, 150) * InterfaceMgr.UIScale;
				panel.CreateRounded();
				panel.SetColor(AssetLoader.styleManager.DarkTextColor());

				CSDLabel tooltip = CSDLabel.ButtonText();
				tooltip.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				tooltip.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
				tooltip.SetColor(AssetLoader.styleManager.LightTextColor());
				tooltip.Text = SK.Text("TOUCH_Z_ContestLeaderboardUpdateInfo", "Your score is updated on the leaderboards once per hour.");
				tooltip.Width = panel.Width - InterfaceMgr.border * 4;
				tooltip.Height = panel.Height - InterfaceMgr.border * 4;
				tooltip.FitTextInSize();
				tooltip.Position = new Point(InterfaceMgr.border * 2, InterfaceMgr.border * 2);
				panel.addControl(tooltip);

				Popover pop = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(new System.Drawing.Rectangle(), true);
				pop.AttachLayout(panel, (InterfaceMgr.border * 2));
			});
			statsPanel.addControl(updateInfoBtn);

			lastUpdateLbl = CSDLabel.LabelText();
			lastUpdateLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			lastUpdateLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
			lastUpdateLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			// Label width is 60% of the strip width left after the help button and padding; the
			// past-tourneys button takes the remaining width to its right.
			lastUpdateLbl.Width = (int)((statsPanel.Width - updateInfoBtn.Width - InterfaceMgr.padding * 2) * 0.6f);
			lastUpdateLbl.Height = statsPanel.Height - userStatsPanel.Rectangle.Bottom - InterfaceMgr.border;
			lastUpdateLbl.Position = new Point(updateInfoBtn.Rectangle.Right + InterfaceMgr.border, userStatsPanel.Rectangle.Bottom);
			statsPanel.addControl(lastUpdateLbl);

			recentEventsBtn = CSDButton.StandardButton(statsPanel.Width - lastUpdateLbl.Rectangle.Right - InterfaceMgr.border, lastUpdateLbl.Height);
			recentEventsBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			recentEventsBtn.Text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			recentEventsBtn.Text.Text = SK.Text("Tourneys_Past", "Past Tourneys");
			recentEventsBtn.Text.Width = recentEventsBtn.Width - InterfaceMgr.padding * 2;
			recentEventsBtn.Text.Height = recentEventsBtn.Height - InterfaceMgr.border * 4;
			recentEventsBtn.Text.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border * 2);
			recentEventsBtn.Text.FitTextInSize();
			recentEventsBtn.Position = new Point(lastUpdateLbl.Rectangle.Right, userStatsPanel.Rectangle.Bottom);
			// Switches to the contest history screen and then gives that new current state a back
			// target of the normal world screen; the order matters because SetBackState is applied
			// to whichever state is current.
			recentEventsBtn.setClickDelegate(() => { //Show previous tourneys page
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new KingdomsUnity.Interface.Screens.ScreenStates.ScreenState_ContestHistory());
				InterfaceMgr.Instance.GetTouchInterface().currentState.SetBackState(new KingdomsUnity.Interface.Screens.ScreenState_WorldNormal());
			});
			statsPanel.addControl(recentEventsBtn);

			stats_LoadingLbl = CSDLabel.HeaderText();
			stats_LoadingLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			stats_LoadingLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
			stats_LoadingLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			stats_LoadingLbl.Text = SK.Text("TOUCH_Z_LoadingStats", "Loading Stats") + "...";
			stats_LoadingLbl.Size = new Size(userStatsPanel.Width, userStatsPanel.Height);
			stats_LoadingLbl.Position = new Point(0, 0);
			userStatsPanel.addControl(stats_LoadingLbl);
		}

		/// <summary>
		/// Stacks the leaderboard rows for the current tier, appends the user's own row when it was
		/// not among the fetched entries, highlights the prize-winning rows and adds a load-more
		/// row when more entries exist on the server.
		/// </summary>
		void populateLeaderboard()
		{
			// Set the title of the leaderboard, with the current tier name and qualifying positions within the tier-level
			this.setLeaderboardTitle(ContestManager.Instance.CurrentTierName, "(" + ContestManager.Instance.GetTierRanksIndicator() + ")");

			// if there are no entries
			if (ContestManager.Instance.CurrentLeaderboard.Count == 0)
			{
				// With nothing to rank, no highlight is shown and a single "No Entries" row stands
				// in for the list.
				posWinnerHighlightPanel.Visible = false;

				// Add a dummy leaderboard item
				SideMenuItem noEntryItem = new SideMenuItem();
				noEntryItem.Icon = GFXLibrary.TouchCross;
				noEntryItem.Text = SK.Text("TOUCH_Z_NoEntries", "No Entries");
				noEntryItem.Size = new Size(leaderboard_Content.Width, InterfaceMgr.textFieldheight);
				noEntryItem.Position = new Point(0, leaderboard_Content.Height);
				noEntryItem.SetColor(AssetLoader.styleManager.DarkTextColor());
				noEntryItem.Alpha = 0.95f;
				leaderboard_Content.addControl(noEntryItem);
				leaderboard_Content.Height += noEntryItem.Height + 1 * InterfaceMgr.UIScale;
				leaderboardItems.Add(noEntryItem);
			}
			else
			{
				// Go through all current leaderboards
				int winnerHeight = -1;
				// winnerHeight is overwritten by every qualifying row, so after the loop it
				// reflects the bottom of the last row that meets both the qualifying score and the
				// last prize position.
				bool userRankingFound = false;

				for (int i = 0; i < ContestManager.Instance.CurrentLeaderboard.Count; i++)
				{
					ContestLeaderboardItem leaderboardItem = new ContestLeaderboardItem(ContestManager.Instance.CurrentLeaderboard[i]);
					this.addLeaderboardItem(leaderboardItem);

					// The user's row is detected by user ID; if it was among the fetched entries
					// no extra user row is appended below.
					if (leaderboardItem.Info.UserID == RemoteServices.Instance.UserID)
						userRankingFound = true;
					
					// Worked example: rows 40 high with a 1-pixel gap and border 5 start at 0, 41
					// and 82; if only ranks 1 and 2 qualify, winnerHeight ends as 81 + 10 = 91.
					if (leaderboardItem.Info.Score >= ContestManager.Instance.CurrentQualifyingScore && leaderboardItem.Info.Rank <= ContestManager.Instance.CurrentLastPrizePosition)
						winnerHeight = leaderboardItem.Rectangle.Bottom + InterfaceMgr.border * 2;
				}

				bool currentTierIsUsers = false;

				// The appended user row is only built for a ranked user viewing their own tier,
				// since the user's position and score describe that tier.
				if (!userRankingFound && ContestManager.Instance.CurrentContest.IsUserRanked && ContestManager.Instance.CurrentTier == ContestManager.Instance.CurrentContest.UserTier)
				{
					// Add '...' entry representing the user's position within this contest but outside of the entries retrieved
					if (ContestManager.Instance.CurrentLeaderboard.Count + 1 < ContestManager.Instance.CurrentContest.UserIndexPosition)
					{
						// A row of dots marks a gap between the fetched entries and the user's
						// index: with 30 entries, an index of 40 gives 31 < 40 and adds the dots,
						// while an index of 31 adds none because the user follows on directly.
						SideMenuItem noEntryItem = new SideMenuItem();
						noEntryItem.Icon = null;
						noEntryItem.Text = "......";
						noEntryItem.Size = new Size(leaderboard_Content.Width, InterfaceMgr.textFieldheight);
						noEntryItem.Position = new Point(0, leaderboard_Content.Height);
						noEntryItem.SetColor(AssetLoader.styleManager.DarkTextColor());
						noEntryItem.CentreLabel();
						leaderboard_Content.addControl(noEntryItem);
						leaderboard_Content.Height += noEntryItem.Height + 1 * InterfaceMgr.UIScale;
						leaderboardItems.Add(noEntryItem);
					}

					// Add user entry
					ContestEntry theUserScore = new ContestEntry(ContestManager.Instance.CurrentContest.UserPosition,
																 RemoteServices.Instance.UserName, 
																 (int)(ContestManager.Instance.CurrentContest.UserScore),
																 RemoteServices.Instance.UserID,
																 GameEngine.Instance.World.YourHouse);

					// The user's row is built from the contest's stored position and score plus
					// the local user's name, ID and house, and can itself qualify for the
					// highlight.
					ContestLeaderboardItem leaderboardItem = new ContestLeaderboardItem(theUserScore);
					this.addLeaderboardItem(leaderboardItem);

					if (theUserScore.Score >= ContestManager.Instance.CurrentQualifyingScore && 
					    theUserScore.Rank <= ContestManager.Instance.CurrentLastPrizePosition)
						winnerHeight = leaderboardItem.Rectangle.Bottom + InterfaceMgr.border * 2;

					currentTierIsUsers = true;
				}

				// winnerHeight stays at -1 when no row qualifies, leaving the highlight hidden as
				// clearLeaderboard left it.
				if (winnerHeight > 0)
					this.setWinnerHighlightPanel(winnerHeight);
				
				// If we're on the users tier and they had entries missing above their entry, load them dynamically
				if (ContestManager.Instance.CurrentLeaderboardMaxIndex > ContestManager.Instance.CurrentLeaderboard.Count)
				{
					// On the user's own tier the max index must exceed the fetched count by at
					// least two before load-more appears: with 30 fetched, a max index of 31 shows
					// no button and 32 shows it.
					if (!currentTierIsUsers || 
					    (ContestManager.Instance.CurrentLeaderboardMaxIndex > ContestManager.Instance.CurrentLeaderboard.Count + 1))
						this.addLoadMoreEntriesButton();
				}
			}
		}

		/// <summary>
		/// Shows either the prize rows or the contest image in the prize container, then writes the
		/// end-time text and decides whether the show-prizes button is offered.
		/// </summary>
		void populatePrizes(bool displayPrizes)
		{
			// IF no contest image is set & there are prizes OR if the user has requested to display prizes through the button
			if ((ContestManager.Instance.CurrentContest.ContestImage == null && ContestManager.Instance.CurrentContest.HasEnded == false) || displayPrizes == true)
			{
				// The prize list is used when explicitly requested, or when the contest has no
				// image and is still running.
				this.setPrizesTitle(ContestManager.Instance.CurrentContest.PrizeTitle);

				// Populate prize items
				foreach (Stronghold.AuthClient.ContestPrizeDefinition p in ContestManager.Instance.CurrentPrizes)
				{
					// Default to half-width if there are no score prize, else the item will be full-width
					Size containerSize;
					Point containerPos;

					// Prizes with a qualifying score get a full-width strip, 40% of the container
					// height, across the bottom; other prizes get half the width and 60% of the
					// height at the top.
					if (p.QualifyingScore > 0)
					{
						containerSize = new Size(prizesContainer.Width - InterfaceMgr.border * 2, (int)(prizesContainer.Height * 0.4f) - InterfaceMgr.border / 2);
						containerPos = new Point(InterfaceMgr.border, prizesContainer.Height - containerSize.Height - InterfaceMgr.border);
					}
					else
					{
						containerSize = new Size(prizesContainer.Width / 2 - InterfaceMgr.border / 2, (int)(prizesContainer.Height * 0.6f) - InterfaceMgr.border / 2);
						// The first zero-score prize takes the top-left slot and later ones are
						// placed at the right half; with container width 300 and border 6 the half
						// width is 147, so the slots start at x 6 and 147.
						if (prizeItems.Any(X => X.Prize.QualifyingScore == 0))
							containerPos = new Point(containerSize.Width, InterfaceMgr.border);
						else
							containerPos = new Point(InterfaceMgr.border, InterfaceMgr.border);
					}
					
					ContestPrizeItem prizeItem = new ContestPrizeItem(p, containerSize);
					prizeItem.Position = containerPos;
					prizesContainer.addControl(prizeItem);
					prizeItems.Add(prizeItem);
				}
			}
			else
			{
				// When the list is not shown, the header reads that prizes were given for an ended
				// contest, and a generic prizes title otherwise.
				if (ContestManager.Instance.CurrentContest.HasEnded)
					this.setPrizesTitle(SK.Text("TOUCH_Z_PrizesGiven", "Prizes were given"));
				else
					this.setPrizesTitle(SK.Text("Event_Prizes_Header", "Prizes"));

				if (ContestManager.Instance.CurrentContest.ContestImage != null)
				{
					Texture2D texture = ContestManager.Instance.CurrentContest.ContestImage;
					// The image fills the container width and its height follows the texture's
					// aspect ratio; a 400x200 texture in a 300-wide slot becomes 300x150.
					float aspectRatio = (float)(texture.width) / (float)(texture.height);

					int contestImgWidth = (prizesContainer.Size.Width - InterfaceMgr.padding / 2 - InterfaceMgr.border / 2);

					contestImg = new RuntimeImage(texture);
					contestImg.Size = new Size(contestImgWidth, (int)(contestImgWidth / aspectRatio));
					contestImg.X = InterfaceMgr.padding / 2 - InterfaceMgr.border / 2;
					contestImg.Y = InterfaceMgr.border / 2;
					prizesContainer.addControl(contestImg);

					// A border panel the size of the image is placed on top of it as a child
					// control.
					CSDExtendingPanel imgBorder = new CSDExtendingPanel();
					imgBorder.Size = contestImg.Size;
					imgBorder.CreateInverseWhite();
					imgBorder.SetColor(AssetLoader.styleManager.DarkTextColor());
					contestImg.addControl(imgBorder);
				}
			}

			// Populate the contest end time
			contestEndLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
			// Countdown text lists only the day, hour and minute parts that are above zero, each
			// padded to two digits, so 1 day 5 hours 0 minutes reads "01 days 05 hours".
			TimeSpan contestTimeRemaining = ContestManager.Instance.CurrentContest.ContestEndTime - VillageMap.getCurrentServerTime();

			if (!ContestManager.Instance.CurrentContest.HasEnded)
			{
				contestEndLbl.Text = SK.Text("TOUCH_Z_TourneyEndsin", "Tourney Ends in") + ":\n";

				if (contestTimeRemaining.Days > 0)
					contestEndLbl.Text += string.Format("{0:D2}", contestTimeRemaining.Days) + " " + SK.Text("MENU_days", "days");
				if (contestTimeRemaining.Hours > 0)
				{
					if (!string.IsNullOrEmpty(contestEndLbl.Text)) contestEndLbl.Text += " ";
					contestEndLbl.Text += string.Format("{0:D2}", contestTimeRemaining.Hours) + " " + SK.Text("Reports_Hours", "hours");
				}
				if (contestTimeRemaining.Minutes > 0)
				{
					if (!string.IsNullOrEmpty(contestEndLbl.Text)) contestEndLbl.Text += " ";
					contestEndLbl.Text += string.Format("{0:D2}", contestTimeRemaining.Minutes) + " " + SK.Text("ServerDowntime_Minutes", "Minutes").ToLower();
				}
			}
			else
			{
				contestEndLbl.Text = SK.Text("TOUCH_Z_TourneyEndedOn", "Tourney Ended on") + ":\n";
				// An ended contest shows its end date instead of a countdown, formatted
				// day/month/year.
				contestEndLbl.Text += ContestManager.Instance.CurrentContest.ContestEndTime.ToString("dd/MM/yyyy");
			}


			// With no button to show, the end label is centred; otherwise it sits at the left
			// padding, next to the show-prizes button.
			if (displayPrizes || ContestManager.Instance.CurrentContest.ContestImage == null || ContestManager.Instance.CurrentContest.HasEnded)
			{
				contestEndLbl.centerHorizontally();
				showPrizesBtn.Visible = false;
			}
			else
			{
				contestEndLbl.X = InterfaceMgr.padding;
				showPrizesBtn.Visible = true;
			}

			contestEndLbl.FitTextInSize();
		}

		/// <summary>
		/// Fills in the user's tier, position and score when the user is ranked, or the unranked
		/// message otherwise, then updates the last-update strip.
		/// </summary>
		void populateStats()
		{
			// If the user is ranked in the tier-level - show their details 
			if (ContestManager.Instance.CurrentContest.IsUserRanked)
			{
				userUnrankedLbl.Visible = false;

				userTierLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
				userTierLbl.Text = ContestManager.Instance.GetTierName(ContestManager.Instance.CurrentContest.UserTier) + 
								   " (" + SK.Text("Event_Tier", "Tier") + " " + ContestManager.Instance.CurrentContest.UserTier + ")";
				userTierLbl.FitTextInSize();

				userPositionLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
				userPositionLbl.Text = SK.Text("Event_Your_Position", "Your position") + "\n" + ContestManager.Instance.CurrentContest.UserPosition;
				userPositionLbl.FitTextInSize();

				userScoreLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
				userScoreLbl.Text = SK.Text("Event_Your_Score", "Your score") + "\n" + ContestManager.Instance.CurrentContest.UserScore.ToString("N", GameEngine.NFI);
				userScoreLbl.FitTextInSize();
			}
			else
			{
				// Hiding these labels here matters because HideLoading makes them all visible
				// before PopulateMenu runs.
				userTierLbl.Visible = false;
				statsLineImg.Visible = false;
				userPositionLbl.Visible = false;
				userScoreLbl.Visible = false;
				userUnrankedLbl.Visible = true;

				if (ContestManager.Instance.CurrentContest.HasEnded)
					userUnrankedLbl.Text = SK.Text("TOUCH_Z_TourneyUnrankedEnded", "You did not participate in this tourney.");
				else
					userUnrankedLbl.Text = SK.Text("TOUCH_Z_TourneyUnranked", "You are currently unranked in this tourney.");
					
			}

			// While the contest runs, the last-update label shows the update time and the whole
			// minutes since then, truncated (59.9 minutes shows as 59); the past-tourneys button
			// is then placed to the label's right.
			if (!ContestManager.Instance.CurrentContest.HasEnded)
			{
				recentEventsBtn.X = lastUpdateLbl.Rectangle.Right;

				lastUpdateLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
				lastUpdateLbl.Text = SK.Text("TOUCH_Z_LastLeaderboardUpdate", "Last Leaderboard Update") + ":\n" + 
									 ContestManager.Instance.CurrentContest.LastUpdate.ToShortTimeString();
				lastUpdateLbl.Text += "   (" + (int)(VillageMap.getCurrentServerTime() - ContestManager.Instance.CurrentContest.LastUpdate).TotalMinutes + " " + SK.Text("TOUCH_Z_MinutesAgo", "minutes ago") + ")";
				lastUpdateLbl.FitTextInSize();
			}
			else
			{
				// For an ended contest the update text is blanked, the help button is hidden and
				// the past-tourneys button is centred in the strip.
				lastUpdateLbl.Text = string.Empty;
				recentEventsBtn.centerHorizontally();
				updateInfoBtn.Visible = false;
			}
		}

		void setTitle(string text)
		{
			titleLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.TitleTextSize());
			titleLbl.Text = text;
			titleLbl.FitTextOnRow();
		}

		void setDescription(string description)
		{
			descrLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Bold);
			descrLbl.Text = description;
			descrLbl.FitTextOnRow();
		}

		void setLeaderboardTitle(string headerText, string subHeaderText)
		{
			leaderboard_HeaderLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
			leaderboard_HeaderLbl.Text = headerText;
			leaderboard_HeaderLbl.FitTextOnRow();

			// The sub-header font size is a fixed 20 scaled by the UI scale rather than a
			// style-manager size.
			leaderboardLevelsLbl.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Bold);
			leaderboardLevelsLbl.Text = subHeaderText;
			leaderboardLevelsLbl.FitTextOnRow();
		}

		void setPrizesTitle(string headerText)
		{
			prizes_HeaderLbl.Text = headerText;
		}

		/// <summary>
		/// The panel is widened by two borders and shifted up and left by one border, so it
		/// overhangs the rows by a border on each side; with a height of bottom plus two borders,
		/// it ends one border below the last qualifying row.
		/// </summary>
		void setWinnerHighlightPanel(int height)
		{
			if (posWinnerHighlightPanel != null)
			{
				posWinnerHighlightPanel.Visible = true;
				posWinnerHighlightPanel.Width = leaderboard_Content.Width + InterfaceMgr.border * 2;
				posWinnerHighlightPanel.Height = height;
				posWinnerHighlightPanel.CreateRounded();
				posWinnerHighlightPanel.X = -InterfaceMgr.border;
				posWinnerHighlightPanel.Y = -InterfaceMgr.border;
				posWinnerHighlightPanel.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
				posWinnerHighlightPanel.Alpha = 0.75f;
			}
		}

		/// <summary>
		/// Removes every tracked row and resets the content to the top with zero height, so the
		/// next rows stack from Y 0; the highlight panel is only hidden so it can be reused.
		/// </summary>
		void clearLeaderboard()
		{
			if (posWinnerHighlightPanel != null)
				posWinnerHighlightPanel.Visible = false;

			foreach (SideMenuItem leaderboardItem in leaderboardItems)
				leaderboard_Content.removeControl(leaderboardItem);

			leaderboard_Content.Y = 0;
			leaderboard_Content.Height = 0;

			leaderboardItems.Clear();
		}

		/// <summary>
		/// Removes any contest image as well as the prize rows, since populatePrizes may add either
		/// one.
		/// </summary>
		void clearPrizes()
		{
			if (contestImg != null)
				prizesContainer.removeControl(contestImg);

			foreach (ContestPrizeItem prizeItem in prizeItems)
				prizesContainer.removeControl(prizeItem);

			prizeItems.Clear();
		}

		/// <summary>
		/// Clears the prize area and rebuilds it as a list; setting the flag false keeps later
		/// PopulateMenu calls on the list too.
		/// </summary>
		void showPrizeBundles()
		{
			DisplayContestImage = false;
			this.clearPrizes();
			this.populatePrizes(true);
		}

		/// <summary>
		/// Each row is placed at the current content height, which then grows by the row height
		/// plus a gap of one pixel scaled by the UI scale; rows 40 high at scale 1 land at 0, 41,
		/// 82.
		/// </summary>
		void addLeaderboardItem(ContestLeaderboardItem item)
		{
			item.Size = new System.Drawing.Size(leaderboard_Content.Width, InterfaceMgr.textFieldheight);
			item.Position = new System.Drawing.Point(0, leaderboard_Content.Height);
			item.Initialise();
			leaderboard_Content.addControl(item);
			leaderboard_Content.Height += item.Height + 1 * InterfaceMgr.UIScale;
			leaderboardItems.Add(item);
		}

		/// <summary>
		/// The load-more row is tracked in leaderboardItems like any other row, so the next rebuild
		/// removes it.
		/// </summary>
		SideMenuItem addLoadMoreEntriesButton()
		{
			SideMenuItem loadMoreItem = new SideMenuItem();
			loadMoreItem.Icon = GFXLibrary.TouchPlus;
			loadMoreItem.Size = new Size(leaderboard_Content.Width, InterfaceMgr.textFieldheight);
			loadMoreItem.Position = new Point(0, leaderboard_Content.Height);
			loadMoreItem.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			loadMoreItem.Text = SK.Text("TOUCH_Z_LoadMore", "Load more") + "...";
			loadMoreItem.setClickDelegate(() => {
				// Requests 30 more entries starting at the current count, then rebuilds the whole
				// menu; PopulateMenu keeps the scroll offset, so the list does not jump back to
				// the top.
				ContestManager.Instance.CurrentContest.RetrieveLeaderboardEntries(ContestManager.Instance.CurrentLeaderboard.Count, 30, delegate (bool success) {
					this.HideLoading();
					this.PopulateMenu();
				});
			});
			leaderboard_Content.addControl(loadMoreItem);
			leaderboard_Content.Height += loadMoreItem.Height + 1 * InterfaceMgr.UIScale;
			leaderboardItems.Add(loadMoreItem);

			return loadMoreItem;
		}

		/// <summary>
		/// Tier 3 is the upper limit, matching the check that disables the right arrow in
		/// PopulateMenu.
		/// </summary>
		void increaseTier()
		{
			if (ContestManager.Instance.CurrentTier + 1 <= 3)
			{
				ContestManager.Instance.CurrentTier++;
				updateLeaderboard();
			}
		}

		/// <summary>
		/// Tier 1 is the lower limit, matching the check that disables the left arrow in
		/// PopulateMenu.
		/// </summary>
		void decreaseTier()
		{
			if (ContestManager.Instance.CurrentTier - 1 >= 1)
			{
				ContestManager.Instance.CurrentTier--;
				updateLeaderboard();
			}
		}

		/// <summary>
		/// Three paths: with no leaderboard loaded it fetches the first 30 entries; if the contest
		/// reports it needs an update it refreshes the contest; otherwise it rebuilds straight
		/// away. Both async paths show the loading state and finish with HideLoading followed by
		/// PopulateMenu.
		/// </summary>
		void updateLeaderboard()
		{
			// Check for leaderboard updates, incase of long-standing game clients
			if (ContestManager.Instance.CurrentLeaderboard == null)
			{
				this.ShowLoading();

				int currentPos = 0;
				ContestManager.Instance.CurrentContest.RetrieveLeaderboardEntries(currentPos, 30, delegate(bool success) {
					this.HideLoading();
					this.PopulateMenu();
				});
			}
			else if (ContestManager.Instance.CurrentContest.NeedsUpdate)
			{
				this.ShowLoading();

				ContestManager.Instance.CurrentContest.UpdateContest(delegate(bool success) {
					this.HideLoading();
					this.PopulateMenu();
				});
			}
			else
			{
				this.PopulateMenu();
			}
		}

		/// <summary>
		/// True when the stacked rows are taller than the panel height minus the header height.
		/// </summary>
		bool isLeaderboardDraggable()
		{
			return (leaderboard_Content.Height > leaderboardPanel.Height - leaderboard_HeaderBgd.Height);
		}

		/// <summary>
		/// Scrolls the leaderboard content inside its clip rect, keeping Y between clip height
		/// minus content height and 0; with a 400-high clip and 1000-high content, Y stays within
		/// -600..0.
		/// </summary>
		void onLeaderboardDrag()
		{
			// Input is ignored unless the contest view screen is active, so scrolling elsewhere
			// does not move this list.
			if (!(InterfaceMgr.Instance.GetTouchInterface().currentState is KingdomsUnity.Interface.Screens.ScreenStates.ScreenState_ViewContest))
				return;

			// Content that fits in the clip rect never scrolls, which keeps the clamp range below
			// from being inverted.
			if (leaderboard_Content.Height <= leaderboard_ContentClipRect.Height)
				return;

			// If they press the up or down keys, scroll up and down
			if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetAxis("Mouse ScrollWheel") > 0.01f)
			{
				// The up arrow or a scroll-wheel move up jumps half a clip height toward the top,
				// capped at 0; with a 400-high clip, Y -300 becomes -100 and Y -100 becomes 0.
				leaderboard_Content.Y = Math.Min(0, leaderboard_Content.Y + leaderboard_ContentClipRect.Height / 2);
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetAxis("Mouse ScrollWheel") < -0.01f)
			{
				// The down arrow or a scroll-wheel move down jumps half a clip height toward the
				// end, never past the last row.
				leaderboard_Content.Y = Math.Max(leaderboard_ContentClipRect.Height - leaderboard_Content.Height, leaderboard_Content.Y - leaderboard_ContentClipRect.Height / 2);
			}
			else
			{
				int movedAmount = 0;
				// Drag motion is applied only while the mouse is held on a draggable and is
				// limited to one minimum button height per call, so a fast flick moves the list in
				// bounded steps.
				if (InterfaceMgr.mouseDownOnDraggable)
					movedAmount = Mathf.Clamp(leaderboard_DragOverlay.YDiff, -(int)InterfaceMgr.minButtonSize.Height, (int)InterfaceMgr.minButtonSize.Height);

				leaderboard_Content.Position = new System.Drawing.Point(leaderboard_Content.X,
					Mathf.Clamp(leaderboard_Content.Y + movedAmount, leaderboard_ContentClipRect.Height - leaderboard_Content.Height, 0));
			}
		}

		/// <summary>
		/// Runs on every update to keep the countdown and last-update text current without
		/// rebuilding the menu, and repositions the past-tourneys button from the label width each
		/// time; it does nothing when no contest is loaded.
		/// </summary>
		public override void unityOverridableUpdate(System.Drawing.Point parentLocation)
		{
			if (ContestManager.Instance.CurrentContest != null)
			{
				TimeSpan contestTimeRemaining = ContestManager.Instance.CurrentContest.ContestEndTime - VillageMap.getCurrentServerTime();

				// Update the contest end label and recen tevents button location
				if (!ContestManager.Instance.CurrentContest.HasEnded)
				{
					contestEndLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
					contestEndLbl.Text = SK.Text("TOUCH_Z_TourneyEndsin", "Tourney Ends in") + ":\n";

					if (contestTimeRemaining.Days > 0)
						contestEndLbl.Text += string.Format("{0:D2}", contestTimeRemaining.Days) + " " + SK.Text("MENU_days", "days");
					if (contestTimeRemaining.Hours > 0)
					{
						if (!string.IsNullOrEmpty(contestEndLbl.Text)) contestEndLbl.Text += " ";
						contestEndLbl.Text += string.Format("{0:D2}", contestTimeRemaining.Hours) + " " + SK.Text("Reports_Hours", "hours");
					}
					if (contestTimeRemaining.Minutes > 0)
					{
						if (!string.IsNullOrEmpty(contestEndLbl.Text)) contestEndLbl.Text += " ";
						contestEndLbl.Text += string.Format("{0:D2}", contestTimeRemaining.Minutes) + " " + SK.Text("ServerDowntime_Minutes", "Minutes").ToLower();
					}

					lastUpdateLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
					lastUpdateLbl.Text = SK.Text("TOUCH_Z_LastLeaderboardUpdate", "Last Leaderboard Update") + ":\n" + 
										 ContestManager.Instance.CurrentContest.LastUpdate.ToShortTimeString();
					// The minutes-ago figure is recomputed from the server time on each update, so
					// it advances while the menu stays open.
					lastUpdateLbl.Text += "   (" + (int)(VillageMap.getCurrentServerTime() - ContestManager.Instance.CurrentContest.LastUpdate).TotalMinutes + " " + SK.Text("TOUCH_Z_MinutesAgo", "minutes ago") + ")";
					lastUpdateLbl.FitTextInSize();
					recentEventsBtn.X = lastUpdateLbl.Rectangle.Right;
				}
				else
				{
					contestEndLbl.Text = SK.Text("TOUCH_Z_TourneyEndedOn","Tourney Ended on") + ":\n";
					contestEndLbl.Text += ContestManager.Instance.CurrentContest.ContestEndTime.ToString("dd/MM/yyyy");

					lastUpdateLbl.Text = string.Empty;

					recentEventsBtn.centerHorizontally();
				}
			}
		}

		#region IDockedTouchMenu implementation

		/// <summary>
		/// Slide-in effect: the title and leaderboard are pushed one width off the left edge and
		/// the prize and stats panels one screen height down, then each is given an expo ease-out
		/// that moves it back by exactly that offset over half a second.
		/// </summary>
		public void Show(bool revealEffect)
		{
			this.Visible = true;

			// Set the position down and out of the screen
			titlePanel.X = -titlePanel.Width;
			leaderboardPanel.X = -leaderboardPanel.Width;
			prizesPanel.Y += Screen.height;
			statsPanel.Y += Screen.height;

			// Move them back to original position
			float endTime = 0.5f;
			// These panels start at X 0, so -X equals the panel width and each ease undoes the
			// shift just applied.
			EaseController easeX_1 = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, endTime, new Point(-titlePanel.X, 0));
			EaseController easeX_2 = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, endTime, new Point(-leaderboardPanel.X, 0));
			EaseController easeY_1 = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, endTime, new Point(0, -Screen.height));
			EaseController easeY_2 = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, endTime, new Point(0, -Screen.height));

			titlePanel.SetEasingController(easeX_1);
			leaderboardPanel.SetEasingController(easeX_2);
			prizesPanel.SetEasingController(easeY_1);
			statsPanel.SetEasingController(easeY_2);
		}

		public void Hide()
		{
			this.Visible = false;
		}

		/// <summary>
		/// The pointer counts as over the menu whenever its X is left of the menu's right edge,
		/// whatever its Y.
		/// </summary>
		public bool isOver(Point mousePos)
		{
			if (mousePos.X < this.Width)
				return true;
			else
				return false;
		}

		#endregion
	}
}
