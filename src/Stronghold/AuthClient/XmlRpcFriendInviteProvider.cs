/*
 * Sends a friend-invite tag to the server through the XML-RPC method "mobileInviteFriend" and
 * reports the parsed outcome to a callback the caller supplies. Instances come from
 * CreateForEndpoint, which sets the endpoint pieces and the component. TagAsFriend sends the
 * request struct as a hashtable and stores the callback. TagAsFriendCallback then builds the
 * response and invokes that callback.
 */
using System;
using KingdomsUnity.RPC.XMLRPC.KingdomsHelper;
using WelneVan.Unity.XMLRPC;

namespace Stronghold.AuthClient {
	public class XmlRpcFriendInviteProvider : IFriendInviteProvider {
		/// <summary>
		/// Holds the callback passed to the latest TagAsFriend call.
		/// </summary>
		private FriendInvite_EndResponseDelegate VerifyToken_UserCallback;

		public XMLRPCComponent mComponent;

		private string mProtocol;
		private string mServer;
		private string mPath;
		private string mPort;

		private XmlRpcFriendInviteRequest mRequest;
		private XmlRpcFriendInviteResponse mResponse;


		private XmlRpcFriendInviteProvider() {
		}

		public XMLRPCComponent Component {
			get {
				return mComponent;
			}
			set {
				mComponent = value;
			}
		}

		public IFriendInviteResponse Response {
			get { return mResponse; }
		}

		public string EndpointProtocol {
			set { mProtocol = value; }
		}

		public string EndpointServerName {
			set { mServer = value; }
		}

		public string EndpointServerPort {
			set { mPort = value; }
		}

		public string EndpointServerPath {
			set { mPath = value; }
		}

		public string EndpointUri {
			// The pieces are joined with no separator before the path, so the path needs its own
			// leading slash.
			get { return (mProtocol + "://" + mServer + ":" + mPort + mPath); }
		}

		public static XmlRpcFriendInviteProvider CreateForEndpoint(string protocol, string server, string port, 
													      string path, XMLRPCComponent component) {
			return new XmlRpcFriendInviteProvider {
				EndpointProtocol = protocol, EndpointServerName = server, EndpointServerPath = path, 
				EndpointServerPort = port, Component = component
			};
		}

		public void TagAsFriend(IFriendInviteRequest req, FriendInvite_EndResponseDelegate callbackHandler, object ctrl) {
			// This cast throws InvalidCastException for any other IFriendInviteRequest
			// implementation.
			mRequest=(XmlRpcFriendInviteRequest)req;

			Component.beginXMLRPC(EndpointUri,

								  "mobileInviteFriend",

								  XMLRPCKingdomsHelper.StructToHashtable(mRequest.Request),
								  
								  this.TagAsFriendCallback);

			VerifyToken_UserCallback = callbackHandler;

		}	// End of TagAsFriend()

		private void TagAsFriendCallback(XMLRPCResponse response) {
			try {
				XmlRpcRespStruct_FriendInvite tResponse = (XmlRpcRespStruct_FriendInvite)XMLRPCKingdomsHelper.PopulateCookResponse(response, new XmlRpcRespStruct_FriendInvite());

				mResponse = new XmlRpcFriendInviteResponse(tResponse.mSuccessCode, tResponse.mSuccessMessage, tResponse.mErrorCode, tResponse.mInviterUsername);

			} catch(Exception) {
				// Any parse failure gives success code 0, error code 0 and empty strings rather
				// than an exception.
				mResponse = new XmlRpcFriendInviteResponse(0, string.Empty, 0, string.Empty);
			}

			// This runs on both paths, so the caller hears back once per reply.
			VerifyToken_UserCallback(this, Response);
		}
	}	// End of Class
}		// End of Namespace
