/*
 * Builds one row of a vertical report list: an icon on the left, then the report title, the time
 * since the report, a read tickbox and a delete icon on the right. The constructor places the
 * right-hand controls from the right edge inward, each one positioned from the left edge of the
 * control placed before it. The title takes whatever width is left. Taps on the tickbox and the
 * delete icon go to delegates the caller supplies.
 */
using System;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    class ReportItem : SideMenuItem
    {
        public ReportListItem ReportData { get; private set; }
        CSDImage m_reportImg;
        CSDLabel m_reportTitleLbl;
        CSDLabel m_timeLbl;
        CSDImage m_deleteBtn;
        CSDImage m_readBtn;

        /// <summary>
        /// Set Highlighted status, title text is regular when highlighted and italic otherwise
        /// </summary>
        public bool IsHighlighted
        {
            set
            {
                base.IsHighlighted = value;
                if (value)
                {
                    m_reportTitleLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
                }
                else
                {
                    m_reportTitleLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Italic);
                }
            }
        }

        public ReportItem(ReportListItem reportData, Size size, CSDControl.CSD_ClickDelegate readDelegate,
                                                               CSDControl.CSD_ClickDelegate deleteDelegate)
        {
            ReportData = reportData;
            Size = size;

            Text = string.Empty;
            Icon = null;

            m_reportImg = new CSDImage();
            // Own reports get the reports icon; reports about another user get the forward icon.
            m_reportImg.Image = isOwnReport() ? GFXLibrary.mrhp_reports : GFXLibrary.TouchMailForward;
            // The icon is square, 90% of the row height, and centred vertically.
            m_reportImg.Size = new Size((int)(this.Height * 0.9f), (int)(this.Height * 0.9f));
            m_reportImg.Position = new Point(InterfaceMgr.border, (Height / 2) - (m_reportImg.Height / 2));
            addControl(m_reportImg);

            m_deleteBtn = new CSDImage();
            m_deleteBtn.Image = GFXLibrary.TouchDelete;
            m_deleteBtn.Size = InterfaceMgr.IconSize;
            m_deleteBtn.Position = new Point(Width - m_deleteBtn.Width - InterfaceMgr.border, (Height / 2) - (m_deleteBtn.Height / 2));
            m_deleteBtn.setClickDelegate(deleteDelegate);
            addControl(m_deleteBtn);

            m_readBtn = new CSDImage();
            // The tickbox shows ticked for read reports and unticked for unread ones; it is set
            // only here.
            m_readBtn.Image = ReportData.readStatus ? GFXLibrary.TouchTickboxTicked : GFXLibrary.TouchTickboxUnticked;
            m_readBtn.Size = InterfaceMgr.IconSize;
            m_readBtn.setClickDelegate(readDelegate);
            // Placed two paddings to the left of the delete icon, so the delete icon must be
            // positioned first.
            m_readBtn.Position = new Point(m_deleteBtn.Rectangle.Left - m_readBtn.Width - InterfaceMgr.padding * 2, (Height / 2) - (m_readBtn.Height / 2));
            addControl(m_readBtn);

            m_timeLbl = CSDLabel.LabelText();
            m_timeLbl.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
            m_timeLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Bold);
            m_timeLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_timeLbl.Text = getReportTime();
            // The time label is exactly as wide as its text, so the title's share of the row
            // shrinks or grows with it.
            m_timeLbl.Width = m_timeLbl.TextSize.Width;
            m_timeLbl.Height = Height - InterfaceMgr.border * 2;
            m_timeLbl.Position = new Point(m_readBtn.Rectangle.Left - m_timeLbl.Width - InterfaceMgr.padding, InterfaceMgr.border);
            addControl(m_timeLbl);

            m_reportTitleLbl = CSDLabel.ButtonText();
            m_reportTitleLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            m_reportTitleLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            m_reportTitleLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_reportTitleLbl.Text = ReportsManager.getReportTitle(ReportData);
            // The title width is the row width less the four other controls and five paddings; the
            // text is then fitted to that single row.
            m_reportTitleLbl.Width = Width - m_reportImg.Width - m_timeLbl.Width - m_readBtn.Width - m_deleteBtn.Width - InterfaceMgr.padding * 5;
            m_reportTitleLbl.Height = Height - InterfaceMgr.border * 2;
            m_reportTitleLbl.Position = new Point(m_reportImg.Rectangle.Right + InterfaceMgr.padding, InterfaceMgr.border);
            m_reportTitleLbl.FitTextOnRow();
            addControl(m_reportTitleLbl);
        }

        /// <summary>
        /// See if the report data is for your own report
        /// </summary>
        /// <returns></returns>
        bool isOwnReport()
        {
            // A report counts as the player's own unless reportAboutUser names someone else; a
            // null or empty value falls back to the player's name and so counts as own.
            string userName = RemoteServices.Instance.UserName;
            if (ReportData.reportAboutUser != null && ReportData.reportAboutUser.Length > 0)
            {
                userName = ReportData.reportAboutUser;
            }

            return userName == RemoteServices.Instance.UserName;
        }

        /// <summary>
        /// Calculate the time since the report was recieved and produce a string
        /// </summary>
        /// <returns></returns>
        string getReportTime()
        {
            // The age uses server time and is shown in the largest unit that fits: under a minute
            // in seconds, under an hour in minutes, under a day in hours, otherwise in days.
            // Values are truncated, so 90 minutes gives 1 hour and 47 hours gives 1 day.
            DateTime now = VillageMap.getCurrentServerTime();
            DateTime reportTime = ReportData.reportTime;

            TimeSpan delta = now - reportTime;

            string ago = string.Empty;
            // For German a prefix is placed before the number; other languages get no prefix.
            if (Program.mySettings.LanguageIdent == "de")
            {
                ago = "vor ";
            }

            if (delta.TotalMinutes < 1)
            {
                int secondsPassed = (int)delta.TotalSeconds;
                // A zero or negative age, such as a report time slightly after the server clock,
                // shows as 1 second; each unit is raised to at least 1 in the same way.
                if (secondsPassed <= 0)
                    secondsPassed = 1;
                // A count of exactly 1 uses the singular text key; any other count uses the
                // plural.
                if (secondsPassed != 1)
                    return ago + secondsPassed.ToString() + " " + SK.Text("ReportsPanel_seconds_ago", "seconds ago");
                else
                    return ago + secondsPassed.ToString() + " " + SK.Text("ReportsPanel_second_ago", "second ago");
            }
            else if (delta.TotalHours < 1)
            {
                int minutesPassed = (int)delta.TotalMinutes;
                if (minutesPassed <= 0)
                    minutesPassed = 1;
                if (minutesPassed != 1)
                    return ago + minutesPassed.ToString() + " " + SK.Text("ReportsPanel_minutes_ago", "minutes ago");
                else
                    return ago + minutesPassed.ToString() + " " + SK.Text("ReportsPanel_minute_ago", "minute ago");
            }
            else if (delta.TotalHours < 24)
            {
                int hoursPassed = (int)delta.TotalHours;
                if (hoursPassed <= 0)
                    hoursPassed = 1;
                if (hoursPassed != 1)
                    return ago + hoursPassed.ToString() + " " + SK.Text("ReportsPanel_hours_ago", "hours ago");
                else
                    return ago + hoursPassed.ToString() + " " + SK.Text("ReportsPanel_hour_ago", "hour ago");
            }
            else
            {
                int daysPassed = (int)delta.TotalDays;
                if (daysPassed <= 0)
                    daysPassed = 1;
                if (daysPassed != 1)
                    return ago + daysPassed.ToString() + " " + SK.Text("ReportsPanel_days_ago", "days ago");
                else
                    return ago + daysPassed.ToString() + " " + SK.Text("ReportsPanel_day_ago", "day ago");
            }
        }

    }
}
