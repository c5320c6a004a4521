using CommonTypes;

namespace Kingdoms.Unity.Game
{
	/// <summary>
	/// Purchase side: lists products, starts a purchase and receives the invoice id.
	/// </summary>
	public interface IBillingBehaviour
	{
		void MakePurchase(ProductInfo product);
		int GetItemCount();
		ProductInfo GetItem(int i); 
		// reads a store reply: objects come back as Dictionary<string,object>
		object ParseJSON(string json);

		//handler
		void OnInvoiceIDReceived(BillingTransaction response);
	}
}
