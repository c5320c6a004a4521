// Stand-ins for the mobile platform plug-ins (store version check, store billing, local notifications, browser, clipboard, screen effects, share sheet, friend invites); billing answers unpaid.
using System.Collections.Generic;
using System.Web.Script.Serialization;
using CommonTypes;
using UnityEngine;
using UnityEngine.Events;

namespace Kingdoms.Unity.Game
{
	// The app store's check for a newer build: this build is always the current one. ScreenState_Init waits for the stored flag.
	public static class VersionCheckStandIn
	{
		/// <summary>
		/// Forces the version state to CURRENT and stores the "versionValidated" flag as 1, so
		/// nothing ever waits on a store lookup.
		/// </summary>
		public static void Check()
		{
			BuildVersion.state = BuildVersion.VersionState.CURRENT;
			PlayerPrefs.SetInt("versionValidated", 1);
		}
	}

	// The store offers one pack of crowns; every purchase finishes unpaid.
	public class BillingStandIn : IBillingBehaviour, IBillingValidator
	{
		private ProductInfo product = new ProductInfo(0, 30, 0, 0.99, "USD");
		private BillingTransaction current;

		public void MakePurchase(ProductInfo product)
		{
			Debug.Log("Billing stand-in: purchase of " + product.Crowns + " crowns not made (unpaid)");
			current = new BillingTransaction { Crowns = product.Crowns, Finished = true, Error = "unpaid" };
		}

		public int GetItemCount()
		{
			return 1;
		}

		public ProductInfo GetItem(int i)
		{
			return i == 0 ? product : null;
		}

		public void OnInvoiceIDReceived(BillingTransaction response)
		{
		}

		public object ParseJSON(string json)
		{
			return lists(new JavaScriptSerializer().DeserializeObject(json));
		}

		// The plug-in gives JSON arrays as List<object>, as its callers read them.
		private static object lists(object value)
		{
			// JavaScriptSerializer gives object[] for JSON arrays and Dictionary<string, object>
			// for objects, so this walk turns every array at any depth into a List<object>,
			// including arrays inside dictionaries, whose values are replaced in place.
			if (value is object[])
			{
				return new List<object>(System.Array.ConvertAll((object[])value, lists));
			}
			Dictionary<string, object> members = value as Dictionary<string, object>;
			if (members != null)
			{
				foreach (string key in new List<string>(members.Keys))
				{
					members[key] = lists(members[key]);
				}
			}
			return value;
		}

		public BillingTransaction getCurrentPurchase()
		{
			return current;
		}

		public void clearCurrentPurchase()
		{
			current = null;
		}

		public void restorePurchasesFromReceiptFile()
		{
		}

		public void revalidateAllReceipts()
		{
		}

		public void RequestInvoiceID(int crowns, string userguid, TransactionStartedDelegate callback)
		{
			BillingTransaction transaction = new BillingTransaction();
			transaction.Crowns = crowns;
			transaction.Finished = true;
			transaction.Error = "unpaid";
			callback(transaction);
		}
	}

	public class LocalNotificationStandIn : ILocalNotificationBehaviour
	{
		private bool enabled;

		public void RegisterNotifications(bool enabled)
		{
			this.enabled = enabled;
		}

		public bool NotificationsEnabled()
		{
			return enabled;
		}

		public void addBuildingToQueue(string buildingName, double delaySeconds)
		{
		}

		public void addResearchToQueue(string researchName, double delaySeconds, int worldID)
		{
		}

		public void SetNextFreeCard(double delaySeconds)
		{
		}

		public void UpdateMapActivity()
		{
		}

		public void SetUpcomingSale(double delaySeconds, int percentage)
		{
		}

		public void CancelPendingNotification(int notificationType)
		{
		}
	}

	public class BrowserStandIn : IBrowserBehaviour
	{
		public void openBrowserPage(string url)
		{
			Application.OpenURL(url);
		}
	}

	public class ClipboardStandIn : IClipboardBehaviour
	{
	}

	public class EffectsStandIn : IKingdomsEffects
	{
		public void ScreenShake()
		{
		}
	}

	public class ShareStandIn : IShareBehaviour
	{
		public void Share(string title, string message, string url)
		{
			Debug.Log("Share stand-in: " + title + " " + message + " " + url);
		}
	}

	public class FriendInviteStandIn : IFriendInviteBehaviour
	{
		private List<string> tokens = new List<string>();

		public bool IsInitialised()
		{
			return true;
		}

		public void GenerateInvite(string inviteToken, UnityAction<string> onInviteGeneratedCallback)
		{
			tokens.Add(inviteToken);
			onInviteGeneratedCallback("https://127.0.0.1/invite/" + inviteToken);
		}

		public List<string> GetInviteTokens()
		{
			return tokens;
		}
	}
}
