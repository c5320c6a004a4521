/*
 * Holds the current ScreenState and drives it on a TouchInterfacePanel. Each state change exits
 * the old state, enters the new one, logs the screen to analytics and marks a transition frame.
 * The three change methods differ in which back state they set and which overlays they clear.
 * Update clears the transition mark, runs the per-frame update and about once a second a per-tick
 * update.
 */
using UnityEngine;

using System;
using CommonTypes;
using Kingdoms;
using Kingdoms.Unity.Helper;
using KingdomsUnity.Interface.Screens.ScreenStates;

using AssetLoading;
using Kingdoms.Unity.Game;

namespace KingdomsUnity.Interface.Screens
{
	public class TouchInterface
	{
		private TouchInterfacePanel interfacePanel					= new TouchInterfacePanel();

		public ScreenState currentState 							= new ScreenState_Init();

		public TouchInterface()
		{
		}
		
		public Type GetCurrentStateType()
		{
			return currentState.GetType();
		}

		/// <summary>
		/// Set by every state change and cleared at the start of Update, so a tap-out in the same
		/// frame is treated as handled without going back.
		/// </summary>
		private bool transitionFrame;
		private float timer;
		private const float TICK_DURATION = 1.0f;

		public void init()
		{
			interfacePanel.init();
			currentState.EnterState(interfacePanel);
		}
		
		public void ChangeState(ScreenState newState)
		{
			InterfaceMgr.Instance.getTouchOverlay().HideAllPopOvers();
			InterfaceMgr.Instance.getTouchOverlay().HideAllPopups();
			
			UniversalDebugLog.Log(currentState + " -> " + newState);
			currentState.ExitState(interfacePanel);
			currentState = newState;						
			currentState.EnterState(interfacePanel);	
			
			KingdomsAnalytics.behaviour.logScreen(currentState.ToString());
			transitionFrame = true;
		}
		
		public void RestartCurrentState()
		{
			// Exits and re-enters the same state object.
			ChangeState(currentState);
		}
		
		public void ChangeStateReversible(ScreenState newState)
		{
			InterfaceMgr.Instance.getTouchOverlay().HideAllPopOvers();
			InterfaceMgr.Instance.getTouchOverlay().HideAllPopups();
			UniversalDebugLog.Log("Changing state " + currentState.ToString() + " -> " + newState.ToString());
			
			// Inherits the current state's back state if it has one, so going back skips the
			// current screen, e.g. A then nested B then C leaves C going back to A.
			ScreenState prev = currentState.GetPreviousState();
			if (prev != null)
			{
				newState.SetBackState(prev);
			}
			else
			{
				newState.SetBackState(currentState);
			}
			
			
			
			currentState.ExitState(interfacePanel);		
			newState.EnterState(interfacePanel);	
							
			currentState = newState;
			
			KingdomsAnalytics.behaviour.logScreen(currentState.ToString());
			transitionFrame = true;
		}
		
		public void ChangeStateNested(ScreenState newState)
		{
			// Unlike the other changes, popups stay open; only popovers close.
			InterfaceMgr.Instance.getTouchOverlay().HideAllPopOvers();
			UniversalDebugLog.Log("Changing state " + currentState.ToString() + " -> " + newState.ToString());

			newState.SetBackState(currentState);

			currentState.ExitState(interfacePanel);		
			newState.EnterState(interfacePanel);	
							
			currentState = newState;
			
			KingdomsAnalytics.behaviour.logScreen(currentState.ToString());
			transitionFrame = true;
		}
		
		/// <summary>
		/// Returns true when the tap was used, either by the transition guard or by moving to the
		/// previous state.
		/// </summary>
		public bool TapOutOfMenu()
		{
			if (transitionFrame)
			{
				return true;
			}
			
			ScreenState prev = currentState.GetPreviousState();
			if (prev != null)
			{
				ChangeState(prev);	
				return true;
			}
			else
				return false;
		}
		
		public bool IsOverUI(System.Drawing.Point mousePos)
		{
			bool over = currentState.IsOverUI(mousePos);
			
			if (!over && interfacePanel.selectedVillageOverlay.Visible)
			{
				over = interfacePanel.selectedVillageOverlay.isMouseOver(mousePos);
			}
			
			// When the state disables input, every point counts as over the UI whatever the hit
			// tests found.
			if (currentState.isDXInputDisabled())
			{
				return true;
			}
			
			return over;
		}
	
		
		public void Update()
		{			
			transitionFrame = false;
			
			currentState.PerFrameUpdate(interfacePanel);

			timer += UnityEngine.Time.deltaTime;
			
			if (timer > TICK_DURATION)
	        {
	            // Subtracting keeps the leftover time, so ticks stay about one second apart, with
	            // at most one per Update.
	            timer -= 1.0f;
				
				currentState.PerTickUpdate(interfacePanel);
	        }
		}
		
		public string GetStateDebug()
		{
			return currentState.ToString();
		}
	}
}
