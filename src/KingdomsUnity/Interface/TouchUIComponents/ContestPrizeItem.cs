/*
 * Builds a tile for one contest prize. The tile shows a circle coloured by prize tier, a text
 * block and a View Prizes button along its bottom edge. The circle is filled only when the current
 * contest puts the user in this prize's tier and rank tier and the user's score has reached the
 * current qualifying score. Tapping anywhere on the tile opens the prize content in a nested
 * screen state.
 */
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using Stronghold.AuthClient;
using KingdomsUnity.Interface.Screens.ScreenStates;

namespace KingdomsUnity.Interface.TouchUIComponents {
	/// <summary>
	/// Item for a single contest prize.
	/// </summary>
	internal class ContestPrizeItem : SideMenuItem {
		public ContestPrizeDefinition Prize { get; private set; }

		public ContestPrizeItem(ContestPrizeDefinition prize, Size size) {
			Prize = prize;
			Size = size;
			setClickDelegate(openPrizePopover);

			icon.Visible = false;
			label.Visible = false;

			// Check if user can win this prize
			ContestManager m = ContestManager.Instance;
			// All three must hold: the user's prize tier equals this prize's tier, this prize's
			// rank tier is one below the user's tier, and the user's score is at least the current
			// qualifying score.
			bool userCanWin = m.CurrentContest.UserPrizeTier == prize.Tier
				&& prize.RankTier == m.CurrentContest.UserTier - 1
				&& m.CurrentContest.UserScore >= m.CurrentQualifyingScore;
			
			// Image
			CSDImage image = new CSDImage();
			image.Image = userCanWin ? GFXLibrary.TouchFilledCircle : GFXLibrary.TouchEmptyCircle;
			// The circle is 30% of the item height, so it depends on Size having been set at the
			// top of the constructor.
			image.Size = new Size((int)(Height * 0.3f), (int)(Height * 0.3f));
			image.Position = new Point(InterfaceMgr.border * 2, InterfaceMgr.border * 2);
			addControl(image);

			// Tier 0 is gold and tier 1 silver; every other tier value, including negative ones,
			// falls through to chocolate.
			if (prize.Tier == 0) {
				image.SetColor(ARGBColors.Gold);
			}
			else if (prize.Tier == 1) {
				image.SetColor(ARGBColors.Silver);
			}
			else {
				image.SetColor(ARGBColors.Chocolate);
			}

			// View prizes button
			CSDButton button = CSDButton.StandardButton(Width - InterfaceMgr.padding * 4, (int)(InterfaceMgr.minButtonSize.Height * 0.45f));
			button.SetColor(AssetLoading.AssetLoader.styleManager.ButtonNormalColor());
			button.Alpha = 0.9f;
			button.Text.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
			button.Text.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.LabelTextSize());
			button.Text.Text = SK.Text("TOUCH_Z_ViewPrizes", "View Prizes");
			button.Text.FitTextOnRow();
			// Centred horizontally and anchored to the bottom edge with a two-border gap.
			button.Position = new Point(Width / 2 - button.Width / 2, Height - button.Height - InterfaceMgr.border * 2);
			addControl(button);

			// Text
			CSDLabel text = CSDLabel.HeaderText();
			text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			text.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.HeaderTextSize());
			text.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());

			// A zero qualifying score marks a position-ranked prize, so the label shows a rank or
			// rank range; otherwise it shows the minimum score instead.
			if (Prize.QualifyingScore == 0) {
				SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
				// MaxPosition is printed first and MinPosition second; when the two are equal only
				// a single position is printed.
				if (prize.MaxPosition != prize.MinPosition) {
					text.Text = SK.Text("Event_Prize_Positions", "Positions") + ":\n";
					text.Text += "<b><i>" + prize.MaxPosition.ToString("N", GameEngine.NFI) 
						+  " - " + prize.MinPosition.ToString("N", GameEngine.NFI) + "</i></b>";
				}
				else {
					text.Text = SK.Text("UserInfoPanel_Position", "Position") + ":\n";
					text.Text += "<b><i>" + prize.MaxPosition.ToString("N", GameEngine.NFI) + "</i></b>";
				}
				// Fills the vertical gap between the circle's bottom and the button's top, then is
				// centred in the item, so it must come after both are placed.
				text.Size = new Size(Width - InterfaceMgr.border * 4, button.Rectangle.Top - image.Rectangle.Bottom);
				text.Position = new Point(Width / 2 - text.Width / 2, Height / 2 - text.Height / 2);
				text.FitTextInSize();
			}
			else {
				SetColor(Color.FromArgb(255, 161, 230, 161));
				text.Text = SK.Text("TOUCH_Z_MinimumScore", "Minimum Score")
					+ ": <b><i>" + prize.QualifyingScore.ToString("N", GameEngine.NFI).PadLeft(5) + "</i></b>";
				// Sits to the right of the circle on one row; PadLeft(5) pads the formatted score
				// to at least five characters.
				text.Size = new Size(Width - image.Width * 2 - InterfaceMgr.padding * 4, Height - button.Height - InterfaceMgr.border * 4);
				text.Position = new Point(image.Rectangle.Right + InterfaceMgr.padding, InterfaceMgr.border);
				text.FitTextOnRow();
			}
			addControl(text);
		}

		/// <summary>
		/// Open the prize popover to view all of the rewards for this prize.
		/// </summary>
		private void openPrizePopover() {
			// Opens the prize view as a nested state, passing this prize's content with the flags
			// true and false.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewContestPrize(Prize.Content, true, false));
		}
	}
}
