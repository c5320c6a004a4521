using UnityEngine;

namespace Kingdoms {
	
	/*
	 * State: Long-pressed in the defender setup; holding keeps placing troops, faster the longer
	 * it lasts, and dragging paints them.
	 */
	class CastleInputState_LongPressDefender : CastleInputState {
		
		// The surface type under the finger when the press began
		int placingOverElementType = -1;
		
		float floodFillTimer = 0;
		int floodFillCount = 0;
		
		private const float FLOODFILLSLOW = 0.25f;
		private const float FLOODFILLMED = 0.10f;
		private const float FLOODFILLFAST = 0.05f;
		
		public CastleInputState_LongPressDefender( int elementType ) 
		{
			placingOverElementType = elementType;
		}
		
		public override CastleInputState onTouchNoInput() {
			return new CastleInputState_Normal();
		}
		
		public override CastleInputState onTouchStationary() 
		{
			floodFillTimer += Time.deltaTime;
			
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
				floodFillTimer = 0;
				floodFillCount++;
			}
			return null;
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
