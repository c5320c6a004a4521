/*
 * Presents a semi-transparent chooser of castle buildings or troops in a two-column grid, chosen
 * by placement type. PopulateChooser clears the grid and adds only the buildings the castle helper
 * allows. It shows an info label when some are still locked, or troop capacity in troop modes,
 * then resizes the panel to fit. Tapping an item first invokes the optional item-pressed delegate,
 * then sets up placement on the game engine's castle map and switches the touch interface to a
 * matching placement screen state. In troop modes a button toggles between normal troops and
 * reinforcements by re-populating.
 */
using UnityEngine;
using AssetLoading;
using Kingdoms;
using System.Drawing;
using System.Collections.Generic;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using CommonTypes;
using Action = System.Action;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;


namespace KingdomsUnity.Interface.TouchUIComponents{
	internal class TouchBuildChooser: Kingdoms.CustomSelfDrawPanel.CSDExtendingPanel
	{
		public CastlePlacementType CurrentPlacementType {get;private set;}
		
		const int ID_CastleLookoutTower = 11;
		const int ID_CastleMinorTower = 12;
		const int ID_CastleMajorTower = 13;
		const int ID_CastleGreatTower = 14;
		const int ID_CastleWoodenTower = 21;
		const int ID_CastleGuardHouse = 31;
		const int ID_CastleSmelter = 32;
		const int ID_CastleWooden = 33;
		const int ID_CastleStone = 34;
		const int ID_CastleMoat = 35;
		const int ID_CastleKillingPit = 36;
		const int ID_CastleStoneGateHouse = 37;
		const int ID_CastleWoodenGateHouse = 39;
		const int ID_CastleTurret = 41;
		const int ID_CastleBallista = 42;
		const int ID_CastleDefenceTunnel = 43;
		const int ID_CastleBombard = 44;
		const int ID_CastleOilPots = 75;
		
		const int UNIT_PEASANT = 70;
		const int UNIT_SOLDIER_SWORDSMAN = 71;
		const int UNIT_SOLDIER_ARCHER = 72;
		const int UNIT_SOLDIER_PIKEMAN = 73;
		const int UNIT_CAPTAIN = 85;
		
		Kingdoms.CustomSelfDrawPanel.CSDLabel m_infoLbl;
		Kingdoms.CustomSelfDrawPanel.CSDButton m_reinforcementsBtn;
		
		List<ChooserItem> m_items;
		System.Drawing.Size m_itemSize;
		int m_maxHeight;
		
		bool m_isDefending;
		
		CSD_ClickDelegate m_onItemPressedDelegate;
		
		public TouchBuildChooser(System.Drawing.Size size):base()
		{
			// The constructor height caps the height of non-troop layouts.
			m_maxHeight = size.Height;
			this.Size = size;
			this.CreateRounded();
			this.SetColor(AssetLoader.styleManager.DarkTextColor());
			this.Alpha=0.8f;
			this.setClickDelegate(null);
			m_items = new List<ChooserItem>();
			// Each cell is half the width and a fifth of the height, so a 400x500 chooser gets
			// 200x100 cells, and five rows fill the cap.
			m_itemSize = new System.Drawing.Size(Width/2, Height/5);
			
			
			m_infoLbl = Kingdoms.CustomSelfDrawPanel.CSDLabel.BodyText();
			m_infoLbl.Alignment = Kingdoms.CustomSelfDrawPanel.CSD_Text_Alignment.BOTTOM_CENTER;
			m_infoLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			m_infoLbl.Width = Width - InterfaceMgr.border * 2;
			m_infoLbl.Height = m_itemSize.Height/2;
			m_infoLbl.X=InterfaceMgr.border;
			m_infoLbl.Y = Height - m_infoLbl.Height - InterfaceMgr.border*2;
			m_infoLbl.Visible=false;
			
			addControl(m_infoLbl);
			
			// The reinforcements button gets its Y position only in PopulateChooser's troop branch
			// and stays hidden until then.
			m_reinforcementsBtn = Kingdoms.CustomSelfDrawPanel.CSDButton.StandardButton(Width - InterfaceMgr.border * 2, m_itemSize.Height/2);
			m_reinforcementsBtn.Text.Text = SK.Text("TOUCH_Z_UseReinforcements","Use Reinforcements");
			m_reinforcementsBtn.Text.FitTextOnRow();
			m_reinforcementsBtn.X = InterfaceMgr.border;
			m_reinforcementsBtn.Visible = false;
			addControl(m_reinforcementsBtn);
			
			
		}
		
