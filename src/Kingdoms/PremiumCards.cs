namespace Kingdoms
{
	/// <summary>
	/// The premium tokens a player can play, by card type: the 2, 7 and 30 day tokens.
	/// </summary>
	public class PremiumCards
	{
		public enum ValidTypes
		{
			VT_7_10 = 4112,
			VT_2_6 = 4113,
			VT_30_10 = 4114,
		}
	}
}
