/*
 * Builds and fills the panel that shows one report inside an expanded list row. init must run
 * after the panel has its size, because label widths and the button's corner are read from Width
 * and Height. setData then fills the labels from a report and asks getUtilityText whether the
 * button shows. Each derived panel either changes the button text or keeps extra troop counts
 * parsed from the same report, always after the base has filled the shared labels.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
using KingdomsUnity.Interface.Screens.ScreenStates.World;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// The report panel shown inside an expanded report row: title, date, target village,
	/// result and subtitle labels and one utility button. init builds the controls, setData fills
	/// them from the report, and layout lets the row's own layout rearrange them.
	/// </summary>
	public class GenericReportPanelBasic : CSDControl
	{
		protected CSDLabel lblMainText;
		protected CSDLabel lblSecondaryText;
		protected CSDLabel lblSubTitle;
		protected CSDLabel lblResult;
		protected CSDLabel lblTargetVillageInfo;
		protected CSDButton btnUtility;
		protected GetReport_ReturnType reportData;

		public void init()
		{
			// Row numbers stack the labels from the top: with a text field height of 30, the
			// subtitle in row 3 sits at y 90.
			lblMainText = addLabel(0, CSDLabel.HeaderText());
			lblSecondaryText = addLabel(1, CSDLabel.BodyText());
			lblTargetVillageInfo = addLabel(2, CSDLabel.BodyText());
			lblSubTitle = addLabel(3, CSDLabel.LabelText());
			lblResult = addLabel(4, CSDLabel.LabelText());

			btnUtility = CSDButton.StandardButton(InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.minButtonSize.Height);
			// Pinned to the bottom right corner using the panel's size at this moment; it stays
			// hidden until setData finds a utility text.
			btnUtility.Position = new Point(Width - btnUtility.Width, Height - btnUtility.Height);
			btnUtility.setClickDelegate(utilityClick);
			btnUtility.Visible = false;
			addControl(btnUtility);
		}

		/// <summary>
		/// Gives the label the light colour, the full panel width and an empty text, then adds it
		/// as a child.
		/// </summary>
		CSDLabel addLabel(int row, CSDLabel label)
		{
			label.SetColor(AssetLoader.styleManager.LightTextColor());
			label.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			label.Size = new Size(Width, InterfaceMgr.textFieldheight);
			label.Position = new Point(0, row * InterfaceMgr.textFieldheight);
			label.Text = string.Empty;
			addControl(label);
			return label;
		}

		public virtual void setData(GetReport_ReturnType returnData)
		{
			reportData = returnData;
			ParsedReportDataTypes.ParsedReport parsed = ParsedReportDataTypes.parse(returnData);
			// When the report can't be parsed, the generic Reports heading stands in for the
			// title.
			lblMainText.Text = parsed != null ? parsed.title : SK.Text("Reports_Reports", "Reports");
			lblSecondaryText.Text = returnData.reportTime.ToString("g");
			// Without a defending village or a loaded world the label is left untouched, so it
			// keeps whatever text it had before.
			if (returnData.defendingVillage >= 0 && GameEngine.Instance.World != null)
			{
				lblTargetVillageInfo.Text = GameEngine.Instance.World.getVillageName(returnData.defendingVillage);
			}
			lblResult.Text = returnData.successStatus ? SK.Text("Reports_Success", "Success") : SK.Text("Reports_Failure", "Failure");

			// A null text hides the button and leaves it with an empty caption.
			string utilityText = getUtilityText();
			btnUtility.Visible = utilityText != null;
			btnUtility.Text.Text = utilityText ?? string.Empty;
		}

		/// <summary>
		/// The text of the utility button; null hides it. Reports about a village find it on the
		/// map.
		/// </summary>
		protected virtual string getUtilityText()
		{
			return SK.Text("TOUCH_X_Find", "Find");
		}

		/// <summary>
		/// Does nothing here; a subclass can rearrange the controls for the row that holds it.
		/// </summary>
		public virtual void layout(GetReport_ReturnType returnData, ReportVerticalListItem item)
		{
		}

		protected virtual void utilityClick()
		{
			// A report with no defending village (a negative ID) falls back to the attacking one.
			int villageID = reportData.defendingVillage >= 0 ? reportData.defendingVillage : reportData.attackingVillage;
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FindOnMap(villageID));
		}
	}

	/// <summary>
	/// Attack reports add the troop counts of both sides and open the battle or the full result.
	/// </summary>
	public class AttackReportPanelDerived : GenericReportPanelBasic
	{
		protected TroopCount attackersInitial;
		protected TroopCount attackersRemaining;
		protected TroopCount defendersInitial;
		protected TroopCount defendersRemaining;

		public override void setData(GetReport_ReturnType returnData)
		{
			// The base call comes first, so reportData and the shared labels are set before the
			// troop counts are read.
			base.setData(returnData);
			ParsedReportDataTypes.ParsedAttackReport parsed = new ParsedReportDataTypes.ParsedAttackReport(returnData);
			attackersInitial = parsed.attackersInitial;
			attackersRemaining = parsed.attackersRemaining;
			defendersInitial = parsed.defendersInitial;
			defendersRemaining = parsed.defendersRemaining;
		}

		protected void viewBattleClick()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoadBattle(reportData));
		}

		protected void viewResultClick()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewReport(reportData.reportID));
		}
	}

	public class ReinforcementsReportPanelDerived : GenericReportPanelBasic
	{
		protected TroopCount reinforcementsTroopCount;

		public override void setData(GetReport_ReturnType returnData)
		{
			base.setData(returnData);
			reinforcementsTroopCount = new ParsedReportDataTypes.ParsedReinforcementReport(returnData).reinforcements;
		}
	}

	public class AchievementReportPanelDerived : GenericReportPanelBasic
	{
		/// <summary>
		/// Returning null keeps the utility button hidden for achievement reports.
		/// </summary>
		protected override string getUtilityText()
		{
			return null;
		}
	}

	public class CardExpiryReportPanelDerived : GenericReportPanelBasic
	{
		/// <summary>
		/// Only the caption changes; a tap still runs the base utilityClick, which opens the map
		/// search.
		/// </summary>
		protected override string getUtilityText()
		{
			return SK.Text("GENERIC_Cards", "Cards");
		}
	}

	public class QuestReportPanelDerived : GenericReportPanelBasic
	{
		protected override string getUtilityText()
		{
			return SK.Text("GENERIC_Quests", "Quests");
		}
	}

	public class ResearchCompleteReportPanelDerived : GenericReportPanelBasic
	{
		protected override string getUtilityText()
		{
			return SK.Text("GENERIC_Research", "Research");
		}
	}

	/// <summary>
	/// These report kinds keep the base panel unchanged, with its Find button.
	/// </summary>
	public class EnemyAttackWarningReportPanelDerived : GenericReportPanelBasic { }
	public class FactionReportPanelDerived : GenericReportPanelBasic { }
	public class ParishElectionReportPanelDerived : GenericReportPanelBasic { }
	public class ReligiousReportPanelDerived : GenericReportPanelBasic { }
	public class ScoutReportPanelDerived : GenericReportPanelBasic { }
	public class TradeReportPanelDerived : GenericReportPanelBasic { }
	public class VassalReportPanelDerived : GenericReportPanelBasic { }
	public class VillageLostReportPanelDerived : GenericReportPanelBasic { }
}
