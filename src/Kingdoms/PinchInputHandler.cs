/*
 * Tracks a two-finger pinch as a small phase machine driven by touch counts. Each frame,
 * ProcessInput stores the latest TouchInputState and maps its touch count to a phase through the
 * PinchPhase setter. The setter sends every change through ChangePinchPhase, which accepts only a
 * fixed set of moves; for any other move it logs an error and picks a phase from the stored touch
 * count. While two or more touches are down, ProcessInput also records the pinch centre.
 */
using System.Drawing;
using CommonTypes;

namespace Kingdoms
{
	public class PinchInputHandler
	{
		public const float PINCH_BASE_DELTA = 0.15f;
		public static float PinchDamp = 1.0f;
		public static float PinchForce = 5.0f;
		public static bool UsePinchMomentum;
		public static float PinchFriction;
		public PinchInputHandler ()
		{
		}
		
		/// <summary>
		/// Only its sign is read here: positive makes ZoomingIn true, negative makes ZoomingOut
		/// true, and zero makes both false.
		/// </summary>
		public float PinchMomentum;
		
		public bool ZoomingOut
		{
			get
			{
				return PinchMomentum < 0;
			}
		}
		
		public bool ZoomingIn
		{
			get
			{
				return PinchMomentum > 0;
			}
		}
		
		/// <summary>
		/// Written only while two or more touches are down, so after the fingers lift it still
		/// holds the last pinch centre.
		/// </summary>
		public Point LastPinchCentre = Point.Empty;
		
		PinchPhases pinchPhase;
		public PinchPhases PinchPhase { 
			get {
				return pinchPhase;
			}
			set {
				ChangePinchPhase (value);
			}
		}
		
		public bool Pinching {
			get {
				return PinchPhase == PinchPhases.PINCHING;
			}
		}
		
		/// <summary>
		/// Stays true after the fingers lift: with zero touches the phase holds at AFTER_PINCH
		/// until a touch arrives, then moves to NOT_PINCHING with one touch or PINCHING with two.
		/// </summary>
		public bool InPinchGesturePhase
		{
			get
			{
				return PinchPhase == PinchPhases.PINCHING ||
					PinchPhase == PinchPhases.FINISHING_PINCH ||
					PinchPhase == PinchPhases.AFTER_PINCH;
			}
		}
		
		/// <summary>
		/// Assigned only in ProcessInput, so the recovery branches in ChangePinchPhase read the
		/// touch count from the most recent call.
		/// </summary>
		TouchInputState touchInput;
		
		/// <summary>
		/// Allowed moves are PINCHING to FINISHING_PINCH or AFTER_PINCH, FINISHING_PINCH to
		/// PINCHING or AFTER_PINCH, AFTER_PINCH to NOT_PINCHING or PINCHING, and NOT_PINCHING to
		/// PINCHING. A current phase that none of these branches covers accepts any value. Every
		/// move ProcessInput makes is in this set, so rejections come only from other callers.
		/// </summary>
		public void ChangePinchPhase(PinchPhases newPhase)
		{
			if (newPhase == pinchPhase)
			  return;
			
			if (PinchPhase == PinchPhases.PINCHING)
			{
				if (!(newPhase == PinchPhases.FINISHING_PINCH || newPhase == PinchPhases.AFTER_PINCH))
				{
					ReportPinchPhaseError(newPhase);
					// A rejected move is not just dropped: the phase is re-derived from the touch
					// count, and a count that matches neither case leaves the phase as it was.
					if (touchInput.TouchCount == 0)
						pinchPhase = PinchPhases.AFTER_PINCH;
					else if (touchInput.TouchCount == 1)
						pinchPhase = PinchPhases.FINISHING_PINCH;
					return;
				}
			}
			else if (PinchPhase == PinchPhases.FINISHING_PINCH)
			{
				if (!(newPhase == PinchPhases.PINCHING || newPhase == PinchPhases.AFTER_PINCH))
				{
					ReportPinchPhaseError(newPhase);
					if (touchInput.TouchCount == 0)
						pinchPhase = PinchPhases.AFTER_PINCH;
					else if (touchInput.TouchCount >= 2)
						pinchPhase = PinchPhases.PINCHING;
					return;
				}
			}
			else if (PinchPhase == PinchPhases.AFTER_PINCH)
			{
				if (!(newPhase == PinchPhases.NOT_PINCHING || newPhase == PinchPhases.PINCHING))
				{
					ReportPinchPhaseError(newPhase);
					if (touchInput.TouchCount == 1)
						pinchPhase = PinchPhases.NOT_PINCHING;
					else if (touchInput.TouchCount >= 2)
						pinchPhase = PinchPhases.PINCHING;
					return;
				}
			}
			else if (PinchPhase == PinchPhases.NOT_PINCHING && newPhase != PinchPhases.PINCHING)
			{
				ReportPinchPhaseError(newPhase);
				if (touchInput.TouchCount >= 2)
					pinchPhase = PinchPhases.PINCHING;
				return;
			}
			
			pinchPhase = newPhase;
		}
		
		public void ReportPinchPhaseError(PinchPhases newPhase)
		{
			UnityEngine.Debug.LogError("Error: Tried to transition from "+PinchPhase+" to "+newPhase);
		}
		
		/// <summary>
		/// Example: two fingers down gives PINCHING, lifting one gives FINISHING_PINCH, lifting the
		/// other gives AFTER_PINCH, and the next single touch gives NOT_PINCHING.
		/// </summary>
		public void ProcessInput(TouchInputState input)
		{
			touchInput = input;
			if (touchInput.TouchCount >= 2)
			{
				PinchPhase = PinchPhases.PINCHING;
				LastPinchCentre = input.PinchCentre;
				OrthoZoomHelper.AdjustPointForRetinaZoom(ref LastPinchCentre);
			}
			else if (touchInput.TouchCount == 1)
			{
				if (PinchPhase == PinchPhases.PINCHING)
				{
					PinchPhase = PinchPhases.FINISHING_PINCH;
				}
				else if (PinchPhase != PinchPhases.FINISHING_PINCH)
				{
					// FINISHING_PINCH is kept while one finger remains, so it lasts until that
					// finger lifts or a second one returns.
					PinchPhase = PinchPhases.NOT_PINCHING;
				}
			}
			else if (touchInput.TouchCount == 0)
			{
				if (PinchPhase == PinchPhases.FINISHING_PINCH || PinchPhase == PinchPhases.PINCHING || PinchPhase == PinchPhases.AFTER_PINCH)
				{
					PinchPhase = PinchPhases.AFTER_PINCH;
				}
				else
				{
					PinchPhase = PinchPhases.NOT_PINCHING;
				}
			}
		}
	}
}
