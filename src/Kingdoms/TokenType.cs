namespace Kingdoms
{
	/// <summary>
	/// Premium token kinds that have their own picture but no card type of their own.
	/// </summary>
	public static class TokenType
	{
		/// <summary>
		/// A token of a kind this client doesn't know: shown with the adventure token's picture.
		/// </summary>
		public const int TOKEN_ADVENTURE = 4116;
	}
}
