namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// The groups of goods the trade menus filter by.
	/// </summary>
	public enum TradeCategory
	{
		Stockpile, Food, Weapons, Banquet
	}
}
