namespace Kingdoms
{
	/// <summary>
	/// A panel that can be shown docked inside a parent panel or as a popup, and closed again.
	/// </summary>
	public interface IDockableControl
	{
		void initProperties(bool dockable, string title, CustomSelfDrawPanel parent);
		void display(CustomSelfDrawPanel parent, int x, int y);
		void display(bool asPopup, CustomSelfDrawPanel parent, int x, int y);
		void controlDockToggle();
		void closeControl(bool includePopups);
		bool isVisible();
		bool isPopup();
		void closing();
	}
}
