/*
 * Lays out a battle report as a vertical stack inside its list row. The base panel's main and
 * secondary labels are hidden. The attacker troop counter comes first, then the subtitle, then the
 * defender troop counter, then a dark tinted band that holds the result label. Three action
 * buttons are then added to the owning list item. The fields read here, such as attackersRemaining
 * and lblResult, belong to the base panel and are used as they stand when layout runs.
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
		private class AttackReportLayout : AttackReportPanelDerived
		{			
			public AttackReportLayout()
			{
			}
			public override void layout(GetReport_ReturnType returnData, ReportVerticalListItem item)
			{
				lblMainText.Visible = false;
				lblSecondaryText.Visible = false;

				ReportTroopCounter attackingForcesReport = new ReportTroopCounter();
				attackingForcesReport.Position = new Point(InterfaceMgr.padding, 0);
				// Each cell shows remaining over initial for one troop type. For example, 40
				// archers left of 100 sent reads "40/100".
				attackingForcesReport.setValues(
					attackersRemaining.peasants.ToString() + "/" + attackersInitial.peasants.ToString(),
					attackersRemaining.archers.ToString() + "/" + attackersInitial.archers.ToString(),
					attackersRemaining.pikemen.ToString() + "/" + attackersInitial.pikemen.ToString(),
					attackersRemaining.swordsmen.ToString() + "/" + attackersInitial.swordsmen.ToString(),
					attackersRemaining.catapults.ToString() + "/" + attackersInitial.catapults.ToString(),
					attackersRemaining.captains.ToString() + "/" + attackersInitial.captains.ToString()
				);
				addControl(attackingForcesReport);


				ReportTroopCounter defendingForcesReport = new ReportTroopCounter();
				// The defender counter starts one padding below the attacker counter, which leaves
				// a padding-high gap for the subtitle.
				defendingForcesReport.Position = new Point(InterfaceMgr.padding, attackingForcesReport.Rectangle.Bottom + InterfaceMgr.padding);
				defendingForcesReport.setValues(
					defendersRemaining.peasants.ToString() + "/" + defendersInitial.peasants.ToString(),
					defendersRemaining.archers.ToString() + "/" + defendersInitial.archers.ToString(),
					defendersRemaining.pikemen.ToString() + "/" + defendersInitial.pikemen.ToString(),
					defendersRemaining.swordsmen.ToString() + "/" + defendersInitial.swordsmen.ToString(),
					defendersRemaining.catapults.ToString() + "/" + defendersInitial.catapults.ToString(),
					defendersRemaining.captains.ToString() + "/" + defendersInitial.captains.ToString()
				);
				addControl(defendingForcesReport);

				// Position must be set before the next line reads lblSubTitle.Y. With an attacker
				// bottom of 120 and padding 10, the subtitle sits at Y 120 and gets height 130 -
				// 120 = 10, which exactly fills the gap.
				lblSubTitle.Position = new Point(attackingForcesReport.X, attackingForcesReport.Rectangle.Bottom);
				lblSubTitle.Size = new Size(attackingForcesReport.Width, defendingForcesReport.Rectangle.Top - lblSubTitle.Y);
				lblSubTitle.Alignment = CSD_Text_Alignment.CENTER_CENTER;

				CSDImage resultHolderBackground = new CSDImage();
				resultHolderBackground.Image = (UnityImage)AssetLoader.styleManager.DarkTint();
				resultHolderBackground.Position = new Point(InterfaceMgr.padding, defendingForcesReport.Rectangle.Bottom + InterfaceMgr.padding);
				// The band runs from the left padding to the defender counter's right edge. Its
				// height is the label text size plus two paddings, so a text size of 20 with
				// padding 8 gives 36.
				resultHolderBackground.Size = new Size(
					defendingForcesReport.Rectangle.Right - resultHolderBackground.X,
					(int)AssetLoader.styleManager.LabelTextSize() + InterfaceMgr.padding + InterfaceMgr.padding
				);
				addControl(resultHolderBackground);

				// The position is (0,0) because it is taken relative to the band, which the label
				// is moved into below.
				lblResult.Position = new Point(0, 0);
				lblResult.Size = new Size(resultHolderBackground.Width, resultHolderBackground.Height);
				lblResult.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(),FontStyle.Underline);
				lblResult.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				lblResult.Color = AssetLoader.styleManager.LightTextColor();
				// When the target village text is not empty, it is placed above the result text,
				// separated by "\n\r".
				if (lblTargetVillageInfo.Text != string.Empty)
				{
					lblResult.Text = lblTargetVillageInfo.Text + "\n\r" + lblResult.Text;
				}
				removeControl(lblResult);//remove from the panel that holds the report (this one) so we can put it in the backgronud image which will make things more neat
				resultHolderBackground.addControl(lblResult);

				// These buttons are added to the list item rather than to this panel, and all of
				// them go through addReportButton.
				item.addReportButton(GFXLibrary.TouchPlay, SK.Text("TOUCH_X_Battle", "Battle"       ), new CSDControl.CSD_ClickDelegate(viewBattleClick));
				item.addReportButton(GFXLibrary.TouchRead, SK.Text("TOUCH_X_Result", "Result"       ), new CSDControl.CSD_ClickDelegate(viewResultClick));
				item.addReportButton(GFXLibrary.TouchMapTarget, SK.Text("TOUCH_X_Find", "Find"), new CSDControl.CSD_ClickDelegate(utilityClick));

				// This replaces the provisional 200 * UIScale height set in getLayout and ends the
				// panel two paddings below the result band.
				Height = resultHolderBackground.Rectangle.Bottom + InterfaceMgr.padding + InterfaceMgr.padding;
			}
		}


	}
}
