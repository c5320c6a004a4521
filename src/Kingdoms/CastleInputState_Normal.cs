/*
 * Serves as the state the others return to and picks the next state from the touch. Begin may
 * switch to pinching or deleting; a move picks a drag state from what is under the touch and the
 * castle's gesture, else map dragging; a touch held past longTapLength starts a regiment drag or a
 * long-press placement; end places, deletes, clears aim or changes selection and stays here.
 */
using UnityEngine;
using System.Drawing;

namespace Kingdoms 
{
	/*
	 * State: Normal. All inputs are interpreted as placing/aiming elements or panning the map.
	 */
	class CastleInputState_Normal : CastleInputState 
	{
		public CastleInputState_Normal() { }
		
		private void placeTroopSnapToTowers (CastleMap castle, ref Point mapTile)
		{
			// Snaps to a tower at (X-1, Y+1): e.g. tile (10,10) with a tower at (9,11) becomes
			// (9,11). mapTile is passed by ref, so the field itself changes.
			if (CommonTypes.CastlesCommon.isTower(castle.getElementTypeAtPositionIgnoreNonWalkable(mapTile.X - 1, mapTile.Y + 1))) {
				--mapTile.X;
				++mapTile.Y;
			}
			
			int newType = castle.getElementTypeAtPositionIgnoreNonWalkable(mapTile.X, mapTile.Y);					
			
			// found if we want to place one in to to the valid tile spot
			if ( CommonTypes.CastlesCommon.isTower(newType) && castle.placementType == 72 ) 
			{
				// snap it to the tower
				Point center = castle.getCenterOfTowerAtPosition(mapTile.X, mapTile.Y);
				UniversalDebugLog.Log("position adjustment " + mapTile + " => " + center);
				castle.addTroopToTower(center.X, center.Y, mapTile.X, mapTile.Y);
			}	
			else // just place it normally if we are not 
			{
				// Otherwise the troop is brushed at the tile, passing the element type found
				// there.
				castle.brushPlaceTroops(mapTile.X, mapTile.Y, newType);
			}
		}	
		
		// If moved larger than a touch, drag the map
		public override CastleInputState onTouchMove() 
		{		
				// If over a catapult target, drag it around.
				if (castle.isOverCatapultTarget(mapTile.X, mapTile.Y)) {
				
					// Branches are tried in order, so a catapult target wins over a regiment, and
					// a regiment over resize handles or a dragged building.
					return new CastleInputState_DraggingReticle();
				} 
				else if ( castle.RegimentsSelectable && overRegiment && castle.SelectedRegiment() != null )
				{
					castle.startDragRegiment(regimentID);
					
					// Notify regiment panel
					if (OnSelectRegiment != null) {
						OnSelectRegiment();
					}
				
					return new CastleInputState_DraggingRegiment();
				}
				else if (castle.gesture == CastleMap.Gesture.RESIZING_NORTHWEST || castle.gesture == CastleMap.Gesture.RESIZING_NORTHEAST ||
								castle.gesture == CastleMap.Gesture.RESIZING_SOUTHWEST || castle.gesture == CastleMap.Gesture.RESIZING_SOUTHEAST)
				{
					return new CastleInputState_DraggingResizeHandle();
				}
				else if (castle.gesture == CastleMap.Gesture.DRAGGING ) 
				{
					return new CastleInputState_DraggingBuilding();
				}
				else if ( castle.isPlacingBuildingOrWall() ) 
				{
					bool overTile = castle.isOverPlacementSprite( mapTile.X , mapTile.Y );
			
					if ( overTile ) { 

						if (castle.isPlacingResizableElement()) 
						{
							return new CastleInputState_DraggingBuilding();
						} 
						else 
						{
							return new CastleInputState_DraggingBuilding();
						}
					}
				} 
				
				// Reached when no earlier branch returned, including placing a building while not
				// over its sprite; a press longer than longTapLength becomes a long-press state,
				// and a submode matching neither setup falls through to map dragging.
				if (touchCounter > longTapLength && castle.isPlacingTroops()) {
	
					int newType = castle.getElementTypeAtPositionIgnoreNonWalkable(mapTile.X, mapTile.Y);
					
					if (GameEngine.Instance.GameDisplayModeSubMode == GameEngine.GameDisplaySubModes.SUBMODE_CASTLE_DEFENDER_SETUP) 
					{
						return new CastleInputState_LongPressDefender(newType);
					}
					else if (GameEngine.Instance.GameDisplayModeSubMode == GameEngine.GameDisplaySubModes.SUBMODE_CASTLE_ATTACKER_SETUP) 
					{
						return new CastleInputState_LongPressAttacker(newType);
					
					} 
					
				} 
			
			return new CastleInputState_DraggingMap();	
			
		}
		
