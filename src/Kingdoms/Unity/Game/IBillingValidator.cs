/*
 * Contract for tracking the current purchase, handling stored receipts, and requesting an invoice
 * ID answered through a callback.
 */
namespace Kingdoms.Unity.Game
{
	public interface IBillingValidator
	{
		
		//handler
		BillingTransaction getCurrentPurchase();
		void clearCurrentPurchase();
		
		void restorePurchasesFromReceiptFile();
		void revalidateAllReceipts();
		
		//method
		void RequestInvoiceID(int crowns, string userguid, TransactionStartedDelegate callback);
	}
}
