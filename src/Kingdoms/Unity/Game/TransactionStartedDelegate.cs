/*
 * Callback type that receives a BillingTransaction; used by IBillingValidator.RequestInvoiceID.
 */
namespace Kingdoms.Unity.Game
{
	public delegate void TransactionStartedDelegate(BillingTransaction response);
}
