/*
 * Builds a panel offering six prize wheel types as buttons, each showing a title, an icon and the
 * number of spins held. The constructor sizes the panel to 65% of the screen, adds a header, then
 * hands the area below it to addWheelButtons. A button with tickets opens the prize wheel screen
 * for its type when clicked, while a button without tickets is dimmed and gets no handler.
 * getWheelTitle and getWheelIcon map the same type index, so -1 gives the quest wheel.
 */
using System;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using AssetLoading;
using Kingdoms;
using UnityEngine;

public class SelectPrizeWheelLayout : CSDControl{
	public SelectPrizeWheelLayout () {

		this.Size = new System.Drawing.Size ((int)(Screen.width * 0.65f), (int)(Screen.height * 0.65f));
		
		var titleText=CSDLabel.HeaderText();
		titleText.Alignment=CSD_Text_Alignment.CENTER_LEFT;
		titleText.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
		titleText.SetColor (AssetLoader.styleManager.LightTextColor ());
		titleText.Text = SK.Text("WheelSelectPanel_SelectType", "Select Wheel Type");
		titleText.Width = this.Width;
		titleText.Height = titleText.TextSize.Height;
		this.addControl (titleText);

		var wheelButtons = new CSDControl();
		// The button area takes all the height left below the header and one padding gap.
		wheelButtons.Size = new System.Drawing.Size (this.Width, this.Height - titleText.Rectangle.Bottom - InterfaceMgr.padding);
		wheelButtons.Position = new System.Drawing.Point (0, titleText.Rectangle.Bottom + InterfaceMgr.padding);
		this.addControl (wheelButtons);

		addWheelButtons (wheelButtons);
	}

	void addWheelButtons(CSDControl panel){
		int numPerRow = 3;
		// The buttons sit in three columns and two rows; for example, a 900-wide panel with
		// padding 10 gives buttons 290 wide.
		int buttonWidth = panel.Width / numPerRow - InterfaceMgr.padding;
		int buttonHeight = panel.Height / 2 - InterfaceMgr.border;

		int xPosition = 0;
		int yPosition = 0;
		// Types -1 to 4 give six buttons, exactly filling the 3x2 grid.
		for (int i=-1; i<=4; i++) {
			int ticketCount = GameEngine.Instance.World.getTickets (i);

			var wheelButton = new CSDExtendingPanel ();
			wheelButton.Size = new System.Drawing.Size (buttonWidth, buttonHeight);
			wheelButton.CreateRounded ();
			wheelButton.SetColor (AssetLoader.styleManager.ButtonNormalColor ());
			wheelButton.Position = new System.Drawing.Point (xPosition, yPosition);
			// The type is stored on the button so the click handler can read it back.
			wheelButton.Data = i;
			wheelButton.animationType = ButtonAnimationTypes.EASE;

			if (ticketCount>0) {
				// wheelButton is declared inside the loop, so each delegate captures its own
				// button and opens that button's type.
				wheelButton.setClickDelegate (delegate {
					InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new KingdomsUnity.Interface.Screens.ScreenStates.Popups.ScreenState_PrizeWheel(wheelButton.Data));
				});
			}else{
				// A button with zero or fewer tickets stays visible but faded, and clicking it
				// does nothing.
				wheelButton.Alpha=0.3f;
			}
			
			panel.addControl (wheelButton);

			var titleLabel = CSDLabel.ButtonText();
			titleLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			titleLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
			titleLabel.SetColor (AssetLoader.styleManager.LightTextColor ());
			titleLabel.Text = getWheelTitle(i);
			titleLabel.Width = wheelButton.Width - InterfaceMgr.padding*2;
			titleLabel.Height = titleLabel.TextSize.Height;
			titleLabel.Position = new System.Drawing.Point (InterfaceMgr.padding, InterfaceMgr.padding);
			wheelButton.addControl (titleLabel);
			
			var countLabel = CSDLabel.LabelText();
			countLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			countLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
			countLabel.SetColor (AssetLoader.styleManager.LightTextColor ());
			countLabel.Text = SK.Text("GENERIC_Wheel_Spins", "Wheel Spins")+": "+ticketCount.ToString();
			countLabel.Width = wheelButton.Width - InterfaceMgr.padding*2;
			countLabel.Height = countLabel.TextSize.Height;
			countLabel.Position = new System.Drawing.Point (InterfaceMgr.padding, wheelButton.Height-countLabel.Height-InterfaceMgr.padding);
			wheelButton.addControl (countLabel);
			
			var wheelIcon = getWheelIcon(i);
			// This is the icon's width-to-height ratio. The image height is whatever the two
			// labels leave: a 300-high button with labels of 30 and 25 gives 245, and a 120x100
			// icon then scales to 294 wide.
			var wheelSize = (float)wheelIcon.Width/(float)wheelIcon.Height;
			var availableSize = wheelButton.Height - titleLabel.Height - countLabel.Height;
			var wheelImage = new CSDImage ();
			wheelImage.Image = (UnityImage)wheelIcon;
			wheelImage.Size = new System.Drawing.Size ((int)(availableSize*wheelSize), availableSize);
			// The icon is centred horizontally, and its top overlaps the title's bottom by one
			// padding.
			wheelImage.Position = new System.Drawing.Point (wheelButton.Width/2-wheelImage.Width/2, titleLabel.Rectangle.Bottom-InterfaceMgr.padding);
			wheelButton.addControl (wheelImage);
			
			// Types -1, 0 and 1 fill the first row, so after type 1 the layout wraps to the start
			// of the second row.
			if (i==1) {
				xPosition = 0;
				yPosition += buttonHeight+InterfaceMgr.border;
			}else{
				xPosition += buttonWidth+InterfaceMgr.padding;
			}
		}
	}

	string getWheelTitle(int wheelType){
		switch (wheelType) {
		case 0:
			return SK.Text("WheelSelectPanel_Tier1", "Tier 1");
		case 1:
			return SK.Text("WheelSelectPanel_Tier2", "Tier 2");
		case 2:
			return SK.Text("WheelSelectPanel_Tier3", "Tier 3");
		case 3:
			return SK.Text("WheelSelectPanel_Tier4", "Tier 4");
		case 4:
			return SK.Text("WheelSelectPanel_Tier5", "Tier 5");
		// Type -1, and any other unlisted value, falls back to the quest title.
		default:
			return SK.Text("WheelSelectPanel_Quest", "Quest");
		}
	}

	BaseImage getWheelIcon(int wheelType){
		switch (wheelType) {
		case 0:
			return GFXLibrary.ContestReward_WheelSpin1;
		case 1:
			return GFXLibrary.ContestReward_WheelSpin2;
		case 2:
			return GFXLibrary.ContestReward_WheelSpin3;
		case 3:
			return GFXLibrary.ContestReward_WheelSpin4;
		case 4:
			return GFXLibrary.ContestReward_WheelSpin5;
		// As with titles, unlisted types, including -1, get the generic wheel icon.
		default:
			return GFXLibrary.ContestReward_GenericWheelSpin;
		}
	}

}
