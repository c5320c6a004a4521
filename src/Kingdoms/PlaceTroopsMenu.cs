/*
 * Builds a horizontal tile menu for placing troops on a castle map, for either attacker setup or
 * defender layout. populatePlaceTroopsMenu must run first: it stores the CastleMap that every
 * later handler uses and rebuilds the buttons. A troop button click goes through selectTroopType,
 * which starts placement on the map and then calls highlightTile. highlightTile marks the chosen
 * button and switches its click delegate to deselect. updateCount relabels the buttons from a
 * TroopCount, matching each button's Data id to a field. The brush button cycles the map's brush
 * through 1x1, 3x3 and 5x5.
 */
using System.Collections.Generic;
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace Kingdoms
{
    internal class PlaceTroopsMenu : HorizontalTileMenu
    {
        /// <summary>
        /// A single instance is created here and reconfigured in place by updateBrushButton each
        /// time the brush changes.
        /// </summary>
        private TouchSmallButton brushButton = new TouchSmallButton();
		private CastleMap castleMap;

		#region Components
        /// <summary>
        /// Holds only the troop and captain buttons, whose Data is a unit id. The list is rebuilt
        /// on each populate, and updateCount and highlightTile walk only these buttons.
        /// </summary>
        List<KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchArtButton> placeTroopButtons;
        /// <summary>
        /// Created only when defending. updateCount checks it for null before recolouring it.
        /// </summary>
        CustomSelfDrawPanel.CSDButton reinforcements;
        /// <summary>
        /// Created only outside attacker setup. It shows guard house capacity, and updateCount
        /// refreshes it when it is set.
        /// </summary>
        KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchResourceDisplay capacity;
        #endregion

		public PlaceTroopsMenu()
        {
			shorten(0);
        }
		
		public void populatePlaceTroopsMenu(CommonTypes.TroopCount placeable, CastleMap castle, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate confirmDelegate, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate closeMenuDelegate, bool defending)
		{
			castleMap = castle;

			// Clearing happens before the village check, so a missing village leaves the menu
			// empty rather than stale.
			MenuContent.clearControls();
			clearTopRow();
			VillageMap village = GameEngine.Instance.Village;
			
			if (village == null)
				return;
			// The brush is reset to 5x5 on every populate, before addBrushSizeButton reads it, so
			// the button starts out showing 5x5.
			castle.CurrentBrushSize = CastleMap.BrushSize.BRUSH_5X5;
			
			placeTroopButtons = new List<KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchArtButton>();

			// A Back button is added only when the caller gives a close delegate.
			if(closeMenuDelegate!=null)
			{
				TouchSmallButton button = new TouchSmallButton();
				button.ImageNorm = GFXLibrary.TouchArrowDown;
				button.Size = InterfaceMgr.minButtonSize;
				button.addLabel(CommonTypes.SK.Text("FORUMS_Back", "Back"));
				button.setClickDelegate(closeMenuDelegate);
				addOption(button);
			}
			
			if (defending)//our castle
			{
				reinforcements = new CustomSelfDrawPanel.CSDButton();
				// The button is as wide as three minimum-size buttons.
				reinforcements.SetAsWideCircle(InterfaceMgr.minButtonSize.Width*3);
				reinforcements.Text.Text = CommonTypes.SK.Text("GENERIC_Reinforcements", "Reinforcements");
				reinforcements.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(toggleReinforcements));
				addResource(reinforcements);
			}
			
			addBrushSizeButton(castleMap.CurrentBrushSize);

		// Attacker setup uses ids 90 to 94 and 100, and the defender layout uses 70 to 73 and 85.
		// These ids are stored in each button's Data, passed to CastleMap as the piece type, and
		// matched in updateCount.
		if(GameEngine.Instance.GameDisplayModeSubMode==GameEngine.GameDisplaySubModes.SUBMODE_CASTLE_ATTACKER_SETUP)
			{
				addDeleteButton(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(deleteSelected));
							
				addSmallTroopButton(90, GFXLibrary.Btn_Peasant, placeable.peasants, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
				
				addSmallTroopButton(92, GFXLibrary.Btn_Archer, placeable.archers, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
				addSmallTroopButton(93, GFXLibrary.Btn_Pikeman, placeable.pikemen, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
				
				addSmallTroopButton(91, GFXLibrary.Btn_Swordsman, placeable.swordsmen, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
				addSmallTroopButton(94, GFXLibrary.Btn_Catapult, placeable.catapults, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
				
				// The captain button opens the captain power screen instead of starting placement
				// directly.
				addSmallTroopButton(100, GFXLibrary.Btn_Captain, placeable.captains, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(pickCaptainPower));
				
				// The confirm button goes into the resource area through addResource, unlike the
				// troop options.
				addConfirmButton(confirmDelegate);
			}
			else
			{
				addDeleteButton(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(deleteSelected));
				
				addSmallTroopButton(70, GFXLibrary.Btn_Peasant, placeable.peasants, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
				
				addSmallTroopButton(72, GFXLibrary.Btn_Archer, placeable.archers, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
				addSmallTroopButton(73, GFXLibrary.Btn_Pikeman, placeable.pikemen, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
				
				addSmallTroopButton(71, GFXLibrary.Btn_Swordsman, placeable.swordsmen, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
			   
				addSmallTroopButton(85, GFXLibrary.Btn_Captain, placeable.captains, new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
				capacity = new TouchResourceDisplay(new GameResource[1]{GameResource.GUARDHOUSE_CAPACITY});
				addResource(capacity);
			}
		}

		void toggleReinforcements()
		{
			// After flipping the flag, updateCount is fed the remaining placeable defenders. This
			// refreshes the labels and the reinforcements button colour for the new mode.
			GameEngine.Instance.Castle.PlacingReinforcement = !GameEngine.Instance.Castle.PlacingReinforcement;
			updateCount(GameEngine.Instance.Castle.getRemainingPlaceableDefenders());
		}

        void pickCaptainPower()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenStates.Castle.ScreenState_PickCaptainPower());
        }
		
		/// <summary>
		/// unit_id becomes the button's Data and drives later lookups. The label starts as the
		/// remaining count.
		/// </summary>
		void addSmallTroopButton(int unit_id, AssetLoading.BaseImage sprite, int remaining, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate clickDelegate)
        {
			KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchArtButton newButton = new KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchArtButton();
			newButton.Data = unit_id;
			newButton.setClickDelegate(clickDelegate);
			newButton.ImageNorm = sprite;
			newButton.Size = InterfaceMgr.minButtonSize;
			newButton.addLabel(remaining.ToString());
			placeTroopButtons.Add(newButton);
			addOption(newButton);
        }


		void addConfirmButton(CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate confirmDelegate)
		{
			TouchSmallButton button = new TouchSmallButton();
			button.ImageNorm = GFXLibrary.TouchTick;
			button.setClickDelegate(confirmDelegate);
			button.SetFlatIconColors(ARGBColors.White, AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
			button.Size = InterfaceMgr.minButtonSize;
			button.addLabel(CommonTypes.SK.Text("GENERIC_Attack", "Attack"));
			addResource(button);
		}
			
		void addDeleteButton(CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate deleteDelegate)
        {
			TouchSmallButton deleteButton = new TouchSmallButton();
			deleteButton.setClickDelegate(deleteDelegate);
			deleteButton.ImageNorm = GFXLibrary.TouchEraser;
			deleteButton.SetFlatIconColors(ARGBColors.White, AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
			deleteButton.Size = InterfaceMgr.minButtonSize;
			deleteButton.addLabel(CommonTypes.SK.Text("Touch_Undo", "Undo"));
			addOption(deleteButton);
        }

		void addBrushSizeButton(CastleMap.BrushSize brushSize)
		{		
			// The button's image and label come from castleMap's current brush size.
			updateBrushButton();
			addOption(brushButton);
		}

		public void highlightTile(int selectedUnit)
        {
            UniversalDebugLog.Log("select tile " + selectedUnit);
            foreach (KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchArtButton button in placeTroopButtons)
            {
				// Unit ids are 70 or above. A selectedUnit of 0 matches no button, so every unit
				// button is un-highlighted.
				if(button.Data>69) // check if it is a unit button
				{
					if(button.Data == selectedUnit)
					{
						button.highlight(true);
						// The highlighted button's click now deselects, so tapping it a second
						// time turns placement off.
						button.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(deselectTroopType));
					}
					else
					{
						button.highlight(false);
						if (button.Data == 85)
						{
							button.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
						}
						// Each button that is not selected gets back its normal click:
						// pickCaptainPower when isCaptainPower holds for its id, otherwise
						// selectTroopType.
						if (CommonTypes.CastlesCommon.isCaptainPower(button.Data))
						{
							button.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(pickCaptainPower));
						}
						else
						{
							button.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(selectTroopType));
						}
					}
				}
			}
		}
		
		void updateBrushButton()
		{
			AssetLoading.BaseImage image = AssetLoading.BaseImage.Blank;
			string text = string.Empty;
			
			// These are three independent checks. A brush size outside these three leaves a blank
			// image and an empty label.
			if(castleMap.CurrentBrushSize==CastleMap.BrushSize.BRUSH_1X1)
			{
				image = GFXLibrary.brush1x1;
				text = "1x1";
			}
			if(castleMap.CurrentBrushSize==CastleMap.BrushSize.BRUSH_3X3)
			{
				image = GFXLibrary.brush3x3;
				text = "3x3";
			}
			if(castleMap.CurrentBrushSize==CastleMap.BrushSize.BRUSH_5X5)
			{
				image = GFXLibrary.brush5x5;
				text = "5x5";
			}
		
			brushButton.ImageNorm = image;
			brushButton.addLabel(text);
			brushButton.Size = InterfaceMgr.minButtonSize;
			// The button's Data stores the brush size as an int.
			brushButton.Data = (int)castleMap.CurrentBrushSize;
			brushButton.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(changeBrushSize));
		}
		
		void changeBrushSize()
		{
			// The brush steps 1x1 to 3x3, 3x3 to 5x5, and 5x5 back to 1x1, then the button is
			// redrawn for the new size.
			if(castleMap.CurrentBrushSize==CastleMap.BrushSize.BRUSH_1X1)
			{
				castleMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_3X3;
			}
			else if(castleMap.CurrentBrushSize==CastleMap.BrushSize.BRUSH_3X3)
			{
				castleMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_5X5;
			}
			else if(castleMap.CurrentBrushSize==CastleMap.BrushSize.BRUSH_5X5)
			{
				castleMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_1X1;
			}
			updateBrushButton();
		}
        
		public void updateCount(CommonTypes.TroopCount count)
        {
			foreach (KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchArtButton button in placeTroopButtons)
			{
				// Attacker and defender ids for the same troop share one count field. For example,
				// 92 and 72 both show count.archers.
				switch(button.Data)
				{
					case 90:
					case 70:
						button.addLabel(count.peasants.ToString());
						break;
					
					case 93:
					case 73:
						button.addLabel(count.pikemen.ToString());
						break;
					
					case 92:
					case 72:
						button.addLabel(count.archers.ToString());
						break;
					
					case 94:
					case 74:
						button.addLabel(count.catapults.ToString());
						break;
					
					case 91:
					case 71:
						button.addLabel(count.swordsmen.ToString());
						break;
					
					case 100:
						button.addLabel(count.captains.ToString());
						// With zero captains the attacker captain button gets no click delegate,
						// so tapping it does nothing. With one or more, it opens the captain power
						// screen again.
						if (count.captains <= 0)
						{
							button.setClickDelegate(null);
						}
                        else
						{
							button.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(pickCaptainPower));
						}

						break;
					
					// The defender captain button is only relabeled; its click delegate is left
					// unchanged.
					case 85:
						button.addLabel(count.captains.ToString());
						break;
				}
			}

			if(capacity!=null)
			{
				// The capacity display is refreshed before the resource row is re-spaced.
				capacity.ShowResources();
				adjustResourceSpacing();
			}
			
			if(reinforcements!=null)
			{
				// The button is shown in the confirm colour while reinforcement placement is on,
				// and in the dark text colour otherwise.
				if(GameEngine.Instance.Castle.PlacingReinforcement==true)
					reinforcements.SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
				else	
					reinforcements.SetColor(AssetLoading.AssetLoader.styleManager.DarkTextColor());
			}
        }
		
		void selectTroopType()
		{
			// The click delegate takes no arguments, so the clicked control is read from
			// StaticClickedControl and its Data gives the piece type.
			if(CustomSelfDrawPanel.StaticClickedControl!=null)
			{
				int pieceType = CustomSelfDrawPanel.StaticClickedControl.Data;
				selectTroopType(pieceType);
			}
		}

        void selectTroopType(int pieceType)
        {
            // Any positive piece type first drops the current regiment selection; 0 skips this
            // step.
            if (pieceType > 0)
            {
                castleMap.DeselectRegiment();
            }
			
			if(GameEngine.Instance.GameDisplayModeSubMode==GameEngine.GameDisplaySubModes.SUBMODE_CASTLE_ATTACKER_SETUP)
			{
				castleMap.startPlacingAttackerTroops(pieceType);
			}
			else
			{
				// For example, with a capacity of 10 and 10 troops placed, an alert is shown and
				// the method returns before highlightTile, so the highlight does not change.
				if(castleMap.countPlacedTroops()>=castleMap.getGuardHouseCapacity())
				{
					InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("Touch_GuardHouseCapReached","Guard House capacity reached"));
					return;
				}
			
				castleMap.startPlacingTroops(pieceType,GameEngine.Instance.Castle.PlacingReinforcement);
			}

            // The highlight follows the piece type whether placement started in attacker or
            // defender mode.
            highlightTile(pieceType);
        }
        void deleteSelected()
        {
            castleMap.deleteRegiment();
        }
		
		public void deselectTroopType()
		{
			// Passing 0 un-highlights every unit button, and setting placementType to 0 stops
			// placement on the map.
			highlightTile(0);
			castleMap.placementType = 0;
		}
    }
}
