using System.Drawing;

using UnityEngine;


/**
The CastleInputState class is used to handle input while within the Castle.

It uses the state pattern to determine input behavior. The state is changed when a touch starts, 
stops, with enough movement, etc. onTouchBegin(), onTouchMove(), etc are the functions you may need to overload.

It's important that these states never destroy or free the CastleMap object.
**/

namespace Kingdoms {
	public abstract class CastleInputState 
	{
		// ----------------------------------------
		// Selection delegates
		public delegate void SelectionDelegate();
		public static SelectionDelegate OnSelectRegiment;
		public static SelectionDelegate OnDeselectRegiment;
		
		protected float longTapLength = .2f;
		protected float minimumSwipeDistance = 15f;
			
		protected CastleMap castle;
		protected TouchInputState input;
		protected PinchInputHandler pinch;
		
		/// <summary>
		/// Both counters are static, so they are shared by every state instance. A hold keeps its
		/// elapsed time when the state changes mid-touch. They are reset only on TouchPhase.Began.
		/// </summary>
		protected static float touchCounter = 0;
		protected static float swipedDistance;
		
		protected Point mapTile;
		
		protected bool overRegiment;
		protected int regimentID;
		
		protected CastleInputState() 
		{
		}
		
		/// <summary>
		/// Returns the state to switch to, or null to stay in the current one. The fields are
		/// refreshed on every call so the overrides read this frame's castle, input and pinch.
		/// </summary>
		public CastleInputState handleInput(CastleMap castleMap, TouchInputState inputState, PinchInputHandler pinchState ) 
		{
			CastleInputState nextState = null;
			castle = castleMap;
			input = inputState;
			pinch = pinchState;
			
			Program.debugInfo["touchcounter"] = touchCounter.ToString();
			
			if (castle == null) 
			{
				Program.debugInfo["touchphase"] = "ERROR";
				UniversalDebugLog.Log("null castle when handling input!");
				return null;
			}
			
			Program.debugInfo["touchinput"] = true;
			
			// This runs before the DXScreen check, so a state can still leave when the finger
			// lifts away from the map.
			if (input.TouchCount == 0 || !input.anyTouches) 
			{
				Program.debugInfo["touchinput"] = false;
				return onTouchNoInput();
			}

			// Only check for touches over the DXScreen parent.
			if (InterfaceMgr.Instance.isOverDXScreen(input.mousePos)) {
				Program.debugInfo["touchphase"] = input.touchPhase.ToString();
				
				mapTile = castle.Camera.ScreenSpaceToMapTile(input.dxMousePos);
				overRegiment = castle.isMouseOverRegiment(input.dxMousePos, out regimentID);

				if (input.touchPhase == TouchPhase.Began) 
				{
					touchCounter = 0;
					swipedDistance = 0;

					// want to make sure we are not taping out/in of menu; a press on a placement
					// handle has begun a gesture (and may have changed the screen this frame)
					if ( castle.gesture == CastleMap.Gesture.NONE && InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu() )
					{	
						// onTouchBegin is skipped here, so a tap that closes a menu never places
						// or selects anything.
						return new CastleInputState_DraggingMap();
					}

					nextState = onTouchBegin();
				} 
				else if (input.touchPhase == TouchPhase.Stationary) 
				{	
					touchCounter += Time.deltaTime;
					Program.debugInfo["touchcounter"] = touchCounter.ToString();
					
					nextState = onTouchStationary();
				} 
				else if (input.touchPhase == TouchPhase.Moved) 
				{
					// A slow move counts as stationary and adds to touchCounter, so a slightly
					// trembling finger can still long-press. For example, with UIScale 2 and
					// DeltaTime 0.016, a 0.1 px move gives 6.25, which is under 20 and so is
					// stationary.
					if (input.DeltaPosition.magnitude / input.DeltaTime > (10f*InterfaceMgr.UIScale) ) {
						nextState = onTouchMove( );
						
					} else {
	
						touchCounter += Time.deltaTime;
						Program.debugInfo["touchcounter"] = touchCounter.ToString( );
						
						nextState = onTouchStationary( );
					}
				} 
				else if (input.touchPhase == TouchPhase.Ended || input.touchPhase == TouchPhase.Canceled) 
				{
					nextState = onTouchEnd();					
				}
			}
			// A touch outside the DXScreen returns null, which leaves the state unchanged.
			return nextState;
		}
		// ----------------------------------------
		// State transitions
		
		public virtual CastleInputState onTouchBegin() { return null; }
		public virtual CastleInputState onTouchMove() { return null; }
		public virtual CastleInputState onTouchStationary() { return null; }
		public virtual CastleInputState onTouchEnd() { return null; }
		public virtual CastleInputState onTouchNoInput() { return null; }
	
		public virtual void enterState(CastleMap castle, TouchInputState input) { }
		public virtual void exitState(CastleMap castle, TouchInputState input) { }
	}
}