		public override CastleInputState onTouchStationary() 
		{	
			// touchCounter is shared and reset on each touch begin; once past 0.2 s every further
			// stationary frame repeats the regiment drag start and notification, while this state
			// stays current.
			if (CastleInputState.touchCounter > longTapLength) 
			{
				if (castle.RegimentsSelectable && overRegiment ) {
					castle.startDragRegiment(regimentID);
					
					// Notify regiment panel
					if (OnSelectRegiment != null) {
						OnSelectRegiment();
					}
				}
				else if (castle.isPlacingTroops()) {
					int newType = castle.getElementTypeAtPositionIgnoreNonWalkable(mapTile.X, mapTile.Y);
					

					if (GameEngine.Instance.GameDisplayModeSubMode == GameEngine.GameDisplaySubModes.SUBMODE_CASTLE_DEFENDER_SETUP) 
					{
						return new CastleInputState_LongPressDefender(newType);
					}
					else if (GameEngine.Instance.GameDisplayModeSubMode == GameEngine.GameDisplaySubModes.SUBMODE_CASTLE_ATTACKER_SETUP) 
					{
						return new CastleInputState_LongPressAttacker(newType);
					
					} 
				}
			}
			return null;
		}
		
		public override CastleInputState onTouchEnd() 
		{
			// Checks run in priority: a tap places a single troop, else deletes, else clears the
			// selected regiment's aim on a catapult target, else changes the regiment selection.
			if (castle.isPlacingTroops() && castle.hasFreeTroopToPlace())
			{
				placeTroopSnapToTowers(castle, ref mapTile);
				castle.finishPlacingRegiment();
			} 
			else if (castle.isDeletingTroops()) 
			{
				castle.deleteTroops(input.dxMousePos);
			} 
			else if (castle.isOverCatapultTarget(mapTile.X, mapTile.Y)) 
			{
				TroopRegiment reggie = castle.SelectedRegiment();

				if ( reggie != null )
				{
					foreach ( CommonTypes.CastleElement ele in reggie.GetTroops() )
						castle.clearElementAim( ele );
				}
			}
			else if (!overRegiment)
			{
				castle.DeselectRegiment();
				
				// Notify regiment panel
				if (OnDeselectRegiment != null) {
					OnDeselectRegiment();
				}
			}
			else if (castle.RegimentsSelectable)
			{
				castle.startDragRegiment(regimentID);
				
				// Notify regiment panel
				if (OnSelectRegiment != null) {
					OnSelectRegiment();
				}			
			}
	
			return null;
		}
		
		public override CastleInputState onTouchBegin() 
		{
			// Pinching is checked before deleting, so a pinch start never enters Deleting.
			if (pinch.PinchPhase == PinchPhases.PINCHING) 
			{
				Debug.LogWarning("Entering pinch mode");
				return new CastleInputState_Pinching();
			} 
			else if (castle.isDeletingTouchscreen() && castle.getElementTypeAtPosition(mapTile.X, mapTile.Y) > 0) 
			{
				return new CastleInputState_Deleting();
			}
			
			return null;
		}
		
		
	}
}
