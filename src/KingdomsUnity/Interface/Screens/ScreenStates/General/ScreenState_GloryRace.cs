using System.Drawing.Drawing2D;
using CSD = Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
	/// <summary>
	/// Popup state showing the glory race menu. World-map input is ignored while it is open.
	/// </summary>
	internal class ScreenState_GloryRace : ScreenState
	{
		public ScreenState_GloryRace ()
		{
		}

		/// <summary>
		/// Called when we enter this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void EnterState (TouchInterfacePanel panel)
		{
			ignoreDXInput = true;
			GloryRaceMenu menu = new GloryRaceMenu ();
			menu.PopulateGloryRace ();

			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay ().GetPopup (menu, true);
            // The popup's own close button is hidden, so dismissal goes through leaving this
            // state.
            popup.hideCloseButton();
		}
		
		/// <summary>
		/// Closes from close button on the popup rather than a 2fingertap. Other close
		/// buttons use IGTH.TapOutOfMenu() 
		/// </summary>
		private void OnClose ()
		{	
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface ().TapOutOfMenu ();
		}

		/// <summary>
		///  Called when we exit this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void ExitState (TouchInterfacePanel panel)
		{
			// Both the popup and any popover opened from the menu are hidden, so neither stays on
			// screen after the state changes.
			InterfaceMgr.Instance.getTouchOverlay ().HidePopup ();
			InterfaceMgr.Instance.getTouchOverlay ().HidePopOver ();
			ignoreDXInput = false;
		}
	}
}
