namespace Kingdoms
{
	/// <summary>
	/// The popup window that a GreyOutPanel dims the screen behind; the panel joins its popup
	/// controls.
	/// </summary>
	public class GreyOutWindow : UnityPopUps
	{
	}
}