		public void PopulateChooser(bool isDefending, CastlePlacementType placementType){
			// Each call rebuilds the chooser from scratch: it clears the items and resets the
			// label's visibility and font and the button's visibility.
			clearItems();
			m_infoLbl.Visible = false;
			m_infoLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(),System.Drawing.FontStyle.Underline);
			m_reinforcementsBtn.Visible = false;
			m_isDefending = isDefending;
			CurrentPlacementType=placementType;
			switch (CurrentPlacementType){					
				case CastlePlacementType.TutorialWalls:
					
					addBuildingItem(ID_CastleWooden, GFXLibrary.r_building_miltary_woodwall);
					
					break;
				case CastlePlacementType.WoodStructures:
					
					addBuildingItem(ID_CastleWooden, GFXLibrary.r_building_miltary_woodwall);
					addBuildingItem(ID_CastleWoodenGateHouse, GFXLibrary.r_building_miltary_gatehouse_wood);
					addBuildingItem(ID_CastleWoodenTower, GFXLibrary.r_building_miltary_woodtower);
					
					// Locked items are not added, so fewer than the three wood items means some
					// are still locked and the hint is shown.
					if (m_items.Count < 3){
						m_infoLbl.Text = "<b><i>More Sturctures to be Unlocked.</i></b>";
						m_infoLbl.FitTextInSize();
						m_infoLbl.Visible = true;
					}
					break;
				case CastlePlacementType.StoneStructures:
					addBuildingItem(ID_CastleStone, GFXLibrary.r_building_miltary_stonewall);
					addBuildingItem(ID_CastleStoneGateHouse, GFXLibrary.r_building_miltary_gatehouse);
					addBuildingItem(ID_CastleLookoutTower, GFXLibrary.r_building_miltary_lookouttower);
					addBuildingItem(ID_CastleMinorTower, GFXLibrary.r_building_miltary_smalltower);
					addBuildingItem(ID_CastleMajorTower, GFXLibrary.r_building_miltary_largetower);
					addBuildingItem(ID_CastleGreatTower, GFXLibrary.r_building_miltary_greattower);
					if (m_items.Count < 6){
						m_infoLbl.Text = "<b><i>More Sturctures to be Unlocked.</i></b>";
						m_infoLbl.FitTextInSize();
						m_infoLbl.Visible = true;
					}
					break;
				case CastlePlacementType.Defences:
					// With troops already placed, only oil pots are offered. Otherwise the full
					// defence list is offered, and oil pots are included only while no buildings
					// are placed.
					if (CastleItemsHelper.HasPlacedTroops()){
						addBuildingItem(ID_CastleOilPots, GFXLibrary.r_building_miltary_oilpots);
					}
					else{
						addBuildingItem(ID_CastleGuardHouse, GFXLibrary.r_building_miltary_guardhouse);
						addBuildingItem(ID_CastleSmelter, GFXLibrary.r_building_miltary_smelter);
						
						addBuildingItem(ID_CastleBallista, GFXLibrary.r_building_miltary_ballista);
						addBuildingItem(ID_CastleBombard, GFXLibrary.r_building_miltary_bombard);
						addBuildingItem(ID_CastleTurret, GFXLibrary.r_building_miltary_turrets);
						
						if (!CastleItemsHelper.HasPlacedBuildings()){
							addBuildingItem(ID_CastleOilPots, GFXLibrary.r_building_miltary_oilpots);
						}
						addBuildingItem(ID_CastleMoat, GFXLibrary.r_building_miltary_moat);
						addBuildingItem(ID_CastleKillingPit, GFXLibrary.r_building_miltary_killingpits);
						addBuildingItem(ID_CastleDefenceTunnel, GFXLibrary.r_building_miltary_tunnels);
						
					}
					// The full list holds eight items without oil pots and nine with them. If oil
					// pots are placeable and the count matches a reduced list (one item with
					// troops placed, eight with buildings placed), nothing is locked. In that case
					// break leaves the switch before the hint, and the layout code below still
					// runs.
					if (m_items.Count < 9){
						if (CastleItemsHelper.CanPlaceCastleItem(ID_CastleOilPots)){
							if (m_items.Count == 1 && CastleItemsHelper.HasPlacedTroops()) break;
							if (m_items.Count == 8 && CastleItemsHelper.HasPlacedBuildings()) break;						
						}
						
						
						m_infoLbl.Text = "<b><i>More Buildings to be Unlocked.</i></b>";
						m_infoLbl.FitTextInSize();
						m_infoLbl.Visible = true;
					}

					break;
				case CastlePlacementType.Troops:
					// Normal troop mode clears the reinforcement flag on the castle map, which
					// startPlacingTroops later passes on; the Reinforcements case sets it.
					GameEngine.Instance.Castle.PlacingReinforcement = false;
					addTroopItem(UNIT_PEASANT, GFXLibrary.r_building_miltary_peasent);
					addTroopItem(UNIT_SOLDIER_ARCHER, GFXLibrary.r_building_miltary_archer);
					addTroopItem(UNIT_SOLDIER_PIKEMAN, GFXLibrary.r_building_miltary_pikemen);
					addTroopItem(UNIT_SOLDIER_SWORDSMAN, GFXLibrary.r_building_miltary_swordsman);
					addTroopItem(UNIT_CAPTAIN, GFXLibrary.r_building_miltary_captain_normal);
					
					m_infoLbl.Visible = true;
					m_infoLbl.Text = SK.Text("CASTLEMAP_GUARD_HOUSE_CAPACITY","Guard House Capacity")+":\n"+GameEngine.Instance.Castle.countPlacedTroops()+"/"+GameEngine.Instance.Castle.getGuardHouseCapacity();
					m_infoLbl.FitTextInSize();
					m_reinforcementsBtn.Visible = true;
					m_reinforcementsBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
					// The button re-populates in reinforcement mode and reads m_isDefending at
					// click time.
					m_reinforcementsBtn.setClickDelegate(()=>{
						PopulateChooser(m_isDefending, CastlePlacementType.Reinforcements);
					});
					break;
				case CastlePlacementType.Reinforcements:
					GameEngine.Instance.Castle.PlacingReinforcement = true;
					addTroopItem(UNIT_PEASANT, GFXLibrary.r_building_miltary_peasent_green);
					addTroopItem(UNIT_SOLDIER_ARCHER, GFXLibrary.r_building_miltary_archer_green);
					addTroopItem(UNIT_SOLDIER_PIKEMAN, GFXLibrary.r_building_miltary_pikemen_green);
					addTroopItem(UNIT_SOLDIER_SWORDSMAN, GFXLibrary.r_building_miltary_swordsman_green);
					
					m_infoLbl.Visible = true;
					m_infoLbl.Text = SK.Text("CASTLEMAP_GUARD_HOUSE_CAPACITY","Guard House Capacity")+":\n"+ GameEngine.Instance.Castle.countPlacedTroops()+" / "+GameEngine.Instance.Castle.getGuardHouseCapacity();
					m_infoLbl.FitTextInSize();	
					m_reinforcementsBtn.Visible = true;
					// Reinforcement mode leaves out the captain, uses the green sprites and
					// colours the button as confirm; its click returns to normal troops.
					m_reinforcementsBtn.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
					m_reinforcementsBtn.setClickDelegate(()=>{
						PopulateChooser(m_isDefending, CastlePlacementType.Troops);
					});
					break;
			}
			
