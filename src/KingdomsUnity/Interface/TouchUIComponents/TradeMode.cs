/*
 * Names the three trade directions: buy, sell and transfer.
 */
namespace KingdomsUnity.Interface.TouchUIComponents
{
	public enum TradeMode
	{
		BUY, SELL, TRANSFER
	}
}
