/*
 * Mirrors the visible utility button of a religious report onto the list item, keeping its caption
 * and the base utilityClick handler. Nothing is added when it is hidden.
 */
using AssetLoading;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public partial class ReportVerticalListItem : VerticalListItem
	{
		private class ReligiousReportLayout : ReligiousReportPanelDerived
		{			
			public ReligiousReportLayout()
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
