using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using CommonTypes;
using UnityEngine;

namespace Kingdoms
{
	/// <summary>
	/// Client side of the reports: the report list entries and bodies fetched so far (the
	/// entries kept per user and world in a local file), the names a report is forwarded to, the
	/// display filter, and the canned reports of the tutorial battle.
	/// </summary>
	public class ReportsManager
	{
		public static ReportsManager instance = new ReportsManager();

		/// <summary>
		/// Report ID to GetReport_ReturnType, filled as reports are opened.
		/// </summary>
		public Hashtable storedReportBodies = new Hashtable();
		public RecipientList ForwardTo = new RecipientList();
		public int readFilterTypeDownloaded = 0;

		/// <summary>
		/// Display filter set in the filtering menu: only unread reports, and only reports no
		/// older than this many days (0 shows all).
		/// </summary>
		public bool showUnreadOnly;
		public int showDays;

		/// <summary>
		/// Newest first; reports of the same time by ID, highest first.
		/// </summary>
		public Comparison<ReportListItem> reportsMainComparer = delegate(ReportListItem a, ReportListItem b)
		{
			int byTime = b.reportTime.CompareTo(a.reportTime);
			return byTime != 0 ? byTime : b.reportID.CompareTo(a.reportID);
		};

		Dictionary<long, ReportListItem> storedReports = new Dictionary<long, ReportListItem>();
		/// <summary>
		/// The reports deleted in this run: a list reply the server sent before it had the delete
		/// holds them still, and they are not stored again.
		/// </summary>
		HashSet<long> deletedReports = new HashSet<long>();
		RemoteServices.GetReportsList_UserCallBack uiCallback;
		string loadedReportsFile;
		DateTime lastUpdate = DateTime.MinValue;

