namespace CommonTypes
{
	/// <summary>
	/// Avatar clothing models that take the metal colour range.
	/// </summary>
	public class NormalArmourStrings
	{
		public enum Torso
		{
			Medieval_Studded = 1,
		}

		public enum Hands
		{
			Gauntlets = 1,
		}

		public enum Head
		{
			ChainmailBasic = 1, Chainmail_Coif, Chainmail_ChainHood, Chainmail_HoodStudArmour, Chainmail_NasalHelmet, Chainmail_GreatHelm, Chainmail_LoutHelmet,
		}
	}
}
