/*
 * Provides a report row for a vertical list. contractReport builds the collapsed row: the report
 * title, the time elapsed, a delete button, an expand button and, for unread reports, a pip. Both
 * buttons carry the report ID in DataL, and their handlers read it back through the statically
 * recorded clicked control. getLayout maps a report type number to one of the nested layout
 * classes, sizes it under the title, and runs init, setData and layout in that order. The layout
 * step can add contextual buttons back onto this row through addReportButton.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using AssetLoading;

using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	//__________________________________________________________________________________________
	//===========================================================================================
	public partial class ReportVerticalListItem : VerticalListItem
	{
		/// <summary>
		/// This is the report summary behind the row. Its title, reportTime, readStatus and
		/// reportID drive contractReport.
		/// </summary>
		public CommonTypes.ReportListItem item;
		/// <summary>
		/// contractReport resets this to false and passes it to toggle.
		/// </summary>
		public bool expanded = false;
		CSDLabel date;

		/// <summary>
		/// When set, contractReport detaches this from the row and clears it.
		/// </summary>
		ReportLayout reportLayout = null;
		public List<TouchSmallButton> reportButtons = new List<TouchSmallButton>();//so the calling class (reportList) can change text rendering style etc for contextual action buttons

		//----------------------------------------
		public ReportVerticalListItem(CommonTypes.ReportListItem report)
			: base()
		{
			item = report;
		}

		public void addReportButton(BaseImage icon, string label, CSDControl.CSD_ClickDelegate onClick)
		{
			AddButtonAlt(onClick,label);//using this line lets us share code for adding buttons. so the AddButtonAlt methoid intorduces its own assumptions about sizing/positioning
		}

		//----------------------------------------
		public virtual void expandReport()
		{
			// StaticClickedControl is the control just clicked. contractReport gave it the report
			// ID in DataL, so that ID selects the report shown in the nested view. When no control
			// is recorded, nothing happens.
			CSDControl speaker = CustomSelfDrawPanel.StaticClickedControl;
			if (speaker != null)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewReport(speaker.DataL));
			}
		}
		//----------------------------------------
		void deleteReport()
		{
			CSDControl speaker = CustomSelfDrawPanel.StaticClickedControl;
			if (speaker != null)
			{
				// The list state is restarted after deletion so the rows are rebuilt without this
				// report.
				InterfaceMgr.Instance.deleteReport(speaker.DataL);
				InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
			}
		}

		//----------------------------------------
		public void contractReport()
		{
			// Rebuilding the collapsed row starts from the title and drops any attached layout.
			Text.Text = ReportsManager.getReportTitle(item);
			if (reportLayout != null)
			{
				removeControl(reportLayout);
				reportLayout = null;
			}
			// The collapsed height is one icon plus padding above and below, so an icon of 64 with
			// padding 8 gives 80.
			Height = InterfaceMgr.IconSize.Height + InterfaceMgr.padding + InterfaceMgr.padding;
			Text.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
			Text.Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding, InterfaceMgr.IconSize.Height);
			Text.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			// The elapsed time is the current server time minus the report's timestamp.
			addTimeElapsed(VillageMap.getCurrentServerTime() - item.reportTime);

			CSDButton xButton = AddButtonAlt(deleteReport, "X");
			CSDButton expandButton = AddButtonAlt(expandReport, SK.Text("TOUCH_X_ExpandReport", "Expand"));
			// Both buttons share the report ID so that deleteReport and expandReport can tell
			// which report was clicked.
			xButton.DataL = expandButton.DataL = item.reportID;

			if (!item.readStatus)
			{
				NotificationPip unread = new NotificationPip();
				// The pip is pinned to the top-right corner of the row.
				unread.Position = new Point(Width - unread.Width, 0);
				unread.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
				unread.Alpha = 1.0f;
				addControl(unread);
			}

			expanded = false;
			toggle(expanded);
		}

		//----------------------------------------
		GenericReportPanelBasic getLayout(GetReport_ReturnType returnData)
		{
			// The switch maps reportType numbers to layouts. For example, 17, 18 and 19 all map to
			// ReinforcementsReportLayout. Any unlisted type returns null before any sizing or
			// initialisation is done.
			GenericReportPanelBasic returnObject = null;
			switch (returnData.reportType)
			{
				case 24:
				case 25:
				case 58:
				case 59:
				case 60:
				case 61:
				case 62:
				case 63:
				case 64:
				case 65:
				case 79:
				case 123:
				case 124:
				case 125:
				case 1:
				case 2:
				case 3:
				case 4:
					returnObject = new AttackReportLayout();
					break;
				case 15:
				case 16:
				case 46:
				case 47:
				case 48:
				case 49:
					returnObject = new VassalReportLayout();
					break;
				case 17:
				case 18:
				case 19:
					returnObject = new ReinforcementsReportLayout();
					break;
				case 20:
					returnObject = new ResearchCompleteReportLayout();
					break;
				case 100:
				case 101:
				case 102:
				case 129:
				case 130:
				case 131:
					returnObject = new QuestReportLayout();
					break;
				case 21:
				case 22:
				case 23:
				case 26:
				case 27:
				case 31:
				case 32:
				case 34:
				case 36:
				case 38:
				case 39:
				case 40:
				case 54:
				case 55:
				case 56:
				case 57:
				case 121:
				case 122:
				case 126:
					returnObject = new ScoutReportLayout();
					break;
				case 28:
				case 53:
				case 74:
				case 75:
					returnObject = new ParishElectionReportLayout();
					break;
				case 50:
				case 107:
				case 108:
				case 109:
				case 110:
				case 111:
				case 112:
				case 113:
				case 114:
				case 115:
				case 116:
				case 117:
				case 118:
				case 120:
					returnObject = new FactionReportLayout();
					break;
				case 127:
				case 128:
					returnObject = new VillageLostReportLayout();
					break;
				case 66:
				case 67:
				case 68:
				case 69:
				case 70:
				case 71:
				case 72:
				case 91:
				case 103:
				case 104:
				case 105:
				case 106:
					returnObject = new ReligiousReportLayout();
					break;
				case 73:
				case 78:
					returnObject = new TradeReportLayout();
					break;
				case 76:
				case 77:
				case 99:
					returnObject = new CardExpiryReportLayout();
					break;
				case 80:
				case 81:
				case 82:
				case 83:
				case 84:
				case 85:
				case 86:
				case 87:
				case 88:
				case 89:
				case 90:
					returnObject = new EnemyAttackWarningReportLayout();
					break;
				case 92:
					returnObject = new AchievementReportLayout();
					break;
				case 93:
				case 94:
				case 95:
				case 96:
					returnObject = new VillageCharterReportLayout();
					break;
				default:
					return null;
			}

			// The layout goes below the title label with a border gap and is inset by one padding
			// on each side.
			returnObject.Position = new Point(InterfaceMgr.padding, Text.Rectangle.Bottom + InterfaceMgr.border);
			returnObject.Width = Width - InterfaceMgr.padding - InterfaceMgr.padding;
			// This provisional height is overwritten by layouts that set their own, such as the
			// attack and reinforcements layouts.
			returnObject.Height = 200 * InterfaceMgr.UIScale;
			// layout runs last so it works on the controls and values left on the panel by init
			// and setData.
			returnObject.init();
			returnObject.setData(returnData);
			returnObject.layout(returnData, this);//we have the ReportVerticalItem passed to the panel layout in case we have to add controls (contextual buttons) to that control

			return returnObject;
		}


		//____________________________________________________________________________________________
		public class ReportLayout : CSDImage//temporary, for mocking up lane
		{
			/// <summary>
			/// This header-style label is added as a child in the constructor.
			/// </summary>
			protected CSDLabel placeholderText = CSDLabel.HeaderText();
			public ReportLayout()
				: base()
			{
				addControl(placeholderText);
			}
			public virtual void layout(GetReport_ReturnType returnData, ReportVerticalListItem item)
			{
				// The integer overload of UnityEngine.Random.Range excludes its upper bound, so
				// the height falls between 100 and 199.
				Height = UnityEngine.Random.Range(100, 200);
			}
		}
	}
}
