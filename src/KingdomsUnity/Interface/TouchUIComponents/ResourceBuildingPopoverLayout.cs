/*
 * Extends the industry building popover with two daily production figures: what the selected
 * building makes per day, and what all buildings of that type in the village make per day, next to
 * the commodity icon for the type. The constructor splits resourcePanel, which comes from the base
 * layout, into a top and a bottom half for the two labels. It then places the icon and calls
 * updateValues once. updateValues is private and only the constructor calls it, so the figures
 * reflect the moment the popover is built.
 */
using Kingdoms;
using System.Drawing;
using Kingdoms.CustomSelfDrawPanel;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public class ResourceBuildingPopoverLayout: IndustryBuildingPopoverLayout
	{
		private CSDLabel resourceThis;
		private CSDLabel resourceAll;
		
		public ResourceBuildingPopoverLayout(VillageMapBuilding building) : base(building)
		{
			resourceThis = CSDLabel.LabelText();
			resourceThis.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			resourceThis.SetColor(AssetLoader.styleManager.LightTextColor());
			resourceThis.Text = CommonTypes.SK.Text("VillageMapPanel_This_Building", "This Building") + ": ";
			// Each label is the panel width less padding on both sides and half the panel height;
			// resourceAll is placed in the lower half.
			resourceThis.Size = new Size(resourcePanel.Width - InterfaceMgr.padding * 2, resourcePanel.Height / 2);
			resourceThis.Position = new Point(InterfaceMgr.padding, 0);
			resourcePanel.addControl(resourceThis);
			
			resourceAll = CSDLabel.LabelText();
			resourceAll.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			resourceAll.SetColor(AssetLoader.styleManager.LightTextColor());
			resourceAll.Text = CommonTypes.SK.Text("ReportDeleting_All", "All") + " " + CommonTypes.SK.Text("VillageMapPanel_Buildings", "Buildings") + ": ";
			resourceAll.Size = new Size(resourcePanel.Width - InterfaceMgr.padding * 2, resourcePanel.Height / 2);
			resourceAll.Position = new Point(InterfaceMgr.padding, resourcePanel.Height / 2);
			resourcePanel.addControl(resourceAll);
			
			CSDImage resourceImage = new CSDImage();
			resourceImage.Image = (UnityImage)GFXLibrary.getCommodity64DSImage(m_building.buildingType);
			resourceImage.Size = InterfaceMgr.IconSize * 2;
			resourcePanel.addControl(resourceImage);
			// A left edge at panel width minus icon width puts the icon flush with the panel's
			// right side.
			resourceImage.centerVertically(resourcePanel.Width - resourceImage.Width);
			
			updateValues(building);
		}
		
		void updateValues(VillageMapBuilding building)
		{
			double productionRate = 0;
			double resourcePerDay = 0;
	
			// Types not listed keep both values at 0, so both labels show the zero figure.
			switch (building.buildingType)
			{
				case 6:
				case 7:
				case 8:
				case 9:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 21:
				case 22:
				case 23:
				case 24:
				case 25:
				case 26:
				case 33:
					// The positive check keeps the division below away from a zero divisor; e.g. a
					// calcRate of 300 gives 86400 / 300 = 288 before payload scaling.
					if (building.calcRate > 0)
					{
						productionRate = 86400 / building.calcRate;
						
						var allCards = GameEngine.Instance.cardsManager.UserCardData;
						double payloadSize = CommonTypes.CardTypes.adjustPayloadSize(allCards, GameEngine.Instance.LocalWorldData.getPayloadSize(building.buildingType), building.buildingType);
						productionRate *= payloadSize;
					}

					// Without a loaded village the total stays 0.
					if(GameEngine.Instance.Village != null)
						resourcePerDay = GameEngine.Instance.Village.getResourceProductionPerDay(building.buildingType);
					break;
			}
			
			resourceThis.Text = CommonTypes.SK.Text("VillageMapPanel_This_Building", "This Building") + ": " + VillageMap.createShortQuantityString(productionRate);
			resourceAll.Text = CommonTypes.SK.Text("ReportDeleting_All", "All") + " " + CommonTypes.SK.Text("VillageMapPanel_Buildings", "Buildings") + ": " + VillageMap.createShortQuantityString(resourcePerDay);
		}
	}
}
