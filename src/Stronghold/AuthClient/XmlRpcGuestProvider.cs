/*
 * Sends guest-account requests to an XML-RPC endpoint: setting a username and email, sending
 * attribution data, and sending user feedback. Each public method stores the request and the
 * caller's callback, then starts the named remote call with the request's wrapped data converted
 * to a hashtable. Its private handler builds an XmlRpcGuestResponse from the reply's "successcode"
 * and "message" values, stores it in mResponse, and passes this provider and that response to the
 * stored callback. Instances come from the CreateForEndpoint factories, and the XMLRPCComponent
 * must be present before any request is made.
 */
using KingdomsUnity.RPC.XMLRPC.KingdomsHelper;
using WelneVan.Unity.XMLRPC;

using System.Windows.Forms;

namespace Stronghold.AuthClient
{
	public class XmlRpcGuestProvider : IGuestProvider
	{
		private string mProtocol;
		private string mServer;
		private string mPath;
		private string mPort;

		/// <summary>
		/// Shared by all three operations: each call overwrites the request, and each reply
		/// overwrites the response.
		/// </summary>
		private XmlRpcGuestRequest mRequest;
		private XmlRpcGuestResponse mResponse;

        public XMLRPCComponent mComponent;

        // Pointer for the delegate to handle the request from the script
        private GuestEndResponseDelegate CallbackMethod;

        // Forms attributes
        private Control FormsControl;

        // Storage of the callback from the user
        private GuestEndResponseDelegate SetUsernameAndEmail_UserCallback;                
        private GuestEndResponseDelegate SendAttributionData_UserCallback;
        /// <summary>
        /// Each operation has one slot, so a second call of the same kind before its reply arrives
        /// replaces the earlier callback.
        /// </summary>
        private GuestEndResponseDelegate SendUserFeedback_UserCallback;

        private XmlRpcGuestProvider()
		{
		}

        public XMLRPCComponent Component
        {
            get { return mComponent;  }
            set { mComponent = value; }

        }

        public IGuestRequest Request
        {
            get { return mRequest; }
        }

        public IGuestResponse Response
        {
            get { return mResponse; }
        }

        public string EndpointProtocol
        {
            get { return mProtocol; }
            set { mProtocol = value; }
        }

        public string EndpointServerName
        {
            get { return mServer; }
            set { mServer = value; }
        }

        public string EndpointServerPort
        {
            get { return mPort; }
            set { mPort = value; }
        }

        public string EndpointServerPath
        {
            get { return mPath; }
            set { mPath = value; }
        }        
	
        public string EndpointUri
        {
            get { return mProtocol + "://" + mServer + ":" + mPort + mPath; }
        }

		public static XmlRpcGuestProvider CreateForEndpoint(
            string protocol,
            string server,
			string port,
            string path,
            XMLRPCComponent component)
		{
			return new XmlRpcGuestProvider()
            {
                EndpointProtocol = protocol, 
                EndpointServerName = server,
                EndpointServerPath = path,
                EndpointServerPort = port,
                Component = component
            };
		}

        /// <summary>
        /// Component is left null here and must be assigned before any request, because every
        /// operation dereferences it.
        /// </summary>
        public static XmlRpcGuestProvider CreateForEndpoint(
            string protocol,
            string server,
            string port,
            string path)
        {
            return new XmlRpcGuestProvider()
            {
                EndpointProtocol = protocol,
                EndpointServerName = server,
                EndpointServerPath = path,
                EndpointServerPort = port
            };
        }

        /// <summary>
        /// Throws InvalidCastException unless req is an XmlRpcGuestRequest. The callback is stored
        /// before the call starts, because the response handler reads it from this field.
        /// </summary>
        public void SetUsernameAndEmail(IGuestRequest req, GuestEndResponseDelegate callbackHandler, object ctrl)
        {
            // Save the request
            mRequest = (XmlRpcGuestRequest)req;            

            // Save the user's callback
            SetUsernameAndEmail_UserCallback = callbackHandler;                        

			// Only the wrapped data from mRequest.Request is converted and sent, as
			// "setusernameandemail".
			Component.beginXMLRPC(EndpointUri, "setusernameandemail", XMLRPCKingdomsHelper.StructToHashtable(mRequest.Request), new XMLRPCRequestDelegate(SetUsernameAndEmailResponse));
		}

		private void SetUsernameAndEmailResponse(XMLRPCResponse response)
		{

			// All three guest handlers read the same "successcode" and "message" values, so every
			// guest response has this shape.
			mResponse 	= new XmlRpcGuestResponse(response.GetScalarInt("successcode"), response.GetScalarString("message"));

			SetUsernameAndEmail_UserCallback.Invoke(this, Response);
		}		

		public void SendAttributionData(IGuestRequest req, GuestEndResponseDelegate callbackHandler, object ctrl)
		{
            // Save the request
            mRequest = (XmlRpcGuestRequest)req;            

            // Save the user's callback
            SendAttributionData_UserCallback = callbackHandler;            

			// Sent as "setkochavaattribution", carrying every field of the request, including the
			// device ID and attribution data.
			Component.beginXMLRPC(EndpointUri, "setkochavaattribution", XMLRPCKingdomsHelper.StructToHashtable(mRequest.Request), new XMLRPCRequestDelegate(SendAttributionDataResponse));
		}

		private void SendAttributionDataResponse(XMLRPCResponse response)
		{
            mResponse = new XmlRpcGuestResponse(response.GetScalarInt("successcode"), response.GetScalarString("message"));

			SendAttributionData_UserCallback.Invoke(this, Response);
		}

        public void SendUserFeedback(IGuestRequest req, GuestEndResponseDelegate callbackHandler, object ctrl)
        {
            // Save the request
            mRequest = (XmlRpcGuestRequest)req;

            // Save the user's callback
            SendUserFeedback_UserCallback = callbackHandler;

            // Sent as "senduserfeedback", with the full request data, feedback text included.
            Component.beginXMLRPC(EndpointUri, "senduserfeedback", XMLRPCKingdomsHelper.StructToHashtable(mRequest.Request), new XMLRPCRequestDelegate(SendUserFeedbackResponse));
        }

        private void SendUserFeedbackResponse(XMLRPCResponse response)
        {
            mResponse = new XmlRpcGuestResponse(response.GetScalarInt("successcode"), response.GetScalarString("message"));

            SendUserFeedback_UserCallback.Invoke(this, Response);
        }
	}
}
