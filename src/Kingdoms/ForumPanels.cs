namespace Kingdoms
{
	/// <summary>
	/// The faction forum's thread list while it is open in a popup; closing popups lets it go.
	/// </summary>
	public class FactionNewForumPanel
	{
		public static FactionNewForumPanel instance;

		public void SetPopUpToNullUnity()
		{
			instance = null;
		}
	}

	/// <summary>
	/// The posts of one faction forum thread while they are open in a popup.
	/// </summary>
	public class FactionNewForumPostsPanel
	{
		public static FactionNewForumPostsPanel instance;

		public void SetPopUpToNullUnity()
		{
			instance = null;
		}
	}

	/// <summary>
	/// The capital's forum while it is open in a popup.
	/// </summary>
	public class CapitalForumPanel
	{
		public static CapitalForumPanel instance;

		public void SetPopUpToNullUnity()
		{
			instance = null;
		}
	}
}
