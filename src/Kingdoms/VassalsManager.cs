/*
 * Keeps the liege lord, vassals and vassal requests of one village as the last server reply gave
 * them, and sends vassal requests. Each public action stores the caller's callback, registers a
 * private reply handler and sends the request. On success the handler copies the reply's lists in;
 * then it calls the stored callback whether or not the request succeeded.
 */
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The liege lord and vassals of one of the player's villages, and the vassal requests sent and
	/// received, as the server last reported them.
	/// </summary>
	public class VassalsManager
	{
		public delegate void VassalsUpdatedCallback();

		/// <summary>
		/// Null until a successful load or handled request, and it stays null when the server sends
		/// none.
		/// </summary>
		private VassalInfo liegeLord;
		private VassalInfo[] vassals = new VassalInfo[0];
		private VassalRequestInfo[] requestsSentByYou = new VassalRequestInfo[0];
		private VassalRequestInfo[] requestsSentToYou = new VassalRequestInfo[0];
		/// <summary>
		/// One slot shared by every action: a second action sent before the first reply replaces
		/// it, so only the latest caller is told.
		/// </summary>
		private VassalsUpdatedCallback updatedCallback;

		public VassalInfo GetLiegeLord()
		{
			return liegeLord;
		}

		public VassalInfo[] GetVassals()
		{
			return vassals;
		}

		public VassalRequestInfo[] GetRequestsSentByYou()
		{
			return requestsSentByYou;
		}

		public VassalRequestInfo[] GetRequestsSentToYou()
		{
			return requestsSentToYou;
		}

		/// <summary>
		/// The reply comes back through vassalInfoCallback, which replaces all four lists on
		/// success.
		/// </summary>
		public void LoadVassals(int villageID, VassalsUpdatedCallback callback)
		{
			updatedCallback = callback;
			RemoteServices.Instance.set_VassalInfo_UserCallBack(vassalInfoCallback);
			RemoteServices.Instance.VassalInfo(villageID);
		}

		private void vassalInfoCallback(VassalInfo_ReturnType returnData)
		{
			// On failure the old lists stay, and the caller is still told below, so a screen can
			// redraw from what it already had.
			if (returnData.Success)
			{
				setVassals(returnData.liegeLordInfo, returnData.vassals);
				setRequests(returnData.requestsYouveMade, returnData.requestsOfYou);
			}
			done();
		}

		public void AskSomeoneToBeYourVassal(int yourVillageID, int theirVillageID, VassalsUpdatedCallback callback)
		{
			updatedCallback = callback;
			RemoteServices.Instance.set_SendVassalRequest_UserCallBack(sendVassalRequestCallback);
			RemoteServices.Instance.SendVassalRequest(yourVillageID, theirVillageID);
		}

		private void sendVassalRequestCallback(SendVassalRequest_ReturnType returnData)
		{
			// A new request changes only the two request lists; the lord and vassals stay as they
			// were.
			if (returnData.Success)
			{
				setRequests(returnData.requestsYouveMade, returnData.requestsOfYou);
			}
			done();
		}

		public void AcceptRequest(int requesterVillageID, int vassalVillageID, VassalsUpdatedCallback callback)
		{
			updatedCallback = callback;
			// Accept, decline and cancel share one reply handler, since each of their replies
			// carries the full lord, vassal and request lists.
			RemoteServices.Instance.set_HandleVassalRequest_UserCallBack(handleVassalRequestCallback);
			RemoteServices.Instance.AcceptVassalRequest(requesterVillageID, vassalVillageID);
		}

		public void DeclineRequest(int requesterVillageID, int vassalVillageID, VassalsUpdatedCallback callback)
		{
			updatedCallback = callback;
			RemoteServices.Instance.set_HandleVassalRequest_UserCallBack(handleVassalRequestCallback);
			RemoteServices.Instance.DeclineVassalRequest(requesterVillageID, vassalVillageID);
		}

		public void CancelRequest(int requesterVillageID, int vassalVillageID, VassalsUpdatedCallback callback)
		{
			updatedCallback = callback;
			RemoteServices.Instance.set_HandleVassalRequest_UserCallBack(handleVassalRequestCallback);
			RemoteServices.Instance.CancelVassalRequest(requesterVillageID, vassalVillageID);
		}

		private void handleVassalRequestCallback(HandleVassalRequest_ReturnType returnData)
		{
			if (returnData.Success)
			{
				setVassals(returnData.liegeLordInfo, returnData.vassals);
				setRequests(returnData.requestsYouveMade, returnData.requestsOfYou);
			}
			done();
		}

		private void setVassals(VassalInfo newLiegeLord, VassalInfo[] newVassals)
		{
			liegeLord = newLiegeLord;
			// A missing array becomes an empty one, so GetVassals and the request getters never
			// return null.
			vassals = newVassals ?? new VassalInfo[0];
		}

		private void setRequests(VassalRequestInfo[] byYou, VassalRequestInfo[] toYou)
		{
			requestsSentByYou = byYou ?? new VassalRequestInfo[0];
			requestsSentToYou = toYou ?? new VassalRequestInfo[0];
		}

		private void done()
		{
			// Called after every reply, successful or not, so a waiting screen always hears back.
			if (updatedCallback != null)
			{
				updatedCallback();
			}
		}
	}
}
