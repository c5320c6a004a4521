/*
 * Lays out a reinforcements report. A vertical journey indicator from the attacking village to the
 * defending village sits on the left, and a troop counter sits to its right. The subtitle fills
 * the space under the counter down to the indicator's bottom. A dark tinted band then spans
 * beneath both. The panel's main and secondary labels are hidden, and the utility button is
 * mirrored onto the list item when visible.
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
		private class ReinforcementsReportLayout : ReinforcementsReportPanelDerived
		{			
			public ReinforcementsReportLayout()
			{
			}
			public override void layout(GetReport_ReturnType returnData, ReportVerticalListItem item)
			{
				lblMainText.Visible = false;
				lblSecondaryText.Visible = false;

				// The indicator is four minimum button widths wide and is anchored at the panel's
				// top-left corner.
				JourneyIndicator journeyIndicator = new JourneyIndicator(returnData.attackingVillage,returnData.defendingVillage,JourneyIndicator.style.VERTICAL,InterfaceMgr.minButtonSize.Width*4);
				journeyIndicator.Position = new Point(0, 0);
				addControl(journeyIndicator);

				ReportTroopCounter reinforcementsReport = new ReportTroopCounter();
				reinforcementsReport.Position = new Point(journeyIndicator.Rectangle.Right + InterfaceMgr.border, journeyIndicator.Y);
				// Unlike the attack layout, each cell holds a single count, not a
				// remaining/initial pair.
				reinforcementsReport.setValues(
					reinforcementsTroopCount.peasants.ToString(),
					reinforcementsTroopCount.archers.ToString(),
					reinforcementsTroopCount.pikemen.ToString(),
					reinforcementsTroopCount.swordsmen.ToString(),
					reinforcementsTroopCount.catapults.ToString(),
					reinforcementsTroopCount.captains.ToString()
				);
				addControl(reinforcementsReport);

				lblSubTitle.Position = new Point(reinforcementsReport.X, reinforcementsReport.Rectangle.Bottom);
				// The subtitle's height is the indicator's bottom minus the counter's bottom. With
				// an indicator bottom of 300 and a counter bottom of 220, it gets 80.
				lblSubTitle.Size = new Size(reinforcementsReport.Width, journeyIndicator.Rectangle.Bottom - lblSubTitle.Y);
				lblSubTitle.Alignment = CSD_Text_Alignment.CENTER_CENTER;

				CSDImage resultHolderBackground = new CSDImage();
				resultHolderBackground.Image = (UnityImage)AssetLoader.styleManager.DarkTint();
				// The band starts one padding below the indicator and stretches to the counter's
				// right edge. It is sized like the result band in the attack layout.
				resultHolderBackground.Position = new Point(InterfaceMgr.padding, journeyIndicator.Rectangle.Bottom + InterfaceMgr.padding);
				resultHolderBackground.Size = new Size(
					reinforcementsReport.Rectangle.Right - resultHolderBackground.X,
					(int)AssetLoader.styleManager.LabelTextSize() + InterfaceMgr.padding + InterfaceMgr.padding
				);
				addControl(resultHolderBackground);

				// The panel ends one padding below the band, replacing the 200 * UIScale height
				// set in getLayout.
				Height = resultHolderBackground.Rectangle.Bottom + InterfaceMgr.padding;

				if (btnUtility.Visible)
				{
					item.addReportButton(GFXLibrary.int_button_Q_normal, btnUtility.Text.Text, new CSDControl.CSD_ClickDelegate(utilityClick));
				}
			}
		}


	}
}
