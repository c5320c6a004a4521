/*
 * Drives village-map touch input as a small state machine: each state's handleInput reads the
 * current touch and pinch data, acts on the village camera or buildings, and returns either a
 * freshly built state or null. The Normal state sorts a touch into map dragging, building
 * dragging, pinching, or a tap that selects or deselects a building. The other states return a new
 * Normal state when touches stop or end. enterState and exitState record starting positions and
 * set or clear shared flags such as CustomSelfDrawPanel.isMovingCamera and
 * village.draggingByHandle.
 */
using System;
using System.Linq;

using UnityEngine;

using System.Drawing;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.Village;



namespace Kingdoms
{
	/// <summary>
	/// Base for the input states: handleInput returns null and both hooks do nothing, so subclasses
	/// override only what they use.
	/// </summary>
	public abstract class VillageInputState
	{
		protected VillageInputState()
		{
		}

		public virtual VillageInputState handleInput(VillageMap village, TouchInputState input, PinchInputHandler pinch)
		{
			return null;
		}

		public virtual void enterState(VillageMap village, TouchInputState input)
		{
		}

		public virtual void exitState(VillageMap village, TouchInputState input)
		{
		}
	}

	class VillageInputState_DraggingBuilding : VillageInputState
	{
		Point m_lastMousePos;
		Point startTile;

		/// <summary>
		/// Minimum edge-pan step in pixels, fixed from the UI scale when the state is constructed.
		/// </summary>
		int panSpeed = 5 * InterfaceMgr.UIScale;

		public VillageInputState_DraggingBuilding()
		{
		}

		public override VillageInputState handleInput(VillageMap village, TouchInputState input, PinchInputHandler pinch)
		{
			// The placement grid is refreshed on every call, even one that then leaves the state.
			village.updatePlacementGrid();

			if (!input.anyTouches)
				return new VillageInputState_Normal();
			
			// The building moves by the tile difference since the last move, and startTile is then
			// advanced so each move applies only the increment; from (10,4) to a finger over
			// (12,3) nudges by (2,-1).
			if (input.touchPhase == TouchPhase.Moved) {
				Point mapTile = village.Camera.ScreenSpaceToMapTile(input.dxMousePos);
				village.nudgeBuilding(mapTile.X - startTile.X, mapTile.Y - startTile.Y);
				startTile = mapTile;
			}						

			if (closeToEdge(input.dxMousePos)) {

				Point middle = new Point(Screen.width/2, Screen.height/2);
				Point panDirection = new Point();

				// Near an edge the pan on that edge's axis is at least panSpeed, toward the screen
				// centre. With UIScale 2, panSpeed is 10: a 3 px finger move still pans 10, and a
				// 20 px move pans 20.
				if (input.dxMousePos.X < middle.X)
					panDirection.X = Math.Max(m_lastMousePos.X - input.dxMousePos.X, panSpeed);
				else
					panDirection.X =  Math.Min (m_lastMousePos.X - input.dxMousePos.X, -panSpeed);

				if (input.dxMousePos.Y < middle.Y)
					panDirection.Y = Math.Max (m_lastMousePos.Y - input.dxMousePos.Y, panSpeed);
				else
					panDirection.Y =  Math.Min(m_lastMousePos.Y - input.dxMousePos.Y, -panSpeed);

				// Only an axis whose edge is near is panned.
				if (!closeToEdge(new Point(input.dxMousePos.X, middle.Y)))
					panDirection.X = 0;
				if (!closeToEdge(new Point(middle.X, input.dxMousePos.Y)))
					panDirection.Y = 0;

				village.Camera.Drag (panDirection);	
			}

			// Saved every call, so the next edge-pan compares against this frame's position.
			m_lastMousePos = input.dxMousePos;

			if (input.touchPhase == TouchPhase.Ended)
				return new VillageInputState_Normal();

			return null;
		}

