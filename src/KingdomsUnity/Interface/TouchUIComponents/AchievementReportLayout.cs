/*
 * Gives achievement reports an empty layout step, so the panel stays as init and setData left it
 * and no contextual buttons are added to the list item.
 */
using AssetLoading;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public partial class ReportVerticalListItem : VerticalListItem
	{
		private class AchievementReportLayout : AchievementReportPanelDerived
		{			
			public AchievementReportLayout()
			{
			}
			public override void layout(GetReport_ReturnType returnData, ReportVerticalListItem item)
			{
			}
		}


	}
}
