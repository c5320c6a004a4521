/*
 * Builds a premium-benefits panel: a heading, an intro line and nine tinted rounded tiles, each
 * with a title and a scaled icon, laid out in rows of four, four and one. Each tile carries a Data
 * number from 1 to 9, and all of them share onIconClick. That handler reads the tapped control's
 * Data to choose the description shown in a popover beside the tile, and it remembers the last
 * number so that a second tap closes the popover. PremiumAdvertButton is a separate
 * icon-over-caption control whose tap opens a popover with its own PopoverText.
 */
using System.Collections.Generic;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class PremiumPopupLayout : CSDControl
    {
        /// <summary>
        /// Data number of the tile whose popover was opened last; 0 means none, since the tiles use
        /// 1 to 9.
        /// </summary>
        private int lastIconClicked = 0;
        public PremiumPopupLayout()
            : base()
        {
            CSDLabel heading = CSDLabel.ButtonText();
            heading.Color = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            heading.Alignment = CSD_Text_Alignment.TOP_LEFT;
            // The width is fixed at seven minimum button widths before the text goes in; the
            // height is then read back from the text's measured size, so Text must be set first.
            heading.Width = (InterfaceMgr.minButtonSize.Width * 7);
            heading.Text = CommonTypes.SK.Text("PremiumCardsPanel_Benefits", "Premium Benefits");
            heading.Height = heading.TextSize.Height;
            this.addControl(heading);


            CSDLabel intro = CSDLabel.LabelText();
            intro.Alignment = CSD_Text_Alignment.TOP_CENTER;
            // The intro starts 2 × UIScale below the heading's bottom edge and one padding in from
            // the left.
            intro.Position = new Point(InterfaceMgr.padding, heading.Rectangle.Bottom + (2 * InterfaceMgr.UIScale));
            intro.Text = CommonTypes.SK.Text("Touch_Premium_Summary", "Premium Tokens provide all of these great benefits. Tap each icon to find out more!");
            // AutoSize lets the label take the size of its text, which the first tile row uses to
            // place its top.
            intro.AutoSize = true;
            this.addControl(intro);

            CSDExtendingPanel autoscout_bg = new CSDExtendingPanel();
            // Every tile is 160 × 125 scaled by UIScale; at UIScale 2 that is 320 × 250.
            autoscout_bg.Size = new Size(InterfaceMgr.UIScale * 160, InterfaceMgr.UIScale * 125);
            autoscout_bg.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            // Data 1 selects the auto scouting text in onIconClick; the numbers on the tiles must
            // match the switch cases there.
            autoscout_bg.Data = 1;
            // The first row starts half a padding below the intro's text.
            autoscout_bg.Position = new Point(InterfaceMgr.padding, intro.Position.Y + intro.TextSize.Height + InterfaceMgr.padding / 2);
            autoscout_bg.CreateRounded();
            // All nine tiles share onIconClick, which tells them apart only by Data.
            autoscout_bg.setClickDelegate(this.onIconClick);
            this.addControl(autoscout_bg);

            CSDLabel asheading = CSDLabel.LabelText();
            asheading.Text = CommonTypes.SK.Text("PremiumCardsPanel_Auto_Scouting", "Auto Scouting");
            asheading.Alignment = CSD_Text_Alignment.TOP_CENTER;
            asheading.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            asheading.Size = autoscout_bg.Size;
            // Titles fill the tile, align to its top and sit one border down.
            asheading.Position = new Point(0, InterfaceMgr.border);
            autoscout_bg.addControl(asheading);

            CSDImage autoscout_icon = new CSDImage();
            // Pictures come from premiumIcons by index, in an order unrelated to the Data numbers:
            // this tile has Data 1 but picture 3.
            autoscout_icon.Image = GFXLibrary.premiumIcons[3];
            // The scale maps the icon to the tile width less one padding on each side: at UIScale
            // 1 with padding 10, a 70 wide icon gets (160 − 20) / 70 = 2.
            autoscout_icon.setScale((double)(autoscout_bg.Width - (InterfaceMgr.padding * 2)) / (double)autoscout_icon.Width);
            // Centred across the tile and moved 20 × UIScale below its middle, which leaves room
            // for the title above.
            autoscout_icon.Position = new Point(autoscout_bg.Width / 2 - autoscout_icon.Width / 2, autoscout_bg.Height / 2 - autoscout_icon.Height / 2 + InterfaceMgr.UIScale * 20);
            autoscout_bg.addControl(autoscout_icon);

            CSDExtendingPanel autotrade_bg = new CSDExtendingPanel();
            autotrade_bg.Size = new Size(InterfaceMgr.UIScale * 160, InterfaceMgr.UIScale * 125);
            autotrade_bg.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            autotrade_bg.Data = 2;
            // Each tile in a row starts one padding to the right of the one before it and shares
            // that tile's Y.
            autotrade_bg.Position = new Point(autoscout_bg.Rectangle.Right + InterfaceMgr.padding, autoscout_bg.Y);
            autotrade_bg.CreateRounded();
            autotrade_bg.setClickDelegate(this.onIconClick);
            this.addControl(autotrade_bg);

            CSDLabel autotrade_heading = CSDLabel.LabelText();
            autotrade_heading.Text = CommonTypes.SK.Text("PremiumCardsPanel_Auto_Trading", "Auto Trading");
            autotrade_heading.Alignment = CSD_Text_Alignment.TOP_CENTER;
            autotrade_heading.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            autotrade_heading.Size = autotrade_bg.Size;
            autotrade_heading.Position = new Point(0, InterfaceMgr.border);
            autotrade_bg.addControl(autotrade_heading);


            CSDImage autotrade_icon = new CSDImage();
            // The auto trading tile mirrors the first in size, tint, title placement and icon
            // scaling, with Data 2 and picture 2.
            autotrade_icon.Image = GFXLibrary.premiumIcons[2];
            autotrade_icon.setScale((double)(autotrade_bg.Width - (InterfaceMgr.padding * 2)) / (double)autotrade_icon.Width);
            autotrade_icon.Position = new Point(autotrade_bg.Width / 2 - autotrade_icon.Width / 2, autotrade_bg.Height / 2 - autotrade_icon.Height / 2 + InterfaceMgr.UIScale * 20);
            autotrade_bg.addControl(autotrade_icon);



            CSDExtendingPanel autoattack_bg = new CSDExtendingPanel();
            autoattack_bg.Size = new Size(InterfaceMgr.UIScale * 160, InterfaceMgr.UIScale * 125);
            autoattack_bg.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            // Data 3 maps to the auto attacking text, one of the four texts that carry the 2 to 4
            // hour note.
            autoattack_bg.Data = 3;
            autoattack_bg.Position = new Point(autotrade_bg.Rectangle.Right + InterfaceMgr.padding, autotrade_bg.Y);
            autoattack_bg.CreateRounded();
            autoattack_bg.setClickDelegate(this.onIconClick);
            this.addControl(autoattack_bg);

            CSDLabel autoattack_heading = CSDLabel.LabelText();
            autoattack_heading.Text = CommonTypes.SK.Text("PremiumCardsPanel_Auto_Attacking", "Auto Attacking");
            autoattack_heading.Alignment = CSD_Text_Alignment.TOP_CENTER;
            autoattack_heading.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            autoattack_heading.Size = autoattack_bg.Size;
            autoattack_heading.Position = new Point(0, InterfaceMgr.border);
            autoattack_bg.addControl(autoattack_heading);

            CSDImage autoattack_icon = new CSDImage();
            autoattack_icon.Image = GFXLibrary.premiumIcons[4];
            autoattack_icon.setScale((double)(autoattack_bg.Width - (InterfaceMgr.padding * 2)) / (double)autoattack_icon.Width);
            autoattack_icon.Position = new Point(autoattack_bg.Width / 2 - autoattack_icon.Width / 2, autoattack_bg.Height / 2 - autoattack_icon.Height / 2 + InterfaceMgr.UIScale * 20);
            autoattack_bg.addControl(autoattack_icon);


            CSDExtendingPanel autorecruit_bg = new CSDExtendingPanel();
            autorecruit_bg.Size = new Size(InterfaceMgr.UIScale * 160, InterfaceMgr.UIScale * 125);
            autorecruit_bg.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            autorecruit_bg.Data = 4;
            // The fourth tile closes the first row, whose width is four tiles, three gaps and the
            // left padding.
            autorecruit_bg.Position = new Point(autoattack_bg.Rectangle.Right + InterfaceMgr.padding, autoattack_bg.Y);
            autorecruit_bg.CreateRounded();
            autorecruit_bg.setClickDelegate(this.onIconClick);
            this.addControl(autorecruit_bg);

            CSDLabel autorecruit_heading = CSDLabel.LabelText();
            autorecruit_heading.Text = CommonTypes.SK.Text("PremiumCardsPanel_Auto_Recruit", "Auto Recruit");
            autorecruit_heading.Alignment = CSD_Text_Alignment.TOP_CENTER;
            autorecruit_heading.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            autorecruit_heading.Size = autorecruit_bg.Size;
            autorecruit_heading.Position = new Point(0, InterfaceMgr.border);
            autorecruit_bg.addControl(autorecruit_heading);


            CSDImage autorecruit_icon = new CSDImage();
            autorecruit_icon.Image = GFXLibrary.premiumIcons[5];
            autorecruit_icon.setScale((double)(autorecruit_bg.Width - (InterfaceMgr.padding * 2)) / (double)autorecruit_icon.Width);
            autorecruit_icon.Position = new Point(autorecruit_bg.Width / 2 - autorecruit_icon.Width / 2, autorecruit_bg.Height / 2 - autorecruit_icon.Height / 2 + InterfaceMgr.UIScale * 20);
            autorecruit_bg.addControl(autorecruit_icon);

            CSDExtendingPanel researchqueue_bg = new CSDExtendingPanel();
            researchqueue_bg.Size = new Size(InterfaceMgr.UIScale * 160, InterfaceMgr.UIScale * 125);
            researchqueue_bg.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            // Data 5 picks the research queue text.
            researchqueue_bg.Data = 5;
            // The second row restarts at the first tile's X, one border below the first row's
            // bottom.
            researchqueue_bg.Position = new Point(autoscout_bg.X, autoscout_bg.Rectangle.Bottom + InterfaceMgr.border);
            researchqueue_bg.CreateRounded();
            researchqueue_bg.setClickDelegate(this.onIconClick);
            this.addControl(researchqueue_bg);

            CSDLabel researchqueue_heading = CSDLabel.LabelText();
            researchqueue_heading.Text = CommonTypes.SK.Text("PremiumCardsPanel_Research_Queue", "Research Queue");
            researchqueue_heading.Alignment = CSD_Text_Alignment.TOP_CENTER;
            researchqueue_heading.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            researchqueue_heading.Size = researchqueue_bg.Size;
            researchqueue_heading.Position = new Point(0, InterfaceMgr.border);
            researchqueue_bg.addControl(researchqueue_heading);

            CSDImage researchqueue_icon = new CSDImage();
            researchqueue_icon.Image = GFXLibrary.premiumIcons[1];
            researchqueue_icon.setScale((double)(researchqueue_bg.Width - (InterfaceMgr.padding * 2)) / (double)researchqueue_icon.Width);
            researchqueue_icon.Position = new Point(researchqueue_bg.Width / 2 - researchqueue_icon.Width / 2, researchqueue_bg.Height / 2 - researchqueue_icon.Height / 2 + InterfaceMgr.UIScale * 20);
            researchqueue_bg.addControl(researchqueue_icon);


            CSDExtendingPanel buildingqueue_bg = new CSDExtendingPanel();
            buildingqueue_bg.Size = new Size(InterfaceMgr.UIScale * 160, InterfaceMgr.UIScale * 125);
            buildingqueue_bg.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            // Data 6 selects the building queue text, which also mentions moving buildings.
            buildingqueue_bg.Data = 6;
            buildingqueue_bg.Position = new Point(researchqueue_bg.Rectangle.Right + InterfaceMgr.padding, researchqueue_bg.Y);
            buildingqueue_bg.CreateRounded();
            buildingqueue_bg.setClickDelegate(this.onIconClick);
            this.addControl(buildingqueue_bg);

            CSDLabel buildingqueue_heading = CSDLabel.LabelText();
            buildingqueue_heading.Text = CommonTypes.SK.Text("PremiumCardsPanel_Building_Queue", "Building Queue");
            buildingqueue_heading.Alignment = CSD_Text_Alignment.TOP_CENTER;
            buildingqueue_heading.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            buildingqueue_heading.Size = buildingqueue_bg.Size;
            buildingqueue_heading.Position = new Point(0, InterfaceMgr.border);
            buildingqueue_bg.addControl(buildingqueue_heading);

            CSDImage buildingqueue_icon = new CSDImage();
            buildingqueue_icon.Image = GFXLibrary.premiumIcons[0];
            buildingqueue_icon.setScale((double)(buildingqueue_bg.Width - (InterfaceMgr.padding * 2)) / (double)buildingqueue_icon.Width);
            // Same scale rule as in the first row: the tile width less two paddings, divided by
            // the icon's width.
            buildingqueue_icon.Position = new Point(buildingqueue_bg.Width / 2 - buildingqueue_icon.Width / 2, buildingqueue_bg.Height / 2 - buildingqueue_icon.Height / 2 + InterfaceMgr.UIScale * 20);
            buildingqueue_bg.addControl(buildingqueue_icon);

            CSDExtendingPanel advancedtrading_bg = new CSDExtendingPanel();
            advancedtrading_bg.Size = new Size(InterfaceMgr.UIScale * 160, InterfaceMgr.UIScale * 125);
            advancedtrading_bg.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            // Data 7 selects the advanced trading text; its picture index differs from its Data as
            // well.
            advancedtrading_bg.Data = 7;
            advancedtrading_bg.Position = new Point(buildingqueue_bg.Rectangle.Right + InterfaceMgr.padding, buildingqueue_bg.Y);
            advancedtrading_bg.CreateRounded();
            advancedtrading_bg.setClickDelegate(this.onIconClick);
            this.addControl(advancedtrading_bg);

            CSDLabel advancedtrading_heading = CSDLabel.LabelText();
            // The title box spans the whole tile, so this longer title has the tile's full width
            // to fit in.
            advancedtrading_heading.Text = CommonTypes.SK.Text("PremiumCardsPanel_AdvancedTrading", "Advanced Trading Option");
            advancedtrading_heading.Alignment = CSD_Text_Alignment.TOP_CENTER;
            advancedtrading_heading.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            advancedtrading_heading.Size = advancedtrading_bg.Size;
            advancedtrading_heading.Position = new Point(0, InterfaceMgr.border);
            advancedtrading_bg.addControl(advancedtrading_heading);

            CSDImage advancedtrading_icon = new CSDImage();
            // Picture 8 here, the highest premiumIcons index used.
            advancedtrading_icon.Image = GFXLibrary.premiumIcons[8];
            advancedtrading_icon.setScale((double)(advancedtrading_bg.Width - (InterfaceMgr.padding * 2)) / (double)advancedtrading_icon.Width);
            advancedtrading_icon.Position = new Point(advancedtrading_bg.Width / 2 - advancedtrading_icon.Width / 2, advancedtrading_bg.Height / 2 - advancedtrading_icon.Height / 2 + InterfaceMgr.UIScale * 20);
            advancedtrading_bg.addControl(advancedtrading_icon);

            CSDExtendingPanel village_overview_bg = new CSDExtendingPanel();
            village_overview_bg.Size = new Size(InterfaceMgr.UIScale * 160, InterfaceMgr.UIScale * 125);
            village_overview_bg.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            // Data 8 picks the village overview text, while the picture is index 6.
            village_overview_bg.Data = 8;
            village_overview_bg.Position = new Point(advancedtrading_bg.Rectangle.Right + InterfaceMgr.padding, advancedtrading_bg.Y);
            village_overview_bg.CreateRounded();
            village_overview_bg.setClickDelegate(this.onIconClick);
            this.addControl(village_overview_bg);

            CSDLabel village_overview_heading = CSDLabel.LabelText();
            village_overview_heading.Text = CommonTypes.SK.Text("PremiumCardsPanel_Village_Overview", "Village Overview");
            village_overview_heading.Alignment = CSD_Text_Alignment.TOP_CENTER;
            village_overview_heading.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            village_overview_heading.Size = village_overview_bg.Size;
            village_overview_heading.Position = new Point(0, InterfaceMgr.border);
            village_overview_bg.addControl(village_overview_heading);

            CSDImage village_overview_icon = new CSDImage();
            village_overview_icon.Image = GFXLibrary.premiumIcons[6];
            village_overview_icon.setScale((double)(village_overview_bg.Width - (InterfaceMgr.padding * 2)) / (double)village_overview_icon.Width);
            village_overview_icon.Position = new Point(village_overview_bg.Width / 2 - village_overview_icon.Width / 2, village_overview_bg.Height / 2 - village_overview_icon.Height / 2 + InterfaceMgr.UIScale * 20);
            village_overview_bg.addControl(village_overview_icon);

            CSDExtendingPanel vacationmode_bg = new CSDExtendingPanel();
            vacationmode_bg.Size = new Size(InterfaceMgr.UIScale * 160, InterfaceMgr.UIScale * 125);
            vacationmode_bg.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            // Data 9 selects the vacation mode text.
            vacationmode_bg.Data = 9;
            // The last tile is centred under the second row. It starts half a tile plus half a
            // padding past the building queue tile's X, so with width 160 and padding 10 its
            // centre lands 165 past that X, the middle of the gap between the second and third
            // tiles of that row.
            vacationmode_bg.Position = new Point(buildingqueue_bg.X + buildingqueue_bg.Width / 2 + InterfaceMgr.padding / 2, buildingqueue_bg.Rectangle.Bottom + InterfaceMgr.border);
            vacationmode_bg.CreateRounded();
            vacationmode_bg.setClickDelegate(this.onIconClick);
            this.addControl(vacationmode_bg);

            CSDLabel vacationmode_heading = CSDLabel.LabelText();
            vacationmode_heading.Text = CommonTypes.SK.Text("PremiumCardsPanel_Vacation_Mode", "Vacation Mode");
            vacationmode_heading.Alignment = CSD_Text_Alignment.TOP_CENTER;
            vacationmode_heading.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            vacationmode_heading.Size = vacationmode_bg.Size;
            vacationmode_heading.Position = new Point(0, InterfaceMgr.border);
            // Its title and icon are placed exactly as in the other eight tiles.
            vacationmode_bg.addControl(vacationmode_heading);

            CSDImage vacationmode_icon = new CSDImage();
            vacationmode_icon.Image = GFXLibrary.premiumIcons[7];
            vacationmode_icon.setScale((double)(vacationmode_bg.Width - (InterfaceMgr.padding * 2)) / (double)vacationmode_icon.Width);
            vacationmode_icon.Position = new Point(vacationmode_bg.Width / 2 - vacationmode_icon.Width / 2, vacationmode_bg.Height / 2 - vacationmode_icon.Height / 2 + InterfaceMgr.UIScale * 20);
            vacationmode_bg.addControl(vacationmode_icon);
        }

        private void onIconClick()
        {
            // StaticClickedControl is read as the tapped tile, so its Data picks the entry.
            CSDControl Icon = CustomSelfDrawPanel.StaticClickedControl;

            // A second tap on the tile shown last hides the popover and resets the memory to 0, so
            // the next tap on that tile opens it again.
            if (Icon.Data == this.lastIconClicked)
            {
                InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
                lastIconClicked = 0;
                return;
            }
            // Tapping a different tile replaces the remembered Data and opens that tile's own
            // popover.
            lastIconClicked = Icon.Data;

            // The popover is anchored to the tapped tile's on-screen rectangle.
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(Icon.DrawRectangle, true);

            // A fresh layout is built on each tap; nothing from an earlier popover is reused.
            CSDControl medal_layout = new CSDControl();
            // The text box is 450 × 150 scaled by UIScale, wider than one 160-wide tile.
            medal_layout.Size = new Size(450 * InterfaceMgr.UIScale, 150 * InterfaceMgr.UIScale);

            // TutorialText style, centred both ways in the box.
            CSDLabel label = CSDLabel.TutorialText();
            label.Alignment = CSD_Text_Alignment.CENTER_CENTER;

            switch (Icon.Data)
            {
                // Cases 1 to 4 append the shared 2 to 4 hour note in brackets, and 5 to 9 show
                // their text alone; any other Data leaves the label's text unset.
                case 1:
                    {
                        // Auto scouting text, followed by the shared note in brackets.
                        label.Text = CommonTypes.SK.Text("PremiumCardsPanel_Auto_Scouting_Info", "This will send out all available scouts to stashes within the parish the village is located, automatically while you are logged out.") + " (" + CommonTypes.SK.Text("PremiumCardsPanel_Auto_Extra", "Activates once every 2 to 4 hours.") + ")";
                        break;
                    }
                case 2:
                    {
                        // Auto trading text, plus the same bracketed note as case 1.
                        label.Text = CommonTypes.SK.Text("PremiumCardsPanel_Auto_Trading_Info", "This allows the trade one type of good to the parish capitals market automatically while you are logged out.") + " (" + CommonTypes.SK.Text("PremiumCardsPanel_Auto_Extra", "Activates once every 2 to 4 hours.") + ")";
                        break;
                    }
                case 3:
                    {
                        label.Text = CommonTypes.SK.Text("PremiumCardsPanel_Auto_Attacking_Info", "This will send out attacks to chosen targets automatically while you are logged out.") + " (" + CommonTypes.SK.Text("PremiumCardsPanel_Auto_Extra", "Activates once every 2 to 4 hours.") + ")";
                        break;
                    }
                case 4:
                    {
                        label.Text = CommonTypes.SK.Text("PremiumCardsPanel_Auto_Recruit_Info", "This will automatically conscript idle peasants to your army.") + " (" + CommonTypes.SK.Text("PremiumCardsPanel_Auto_Extra", "Activates once every 2 to 4 hours.") + ")";
                        break;
                    }
                case 5:
                    {
                        // The second row's descriptions carry no timing note.
                        label.Text = CommonTypes.SK.Text("PremiumCardsPanel_Research_Queue_Info", "This allows up to 5 researches to be queued in the research screen.");
                        break;
                    }
                case 6:
                    {
                        label.Text = CommonTypes.SK.Text("PremiumCardsPanel_Buildings_Queue_Info", "This allows up to 5 buildings to be queued for construction in the village. You can also move all buildings within your village screen.");
                        break;
                    }
                case 7:
                    {
                        label.Text = CommonTypes.SK.Text("PremiumCardsPanel_AdvancedTrading_Info", "This allows players to find the best prices for goods in nearby Markets.");
                        break;
                    }
                case 8:
                    {
                        // Village overview text, shown alone.
                        label.Text = CommonTypes.SK.Text("PremiumCardsPanel_Village_Overview_Info", "This allows players to keep track of essential information on all their villages, such as income from taxes, housing capacity, popularity and more.");
                        break;
                    }
                case 9:
                    {
                        label.Text = CommonTypes.SK.Text("PremiumCardsPanel_Vacation_Mode_Info", "This allows players to protect their villages from attack for up to 15 days.");
                        break;
                    }
            }

            // The label fills the box, and the box height is then set to the label's bottom edge
            // before the box goes into the popover.
            label.Size = medal_layout.Size;
            medal_layout.addControl(label);

            medal_layout.Height = label.Rectangle.Bottom;


            popover.AttachLayout(medal_layout);
        }
    }


    /// <summary>
    /// An icon with a caption under it; tapping it opens a popover with PopoverText and keeps no
    /// memory of earlier taps.
    /// </summary>
    class PremiumAdvertButton : CSDControl
    {
        /// <summary>
        /// Text shown in the popover on each tap; callers set it.
        /// </summary>
        public string PopoverText = string.Empty;

        CSDImage icon = new CSDImage();

        /// <summary>
        /// The constructor adds nothing; init builds the content.
        /// </summary>
        public PremiumAdvertButton()
            : base()
        {

        }

        /// <summary>
        /// init must run before the button is shown, because it adds the icon and caption and sets
        /// the final size.
        /// </summary>
        public void init(UnityImage image, string featureName)
        {
            this.icon.Image = image;
            // Centred within the final width set at the end of this method (the icon plus padding
            // on both sides), so the icon starts one padding in from the left.
            this.icon.Position = new Point(InterfaceMgr.padding, 0);
            this.addControl(this.icon);

            CSDLabel buttonText = CSDLabel.TutorialText();
            // Dark text on the red back colour set below.
            buttonText.Color = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            // The caption box is 450 × 150 scaled by UIScale, whatever the button's own width.
            buttonText.Size = new Size(450 * InterfaceMgr.UIScale, 150 * InterfaceMgr.UIScale);
            buttonText.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            buttonText.Text = featureName;
            // The caption starts at the icon's bottom edge, at the button's left.
            buttonText.Position = new Point(0, this.icon.Rectangle.Bottom);

            this.addControl(buttonText);
            // The whole control is filled red behind the icon and caption.
            this.BackColor = ARGBColors.Red;
            // Taps anywhere on the control open the popover.
            this.setClickDelegate(this.onClick);
            // The width is the icon plus one padding on each side and the height is twice the
            // icon's height; a 60 × 60 icon with padding 10 gives 80 × 120.
            this.Size = new Size(this.icon.Width + InterfaceMgr.padding * 2, this.icon.Height * 2);
        }

        private void onClick()
        {
            // Each tap requests a popover anchored to this button's on-screen rectangle.
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(this.DrawRectangle, true);

            CSDControl medal_layout = new CSDControl();
            // The same 450 × 150 UIScale box as the tile popovers.
            medal_layout.Size = new Size(450 * InterfaceMgr.UIScale, 150 * InterfaceMgr.UIScale);

            CSDLabel label = CSDLabel.TutorialText();
            label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            // The label shows PopoverText as it is at the moment of the tap, so a later change
            // appears on the next tap.
            label.Text = this.PopoverText;

            label.Size = medal_layout.Size;
            medal_layout.addControl(label);

            // As in onIconClick, the box height is reset to the label's bottom before the box is
            // attached.
            medal_layout.Height = label.Rectangle.Bottom;


            // Attaching hands the sized box to the popover obtained above.
            popover.AttachLayout(medal_layout);
        }
    }

}
