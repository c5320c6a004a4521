/*
 * Fills the touch reports side menu. populateMenu resets the page size, adds the filter and
 * capture option buttons and requests the report list; gotReports rebuilds the rows from
 * ReportsManager once the list arrives. Each row keeps the report ID and its entry, so a tap can
 * mark the report read and open it. Show More raises numToShow and downloads again, so the list
 * grows in steps. populateTutorialReports skips the server and shows a single unread report built
 * on the device.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using System;
using AssetLoading;
using CommonTypes;
using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
	using KingdomsUnity.Interface.Screens.ScreenStates.General;
	using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
	using System.Collections.Generic;
	using UnityEngine;

	class ReportsMenu : TouchSideMenu
	{
		int numToShow = 25;

		public ReportsMenu() : base()
		{

		}

		public void populateMenu()
		{
			// Each fresh open goes back to 25 rows, dropping any larger count left from Show More.
			numToShow = 25;
			ClearOptions();
			ClearContent();

			//title of sidemenu
			SetTitle(SK.Text("Reports_Reports", "Reports"));

			//add the options to the panel
			addOption(GFXLibrary.TouchFilter, clickFilters);
			addOption(GFXLibrary.SettingsButton, clickCaptures);

			downloadReports();
		}

		public void populateTutorialReports(CSDControl.CSD_ClickDelegate openReportCallback)
		{
			ClearOptions();
			ClearContent();

			//title of sidemenu
			SetTitle(SK.Text("Reports_Reports", "Reports"));

			ReportListItem reportItem = new ReportListItem();
			reportItem.readStatus = false;
			reportItem.reportTime = DateTime.Now;
			// The report is built on the device and marked unread, with the selected village as
			// target and its parent as source.
			reportItem.reportType = 79;
			reportItem.targetVillage = InterfaceMgr.Instance.OwnSelectedVillage;
			reportItem.sourceVillage = GameEngine.Instance.World.getVillageParent(InterfaceMgr.Instance.OwnSelectedVillage);

			// The returned row is made the panel's isolated control.
			CustomSelfDrawPanel.IsolatedControl = addReport(GFXLibrary.mrhp_reports, reportItem, openReportCallback);
		}

		private void downloadReports()
		{
			ReportsManager.instance.loadReports();

			// gotReports is registered before the request so the reply reaches this menu. The
			// request asks only for reports above the highest ID already held.
			ReportsManager.instance.init(gotReports);

			ReportsManager.instance.ForwardTo.ClearRecipients();

			long highestID = ReportsManager.instance.findHighestReportID();
			RemoteServices.Instance.GetReportsList(ReportsManager.instance.readFilterTypeDownloaded, highestID);
		}

		List<ReportListItem> reportEntries = new List<ReportListItem>();

		void gotReports(GetReportsList_ReturnType returnData)
		{
			ClearContent();

			DateTime serverTime = VillageMap.getCurrentServerTime();
			reportEntries = ReportsManager.instance.getReportEntries(serverTime);
			reportEntries.Sort(ReportsManager.instance.reportsMainComparer);

			int totalReports = reportEntries.Count;

			Debug.Log("Got " + totalReports + " reports");

			// Rows come from the manager's entries, sorted by its main comparer and cut at
			// numToShow. For example, 40 entries with numToShow 25 show 25 rows and a Show More
			// row.
			for (int i = 0; i < totalReports && i < numToShow; ++i)
			{
				ReportListItem report = reportEntries[i];
				string name = string.Empty;
				// A report with no named user counts as the player's own; reports about anyone
				// else get the forward icon.
				if (report.reportAboutUser != null && report.reportAboutUser.Length > 0)
				{
					name = report.reportAboutUser;
				}
				else
				{
					name = RemoteServices.Instance.UserName;
				}

				if (name != RemoteServices.Instance.UserName)
				{
					addReport(GFXLibrary.TouchMailForward, report, openReport);
				}
				else
				{
					addReport(GFXLibrary.mrhp_reports, report, openReport);
				}
			}

			if (totalReports > numToShow)
			{
				addMenuItem(GFXLibrary.TouchMore, GFXLibrary.TouchArrowDown, SK.Text("ReportsPanel_Show_More_Reports", "Show More Reports"), loadMoreReports);
			}
            else
            {
				addMenuItem(GFXLibrary.TouchCross, SK.Text("Touch_NoMoreReports", "No more reports"), (CSDControl.CSD_ClickDelegate)null);
			}
		}

		void loadMoreReports()
		{
			// The step grows with the count: 25 becomes 75, 125, 225, 325, 525, 725, 925, 1125,
			// then 1625 on successive taps.
			if (numToShow < 100)
			{
				numToShow += 50;
			}
			else if (numToShow < 300)
			{
				numToShow += 100;
			}
			else if (numToShow < 1000)
			{
				numToShow += 200;
			}
			else
			{
				numToShow += 500;
			}

			downloadReports();
		}

		public SideMenuItem addReport(BaseImage icon, ReportListItem item, CSDControl.CSD_ClickDelegate callback)
		{
			var report = new SideNavItem();
			report.Icon = icon;
			report.Text = ReportsManager.getReportTitle(item);
			report.Size = new Size(Width, InterfaceMgr.textFieldheight);
			report.dataObject = item;
			// DataL carries the report ID that openReport uses, and unread entries are
			// highlighted.
			report.DataL = item.reportID;

			report.setClickDelegate(callback);
			report.IsHighlighted = !item.readStatus;

			addItem(report);

			return report;
		}

		private void openReport()
		{
			var control = CustomSelfDrawPanel.StaticClickedControl;
			if (control != null)
			{
				ReportListItem item = (ReportListItem)control.dataObject;
				// The entry is marked read in memory before the report screen opens.
				item.readStatus = true;
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewReport(control.DataL));
			}
		}

		private void clickFilters()
		{
			var control = CustomSelfDrawPanel.StaticClickedControl;
			if (control != null)
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ReportFiltering());
		}

		private void clickCaptures()
		{
			var control = CustomSelfDrawPanel.StaticClickedControl;

			if (control != null)
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ReportCapturing());
		}
	}
}
