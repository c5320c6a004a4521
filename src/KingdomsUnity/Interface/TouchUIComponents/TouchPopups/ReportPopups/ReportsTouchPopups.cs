/*
 * Lays out touch popups for reading reports, with one layout class per parsed report type, each
 * derived from a base layout that shows the report time and a title. Each derived constructor
 * first assigns Size, which through the overridden setter rebuilds the title and brings Height
 * back to the title's bottom. It then stacks its own controls downward from Height and sets Height
 * again at the end. Action buttons are not drawn here: addButton and addButtonAlt record a label,
 * a click delegate and an Important flag in buttonsToAdd for whatever shows the popup. Button
 * handlers either change the touch interface state or show an alert.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    #region Main Class

    public class TouchReportLayout : CustomSelfDrawPanel.CSDControl
    {
        /// <summary>
        /// Filled in call order by addButton (Important true) and addButtonAlt (Important false);
        /// these layouts never read it themselves.
        /// </summary>
        public List<TouchReportLayoutButton> buttonsToAdd = new List<TouchReportLayoutButton>();

        public const int BATTLE_TROOP_SIZE_LIMIT = 0;

        /// <summary>
        /// The base constructor does not assign this; TouchReportAttackLayout does, so that its
        /// button handlers can reach ReturnData.
        /// </summary>
        protected ParsedReportDataTypes.ParsedReport m_report;
        private CustomSelfDrawPanel.CSDLabel title, date;

        public TouchReportLayout(ParsedReportDataTypes.ParsedReport report)
        {
            // Assigned while title is still null, so the Size setter only stores the size and does
            // not call setTitle.
            Size = new Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.minButtonSize.Width * 5);


            String dateString = report.ReturnData.reportTime.ToString();
            date = CustomSelfDrawPanel.CSDLabel.BodyText();
            // An alpha of 120 out of 255 dims the date relative to the title text.
            date.SetColor(Color.FromArgb(120, AssetLoading.AssetLoader.styleManager.DarkTextColor()));

            date.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
            date.Width = Width - InterfaceMgr.border - InterfaceMgr.border;
            date.Height = date.TextSize.Height;
            date.Text = dateString;
            addControl(date);

            setTitle(report.title);

            // setTitle has already brought Height to the title's bottom, and derived constructors
            // start stacking their content from here.
            Height = title.Rectangle.Bottom;
        }

        public void addButton(String label, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate onclick)
        {
            buttonsToAdd.Add(new TouchReportLayoutButton(label, onclick, true));
        }

        public void addButtonAlt(String label, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate onclick)
        {
            buttonsToAdd.Add(new TouchReportLayoutButton(label, onclick, false));
        }



        /// <summary>
        /// Replaces the title label with a new one below the date. Its width is the layout width
        /// minus room on the right for three icon widths plus padding, and its height fits the text
        /// plus a border. Derived classes call it again to swap in a report-specific title.
        /// </summary>
        protected void setTitle(String text)
        {
            removeControl(title);
            title = CustomSelfDrawPanel.CSDLabel.ButtonText();
            title.Y = date.Rectangle.Bottom + InterfaceMgr.border;
            title.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.TOP_LEFT;
            title.Size = this.Size;

            title.Width = title.Width - ((InterfaceMgr.IconSize.Width + InterfaceMgr.padding) * 3);
            title.Text = text;
            title.Height = title.TextSize.Height + InterfaceMgr.border;
            addControl(title);
            // Resets Height to the title bottom, so any content already stacked below is no longer
            // counted; subclasses set Size and title before adding content. base.Size, so that
            // the Size override below does not rebuild the title again.
            base.Size = new Size(Width, title.Rectangle.Bottom);
        }

        /// <summary>
        /// Whenever a title exists, setting Size rebuilds it at the new width, so a width change in
        /// a derived constructor re-wraps the title. Reading Size returns the stored value
        /// unchanged.
        /// </summary>
        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                if (title != null)
                    setTitle(title.Text);
            }
        }

        /// <summary>
        /// Plain record of one pending action button.
        /// </summary>
        public class TouchReportLayoutButton
        {
            public String Label;
            public CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate OnClickDelegate;

            public bool Important;

            public TouchReportLayoutButton(String label, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate onclick, bool important)
            {
                Label = label;
                OnClickDelegate = onclick;
                this.Important = important;
            }
        }
    }

    #endregion
    #region Enemy Warning Report

    /// <summary>
    /// Warning layout: body text, an honour circle when honour is positive and, for a positive
    /// defendingVillage, a link chip plus a View Target button.
    /// </summary>
    class TouchReportEnemyWarningLayout : TouchReportLayout
    {
        private int target;

        public TouchReportEnemyWarningLayout(ParsedReportDataTypes.ParsedEnemyWarningReport report)
            : base(report)
        {
            Size = new Size(InterfaceMgr.minButtonSize.Width * 8, InterfaceMgr.minButtonSize.Width * 5);

            CustomSelfDrawPanel.CSDLabel bodyText = CustomSelfDrawPanel.CSDLabel.BodyText();
            // The body label starts at the full layout size so its text wraps at the layout width;
            // its height then shrinks to the measured text.
            bodyText.Size = this.Size;                                                                                                                                         
            bodyText.Text = report.bodyText;
            bodyText.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.TOP_LEFT;

            bodyText.Height = bodyText.TextSize.Height;
            bodyText.Position = new Point(0, Height + InterfaceMgr.padding);
            addControl(bodyText);

            Height = bodyText.Rectangle.Bottom;

            // Centered horizontally: for example, a layout width of 800 and a button width of 200
            // give X = 400 - 100 = 300.
            if (report.honour > 0)
            {
                CustomSelfDrawPanel.CSDButton honour = new CustomSelfDrawPanel.CSDButton();
                honour.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 2, GFXLibrary.GameResourceImage(GameResource.HONOUR));
                honour.Position = new Point((Width / 2) - (honour.Width / 2), bodyText.Rectangle.Bottom + InterfaceMgr.padding);
                honour.Text.Text = report.honour.ToString("N", GameEngine.NFI) + "\n\r" + SK.Text("GENERIC_Honour", "Honour");
                addControl(honour);
                Height = honour.Rectangle.Bottom;
            }

            if (report.defendingVillage > 0)
            {
                // Kept for viewTarget, which runs later when the button is clicked.
                target = report.defendingVillage;
                MailLink ml = new MailLink();
                ml.linkType = 3;
                ml.objectID = report.defendingVillage;
                // The chip is built from a MailLink whose objectID is the village and whose name
                // is that village's parish name.
                ml.objectName = GameEngine.Instance.World.getParishNameFromVillageID(report.defendingVillage);

                AttachmentChip chip = new AttachmentChip(ml);
                chip.setText(ml.objectName);
                addControl(chip);
                // The chip is added before centering. It is centered at the current Height plus a
                // border, and Height then moves below it.
                chip.centerHorizontally(Height + InterfaceMgr.border);
                Height = chip.Rectangle.Bottom;

                addButtonAlt(SK.Text("Reports_View_Target", "View Target"), viewTarget);
            }
        }

        #region Button Methods

        /// <summary>
        /// Switches the touch interface to a find-on-map state for the stored village ID.
        /// </summary>
        private void viewTarget()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new KingdomsUnity.Interface.Screens.ScreenStates.World.ScreenState_FindOnMap(target));
        }

        #endregion
    }

    #endregion
    #region Attack Report

    /// <summary>
    /// Attack layout: a journey indicator from attacker to defender, with attacker and defender
    /// troop counters below it at either edge. A tinted panel right of the defenders holds the
    /// result text, honour, spoils, chests and razed buildings. afterBattle suppresses the two
    /// action buttons.
    /// </summary>
    class TouchReportAttackLayout : TouchReportLayout
    {

        public TouchReportAttackLayout(ParsedReportDataTypes.ParsedAttackReport report, bool afterBattle = false)
            : base(report)
        {
            // Stored so that viewResult and viewBattle can read ReturnData after construction.
            m_report = report;
            Size = new Size(InterfaceMgr.minButtonSize.Width * 12 - InterfaceMgr.padding, InterfaceMgr.minButtonSize.Height * 5 - InterfaceMgr.padding - InterfaceMgr.padding);

            String attackingName = GameEngine.Instance.World.getVillageName(report.attackingVillage);
            String defendingName = GameEngine.Instance.World.getVillageName(report.defendingVillage);

            // Set after Size, so the title that the Size setter rebuilt is replaced with the
            // attacker-and-defender text at the new width.
            setTitle(report.attackerName + " " + SK.Text("Touch_Attacked", "Attacked") + " " + report.defenderName);

            JourneyIndicator journey = new JourneyIndicator(report.attackingVillage, report.defendingVillage, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 6 + InterfaceMgr.padding);
            journey.Position = new Point(0, Height + InterfaceMgr.padding);
            addControl(journey);
            journey.SetDate(report.ReturnData.reportTime);


            ReportTroopCounter attackers = new ReportTroopCounter();
            // An unread report's attacker counter gets only the initial troops and a true flag,
            // not the remaining troops.
            if (report.ReturnData.wasAlreadyRead)
                attackers.setValues(report.attackersInitial, report.attackersRemaining);
            else
                attackers.setValues(report.attackersInitial, true);
            attackers.Position = new Point(0, journey.Rectangle.Bottom + InterfaceMgr.border);
            addControl(attackers);

            ReportTroopCounter defenders = null;
            // Report type 25 uses the wolf counter and its own title. setTitle resets Height here,
            // but the controls that follow are placed from the journey and the defenders, not from
            // Height.
            if (report.reportType == 25)
            {
                defenders = new WolfTroopCounter();
                setTitle(report.attackerName + " " + SK.Text("Touch_Attacked", "Attacked") + " - " + SK.Text("GENERIC_Wolf_Camp", "Wolf Lair"));
            }
            else
                defenders = new ReportTroopCounter();

            // Defender numbers appear only when the report was read and a snapshot exists;
            // otherwise all six values show "?".
            if (report.ReturnData.wasAlreadyRead && report.ReturnData.snapshotAvailable)
                defenders.setValues(report.defendersInitial, report.defendersRemaining);
            else
                defenders.setValues("?", "?", "?", "?", "?", "?");
            // Right-aligned with the journey indicator's right edge.
            defenders.Position = new Point(journey.Rectangle.Right - defenders.Width, journey.Rectangle.Bottom + InterfaceMgr.border);
            addControl(defenders);



            CustomSelfDrawPanel.CSDExtendingPanel tint = new CustomSelfDrawPanel.CSDExtendingPanel();
            // The tint fills the width to the right of the defenders and spans from the journey's
            // top to the defenders' bottom.
            tint.Size = new Size(Width - defenders.Rectangle.Right - InterfaceMgr.padding, defenders.Rectangle.Bottom - journey.Y);
            tint.Position = new Point(defenders.Rectangle.Right + InterfaceMgr.padding, journey.Y);
            tint.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            tint.CreateRounded();
            addControl(tint);

            // currentY tracks the next free Y inside the tint, in the tint's own coordinates.
            int currentY = InterfaceMgr.border;

            CustomSelfDrawPanel.CSDLabel eowLabel = CustomSelfDrawPanel.CSDLabel.ButtonText();
            eowLabel.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.TOP_CENTER;
            eowLabel.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            eowLabel.Text = report.battleResult + "\n\r" + report.effectOnTarget;
            eowLabel.Position = new Point(InterfaceMgr.border, currentY);
            eowLabel.fitIntoWidth(tint.Width - InterfaceMgr.padding - InterfaceMgr.padding);
            tint.addControl(eowLabel);

            currentY = eowLabel.Rectangle.Bottom;

            // A positive honourCost shows one circle. A negative one shows a caption and a circle
            // with the sign flipped, so -250 shows 250. Zero shows nothing. Only the positive
            // branch adds padding after.
            if (report.honourCost > 0)
            {
                CustomSelfDrawPanel.CSDButton honour = new CustomSelfDrawPanel.CSDButton();
                honour.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 2, GFXLibrary.GameResourceImage(GameResource.HONOUR));
                honour.Position = new Point((tint.Width / 2) - (honour.Width / 2), currentY + InterfaceMgr.padding);
                honour.Text.Text = report.honourCost.ToString("N", GameEngine.NFI) + "\n\r" + SK.Text("GENERIC_Honour", "Honour");
                tint.addControl(honour);
                currentY = honour.Rectangle.Bottom + InterfaceMgr.padding;
            }
            else if (report.honourCost < 0)
            {
                CustomSelfDrawPanel.CSDLabel honour = CustomSelfDrawPanel.CSDLabel.LabelText();
                int toDisplay = -report.honourCost;
                honour.Text = SK.Text("GENERIC_Honour_Cost", "Honour Cost");
                honour.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.BOTTOM_CENTER;
                honour.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
                honour.Position = new Point(InterfaceMgr.border, currentY);
                honour.fitIntoWidth(tint.Width - InterfaceMgr.padding - InterfaceMgr.padding);
                tint.addControl(honour);

                CustomSelfDrawPanel.CSDButton honourval = new CustomSelfDrawPanel.CSDButton();
                honourval.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 2, GFXLibrary.GameResourceImage(GameResource.HONOUR));
                honourval.Position = new Point((tint.Width / 2) - (honourval.Width / 2), honour.Rectangle.Bottom);
                honourval.Text.Text = toDisplay.ToString("N", GameEngine.NFI) + "\n\r" + SK.Text("GENERIC_Honour", "Honour");
                tint.addControl(honourval);

                currentY = honourval.Rectangle.Bottom;
            }


            // Spoils go three per row, each cell one minimum button wide and high. With five
            // spoils the cells are (0,0), (w,0) and (2w,0); countSpace then reaches 3, so the
            // fourth goes to (0,h) and the fifth to (w,h).
            int xx = 0, yy = 0, yStart = currentY, countSpace = 0;
            CustomSelfDrawPanel.CSDControl spoilCounter = new CustomSelfDrawPanel.CSDControl();
            foreach (KeyValuePair<GameResource, int> kvp in report.spoils)
            {
                TouchResourceCircle circle = new TouchResourceCircle(kvp.Key);
                circle.ShowCustom(kvp.Value.ToString(), AssetLoading.AssetLoader.styleManager.DarkTextColor());
                circle.X = xx;
                circle.Y = yy;
                spoilCounter.addControl(circle);

                xx += InterfaceMgr.minButtonSize.Width;

                countSpace++;
                if (countSpace % 3 == 0)
                {
                    yy += InterfaceMgr.minButtonSize.Height;
                    xx = 0;
                }

                // Width keeps the widest row, and Height follows the last circle placed.
                spoilCounter.Width = Math.Max(spoilCounter.Width, circle.Rectangle.Right);
                spoilCounter.Height = circle.Rectangle.Bottom;
            }

            // An empty spoils dictionary leaves the container out and currentY unchanged.
            if (countSpace > 0)
            {
                tint.addControl(spoilCounter);
                spoilCounter.centerHorizontally(currentY);

                currentY = spoilCounter.Rectangle.Bottom;
            }

            // -1 hides this line; 0 and above are shown, so zero remaining chests still appears.
            if (report.remainingChests > -1)
            {
                CustomSelfDrawPanel.CSDLabel chest = CustomSelfDrawPanel.CSDLabel.BodyText();
                chest.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.TOP_CENTER;
                chest.Text = SK.Text("Reports_Remaining_Chests", "Remaining Chests");
                chest.Text = chest.Text + " - " + report.remainingChests;
                chest.fitIntoWidth(tint.Width - InterfaceMgr.padding - InterfaceMgr.padding);
                tint.addControl(chest);
                chest.centerHorizontally(currentY);

                currentY = chest.Rectangle.Bottom;
            }

            if (report.buildingsRazed.Count > 0)
            {
                CustomSelfDrawPanel.CSDLabel bldgs = CustomSelfDrawPanel.CSDLabel.BodyText();
                bldgs.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.TOP_CENTER;
                bldgs.Text = SK.Text("EOW_Stats_ransacked", "Buildings Ransacked");
                // Adds one line per razed building ID under the heading.
                foreach (int i in report.buildingsRazed)
                {
                    bldgs.Text = bldgs.Text + "\n\r" + VillageBuildingsData.getBuildingName(i);
                }
                bldgs.fitIntoWidth(tint.Width - InterfaceMgr.padding - InterfaceMgr.padding);
                bldgs.Position = new Point(InterfaceMgr.padding, currentY);
                tint.addControl(bldgs);

                currentY = bldgs.Rectangle.Bottom;
            }

            // The final Height comes from the defender counter's bottom minus two borders, not
            // from currentY inside the tint.
            Height = defenders.Rectangle.Bottom - InterfaceMgr.border - InterfaceMgr.border;

            // With afterBattle true, no buttons are added.
            if (!afterBattle)
            {
                addButton(SK.Text("Reports_View_Battle", "View Battle"), viewBattle);
                addButtonAlt(SK.Text("Reports_View_Reports", "View Result"), viewResult);
            }
        }

        #region Button Methods
        /// <summary>
        /// Marks the report read and then restarts the current state. The counters in this
        /// constructor choose their values from wasAlreadyRead.
        /// </summary>
        private void viewResult()
        {
            ReportsManager.instance.setReportAlreadyRead(m_report.ReturnData.reportID);
            InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }

        /// <summary>
        /// Marks the report read whether or not a battle snapshot exists; without a snapshot, only
        /// an alert is shown.
        /// </summary>
        private void viewBattle()
        {
            ReportsManager.instance.setReportAlreadyRead(m_report.ReturnData.reportID);

            if (m_report.ReturnData.snapshotAvailable)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new KingdomsUnity.Interface.Screens.ScreenState_LoadBattle(m_report.ReturnData));
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_NoBattleReportAvailable", "No battle report available"));
            }
        }
        #endregion
    }

    #endregion
    #region Scout Report

    /// <summary>
    /// Scout layout: a title chosen by report type, a journey indicator built from names and
    /// village IDs, and a centered row of resource circles.
    /// </summary>
    class TouchReportScoutLayout : TouchReportLayout
    {
        public TouchReportScoutLayout(ParsedReportDataTypes.ParsedScoutReport report)
            : base(report)
        {
            Size = new Size(InterfaceMgr.minButtonSize.Width * 8, ((InterfaceMgr.minButtonSize.Height * 5) - InterfaceMgr.padding - InterfaceMgr.padding));

            // The first group of types names the target with targetName, while 21 and 22 use
            // toUser. Any other type keeps the base title taken from report.title.
            switch (report.reportType)
            {
                case 23:
                case 26:
                case 27:
                case 54:
                case 55:
                case 56:
                case 57:
                case 121:
                case 122:
                case 126:
                case 133: {
                    setTitle(report.fromUser + " " + report.verb + " " + report.targetName);
                    break;
                }
                case 21:
                case 22: {
                    setTitle(report.fromUser + " " + report.verb + " " + report.toUser);
                    break;
                }
            }

            JourneyIndicator journey = new JourneyIndicator(GameEngine.Instance.World.getVillageNameOrType(report.fromVillage), report.fromVillage, report.targetName, report.toVillage, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 6 + InterfaceMgr.padding);
            addControl(journey);
            // Added before centering; it is centered below the title.
            journey.centerHorizontally(Height + InterfaceMgr.padding);
            journey.SetDate(report.ReturnData.reportTime);

            // This row grows left to right like the others. The scouts circle is always present;
            // the forage, spotted-chest and honour circles appear only when their value is
            // positive, each at the current width plus padding.
            CustomSelfDrawPanel.CSDControl spyCircle = new CustomSelfDrawPanel.CSDControl();
            TouchResourceCircle spies = new TouchResourceCircle(GameResource.IDLE_SCOUTS);
            // For example, scoutsRemaining 3 and scoutsSent 5 show "3/5".
            spies.ShowCustom((report.scoutsRemaining + "/" + report.scoutsSent), AssetLoading.AssetLoader.styleManager.DarkTextColor());
            spies.X = spyCircle.Width;
            spyCircle.addControl(spies);
            spyCircle.Width = spies.Rectangle.Right;
            spyCircle.Height = spies.Rectangle.Bottom;

            if (report.forageAmount > 0)
            {
                TouchResourceCircle spoils = new TouchResourceCircle(report.foraged);
                // Forage uses the short quantity form, unlike the plain ToString used by the other
                // circles.
                spoils.ShowCustom(VillageMap.createShortQuantityString(report.forageAmount), AssetLoading.AssetLoader.styleManager.DarkTextColor());
                spoils.X = spyCircle.Width + InterfaceMgr.padding;
                spyCircle.addControl(spoils);
                spyCircle.Width = spoils.Rectangle.Right;
            }

            if (report.treasureChestsSpotted > 0)
            {
                TouchResourceCircle chests = new TouchResourceCircle(GameResource.TREASURE_SPIN_TIER1);
                chests.ShowCustom(report.treasureChestsSpotted.ToString(), AssetLoading.AssetLoader.styleManager.DarkTextColor());
                chests.X = spyCircle.Width + InterfaceMgr.padding;
                spyCircle.addControl(chests);
                spyCircle.Width = chests.Rectangle.Right;
            }

            if (report.honour > 0)
            {
                TouchResourceCircle honour = new TouchResourceCircle(GameResource.HONOUR);
                honour.ShowCustom(report.honour.ToString(), AssetLoading.AssetLoader.styleManager.DarkTextColor());
                honour.X = spyCircle.Width + InterfaceMgr.padding;
                spyCircle.addControl(honour);
                spyCircle.Width = honour.Rectangle.Right;
            }

            addControl(spyCircle);
            spyCircle.centerHorizontally(journey.Rectangle.Bottom + InterfaceMgr.padding);
            // Height ends at the bottom of the resource row.
            Height = spyCircle.Rectangle.Bottom;
        }
    }

    #endregion
    #region Got Scouted Report

    /// <summary>
    /// Got-scouted layout: a journey indicator under the title with the result text added to it.
    /// Height ends at the indicator's bottom.
    /// </summary>
    class TouchReportGotScoutedLayout : TouchReportLayout
    {
        public TouchReportGotScoutedLayout(ParsedReportDataTypes.ParsedGotScoutedReport report)
            : base(report)
        {
            Size = new Size(InterfaceMgr.minButtonSize.Width * 8, InterfaceMgr.minButtonSize.Height * 5);

            JourneyIndicator from = new JourneyIndicator(report.fromVillage, report.toVillage, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 6 + InterfaceMgr.padding);
            addControl(from);
            from.centerHorizontally(Height + InterfaceMgr.padding);
            from.AddText(report.result);
            Height = from.Rectangle.Bottom;
        }
    }
    #endregion
}
