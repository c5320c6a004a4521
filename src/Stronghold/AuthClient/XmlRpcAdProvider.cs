/*
 * Sends advert requests to an XML-RPC endpoint and hands each reply to a callback the caller
 * supplies. A factory builds the provider from endpoint parts and, optionally, the XMLRPCComponent
 * that performs the call. GetFreeCard and IsAvailable each store the request, start a
 * "getfreeadvertcard" or "isadavailable" call whose reply returns through a delegate, and keep the
 * caller's callback. The matching private handler turns the reply into an XmlRpcAdResponse, stores
 * it in mResponse, and passes this provider and that response to the stored callback. Request and
 * Response reflect only the most recent call of either kind.
 */
using System.Windows.Forms;

using KingdomsUnity.RPC.XMLRPC.KingdomsHelper;
using WelneVan.Unity.XMLRPC;

namespace Stronghold.AuthClient
{
	public class XmlRpcAdProvider : IAdProvider
	{
        private string mProtocol;
        private string mServer;
        private string mPath;
        private string mPort;

		/// <summary>
		/// Shared by both operations: each call overwrites the request, and each reply overwrites
		/// the response.
		/// </summary>
		private XmlRpcAdRequest mRequest;
		private XmlRpcAdResponse mResponse;

        /// <summary>
        /// Must be set, either by the five-argument factory or through Component, before
        /// GetFreeCard or IsAvailable runs, because both methods dereference it.
        /// </summary>
        public XMLRPCComponent mComponent;

        // Pointer for the delegate to handle the request from the script
        private AdvertsEndResponseDelegate CallbackMethod;

        // Forms attributes
        private Control FormsControl;

        // Storage of the callback from the user
        private AdvertsEndResponseDelegate GetFreeCard_UserCallback;        
        /// <summary>
        /// Each operation has one slot, so a second call of the same operation before its reply
        /// arrives replaces the earlier callback.
        /// </summary>
        private AdvertsEndResponseDelegate IsAvailable_UserCallback;

		/// <summary>
		/// Private, so instances come only from the CreateForEndpoint factories.
		/// </summary>
		private XmlRpcAdProvider()
		{
		}

        public XMLRPCComponent Component
        {
            get { return mComponent; }
            set { mComponent = value; }

        }

        public IAdRequest Request
        {
            get { return mRequest; }
        }

        public IAdResponse Response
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

        public static XmlRpcAdProvider CreateForEndpoint(
            string protocol,
            string server,
            string port,
            string path,
            XMLRPCComponent component)
        {
            return new XmlRpcAdProvider()
            {
                EndpointProtocol = protocol,
                EndpointServerName = server,
                EndpointServerPath = path,
                EndpointServerPort = port,
                Component = component
            };
        }

        /// <summary>
        /// Leaves Component null, so it must be assigned before any request is made.
        /// </summary>
        public static XmlRpcAdProvider CreateForEndpoint(
            string protocol,
            string server,
            string port,
            string path)
        {
            return new XmlRpcAdProvider()
            {
                EndpointProtocol = protocol,
                EndpointServerName = server,
                EndpointServerPath = path,
                EndpointServerPort = port
            };
        }

        /// <summary>
        /// Throws InvalidCastException unless req is an XmlRpcAdRequest. The request is converted
        /// to a hashtable and sent as "getfreeadvertcard", with GetFreeCardResponse as the reply
        /// handler.
        /// </summary>
        public void GetFreeCard(IAdRequest req, AdvertsEndResponseDelegate callbackHandler, object ctrl)
        {
            // Save the request
            mRequest = (XmlRpcAdRequest)req;

            Component.beginXMLRPC(EndpointUri, "getfreeadvertcard", XMLRPCKingdomsHelper.StructToHashtable(req), new XMLRPCRequestDelegate(GetFreeCardResponse));
            
            // Save the user's callback
            GetFreeCard_UserCallback = callbackHandler;
        }

        private void GetFreeCardResponse(XMLRPCResponse response)
        {
            // The response is built from the reply's "success" value, and then "CardID" is added;
            // Available stays unset on this path.
            mResponse = new XmlRpcAdResponse(response.GetScalarInt("success"));
            mResponse.CardID = response.GetScalarInt("CardID");

            // Passes this provider and the new response to the callback saved by GetFreeCard.
            GetFreeCard_UserCallback.Invoke(this, Response);
        }

        public void IsAvailable(IAdRequest req, AdvertsEndResponseDelegate callbackHandler, object ctrl)
        {
            // Save the request
            mRequest = (XmlRpcAdRequest)req;

            // Sent as "isadavailable", with IsAvailableResponse as the reply handler.
            Component.beginXMLRPC(EndpointUri, "isadavailable", XMLRPCKingdomsHelper.StructToHashtable(req), new XMLRPCRequestDelegate(IsAvailableResponse));
            
            // Save the user's callback
            IsAvailable_UserCallback = callbackHandler;
        }

        private void IsAvailableResponse(XMLRPCResponse response)
        {
            mResponse = new XmlRpcAdResponse(response.GetScalarInt("success"));
            // Only "available" is copied here, so CardID stays unset.
            mResponse.Available = response.GetScalarInt("available");

            IsAvailable_UserCallback.Invoke(this, Response);
        }
        
	}
}
