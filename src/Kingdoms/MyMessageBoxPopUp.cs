using System.Drawing;
using KingdomsUnity.UnityHelpers;

namespace Kingdoms
{
	/// <summary>
	/// A message box with one button, shown over the game until the button is tapped (or Close is
	/// called).
	/// </summary>
	class MyMessageBoxPopUp : MyMessageBoxPanelUnity
	{
		public enum MYMSG_NUMBUTTONS
		{
			MYMSG_OK = 2
		}

		/// <summary>
		/// When centred, the box sits in the middle of the screen moved by the offsets.
		/// </summary>
		public void init(string message, string title, int type, CSDControl.CSD_ClickDelegate callback, bool centred, int xOffset, int yOffset)
		{
			if (centred)
			{
				Location = new Point((UnityEngine.Screen.width - Width) / 2 + xOffset, (UnityEngine.Screen.height - Height) / 2 + yOffset);
			}
			init(message, title, type, callback);
		}

		public void init(string message, string title, MYMSG_NUMBUTTONS type, CSDControl.CSD_ClickDelegate callback, bool centred, int xOffset, int yOffset)
		{
			init(message, title, (int)type, callback, centred, xOffset, yOffset);
		}
	}
}
