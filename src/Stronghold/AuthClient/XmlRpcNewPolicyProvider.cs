/*
 * Sends acceptance of the new terms and policy to the server through the XML-RPC method
 * "acceptNewTermAndPolicy" and passes the resulting success code to a callback the caller
 * supplies. CreateForEndpoint sets the endpoint pieces and the component. AcceptNewTermsPolicy
 * casts the request, sends its struct as a hashtable and stores the callback.
 * AcceptNewTermsPolicyCallback then builds the response and invokes that callback.
 */
using System;
using KingdomsUnity.RPC.XMLRPC.KingdomsHelper;
using WelneVan.Unity.XMLRPC;

namespace Stronghold.AuthClient
{
	public class XmlRpcNewPolicyProvider : INewPolicyProvider {
		/// <summary>
		/// Holds the callback passed to the latest AcceptNewTermsPolicy call, so it can be invoked
		/// once the reply arrives.
		/// </summary>
		private NewTermsPolicy_EndResponseDelegate AcceptNewTermsPolicy_UserCallback;
		
		public XMLRPCComponent mComponent;
		
		private string mProtocol;
		private string mServer;
		private string mPath;
		private string mPort;
		
		private XmlRpcNewPolicyRequest mRequest;
		private XmlRpcNewPolicyResponse mResponse;
		
		/// <summary>
		/// Because this constructor is private, outside code builds instances through
		/// CreateForEndpoint.
		/// </summary>
		private XmlRpcNewPolicyProvider() {
		}
		
		public XMLRPCComponent Component {
			get {
				return mComponent;
			}
			set {
				mComponent = value;
			}
		}
		
		public INewPolicyResponse Response {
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
			// The colon is always written, and the path is appended as given, so it needs its own
			// leading slash.
			get { return (mProtocol + "://" + mServer + ":" + mPort + mPath); }
		}
		
		public static XmlRpcNewPolicyProvider CreateForEndpoint(string protocol, string server, string port, 
		                                                        string path, XMLRPCComponent component) {
			return new XmlRpcNewPolicyProvider {
				EndpointProtocol = protocol, EndpointServerName = server, EndpointServerPath = path, 
				EndpointServerPort = port, Component = component
			};
		}
		
		public void AcceptNewTermsPolicy(INewPolicyRequest req, NewTermsPolicy_EndResponseDelegate callbackHandler, object control) {
			// A request of any other INewPolicyRequest type makes this cast throw before anything
			// is sent.
			mRequest=(XmlRpcNewPolicyRequest)req;
			
			Component.beginXMLRPC(EndpointUri,
			                      
			                      "acceptNewTermAndPolicy",
			                      
			                      XMLRPCKingdomsHelper.StructToHashtable(mRequest.Request),
			                      
			                      this.AcceptNewTermsPolicyCallback);
			
			AcceptNewTermsPolicy_UserCallback = callbackHandler;
			
		}	// End of AcceptNewTermsPolicy()
		
		private void AcceptNewTermsPolicyCallback(XMLRPCResponse response) {
			try {
				XmlRpcRespStruct_NewTermsPolicy tResponse = (XmlRpcRespStruct_NewTermsPolicy)XMLRPCKingdomsHelper.PopulateCookResponse(response, new XmlRpcRespStruct_NewTermsPolicy());
				
				// Only the success code is read from the reply.
				mResponse = new XmlRpcNewPolicyResponse(tResponse.mSuccessCode);
				
			} catch(Exception) {
				// A parse failure becomes success code 0, so callers see a failed result instead
				// of an exception.
				mResponse = new XmlRpcNewPolicyResponse(0);
			}
			
			// This is reached on both paths, so the callback runs once per reply.
			AcceptNewTermsPolicy_UserCallback(this, Response);
		}
	}	// End of Class
}		// End of Namespace
