/*
 * Holds the outcome of a friend-invite call, set once in the constructor and read through get-only
 * properties. The provider fills it with zeros and empty strings when a reply cannot be parsed.
 */
namespace Stronghold.AuthClient {
	public class XmlRpcFriendInviteResponse : IFriendInviteResponse {
		protected XmlRpcRespStruct_FriendInvite mResponse;

		public XmlRpcFriendInviteResponse(int? successCode, string successMsg, int? errorCode, string inviterUsername) {
			mResponse.mSuccessMessage = successMsg;
			mResponse.mSuccessCode = successCode;
			mResponse.mErrorCode = errorCode;
			mResponse.mInviterUsername = inviterUsername;
		}

		public int? SuccessCode {
			get { return mResponse.mSuccessCode; }
		}

		public string SuccessMessage {
			get { return mResponse.mSuccessMessage; }
		}

		public int? ErrorCode {
			get { return mResponse.mErrorCode; }
		}

		public string InviterUsername {
			get { return mResponse.mInviterUsername; }
		}
	}
}
