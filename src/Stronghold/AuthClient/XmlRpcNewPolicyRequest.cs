/*
 * Builds the terms-and-policy acceptance request struct with the user and session GUIDs starting
 * empty. The write-only properties fill them in, and Request hands the struct to the provider.
 */
namespace Stronghold.AuthClient
{
	public class XmlRpcNewPolicyRequest : INewPolicyRequest
	{
		#region Protected Data
		protected XmlRpcReqStruct_NewTermsPolicy mRequest;
		#endregion

		#region Public Entry Point
		public XmlRpcNewPolicyRequest() {
			mRequest = new XmlRpcReqStruct_NewTermsPolicy();
			mRequest.mUserGUID = string.Empty;
		    mRequest.mSessionGUID = string.Empty;
		}
		#endregion

		#region Properties
		public XmlRpcReqStruct_NewTermsPolicy Request {
			get { return mRequest; }
		}

		public string SessionGUID {
			set { mRequest.mSessionGUID=value; }
		}
		
		public string UserGUID {
			set { mRequest.mUserGUID=value; }
		}
		#endregion

	}	// End of Class
}		// End of Namespace
