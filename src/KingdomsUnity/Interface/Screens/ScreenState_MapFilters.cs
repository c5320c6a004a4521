using System.Drawing.Drawing2D;
using CSD = Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// Docked map filter menu, shown over the dimmed popup background.
	/// </summary>
	internal class ScreenState_MapFilters : ScreenState
	{
		public ScreenState_MapFilters () : base()
		{
		}

		/// <summary>
		///  Called when we enter this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void EnterState (TouchInterfacePanel panel)
		{
			// Here the menu is populated before it is docked, the opposite of the house vote
			// states.
			panel.mapFilterMenu.PopulateMenu();
			enableDockedMenu(panel.mapFilterMenu, true);
			panel.popupBgd.Visible = true;
		}

		/// <summary>
		///  Called when we exit this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void ExitState (TouchInterfacePanel panel)
		{
			panel.mapFilterMenu.Hide();
			panel.popupBgd.Visible = false;
		}
	}
}
