/*
 * Builds the friend-invite request struct with both user GUIDs starting as empty strings. The
 * write-only properties set them, and Request hands the struct to the provider.
 */
namespace Stronghold.AuthClient {
	public class XmlRpcFriendInviteRequest : IFriendInviteRequest {
		protected XmlRpcReqStruct_FriendInvite mRequest;

		public XmlRpcFriendInviteRequest() {
			mRequest = new XmlRpcReqStruct_FriendInvite();
			mRequest.mInviterUserGUID = string.Empty;
			mRequest.mFriendUserGUID = string.Empty;
		}

		public XmlRpcReqStruct_FriendInvite Request {
			get { return mRequest; }
		}

		public string Inviter_UserGUID {
			set { mRequest.mInviterUserGUID = value; }
		}

		public string Friend_UserGUID {
			set { mRequest.mFriendUserGUID = value; }
		}
	}
}
