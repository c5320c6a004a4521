namespace Kingdoms.Unity.Game
{
	/// <summary>
	/// Platform clipboard access, registered on Program.clipboardBehaviour at start.
	/// </summary>
	public interface IClipboardBehaviour
	{
	}
}