			if (CurrentPlacementType==CastlePlacementType.Troops || CurrentPlacementType == CastlePlacementType.Reinforcements){
				// Troop layouts are not capped. Rows are (count+1)/2, so five troops give three
				// rows, and the height is three cell heights plus the label and button heights.
				// The button sits at the bottom with the label just above it.
				int newHeight = m_itemSize.Height * ((m_items.Count+1)/2) + m_infoLbl.Height + m_reinforcementsBtn.Height;
				this.Size = new System.Drawing.Size(this.Size.Width, newHeight);
				m_reinforcementsBtn.Y = Height - m_reinforcementsBtn.Height - InterfaceMgr.border;
				m_infoLbl.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.BOTTOM_CENTER;
				m_infoLbl.Y = m_reinforcementsBtn.Rectangle.Top - m_infoLbl.Height;
			}
			else if (m_items.Count > 0){
				// Rows are capped at m_maxHeight, but the extra half row for a visible info label
				// is added after the cap, so the final height can exceed it. For example, 7 items
				// in 100px cells with a maximum of 500 give min(500,400)+50 = 450.
				int newHeight = System.Math.Min(m_maxHeight, m_itemSize.Height * ((m_items.Count+1)/2));
				if (m_infoLbl.Visible)newHeight += m_itemSize.Height/2;
				this.Size = new System.Drawing.Size(this.Size.Width, newHeight);
				m_infoLbl.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.BOTTOM_CENTER;
				m_infoLbl.Y = Height - m_infoLbl.Height - InterfaceMgr.border*2;
			}
			else {
				//new/empty chooser
				this.Size = new System.Drawing.Size(this.Size.Width, m_itemSize.Height);
				// With no items, the label, if shown, is centred in a single row.
				m_infoLbl.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
				m_infoLbl.Y = Height/2 - m_infoLbl.Height/2;
			}
		}
		
		
		public override void unityOverridableUpdate(Point parentLocation)
		{	
			// Forwards the per-frame update to each chooser item.
			foreach(ChooserItem item in m_items){
				item.Update();
			}
		}
		
		public void SetOnItemPressedDelegate(CSD_ClickDelegate onItemPressedDelegate){
			m_onItemPressedDelegate = onItemPressedDelegate;
		}
		
