/*
 * Village charter reports build on the village-lost panel base and mirror its utility button onto
 * the list item only when it is visible.
 */
using AssetLoading;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public partial class ReportVerticalListItem : VerticalListItem
	{
		private class VillageCharterReportLayout : VillageLostReportPanelDerived
		{			
			public VillageCharterReportLayout()
			{
			}
			public override void layout(GetReport_ReturnType returnData, ReportVerticalListItem item)
			{
				if (btnUtility.Visible)
				{
					item.addReportButton(GFXLibrary.int_button_Q_normal, btnUtility.Text.Text, new CSDControl.CSD_ClickDelegate(utilityClick));
				}
			}
		}


	}
}
