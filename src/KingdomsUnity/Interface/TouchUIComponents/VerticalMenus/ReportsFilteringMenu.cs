using System.Drawing;
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
	/// <summary>
	/// Side menu of the report list's display filter: unread reports only, and how far back the
	/// list reaches. Ticked rows are the ones in force; the report list applies them when it is
	/// shown again.
	/// </summary>
	class ReportsFilteringMenu : TouchSideMenu
	{
		/// <summary>
		/// Days of each age row, 0 meaning all reports.
		/// </summary>
		static readonly int[] ageDays = new int[] { 1, 7, 31, 0 };

		public ReportsFilteringMenu() : base()
		{
		}

		public void populateMenu()
		{
			SetTitle(SK.Text("Report_Filtering", "Report Filtering"));
			ClearOptions();
			ClearContent();

			addRow(SK.Text("ReportFilter_Unread_Only", "Unread Only"), -1, ReportsManager.instance.showUnreadOnly);
			addRow(SK.Text("ReportFilter_Last_Day", "Last Day"), 0, ReportsManager.instance.showDays == ageDays[0]);
			addRow(SK.Text("ReportFilter_Last_Week", "Last Week"), 1, ReportsManager.instance.showDays == ageDays[1]);
			addRow(SK.Text("ReportFilter_Last_Month", "Last Month"), 2, ReportsManager.instance.showDays == ageDays[2]);
			addRow(SK.Text("ReportFilter_All_Reports", "All Reports"), 3, ReportsManager.instance.showDays <= 0);
		}

		void addRow(string name, int id, bool ticked)
		{
			SideMenuItem row = new SideMenuItem();
			row.Text = name;
			row.Size = new Size(Width, InterfaceMgr.minButtonSize.Height);
			row.Data = id;
			row.IsHighlighted = ticked;
			row.Icon = ticked ? GFXLibrary.TouchTick : GFXLibrary.TouchCross;
			row.setClickDelegate(onClickRow);
			addItem(row, false);
		}

		void onClickRow()
		{
			CustomSelfDrawPanel.CSDControl clicked = CustomSelfDrawPanel.StaticClickedControl;
			if (clicked != null)
			{
				if (clicked.Data < 0)
				{
					ReportsManager.instance.showUnreadOnly = !ReportsManager.instance.showUnreadOnly;
				}
				else
				{
					ReportsManager.instance.showDays = ageDays[clicked.Data];
				}
				populateMenu();
			}
		}
	}
}
