namespace Kingdoms
{
	/// <summary>
	/// The rank-up, reward and achievement animations ("pizzazz"). On the touch screen they are
	/// controls of the overlay, which animate as the overlay is updated each frame.
	/// </summary>
	public static class PizzazzPopupWindow
	{
		public static void updatePizzazz()
		{
		}
	}
}
