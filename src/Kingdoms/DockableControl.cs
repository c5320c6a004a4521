using Kingdoms;

namespace KingdomsUnity.UnityHelpers
{
	/// <summary>
	/// Shows a panel either docked at a place in a parent panel or as a popup, and closes it.
	/// </summary>
	public class DockableControl
	{
		private readonly CustomSelfDrawPanel control;
		private bool dockable;
		private bool asPopup;

		public DockableControl(CustomSelfDrawPanel control)
		{
			this.control = control;
		}

		public void initProperties(bool dockable, string title, CustomSelfDrawPanel parent)
		{
			this.dockable = dockable;
		}

		public void display(CustomSelfDrawPanel parent, int x, int y, int parentX, int parentY)
		{
			display(false, parent, x, y, parentX, parentY);
		}

		/// <summary>
		/// Places the panel at (x, y) inside the parent, whose screen position is given, and shows
		/// it docked or as a popup.
		/// </summary>
		public void display(bool asPopup, CustomSelfDrawPanel parent, int x, int y, int parentX, int parentY)
		{
			this.asPopup = asPopup || !dockable;
			control.isPopUp = this.asPopup;
			control.Location = new System.Drawing.Point(parentX + x, parentY + y);
			control.Visible = true;
		}

		/// <summary>
		/// Switches a dockable panel between docked and popup.
		/// </summary>
		public void controlDockToggle()
		{
			if (dockable)
			{
				asPopup = !asPopup;
				control.isPopUp = asPopup;
			}
		}

		/// <summary>
		/// Hides the panel; a popup one is closed only when popups are included.
		/// </summary>
		public void closeControl(bool includePopups)
		{
			if (!asPopup || includePopups)
			{
				control.Visible = false;
			}
		}

		public bool isVisible()
		{
			return control.Visible;
		}

		public bool isPopup()
		{
			return asPopup;
		}
	}
}