		/// <summary>
		/// True when the point lies outside an inset rectangle whose left and top margins are
		/// bigButtonSize.Width; on a 1000x800 screen with 100x80 buttons the inner area spans x
		/// 100..899 and y 100..739, so (50,400) counts as close.
		/// </summary>
		bool closeToEdge(Point mousePos)
		{
			return !new Rectangle(InterfaceMgr.bigButtonSize.Width, InterfaceMgr.bigButtonSize.Width, Screen.width - InterfaceMgr.bigButtonSize.Width - InterfaceMgr.bigButtonSize.Width, Screen.height - InterfaceMgr.bigButtonSize.Height - InterfaceMgr.bigButtonSize.Height).Contains(mousePos);
		}

		/// <summary>
		/// Leaving the drag closes any open touch menu and clears the handle-drag flag.
		/// </summary>
		public override void exitState(VillageMap village, TouchInputState input)
		{
			base.exitState(village, input);

			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
			village.draggingByHandle = false;
		}

		public override void enterState(VillageMap village, TouchInputState input)
		{
			base.enterState(village, input);
			// Baseline tile for the first nudge is the one under the finger on entry.
			startTile = village.Camera.ScreenSpaceToMapTile(input.dxMousePos);
			m_lastMousePos = input.dxMousePos;

			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_DraggingVillageBuilding());
		}
	}

	class VillageInputState_DraggingMap : VillageInputState
	{
		Point m_lastMousePos;

		public VillageInputState_DraggingMap()
		{
		}

		public override VillageInputState handleInput(VillageMap village, TouchInputState input, PinchInputHandler pinch)
		{
			if (!input.anyTouches)
				return new VillageInputState_Normal();
			
			// A pinch overrides a one-finger drag.
			if (pinch.PinchPhase == PinchPhases.PINCHING)
				return new VillageInputState_Pinching();

			if (input.touchPhase == TouchPhase.Moved) {

				// Moving the map also deselects any selected building.
				Point delta = new Point(input.dxMousePos.X - m_lastMousePos.X, input.dxMousePos.Y - m_lastMousePos.Y);
				village.Camera.Drag(delta);
				m_lastMousePos = input.dxMousePos;
				village.deselectBuilding();
			}

			if (input.touchPhase == TouchPhase.Ended)
				return new VillageInputState_Normal();
			
			return null;
		}

		public override void enterState(VillageMap village, TouchInputState input)
		{
			m_lastMousePos = input.dxMousePos;
			// Shared flag, set for the whole drag and cleared in exitState.
			CustomSelfDrawPanel.isMovingCamera = true;
		}

		public override void exitState(VillageMap village, TouchInputState input)
		{
			CustomSelfDrawPanel.isMovingCamera = false;
		}
	}

	class VillageInputState_Normal : VillageInputState
	{

		/// <summary>
		/// Static, so these values are shared by every Normal instance and survive the fresh Normal
		/// state created on each transition.
		/// </summary>
		static float touchCounter = 0;
		static float swipedDistance;

		/// <summary>
		/// Seconds, compared against touchCounter, which adds Time.deltaTime each stationary frame.
		/// </summary>
		float longTapLength = 0.2f;
		float minimumSwipeDistance = 15.0f;

		public VillageInputState_Normal()
		{
		}

		public override VillageInputState handleInput(VillageMap village, TouchInputState input, PinchInputHandler pinch)
		{			
			Program.debugInfo["touchcounter"] = touchCounter.ToString();

			if (village == null) {
				Program.debugInfo["touchphase"] = "ERROR";
				return null;
			}

			if (!input.anyTouches) {
				Program.debugInfo["touchinput"] = false;
                Program.debugInfo["touchphase"] = "none";
				return null;
			}
			
			Program.debugInfo["touchinput"] = true;

			// While a draggable control holds the press, the map ignores the touch.
			if (InterfaceMgr.mouseDownOnDraggable)
				return null;
			
			// Only touches over this screen area are handled; if TapOutOfMenu returns true, the
			// touch becomes a map drag.
			if (InterfaceMgr.Instance.isOverDXScreen(input.mousePos)) {
				if (InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu()) {
					return new VillageInputState_DraggingMap();
				}
				Program.debugInfo["touchphase"] = input.touchPhase.ToString();

				Point mousePosInWorldSpace = village.Camera.ScreenToWorldSpace(input.dxMousePos);
				Point mouseMapPos = village.Camera.WorldSpaceToMapTile(mousePosInWorldSpace);
				
				if (pinch.PinchPhase == PinchPhases.PINCHING) {
					Debug.LogWarning ("Entering pinch mode");
					return new VillageInputState_Pinching();
				}

				if (input.touchPhase == TouchPhase.Began) {
					touchCounter = 0;
					swipedDistance = 0;
				}
				
				if (input.touchPhase == TouchPhase.Moved) {					
					// Building drag takes precedence; otherwise a move must exceed 5 * UIScale
					// pixels (over 10 with UIScale 2) to start a map drag, and smaller moves stay
					// in this state.
					if (village.draggingByHandle || village.isMouseOverPlacementSprite(input.dxMousePos))
						return new VillageInputState_DraggingBuilding();
					else if (input.DeltaPosition.magnitude > 5 * InterfaceMgr.UIScale)
						return new VillageInputState_DraggingMap();
				}
				
				if (input.touchPhase == TouchPhase.Stationary) {
					touchCounter += Time.deltaTime;
					Program.debugInfo["touchcounter"] = touchCounter.ToString();
					if (touchCounter > longTapLength) {
					}
				}
				
				// A released touch counts as a tap.
				if (input.touchPhase == TouchPhase.Ended) {

					touchCounter = 0;
					Program.debugInfo["touchcounter"] = touchCounter.ToString();
					
					// While a building is being placed, taps neither select nor deselect.
					if (!village.isPlacingBuilding()) {
						village.clearColouredBuildings();
						
						// if a building is already selected, deselect it
						if (village.getSelectedBuilding() != null) {
							village.deselectBuilding();
						} else {
							// A non-null IsolatedControl stops the tap from selecting a building.
							if (CustomSelfDrawPanel.IsolatedControl != null)
								return null;

							// see if one is under the tap
							long buildingID = village.getBuildingAtMapTile(mouseMapPos);

							UniversalDebugLog.Log("tap building " + buildingID);

							// Only IDs above zero are looked up; zero or less selects nothing.
							if (buildingID > 0) {
								VillageMapBuilding building = village.getBuildingFromID(buildingID);

								UniversalDebugLog.Log("Selected building " + buildingID);

								if (building != null) {
									village.selectBuilding(building);
									InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SelectVillageBuilding(building));
								}
							}
						}
					}
				}
			}

			return null;
		}

	}

	/// <summary>
	/// Pans the camera by the movement of the centre point between the touches.
	/// </summary>
	class VillageInputState_Pinching : VillageInputState
	{
		Point m_lastMousePos;
		int prevTouchCount;

		public VillageInputState_Pinching()
		{
		}

		public override VillageInputState handleInput(VillageMap village, TouchInputState input, PinchInputHandler pinch)
		{
			if (!input.anyTouches)
				return new VillageInputState_Normal();
			
			// Fewer than two touches ends the pinch.
			if (input.TouchCount < 2)
				return new VillageInputState_Normal();
			
			// When the touch count changes or a touch begins or ends, the baseline is reset to the
			// current centre, so that frame's delta is zero. A centre shifted from (200,300) to
			// (260,300) by a finger landing does not pan. prevTouchCount starts at 0, so the first
			// call also resets the baseline.
			if (prevTouchCount != input.TouchCount) {
				m_lastMousePos = input.PinchCentre;
				prevTouchCount = input.TouchCount;
			} else if (input.touchPhase == TouchPhase.Began || input.touchPhase == TouchPhase.Ended) {
				m_lastMousePos = input.PinchCentre;
				prevTouchCount = input.TouchCount;
			}

			Point delta = new Point(input.PinchCentre.X - m_lastMousePos.X, input.PinchCentre.Y - m_lastMousePos.Y);
			village.Camera.Drag(delta);

			m_lastMousePos = input.PinchCentre;

			return null;
		}

		/// <summary>
		/// Records the starting centre so the first pan delta is measured from where the pinch
		/// began.
		/// </summary>
		public override void enterState(VillageMap village, TouchInputState input)
		{ 
			m_lastMousePos = input.PinchCentre;
		}
	}
}
