using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// A menu docked at a screen edge while its screen state is current: the state shows it on
	/// entry and asks it whether a tap lands on it, so that the tap does not reach the map.
	/// </summary>
	public interface IDockedTouchMenu
	{
		void Show(bool revealEffect);

		bool isOver(Point mousePos);
	}
}