		ChooserItem addBuildingItem(int buildingID, BaseImage img){
			// Items that cannot be placed are skipped entirely, so m_items holds only placeable
			// entries and callers can compare its count against the full list size.
			if (!CastleItemsHelper.CanPlaceCastleItem(buildingID)) return null;
			CSD_ClickDelegate onClick = null;
			// In tutorial walls mode, every item switches straight to the automatic wall placement
			// state, whatever its ID.
			if (CurrentPlacementType == CastlePlacementType.TutorialWalls){
				onClick = ()=>{
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEAutoPlaceWalls());
				};
			}
			else if (buildingID == ID_CastleWooden
				||  buildingID == ID_CastleStone
				||	buildingID == ID_CastleMoat
				||	buildingID == ID_CastleKillingPit
				){
				// Walls, moats and killing pits share the wall placement flow, keyed by the
				// building ID each lambda captures.
				onClick = ()=>{
					startPlacingWalls(buildingID);
				};
			}
			else if (buildingID == ID_CastleOilPots){
				onClick = ()=>{
					startPlacingOilPots();
				};
			}
			else{
				//default building (not walls or oil pots)
				onClick = ()=>{
					startPlacingBuilding(buildingID);
				};
			}
			
			ChooserBuilding item = new ChooserBuilding(buildingID, img, m_itemSize,onClick);
			addItem(item);
			return item;
		}
		
		ChooserItem addTroopItem(int troopID, BaseImage img){
			// Troop items are added without a placeability check and receive the defending flag
			// set by PopulateChooser.
			ChooserTroop item= new ChooserTroop(troopID, img, m_itemSize, ()=>{
				startPlacingTroops(troopID);
			}, m_isDefending);
			addItem(item);
			return item;
		}
		
		void addItem(ChooserItem item){
			// Index n goes to column n%2 and row n/2. An odd count means the new item is alone in
			// its row, so it is centred horizontally. When a second item completes the row, the
			// first is moved back to x=0. With three items, the third is centred on row 1.
			item.Position = new System.Drawing.Point(m_itemSize.Width * (m_items.Count%2), m_itemSize.Height * (m_items.Count/2));
			this.addControl(item);
			m_items.Add(item);
			//adjust for two column stagger
			if (m_items.Count % 2 == 0){
				m_items[m_items.Count-2].X=0;	
			}
			else{
				item.X = Width/2 - item.Width /2;
			}
		}
		
		void clearItems(){
			foreach(ChooserItem item in m_items){
				// Items are removed as child controls before the list is cleared, so old items do
				// not remain in the control tree.
				this.removeControl(item);
			}
			m_items.Clear();
		}
		
		void startPlacingWalls(int id){
			if (m_onItemPressedDelegate!=null){
				m_onItemPressedDelegate();
			}
			// Any element currently being placed is stopped before the new placement starts at the
			// screen centre with a 1x1 brush.
			GameEngine.Instance.Castle.stopPlaceElement();
			GameEngine.Instance.Castle.CurrentBrushSize = CastleMap.BrushSize.BRUSH_1X1;
			GameEngine.Instance.Castle.BeginPlacementScreenCenter(id);
			
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceWalls());
		}
		
		void startPlacingBuilding(int buildingID){
			if (m_onItemPressedDelegate!=null){
				m_onItemPressedDelegate();
			}
			GameEngine.Instance.Castle.stopPlaceElement();
			// Records the building on the castle map before its placement starts at the screen
			// centre.
			GameEngine.Instance.Castle.LastPlacedBuilding = buildingID;
			GameEngine.Instance.Castle.BeginPlacementScreenCenter(buildingID);
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceCastleDefence());
		}
		
		void startPlacingOilPots(){
			// Unlike the other start methods, this neither invokes the item-pressed delegate nor
			// prepares the castle map; it only switches state.
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceOilPots());
		}
		
		void startPlacingTroops(int troopID){
			if (m_onItemPressedDelegate!=null){
				m_onItemPressedDelegate();
			}
			CastleMap cMap = GameEngine.Instance.Castle;
			// Any positive ID deselects the current regiment before the capacity check.
			if (troopID>0)cMap.DeselectRegiment();
			// At or above capacity, the alert is shown and placement is abandoned, although the
			// item-pressed delegate has already run.
			if (cMap.countPlacedTroops() >= cMap.getGuardHouseCapacity()){
				InterfaceMgr.Instance.showAlert(SK.Text("Touch_GuardHouseCapReached", "Guard House capacity reached"));
				return;
			}
			cMap.startPlacingTroops(troopID, GameEngine.Instance.Castle.PlacingReinforcement);
			// The captain and IDs 89 and 109 get a single-tile brush; every other troop is placed
			// with a 3x3 brush.
			if (troopID == UNIT_CAPTAIN || troopID==89 || troopID==109)
				cMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_1X1;
			else
				cMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_3X3;
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceDefensiveTroops());
		}

	}
}
