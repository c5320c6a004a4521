/*
 * Moves the element held by a drag gesture by whole map tiles as the touch moves, and pans the
 * camera while the touch is in the screen's border band. enterState records the start tile and
 * pointer, each move nudges by the tile difference, and exitState ends the gesture.
 */
using System;
using System.Drawing;
using UnityEngine;

namespace Kingdoms {
	/*
	 * State: DraggingBuilding. Move the dragged element around. Pan the camera if it goes near the edge of the screen.
	 */
	class CastleInputState_DraggingBuilding : CastleInputState 
	{
		int panSpeed = 5 * InterfaceMgr.UIScale;
		Point m_lastMousePos;
		
		public CastleInputState_DraggingBuilding( ) { }
		
		public override CastleInputState onTouchNoInput() {
			return new CastleInputState_Normal();
		}
		
		public override CastleInputState onTouchEnd() {
			return  new CastleInputState_Normal();
		}
		
		
		private Point startTile;
		
		public override CastleInputState onTouchMove() {
			// mapTile was refreshed by handleInput before this call, so the nudge is the tile
			// offset since the last move, e.g. (4,7) to (6,7) nudges by (2,0).
			castle.nudgeElement(mapTile.X - startTile.X, mapTile.Y - startTile.Y);
			
			startTile = mapTile;
				
			if (closeToEdge(input.dxMousePos) )
			{
				nudgeCameraAtEdge(input, castle);
			}
			
			m_lastMousePos = input.dxMousePos;

			return null;
		}
		
		private void nudgeCameraAtEdge(TouchInputState input, CastleMap castle) 
		{
			Point ScreenCenter = new Point( UnityEngine.Screen.width/2, UnityEngine.Screen.height/2);
			
			Point mouseDiff;
			mouseDiff = new Point();
			
			if ( input.dxMousePos.X < ScreenCenter.X)
			{
				// The left half pans by at least panSpeed, e.g. last X 12, now 10, panSpeed 5
				// gives max(2,5) = 5; the right half mirrors this with at most -panSpeed.
				mouseDiff.X = System.Math.Max( m_lastMousePos.X - input.dxMousePos.X , panSpeed ) ;
			}
			else
			{
				mouseDiff.X = System.Math.Min( m_lastMousePos.X - input.dxMousePos.X , -panSpeed ) ;
			}
			
			if ( input.dxMousePos.Y < ScreenCenter.Y)
			{
				mouseDiff.Y = System.Math.Max( m_lastMousePos.Y - input.dxMousePos.Y , panSpeed ) ;
			}
			else
			{
				mouseDiff.Y = System.Math.Min( m_lastMousePos.Y - input.dxMousePos.Y , -panSpeed ) ;
			}
			
			// Only an axis whose edge is near is panned.
			if ( !closeToEdge( new Point( input.dxMousePos.X, ScreenCenter.Y ) ) )
				mouseDiff.X = 0;
			if ( !closeToEdge( new Point( ScreenCenter.X, input.dxMousePos.Y ) ) )
				mouseDiff.Y = 0;
			
			// Set the new coordinates around.
			castle.Camera.Drag( mouseDiff );
		}
		
		private bool closeToEdge(Point mousePos) 
		{
			Rectangle c = new Rectangle(Kingdoms.InterfaceMgr.bigButtonSize.Width, 
						Kingdoms.InterfaceMgr.bigButtonSize.Width, 
						UnityEngine.Screen.width - Kingdoms.InterfaceMgr.bigButtonSize.Width -Kingdoms.InterfaceMgr.bigButtonSize.Width, 
						UnityEngine.Screen.height - Kingdoms.InterfaceMgr.bigButtonSize.Height - Kingdoms.InterfaceMgr.bigButtonSize.Height);
			// True outside a rectangle inset from each screen side by bigButtonSize dimensions, so
			// only the border band counts as an edge.
			return !c.Contains(mousePos);
		}
		
		public override void enterState(CastleMap castle, TouchInputState input) 
		{
			base.enterState(castle, input);
			
			startTile = castle.Camera.ScreenSpaceToMapTile( input.dxMousePos );
			m_lastMousePos = input.dxMousePos;
		}
		
		public override void exitState(CastleMap castle, TouchInputState input) {
			base.exitState(castle, input);
			
			// Leaving this state on any transition ends the castle's gesture.
			castle.EndGesture();
		}
	}
}
