/*
 * Vassal reports colour their secondary text with the cancel colour. They always add a list item
 * button with the utility button's caption and utilityClick handler, without checking whether the
 * button is visible.
 */
using System.Drawing;
using AssetLoading;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public partial class ReportVerticalListItem : VerticalListItem
	{
		private class VassalReportLayout : VassalReportPanelDerived
		{			
			public VassalReportLayout()
			{
			}
			public override void layout(GetReport_ReturnType returnData, ReportVerticalListItem item)
			{
				lblSecondaryText.Color = AssetLoader.styleManager.ButtonCancelColor();
				item.addReportButton(GFXLibrary.int_button_Q_normal, btnUtility.Text.Text, new CSDControl.CSD_ClickDelegate(utilityClick));
			}
		}


	}
}
