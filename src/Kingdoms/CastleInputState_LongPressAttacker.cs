/*
 * Keeps placing attacker troops after a long press: a held touch repeats brushPlaceTroops on a
 * timer that speeds up, a moving touch places or deletes on every move, and lifting the touch
 * finishes the regiment and returns to Normal.
 */
using UnityEngine;

namespace Kingdoms {
	
	/*
	 * State: Long-pressed; long tap initiated troop placement. Tapping & dragging continues troops placement.
	 */
	class CastleInputState_LongPressAttacker : CastleInputState {
		
		// The surface type we're covering up (used for messaging with overlapping towers, as opposed to stacking them)
		int placingOverElementType = -1;
		
		float floodFillTimer = 0;
		
		private const float FLOODFILLSLOW = 0.25f;
		private const float FLOODFILLMED = 0.10f;
		private const float FLOODFILLFAST = 0.05f;
		
		int floodFillCount = 0;
		
		public CastleInputState_LongPressAttacker( int elementType ) 
		{
			placingOverElementType = elementType;
		}
		
		public override CastleInputState onTouchNoInput() {
			return new CastleInputState_Normal();
		}
		
		public override CastleInputState onTouchStationary() {
			
			floodFill();
			
			return null;
		}
		
		private void floodFill() {
			floodFillTimer += Time.deltaTime;
			
			// The interval shrinks with placements made: counts 0-5 wait 0.25 s, 6-15 wait 0.10 s,
			// and 16 on wait 0.05 s.
			float fillTime = FLOODFILLSLOW;
			if (floodFillCount > 5) {
				fillTime = FLOODFILLMED;
			}
			if (floodFillCount > 15) {
				fillTime = FLOODFILLFAST;
			}
			
			if ( floodFillTimer > fillTime && castle.isPlacingTroops() && castle.hasAnyFreeTroopsToPlace() ) 
			{
				castle.brushPlaceTroops( mapTile.X, mapTile.Y, placingOverElementType );
				// The timer only resets on a placement, so time held while nothing can be placed
				// lets the next placement happen at once.
				floodFillTimer = 0;
				floodFillCount++;
			}
		}
		
		public override CastleInputState onTouchMove() 
		{
			if (castle.isPlacingTroops()) 
			{
				castle.brushPlaceTroops( mapTile.X, mapTile.Y, placingOverElementType );
			} 
			else if (castle.isDeletingTroops()) 
			{
				castle.deleteTroops( input.dxMousePos );
			}
			
			return null;
		}
		
		public override CastleInputState onTouchEnd() 
		{
			castle.finishPlacingRegiment();			
			return new CastleInputState_Normal();
		}
	}
}
