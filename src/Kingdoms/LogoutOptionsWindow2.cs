namespace Kingdoms
{
	/// <summary>
	/// The logout options window of the settings menu. The touch settings menu only keeps a field of
	/// this type and logs out through the main menu, so the window has no members.
	/// </summary>
	public class LogoutOptionsWindow2
	{
	}
}