		/// <summary>
		/// True while any stored report is unread. Reading it also asks the server for newer
		/// reports once a minute.
		/// </summary>
		public bool HasNewReports
		{
			get
			{
				if ((DateTime.Now - lastUpdate).TotalSeconds > 60 && RemoteServices.Instance.UserID > 0)
				{
					loadReports();
					init(uiCallback);
					RemoteServices.Instance.GetReportsList(readFilterTypeDownloaded, findHighestReportID());
				}
				foreach (ReportListItem report in storedReports.Values)
				{
					if (!report.readStatus)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Routes the next GetReportsList reply here; the entries are stored before the callback
		/// runs.
		/// </summary>
		public void init(RemoteServices.GetReportsList_UserCallBack callback)
		{
			lastUpdate = DateTime.Now;
			uiCallback = callback;
			RemoteServices.Instance.set_GetReportsList_UserCallBack(onGotReports);
		}

		void onGotReports(GetReportsList_ReturnType returnData)
		{
			if (returnData.Success && returnData.reports != null)
			{
				foreach (ReportListItem report in returnData.reports)
				{
					if (!deletedReports.Contains(report.reportID))
					{
						storedReports[report.reportID] = report;
					}
				}
				saveReports();
			}
			if (uiCallback != null)
			{
				uiCallback(returnData);
			}
		}

		public long findHighestReportID()
		{
			long highest = -1;
			foreach (long reportID in storedReports.Keys)
			{
				highest = Math.Max(highest, reportID);
			}
			return highest;
		}

		/// <summary>
		/// The stored entries that pass the display filter, in no set order.
		/// </summary>
		public List<ReportListItem> getReportEntries(DateTime serverTime)
		{
			List<ReportListItem> entries = new List<ReportListItem>();
			foreach (ReportListItem report in storedReports.Values)
			{
				if ((!showUnreadOnly || !report.readStatus) && (showDays <= 0 || (serverTime - report.reportTime).TotalDays <= showDays))
				{
					entries.Add(report);
				}
			}
			return entries;
		}

		public void setReportAlreadyRead(long reportID)
		{
			ReportListItem report;
			if (storedReports.TryGetValue(reportID, out report) && !report.readStatus)
			{
				report.readStatus = true;
				RemoteServices.Instance.MarkReportsRead(new long[] { reportID });
				saveReports();
			}
		}

		/// <summary>
		/// Drops the report from the stored entries and bodies and asks the server to delete it.
		/// </summary>
		public void deleteReport(long reportID)
		{
			storedReports.Remove(reportID);
			storedReportBodies.Remove(reportID);
			deletedReports.Add(reportID);
			RemoteServices.Instance.DeleteReports(new long[] { reportID });
			saveReports();
		}

		/// <summary>
		/// The title of a report in the list: the name of its type, then the village it is about.
		/// </summary>
		public static string getReportTitle(ReportListItem item)
		{
			string typeName = "Report";
			foreach (FieldInfo field in typeof(ReportTypes).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (field.IsLiteral && (int)field.GetValue(null) == item.reportType)
				{
					typeName = field.Name.Replace("REPORT_", string.Empty).Replace('_', ' ');
					typeName = System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(typeName.ToLowerInvariant());
					break;
				}
			}
			string title = SK.Text("ReportTitle_" + item.reportType, typeName);
			int villageID = item.targetVillage >= 0 ? item.targetVillage : item.sourceVillage;
			if (villageID >= 0 && GameEngine.Instance.World != null)
			{
				title += " - " + GameEngine.Instance.World.getVillageName(villageID);
			}
			return title;
		}

		#region Tutorial battle

		/// <summary>
		/// The report of the tutorial battle: the enemy attacks the selected village from its
		/// parish. It is built on the client and never downloaded.
		/// </summary>
		public GetReport_ReturnType GetTutorialBattleReport()
		{
			GetReport_ReturnType report = new GetReport_ReturnType();
			report.SetAsSucceeded();
			report.reportID = -1;
			report.reportTime = DateTime.Now;
			report.reportType = ReportTypes.REPORT_VILLAGE_ATTACKED_BY_THE_ENEMY;
			report.successStatus = true;
			report.defendingVillage = InterfaceMgr.Instance.OwnSelectedVillage;
			report.attackingVillage = GameEngine.Instance.World.getVillageParent(report.defendingVillage);
			report.reportAboutUser = RemoteServices.Instance.UserName;
			return report;
		}

		public ViewBattle_ReturnType GetTutorialBattleData()
		{
			return loadBattle("FTUE/TutorialBattle");
		}

		public ViewBattle_ReturnType GetEpicDemoBattleData()
		{
			return loadBattle("FTUE/EpicDemoBattle");
		}

		/// <summary>
		/// The canned battles ship as TextAssets holding a serialized ViewBattle_ReturnType; a
		/// missing asset gives an empty battle.
		/// </summary>
		ViewBattle_ReturnType loadBattle(string assetName)
		{
			TextAsset asset = Resources.Load<TextAsset>(assetName);
			ViewBattle_ReturnType battle = asset != null ? (ViewBattle_ReturnType)new BinaryFormatter().Deserialize(new MemoryStream(asset.bytes)) : new ViewBattle_ReturnType();
			battle.SetAsSucceeded();
			return battle;
		}

		#endregion

		#region Local store

		string reportsFileName()
		{
			return Path.Combine(Application.persistentDataPath, "reports_" + RemoteServices.Instance.UserID + "_" + RemoteServices.Instance.ProfileWorldID + ".dat");
		}

		/// <summary>
		/// Reads the stored entries once per user and world; another user or world starts empty.
		/// </summary>
		public void loadReports()
		{
			string fileName = reportsFileName();
			if (fileName == loadedReportsFile)
			{
				return;
			}
			loadedReportsFile = fileName;
			storedReports = new Dictionary<long, ReportListItem>();
			storedReportBodies = new Hashtable();
			try
			{
				if (File.Exists(fileName))
				{
					using (FileStream file = File.OpenRead(fileName))
					{
						storedReports = (Dictionary<long, ReportListItem>)new BinaryFormatter().Deserialize(file);
					}
				}
			}
			catch (Exception e)
			{
				UniversalDebugLog.Log("Reports not loaded: " + e.Message);
			}
		}

		void saveReports()
		{
			try
			{
				using (FileStream file = File.Create(reportsFileName()))
				{
					new BinaryFormatter().Serialize(file, storedReports);
				}
			}
			catch (Exception e)
			{
				UniversalDebugLog.Log("Reports not saved: " + e.Message);
			}
		}

		#endregion
	}
}
