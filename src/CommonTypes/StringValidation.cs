using System;

namespace CommonTypes
{
	/// <summary>
	/// Checks on names the player types (village, faction, folder and user names) before they go to
	/// the server.
	/// </summary>
	public static class StringValidation
	{
		/// <summary>
		/// False when the text holds a control character (line breaks, tabs) or a markup bracket.
		/// </summary>
		public static bool isValidGameString(string text)
		{
			foreach (char c in text)
			{
				if (char.IsControl(c) || c == '<' || c == '>')
				{
					return false;
				}
			}
			return true;
		}

		public static bool notAllSpaces(string text)
		{
			return text.Trim(' ').Length > 0;
		}
	}
}
