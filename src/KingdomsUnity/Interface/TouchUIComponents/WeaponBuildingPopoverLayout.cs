/*
 * Extends the industry building popover for weapon-producing buildings. Its resource panel gets
 * three stacked lines: the village's daily output of that weapon, a status line, and the cost per
 * item with icons for the resources it uses. The constructor adds the icon and the three labels,
 * then calls updateValues once; updateValues is private and only the constructor calls it.
 * updateValues reads the armoury levels and the capped stock limit. Then, for each of five
 * building types, it picks one status: armoury full, a countdown to the next finished item, or a
 * cancel-coloured warning that names the short stockpile resource.
 */
using System;
using Kingdoms;
using System.Drawing;
using Kingdoms.CustomSelfDrawPanel;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public class WeaponBuildingPopoverLayout: IndustryBuildingPopoverLayout
	{
		private CSDLabel resourcePerDayLabel;
		private CSDLabel resourceProductionLabel;
		private CSDLabel resourceCostLabel;
		
		public WeaponBuildingPopoverLayout(VillageMapBuilding building) : base(building)
		{
			CSDImage resourceImage = new CSDImage();
			resourceImage.Image = (UnityImage)GFXLibrary.getCommodity64DSImage(m_building.buildingType);
			resourceImage.Size = InterfaceMgr.IconSize * 2;
			resourcePanel.addControl(resourceImage);
			// The icon is right-aligned inside the panel, inset by the border, and centred
			// vertically.
			resourceImage.centerVertically(resourcePanel.Width - resourceImage.Width - InterfaceMgr.border);
			
			
			resourcePerDayLabel = CSDLabel.LabelText();
			resourcePerDayLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			resourcePerDayLabel.SetColor(AssetLoader.styleManager.LightTextColor());
			resourcePerDayLabel.Text = CommonTypes.SK.Text("ReportDeleting_All", "All") + " " + CommonTypes.SK.Text("VillageMapPanel_Buildings", "Buildings") + ": ";
			// The three labels each take a third of the panel height: totals at the top (dropped
			// by the border), status in the middle, cost at the bottom (raised by the border).
			resourcePerDayLabel.Size = new Size(resourcePanel.Width - InterfaceMgr.padding * 2, resourcePanel.Height / 3);
			resourcePerDayLabel.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
			resourcePanel.addControl(resourcePerDayLabel);
			
			resourceProductionLabel = CSDLabel.LabelText();
			resourceProductionLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			resourceProductionLabel.SetColor(AssetLoader.styleManager.LightTextColor());
			// The status label gets no text here; updateValues sets it only in the branches that
			// have something to report.
			resourceProductionLabel.Size = new Size(resourcePanel.Width - InterfaceMgr.padding * 2, resourcePanel.Height / 3);
			resourceProductionLabel.Position = new Point(InterfaceMgr.padding, resourcePanel.Height / 3);
			resourcePanel.addControl(resourceProductionLabel);
			
			resourceCostLabel = CSDLabel.LabelText();
			resourceCostLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			resourceCostLabel.SetColor(AssetLoader.styleManager.LightTextColor());
			// This text stays only when the building type matches none of the switch cases in
			// updateValues.
			resourceCostLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Cost_Each", "Cost Each") + ": xxxx";
			// Only the height is set; the icon positions in updateValues are computed from this
			// label's right edge.
			resourceCostLabel.Height = resourcePanel.Height / 3;
			resourceCostLabel.Position = new Point(InterfaceMgr.padding,resourcePanel.Height * 2 / 3 - InterfaceMgr.border);
			resourcePanel.addControl(resourceCostLabel);
			
			updateValues(building);
		}
		
		/// <summary>
		/// Works out every figure from the game state at the time of the call, which is when the
		/// popover is built.
		/// </summary>
		void updateValues(VillageMapBuilding building)
		{
			VillageMap.ArmouryLevels levs = new VillageMap.ArmouryLevels();
			VillageMap village = GameEngine.Instance.Village;
			// levs is passed to getArmouryLevels and then read for each weapon's current level and
			// the count still to make.
			village.getArmouryLevels(levs);
			
			double resourceCap = 0;

			// The cap comes from research data for this building type and is then scaled by a card
			// multiplier; a weapon whose level reaches it shows Armoury Full.
			resourceCap = GameEngine.Instance.World.UserResearchData.getResourceCap(GameEngine.Instance.LocalWorldData, m_building.buildingType);
			resourceCap *= CommonTypes.CardTypes.getResourceCapMultiplier(m_building.buildingType, GameEngine.Instance.cardsManager.UserCardData);
			
			double resourcePerDay = 0;
			// The daily total stays 0 unless the building has a positive server rate.
			if (building.serverCalcRate > 0)
			{
				resourcePerDay = GameEngine.Instance.Village.getWeaponsPerDayValue(building);
			}

			// Created once per call and attached to the cost label by whichever case matches; an
			// unmatched type leaves it unattached.
			CSDImage img = new CSDImage();
			switch (building.buildingType)
			{
				case 29:
					// The full check runs first, so a full armoury reports Armoury Full even while
					// production is running.
					if (resourceCap <= levs.bowsLevel)
					{
						resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Armoury_Full", "Armoury Full");
					}
					else if (levs.bowsLeftToMake > 0 && 0 < village.m_productionRate_Bows)
					{
						DateTime currTime = VillageMap.getCurrentServerTime();
						
						DateTime endTime = village.m_productionEnd_Bows;
						DateTime prevTime = endTime;
						// The rate is treated as items per second, since its inverse becomes a
						// seconds count: 0.01 gives a 100-second interval, and the int cast
						// truncates, so 0.3 gives 3 seconds rather than 3.33.
						double timeLength = 1 / village.m_productionRate_Bows;
						TimeSpan adjustment = new TimeSpan(0, 0, - (int)timeLength);
						// Steps back from the end of production one interval at a time, leaving
						// endTime at the earliest step still after now. E.g. end at now + 250 s
						// with a 100 s interval: prevTime goes 250, 150, 50, -50, so endTime stops
						// at now + 50.
						while(prevTime > currTime)
						{
							endTime = prevTime;
							prevTime = prevTime.Add(adjustment);
						}
						
						int secondsRemaining = (int)(endTime - currTime).TotalSeconds;
						// If production already ended, the loop never runs, the difference is
						// negative, and it is clamped to 0.
						if (secondsRemaining < 0)
						{
							secondsRemaining = 0;
						}
						
						resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Next_ready", "Next Ready") + ": " + VillageMap.createBuildTimeString(secondsRemaining);
					}
					else if (0 < village.m_productionRate_Bows)
					{
						VillageMap.StockpileLevels stockLeveles = new VillageMap.StockpileLevels();
						village.getStockpileLevels(stockLeveles);
						// Bows are checked against the wood stockpile and their per-item wood
						// cost.
						if (stockLeveles.woodLevel < GameEngine.Instance.LocalWorldData.weaponCost_Bow)
						{
							resourceProductionLabel.SetColor(AssetLoader.styleManager.ButtonCancelColor());
							resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Requires", "Requires");
							resourceProductionLabel.Text += " " + CommonTypes.SK.Text("ResourceTypeWood", "Wood") + "!";
						}
					}
					// The cost line is set whichever status branch ran.
					resourceCostLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Cost_Each", "Cost Each") + ": " + GameEngine.Instance.LocalWorldData.weaponCost_Bow.ToString();
					img.Image = (UnityImage)GFXLibrary.com_64_wood_DS;
					img.Size = new Size(resourceCostLabel.Height, resourceCostLabel.Height);
					resourceCostLabel.addControl(img);
					// The icon's x is the label's right edge less half the icon width, so the icon
					// straddles that edge.
					img.centerVertically(resourceCostLabel.Rectangle.Right - img.Width / 2);
					break;
					
				// Pikes follow the same steps as bows, using the pike levels, production fields
				// and cost, and are also checked against wood.
				case 28:
					if (resourceCap <= levs.pikesLevel)
					{
						resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Armoury_Full", "Armoury Full");
					}
					else if (levs.pikesLeftToMake > 0 && 0 < village.m_productionRate_Pikes)
					{
						DateTime currTime = VillageMap.getCurrentServerTime();
						
						DateTime endTime = village.m_productionEnd_Pikes;
						DateTime prevTime = endTime;
						// Same interval walk as for bows, on the pike production end and rate.
						double timeLength = 1 / village.m_productionRate_Pikes;
						TimeSpan adjustment = new TimeSpan(0, 0, - (int)timeLength);
						while(prevTime > currTime)
						{
							endTime = prevTime;
							prevTime = prevTime.Add(adjustment);
						}
						
						int secondsRemaining = (int)(endTime - currTime).TotalSeconds;
						if (secondsRemaining < 0)
						{
							secondsRemaining = 0;
						}
						
						resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Next_ready", "Next Ready") + ": " + VillageMap.createBuildTimeString(secondsRemaining);
					}
					else if (0 < village.m_productionRate_Pikes)
					{
						VillageMap.StockpileLevels stockLeveles = new VillageMap.StockpileLevels();
						village.getStockpileLevels(stockLeveles);
						if (stockLeveles.woodLevel < GameEngine.Instance.LocalWorldData.weaponCost_Pike)
						{
							resourceProductionLabel.SetColor(AssetLoader.styleManager.ButtonCancelColor());
							resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Requires", "Requires");
							resourceProductionLabel.Text += " " + CommonTypes.SK.Text("ResourceTypeWood", "Wood") + "!";
						}
					}
					resourceCostLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Cost_Each", "Cost Each") + ": " + GameEngine.Instance.LocalWorldData.weaponCost_Pike.ToString();
					img.Image = (UnityImage)GFXLibrary.com_64_wood_DS;
					img.Size = new Size(resourceCostLabel.Height, resourceCostLabel.Height);
					resourceCostLabel.addControl(img);
					img.centerVertically(resourceCostLabel.Rectangle.Right - img.Width / 2);
					break;
					
				// Swords follow the bow steps too, but their shortage check and cost icon use
				// iron.
				case 30:
					if (resourceCap <= levs.swordsLevel)
					{
						resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Armoury_Full", "Armoury Full");
					}
					else if (levs.swordsLeftToMake > 0 && 0 < village.m_productionRate_Swords)
					{
						DateTime currTime = VillageMap.getCurrentServerTime();
						
						DateTime endTime = village.m_productionEnd_Swords;
						DateTime prevTime = endTime;
						double timeLength = 1 / village.m_productionRate_Swords;
						TimeSpan adjustment = new TimeSpan(0, 0, - (int)timeLength);
						while(prevTime > currTime)
						{
							endTime = prevTime;
							prevTime = prevTime.Add(adjustment);
						}
						
						int secondsRemaining = (int)(endTime - currTime).TotalSeconds;
						if (secondsRemaining < 0)
						{
							secondsRemaining = 0;
						}
						
						resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Next_ready", "Next Ready") + ": " + VillageMap.createBuildTimeString(secondsRemaining);
					}
					else if (0 < village.m_productionRate_Swords)
					{
						VillageMap.StockpileLevels stockLeveles = new VillageMap.StockpileLevels();
						village.getStockpileLevels(stockLeveles);
						if (stockLeveles.ironLevel < GameEngine.Instance.LocalWorldData.weaponCost_Sword)
						{
							resourceProductionLabel.SetColor(AssetLoader.styleManager.ButtonCancelColor());
							resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Requires", "Requires");
							resourceProductionLabel.Text += " " + CommonTypes.SK.Text("ResourceType_Iron", "Iron") + "!";
						}
					}
					resourceCostLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Cost_Each", "Cost Each") + ": " + GameEngine.Instance.LocalWorldData.weaponCost_Sword.ToString();
					img.Image = (UnityImage)GFXLibrary.com_64_iron_DS;
					img.Size = new Size(resourceCostLabel.Height, resourceCostLabel.Height);
					resourceCostLabel.addControl(img);
					img.centerVertically(resourceCostLabel.Rectangle.Right - img.Width / 2);
					
					break;
					
				// Armour matches the sword branch, checked against iron with the armour cost.
				case 31:
					if (resourceCap <= levs.armourLevel)
					{
						resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Armoury_Full", "Armoury Full");
					}
					else if (levs.armourLeftToMake > 0 && 0 < village.m_productionRate_Armour)
					{
						DateTime currTime = VillageMap.getCurrentServerTime();
						
						DateTime endTime = village.m_productionEnd_Armour;
						DateTime prevTime = endTime;
						double timeLength = 1 / village.m_productionRate_Armour;
						TimeSpan adjustment = new TimeSpan(0, 0, - (int)timeLength);
						while(prevTime > currTime)
						{
							endTime = prevTime;
							prevTime = prevTime.Add(adjustment);
						}
						
						int secondsRemaining = (int)(endTime - currTime).TotalSeconds;
						if (secondsRemaining < 0)
						{
							secondsRemaining = 0;
						}
						
						resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Next_ready", "Next Ready") + ": " + VillageMap.createBuildTimeString(secondsRemaining);
					}
					else if (0 < village.m_productionRate_Armour)
					{
						VillageMap.StockpileLevels stockLeveles = new VillageMap.StockpileLevels();
						village.getStockpileLevels(stockLeveles);
						if (stockLeveles.ironLevel < GameEngine.Instance.LocalWorldData.weaponCost_Armour)
						{
							resourceProductionLabel.SetColor(AssetLoader.styleManager.ButtonCancelColor());
							resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Requires", "Requires");
							resourceProductionLabel.Text += " " + CommonTypes.SK.Text("ResourceType_Iron", "Iron") + "!";
						}
					}
					resourceCostLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Cost_Each", "Cost Each") + ": " + GameEngine.Instance.LocalWorldData.weaponCost_Armour.ToString();
					img.Image = (UnityImage)GFXLibrary.com_64_iron_DS;
					img.Size = new Size(resourceCostLabel.Height, resourceCostLabel.Height);
					resourceCostLabel.addControl(img);
					img.centerVertically(resourceCostLabel.Rectangle.Right - img.Width / 2);
					break;
					
				// Catapults use two costs, wood against weaponCost_Catapult and stone against
				// weaponCost_Catapult2, and the warning can name either or both.
				case 32:
					if (resourceCap <= levs.catapultsLevel)
					{
						resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Armoury_Full", "Armoury Full");
					}
					else if (levs.catapultsLeftToMake > 0 && 0 < village.m_productionRate_Catapults)
					{
						DateTime currTime = VillageMap.getCurrentServerTime();
						
						DateTime endTime = village.m_productionEnd_Catapults;
						DateTime prevTime = endTime;
						double timeLength = 1 / village.m_productionRate_Catapults;
						TimeSpan adjustment = new TimeSpan(0, 0, - (int)timeLength);
						while(prevTime > currTime)
						{
							endTime = prevTime;
							prevTime = prevTime.Add(adjustment);
						}
						
						int secondsRemaining = (int)(endTime - currTime).TotalSeconds;
						if (secondsRemaining < 0)
						{
							secondsRemaining = 0;
						}
						
						resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Next_ready", "Next Ready") + ": " + VillageMap.createBuildTimeString(secondsRemaining);
					}
					else if (0 < village.m_productionRate_Catapults)
					{
						VillageMap.StockpileLevels stockLeveles = new VillageMap.StockpileLevels();
						village.getStockpileLevels(stockLeveles);
						// requiresSet lets the stone check either start the warning or append to
						// it after Wood, and decides whether the closing ! is added; when both are
						// short the English text reads Requires Wood&Stone!
						bool requiresSet = false;
						if (stockLeveles.woodLevel < GameEngine.Instance.LocalWorldData.weaponCost_Catapult)
						{
							resourceProductionLabel.SetColor(AssetLoader.styleManager.ButtonCancelColor());
							resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Requires", "Requires") + " ";
							resourceProductionLabel.Text += CommonTypes.SK.Text("ResourceTypeWood", "Wood");
							requiresSet = true;
						}
						if (stockLeveles.stoneLevel < GameEngine.Instance.LocalWorldData.weaponCost_Catapult2)
						{
							resourceProductionLabel.SetColor(AssetLoader.styleManager.ButtonCancelColor());
							if(!requiresSet)
								resourceProductionLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Requires", "Requires") + " ";
							else
								resourceProductionLabel.Text += "&";
							resourceProductionLabel.Text += CommonTypes.SK.Text("ResourceType_Stone", "Stone");
							requiresSet = true;
						}
						if(requiresSet)
							resourceProductionLabel.Text += "!";
					}
					// Only the wood cost figure is printed, but both resource icons are attached.
					resourceCostLabel.Text = CommonTypes.SK.Text("VillageMapPanel_Cost_Each", "Cost Each") + ": " + GameEngine.Instance.LocalWorldData.weaponCost_Catapult.ToString();
					img.Image = (UnityImage)GFXLibrary.com_64_wood_DS;
					img.Size = new Size(resourceCostLabel.Height, resourceCostLabel.Height);
					resourceCostLabel.addControl(img);
					img.centerVertically(resourceCostLabel.Rectangle.Right - img.Width / 2);
					CSDImage img2 = new CSDImage();
					img2.Image = (UnityImage)GFXLibrary.com_64_stone_DS;
					img2.Size = new Size(resourceCostLabel.Height, resourceCostLabel.Height);
					resourceCostLabel.addControl(img2);
					// The stone icon starts one padding past the label's right edge, to the right
					// of where the wood icon starts.
					img2.centerVertically(resourceCostLabel.Rectangle.Right + InterfaceMgr.padding);

					break;
			}
			
			// Written for every building type; it shows 0 when the server rate is not positive.
			resourcePerDayLabel.Text = CommonTypes.SK.Text("ReportDeleting_All", "All");
			resourcePerDayLabel.Text += " " + CommonTypes.SK.Text("VillageMapPanel_Buildings", "Buildings") + ": " + VillageMap.createShortQuantityString(resourcePerDay);
		}
	}
}
