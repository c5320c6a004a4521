using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The message the game's administrators set for all players, shown once on entering a world.
	/// </summary>
	public static class AdminInfoPopup
	{
		public static string message = string.Empty;

		public static void showMessage()
		{
			if (!string.IsNullOrEmpty(message))
			{
				InterfaceMgr.Instance.showAlert(SK.Text("AdminInfoPopup_Admin_Message", "Admin Message") + ": " + message, 10f);
			}
		}
	}
}
