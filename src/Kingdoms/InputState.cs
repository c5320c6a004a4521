using System.Drawing;

namespace Kingdoms
{
	/// <summary>
	/// The input of one frame, read from touches or the mouse by the subclasses. Positions are in
	/// top-down screen pixels.
	/// </summary>
	public abstract class InputState
	{
		public int TouchCount;
		public Point mousePos;
		public bool leftdown;
		public bool rightdown;

		public abstract void getInput();
	}
}
