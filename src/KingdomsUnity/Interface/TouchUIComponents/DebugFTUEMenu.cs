/*
 * Builds a debug side menu for the first-time tutorial. populateMenu adds a skip entry, a continue
 * entry that shows the current tutorial state, and one entry per numbered step. Each handler
 * switches the touch interface to a screen state. Step entries store their state in dataObject,
 * and jumpToStep reads it back from the clicked control.
 */
using System;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms.Unity.Helper;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.GameWorld.TouchFTUE;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;



namespace KingdomsUnity.Interface.TouchUIComponents
{
	internal class DebugFTUEMenu : TouchSideMenu
	{
		
		
		public DebugFTUEMenu()
		{
		}
		public void populateMenu()
		{
			
			this.SetTitle("FTUE debug menu");
			this.ClearContent();
			addNavItem(GFXLibrary.TouchCardCategory_Recent, "Skip tutorial", skipFTUE);
			addNavItem(GFXLibrary.TouchCardCategory_Recent, "Continue from:\n\r"+GameEngine.Instance.FTUEAdvisors.CurrentFTUEScreenState, continueFTUE);
			// The bound is inclusive, so thirteen steps (0 through 12) are each loaded when the
			// menu is built.
			for(int i=0; i <= 12; i++)
			{
				ScreenState screenState = FTUEAdvisorManager.LoadFTUEScreenState(i);
				// The label is the state's type name with the ScreenState_FTUE part removed,
				// prefixed by its index.
				string stepName = screenState.GetType().Name.ToString().Replace("ScreenState_FTUE", string.Empty);
				string optionText = string.Format("({0}) {1}", i, stepName);
						
						
				SideNavItem item = addNavItem(GFXLibrary.TouchFastForward, optionText, jumpToStep);
				item.dataObject = screenState;
			}
			
			
			
		}
		
		private void skipFTUE()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
		}
		
		private void jumpToStep()
		{
			CSDControl clickedControl = StaticClickedControl;
			
			
			InterfaceMgr.Instance.GetTouchInterface().ChangeState((ScreenState)clickedControl.dataObject);
		}
		
		private void continueFTUE()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(GameEngine.Instance.FTUEAdvisors.CurrentFTUEScreenState);
		}
		
	}
}
