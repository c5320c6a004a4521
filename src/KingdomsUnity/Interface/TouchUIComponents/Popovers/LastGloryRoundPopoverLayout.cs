/*
 * Builds a fixed-size rounded popover that shows the result of the last glory round from the
 * world's house glory round data. The constructor reads that data once into grd and lays out a
 * title and the victory day. It then places two side-by-side panels, about 60% and 40% of the
 * width. Last, it calls displayWinnerHouse and displayEliminatedHouses to fill those panels, so
 * both methods rely on grd and the panel fields already being set. Each house is drawn as a circle
 * frame holding a page tinted in the house colour, with the house icon centred on that page.
 */
using System;
using System.Drawing;
using Kingdoms;
using CommonTypes;
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
	public class LastGloryRoundPopoverLayout : CSDExtendingPanel
	{
		/// <summary>
		/// Glory round data read once in the constructor; both display methods take the winner, the
		/// names and the eliminated house numbers from it.
		/// </summary>
		private GloryRoundData grd;
		/// <summary>
		/// Left column panel; displayWinnerHouse sizes every control inside it from this panel's
		/// width and height.
		/// </summary>
		private CSDExtendingPanel winnerHousePanel;
		/// <summary>
		/// Right column panel; displayEliminatedHouses sizes its circles from this panel's width
		/// and height.
		/// </summary>
		private CSDExtendingPanel eliminatedHousesPanel;

		public LastGloryRoundPopoverLayout ()
		{
			grd = GameEngine.Instance.World.HouseGloryRoundData;

			// A 750 by 525 design size scaled by the UI scale; for example, a scale of 2 gives
			// 1500 by 1050.
			Size = new Size ((int)(750 * InterfaceMgr.UIScale), (int)(525 * InterfaceMgr.UIScale));
			CreateRounded ();
			tint = AssetLoading.AssetLoader.styleManager.DarkTextColor ();

			CSDLabel txtTitle = CSDLabel.HeaderText ();
			txtTitle.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			txtTitle.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor ());
			txtTitle.Font = FontManager.GetFont ("Arial", AssetLoading.AssetLoader.styleManager.HeaderTextSize (), FontStyle.Regular);
			txtTitle.Text = SK.Text ("Glory_Glory_Victor", "Last Glory Round Result");
			txtTitle.Size = new Size (Width, txtTitle.TextSize.Height);
			txtTitle.Position = new Point (0, InterfaceMgr.padding);
			addControl (txtTitle, -1);

			// The victory day is the whole number of days between world start and victory,
			// truncated by the cast: a victory 3.7 days after start shows "Day 3".
			TimeSpan ts = grd.victoryTime - GameEngine.Instance.World.m_worldStartDate;
			int victoryDay = (int)ts.TotalDays;

			CSDLabel txtDate = CSDLabel.LabelText ();
			txtDate.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			txtDate.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor ());
			txtDate.Text = (SK.Text("MENU_Day_X", "Day")) + " " + victoryDay;
			txtDate.Width = txtTitle.Width;
			txtDate.Height = txtDate.TextSize.Height;
			txtDate.Position = new Point (0, txtTitle.Rectangle.Bottom + InterfaceMgr.border);
			addControl (txtDate, -1);

			CSDLabel txtWinner = CSDLabel.ButtonText ();
			txtWinner.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			txtWinner.SetColor(ARGBColors.Gold);
			txtWinner.Font = FontManager.GetFont ("Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize (), FontStyle.Regular);
			txtWinner.Text = SK.Text("Glory_Victorious_House", "Victorious House");
			txtWinner.Size = new Size ((int)(Width * 0.6f - (InterfaceMgr.padding * 2)), txtWinner.TextSize.Height);
			// The label's centre sits padding*5 below the title's bottom edge; the eliminated
			// heading uses the same formula so both headings line up.
			txtWinner.Position = new Point (InterfaceMgr.padding * 2, txtTitle.Rectangle.Bottom - txtWinner.Height / 2 + InterfaceMgr.padding * 5);
			addControl (txtWinner, -1);

			winnerHousePanel = new CSDExtendingPanel ();
			// The panel fills the height left under its heading minus padding*4: padding*2 above
			// from its Position and padding*2 below, so its bottom lands at Height - padding*2.
			winnerHousePanel.Size = new Size((int)(Width*0.6f - (InterfaceMgr.padding*2)), Height-txtWinner.Rectangle.Bottom- InterfaceMgr.padding*4);
			winnerHousePanel.CreateRounded ();
			winnerHousePanel.Position = new Point (InterfaceMgr.padding*2, txtWinner.Rectangle.Bottom + InterfaceMgr.padding*2);
			winnerHousePanel.SetColor (AssetLoading.AssetLoader.styleManager.DarkTextColor ());

			addControl (winnerHousePanel, -1);

			CSDLabel txtEliminated = CSDLabel.ButtonText ();
			txtEliminated.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			txtEliminated.SetColor(AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
			txtEliminated.Font = FontManager.GetFont ("Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize (), FontStyle.Regular);
			txtEliminated.Text = SK.Text("Glory_Houses_Eliminated", "Houses Eliminated");
			// Column maths: the left column spans padding*2 to 0.6*Width, and this one spans
			// 0.6*Width + padding to Width - padding*2, giving equal outer margins and one padding
			// between the columns.
			txtEliminated.Width = (int)(Width * 0.4f) - (InterfaceMgr.padding * 3);
			txtEliminated.Height = txtEliminated.TextSize.Height;
			txtEliminated.Position = new Point (txtWinner.Rectangle.Right + InterfaceMgr.padding, txtTitle.Rectangle.Bottom - txtEliminated.Height / 2 + InterfaceMgr.padding * 5);
			addControl (txtEliminated, -1);

			eliminatedHousesPanel = new CSDExtendingPanel ();
			eliminatedHousesPanel.Size = new Size((int)(Width*0.4f) - (InterfaceMgr.padding * 3), Height-txtWinner.Rectangle.Bottom- InterfaceMgr.padding*4);
			eliminatedHousesPanel.CreateRounded ();
			// Shares the winner panel's Y so the tops of both columns align.
			eliminatedHousesPanel.Position = new Point (winnerHousePanel.Rectangle.Right + InterfaceMgr.padding, winnerHousePanel.Y);
			eliminatedHousesPanel.SetColor (AssetLoading.AssetLoader.styleManager.DarkTextColor ());

			addControl (eliminatedHousesPanel, -1);

			// Both display methods size their content from the panels, so they run only after the
			// panels have their final size and position.
			displayWinnerHouse ();

			displayEliminatedHouses ();
		}
		private void displayWinnerHouse()
		{
			CSDLabel txtWinnerHouse = CSDLabel.ButtonText ();
			txtWinnerHouse.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			txtWinnerHouse.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
			txtWinnerHouse.Font = FontManager.GetFont ("Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize (), FontStyle.Regular);
			txtWinnerHouse.Text = (SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House")) + " " + grd.winnerHouseID;
			txtWinnerHouse.Size = new Size (winnerHousePanel.Width, txtWinnerHouse.TextSize.Height);
			txtWinnerHouse.Position = new Point (0, InterfaceMgr.padding);
			winnerHousePanel.addControl (txtWinnerHouse, -1);

			// The diameter is the smaller of half the panel width minus padding*2 and the height
			// under the house label minus padding, so the circle fits the left half in both
			// directions.
			int diameter = Math.Min ((winnerHousePanel.Width / 2) - (InterfaceMgr.padding * 2), winnerHousePanel.Height - txtWinnerHouse.Rectangle.Bottom - InterfaceMgr.padding);
			OtherWidgets.CircleFrame cHousePanel = new OtherWidgets.CircleFrame (false);
			cHousePanel.SetSize (new Size (diameter, diameter));
			// Centres the circle vertically in the space between the label's bottom edge and the
			// panel's bottom edge.
			cHousePanel.Position = new Point (InterfaceMgr.padding, (winnerHousePanel.Height + txtWinnerHouse.Rectangle.Bottom) / 2 - cHousePanel.Height / 2);
			winnerHousePanel.addControl (cHousePanel, -1);

			BaseImage houseBG = new BaseImage (UnityHelpers.ColorTransforms.SysDrawToUnityColor (WorldMap.getVillageColor (grd.winnerHouseID)));
			// The page is 1.25 times the frame size; for example, a 100-pixel frame gets a 125 by
			// 125 page.
			OtherWidgets.CircleFramePage houseDrop = new OtherWidgets.CircleFramePage (houseBG, new Size((int)(cHousePanel.Width * 1.25f), (int)(cHousePanel.Height * 1.25f)));
			cHousePanel.addPage (houseDrop);

			CSDImage houseIcon = new CSDImage ();
			// Houses 0 and 9 get their icon colorised with the dark text colour; every other house
			// keeps the icon's own colours.
			if (grd.winnerHouseID == 0 || grd.winnerHouseID == 9) {
				// change the color.
				houseIcon.Colorise = AssetLoading.AssetLoader.styleManager.DarkTextColor ();
			}
			houseIcon.Alpha = 0.75f;
			houseIcon.Image = (UnityImage)GFXLibrary.TouchHouseIcon (grd.winnerHouseID);
			houseIcon.Size = InterfaceMgr.minButtonSize;
			// Centred on the page rather than on the frame, because the icon is a child of the
			// page and the page is larger than the frame.
			houseIcon.Position = new Point ((houseDrop.Width - houseIcon.Width) / 2, (houseDrop.Height - houseIcon.Height) / 2);
			houseDrop.addControl (houseIcon, -1);

			CSDLabel txtWinnerLed = CSDLabel.LabelText ();
			txtWinnerLed.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			txtWinnerLed.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
			txtWinnerLed.Font = FontManager.GetFont ("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Bold);
			// Four lines: the "House led by" text, the marshall name, a blank line, then "Of" and
			// the faction name.
			txtWinnerLed.Text = (SK.Text ("TOUCH_Z_HouseLedBy", "House led by"))+"\n"+grd.marshallName+"\n\n"+(SK.Text ("Glory_Of", "Of"))+"\n"+grd.factionName;
			// The text block takes the right half of the panel below the house label, starting at
			// the circle's right edge and running to the panel's bottom.
			txtWinnerLed.Size = new Size (winnerHousePanel.Width/2-InterfaceMgr.padding, winnerHousePanel.Height-txtWinnerHouse.Rectangle.Bottom);
			txtWinnerLed.Position = new Point (cHousePanel.Rectangle.Right, txtWinnerHouse.Rectangle.Bottom);
			winnerHousePanel.addControl (txtWinnerLed, -1);
		}
		private void displayEliminatedHouses()
		{
			// Only positive eliminated house numbers count, and each of the three branches picks
			// one layout: two stacked circles, one large circle, or a "none" label.
			if (grd.houseEliminated1 > 0 || grd.houseEliminated2 > 0) {
				if (grd.houseEliminated1 > 0 && grd.houseEliminated2 > 0) {
					CSDLabel txtHouse1 = CSDLabel.ButtonText ();
					txtHouse1.Alignment = CSD_Text_Alignment.CENTER_CENTER;
					txtHouse1.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
					txtHouse1.Font = FontManager.GetFont ("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Bold);
					txtHouse1.Text = (SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House")) + " " + grd.houseEliminated1;
					txtHouse1.Width = eliminatedHousesPanel.Width;
					txtHouse1.Height = txtHouse1.TextSize.Height;
					txtHouse1.Position = new Point (0, InterfaceMgr.padding);
					eliminatedHousesPanel.addControl (txtHouse1, -1);

					// Two label-and-circle pairs stack vertically, so each circle gets at most
					// half the panel height minus its label and padding, capped at the panel width
					// minus padding. Both circles share this diameter.
					int diameter = Math.Min (eliminatedHousesPanel.Width-InterfaceMgr.padding, (eliminatedHousesPanel.Height/2) - txtHouse1.Height - InterfaceMgr.padding);
					OtherWidgets.CircleFrame cHouse1 = new OtherWidgets.CircleFrame (false);
					cHouse1.SetSize (new Size (diameter, diameter));
					eliminatedHousesPanel.addControl (cHouse1,-1);
					// The control is added before centring, so centerHorizontally can work against
					// the panel's width.
					cHouse1.centerHorizontally(txtHouse1.Rectangle.Bottom);

					BaseImage house1BG = new BaseImage (UnityHelpers.ColorTransforms.SysDrawToUnityColor (WorldMap.getVillageColor (grd.houseEliminated1)));
					OtherWidgets.CircleFramePage house1Drop = new OtherWidgets.CircleFramePage (house1BG, new Size((int)(cHouse1.Width * 1.25f), (int)(cHouse1.Height * 1.25f)));
					cHouse1.addPage (house1Drop);

					CSDImage house1Icon = new CSDImage ();
					if (grd.houseEliminated1 == 0 || grd.houseEliminated1 == 9) {
						// change the color.
						house1Icon.Colorise = AssetLoading.AssetLoader.styleManager.DarkTextColor ();
					}
					house1Icon.Alpha = 0.75f;
					house1Icon.Image = (UnityImage)GFXLibrary.TouchHouseIcon (grd.houseEliminated1);
					house1Icon.Size = InterfaceMgr.minButtonSize;
					house1Icon.Position = new Point ((house1Drop.Width - house1Icon.Width) / 2, (house1Drop.Height - house1Icon.Height) / 2);
					house1Drop.addControl (house1Icon, -1);

					CSDLabel txtHouse2 = CSDLabel.ButtonText ();
					txtHouse2.Alignment = CSD_Text_Alignment.CENTER_CENTER;
					txtHouse2.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
					txtHouse2.Font = FontManager.GetFont ("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Bold);
					txtHouse2.Text = (SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House")) + " " + grd.houseEliminated2;
					txtHouse2.Width = eliminatedHousesPanel.Width;
					txtHouse2.Height = txtHouse2.TextSize.Height;
					// The second label starts at the bottom of the first circle, giving the order
					// label, circle, label, circle.
					txtHouse2.Position = new Point (0, cHouse1.Rectangle.Bottom);
					eliminatedHousesPanel.addControl (txtHouse2, -1);

					OtherWidgets.CircleFrame cHouse2 = new OtherWidgets.CircleFrame (false);
					cHouse2.SetSize (new Size (diameter, diameter));
					eliminatedHousesPanel.addControl (cHouse2,-1);
					cHouse2.centerHorizontally(txtHouse2.Rectangle.Bottom);

					BaseImage house2BG = new BaseImage (UnityHelpers.ColorTransforms.SysDrawToUnityColor (WorldMap.getVillageColor (grd.houseEliminated2)));
					OtherWidgets.CircleFramePage house2Drop = new OtherWidgets.CircleFramePage (house2BG, new Size((int)(cHouse2.Width * 1.25f), (int)(cHouse2.Height * 1.25f)));
					cHouse2.addPage (house2Drop);

					CSDImage house2Icon = new CSDImage ();
					if (grd.houseEliminated2 == 0 || grd.houseEliminated2 == 9) {
						// change the color.
						house2Icon.Colorise = AssetLoading.AssetLoader.styleManager.DarkTextColor ();
					}
					house2Icon.Alpha = 0.75f;
					house2Icon.Image = (UnityImage)GFXLibrary.TouchHouseIcon (grd.houseEliminated2);
					house2Icon.Size = InterfaceMgr.minButtonSize;
					house2Icon.Position = new Point ((house2Drop.Width - house2Icon.Width) / 2, (house2Drop.Height - house2Icon.Height) / 2);
					house2Drop.addControl (house2Icon, -1);
				} else {
					// Exactly one of the two numbers is positive here, and that one is shown.
					int houseNo;
					if (grd.houseEliminated1 > 0) {
						houseNo = grd.houseEliminated1;
					} else {
						houseNo = grd.houseEliminated2;
					}
					CSDLabel txtHouse = CSDLabel.ButtonText ();
					txtHouse.Alignment = CSD_Text_Alignment.CENTER_CENTER;
					txtHouse.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
					// This branch uses the style's regular button text size, while the two-house
					// branch uses a bold 20-point font scaled by the UI scale.
					txtHouse.Font = FontManager.GetFont ("Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize (), FontStyle.Regular);
					txtHouse.Text = (SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House")) + " " + houseNo;
					txtHouse.Width = eliminatedHousesPanel.Width;
					txtHouse.Height = txtHouse.TextSize.Height;
					txtHouse.Position = new Point (0, InterfaceMgr.padding);
					eliminatedHousesPanel.addControl (txtHouse, -1);

					OtherWidgets.CircleFrame cHouse = new OtherWidgets.CircleFrame (false);
					// With a single house, the circle is sized from the panel width alone, leaving
					// padding on each side; for example, a 250-wide panel with padding 10 gives a
					// 230 by 230 circle.
					cHouse.SetSize (new Size (eliminatedHousesPanel.Width-InterfaceMgr.padding*2, eliminatedHousesPanel.Width-InterfaceMgr.padding*2));
					eliminatedHousesPanel.addControl (cHouse,-1);
					// An extra padding gap sits between the label and the single circle, which the
					// two-house layout does not add.
					cHouse.centerHorizontally(txtHouse.Rectangle.Bottom+InterfaceMgr.padding);

					BaseImage houseBG = new BaseImage (UnityHelpers.ColorTransforms.SysDrawToUnityColor (WorldMap.getVillageColor (houseNo)));
					OtherWidgets.CircleFramePage houseDrop = new OtherWidgets.CircleFramePage (houseBG, new Size((int)(cHouse.Width * 1.25f), (int)(cHouse.Height * 1.25f)));
					cHouse.addPage (houseDrop);

					CSDImage houseIcon = new CSDImage ();
					if (houseNo == 0 || houseNo == 9) {
						// change the color.
						houseIcon.Colorise = AssetLoading.AssetLoader.styleManager.DarkTextColor ();
					}
					houseIcon.Alpha = 0.75f;
					houseIcon.Image = (UnityImage)GFXLibrary.TouchHouseIcon (houseNo);
					houseIcon.Size = InterfaceMgr.minButtonSize;
					houseIcon.Position = new Point ((houseDrop.Width - houseIcon.Width) / 2, (houseDrop.Height - houseIcon.Height) / 2);
					houseDrop.addControl (houseIcon, -1);
				}
			} else {
				// Neither number is positive, so the panel shows only a text label.
				CSDLabel txtNone = CSDLabel.ButtonText ();
				txtNone.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				txtNone.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
				txtNone.Font = FontManager.GetFont ("Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize (), FontStyle.Regular);
				txtNone.Text = SK.Text ("TOUCH_Z_NoEliminatedHouses", "No Eliminated Houses") ;
				// The label takes the panel's full size, so centre-centre alignment puts the text
				// in the middle of the panel.
				txtNone.Size = eliminatedHousesPanel.Size;
				eliminatedHousesPanel.addControl (txtNone, -1);
			}
		}
	}
}
