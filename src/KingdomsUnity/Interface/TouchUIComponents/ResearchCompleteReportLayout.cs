/*
 * When the base panel's utility button is visible, a list item button with its caption is added.
 * Clicking it opens the research screen, constructed with 0, as a reversible state.
 */
using AssetLoading;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public partial class ReportVerticalListItem : VerticalListItem
	{
		private class ResearchCompleteReportLayout : ResearchCompleteReportPanelDerived
		{			
			public ResearchCompleteReportLayout()
			{
			}
			public override void layout(GetReport_ReturnType returnData, ReportVerticalListItem item)
			{
				if (btnUtility.Visible)
				{
					item.addReportButton(GFXLibrary.int_button_Q_normal, btnUtility.Text.Text, new CSDControl.CSD_ClickDelegate(openResearch));
				}
			}
			void openResearch()
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Research(0));
			}
		}


	}
}
