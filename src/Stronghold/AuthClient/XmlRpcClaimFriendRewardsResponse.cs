/*
 * Keeps the result of a claim-friend-rewards call (success code, message and total crown count) in
 * a freshly created response struct, and exposes each value through a get-only property.
 */
namespace Stronghold.AuthClient {
	public class XmlRpcClaimFriendRewardsResponse : IClaimFriendRewardsResponse {
		protected XmlRpcRespStruct_ClaimFriendRewards mResponse;

		public XmlRpcClaimFriendRewardsResponse(int? successCode, string message, int? totalCrowns) {
			mResponse = new XmlRpcRespStruct_ClaimFriendRewards();

			mResponse.mSuccessCode = successCode;
			mResponse.mMessage = message;
			mResponse.mTotalCrowns = totalCrowns;
		}

		public int? SuccessCode {
			get { return mResponse.mSuccessCode; }
		}

		public string Message {
			get { return mResponse.mMessage; }
		}

		public int? TotalCrowns {
			get { return mResponse.mTotalCrowns; }
		}
	}	// End of Class	
}		// End of Namespace
