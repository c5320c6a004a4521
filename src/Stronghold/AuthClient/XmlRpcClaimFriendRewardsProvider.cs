using System;
using System.Linq;
using WelneVan.Unity.XMLRPC;
using KingdomsUnity.RPC.XMLRPC.KingdomsHelper;

namespace Stronghold.AuthClient
{
    /// <summary>
    /// XML-RPC provider object to wrap XML-RPC calls for claiming friend rewards
    /// </summary>
    public class XmlRpcClaimFriendRewardsProvider : IClaimFriendRewardsProvider
    {
        private String mProtocol;           /// Protocol for the XML-RPC endpoint
        private String mServer;             /// Server for the XML-RPC endpoint
        private String mPath;               /// Path for the XML-RPC endpoint
        private String mPort;               /// Port for the XML-RPC endpoint

        private XmlRpcClaimFriendRewardsRequest mRequest;       /// XML-RPC request from this object
        private XmlRpcClaimFriendRewardsResponse mResponse;     /// XML-RPC response for this object

        private ClaimFriendRewards_EndResponseDelegate ClaimRewards_UserCallback;

        /// <summary>
        /// Private Constructor
        /// </summary>
        private XmlRpcClaimFriendRewardsProvider()
        {
        }

        public XMLRPCComponent mComponent;
        /// <summary>
        /// The XML-RPC Client Object to handle RPC calls on behalf of this provider
        /// </summary>
        public XMLRPCComponent Component
        {
            get
            {
                return mComponent;
            }
            set
            {
                mComponent = value;
            }
        }
        /// <summary>
        /// The current XML-RPC response for this request
        /// </summary>
        public IClaimFriendRewardsResponse Response
        {
            get
            {
                return (IClaimFriendRewardsResponse)mResponse;
            }
        }

        /// <summary>
        /// Property to set the endpoint protocol (e.g. http or https)
        /// </summary>
        public String EndpointProtocol
        {
            set
            {
                mProtocol = value;
            }
        }
        /// <summary>
        /// Property to set the endpoint server name
        /// </summary>
        public String EndpointServerName
        {
            set
            {
                mServer = value;
            }
        }
        /// <summary>
        /// Property to set the endpoint server port
        /// </summary>
        public String EndpointServerPort
        {
            set
            {
                mPort = value;
            }
        }
        /// <summary>
        /// Property to set the endpoint server path
        /// </summary>
        public String EndpointServerPath
        {
            set
            {
                mPath = value;
            }
        }
        /// <summary>
        /// Property to return the endpoint URI
        /// </summary>
        public String EndpointUri
        {
            get
            {
                return mProtocol + "://" + mServer + ":" + mPort + mPath;
            }
        }        

        /// <summary>
        /// Static Factory Method to create provider object for a specified endpoint
        /// </summary>
        /// <param name="protocol">protocol (e.g. http / https)</param>
        /// <param name="server">server name</param>
        /// <param name="port">server port</param>
        /// <param name="path">server path</param>
        /// <param name="component">XML-RPC client object to use for calls</param>
        /// <returns>Instantiated provider object with endpoint setup</returns>
        public static XmlRpcClaimFriendRewardsProvider CreateForEndpoint(
            String protocol, 
            String server, 
            String port, 
            String path, 
            XMLRPCComponent component)
        {
            // The private constructor forces callers through this factory so all four endpoint
            // parts and the component are set before use.
            return new XmlRpcClaimFriendRewardsProvider()
            {
                EndpointProtocol = protocol,
                EndpointServerName = server,
                EndpointServerPath = path,
                EndpointServerPort = port,
                Component = component
            };
        }

        /// <summary>
        /// Casts the request to XmlRpcClaimFriendRewardsRequest, so any other
        /// IClaimFriendRewardsRequest implementation throws InvalidCastException here before any
        /// call is made.
        /// </summary>
        public void ClaimRewards(IClaimFriendRewardsRequest req, ClaimFriendRewards_EndResponseDelegate callbackHandler, object ctrl)
        {
            mRequest = (XmlRpcClaimFriendRewardsRequest)req;
            Component.beginXMLRPC(
                    EndpointUri,
                    "mobileInviteFriendGetCrowns",
                    XMLRPCKingdomsHelper.StructToHashtable(mRequest.Request),
                    ClaimRewardsCallback);
            // The user callback is stored only after beginXMLRPC is started; if the component ever
            // completed synchronously, ClaimRewardsCallback would run with the previous (or null)
            // handler.
            ClaimRewards_UserCallback = callbackHandler;
        }

        /// <summary>
        /// Always produces a response and invokes the user callback, even when deserialisation
        /// fails.
        /// </summary>
        private void ClaimRewardsCallback(XMLRPCResponse response)
        {
            // deserialise the struct
            try
            {
                XmlRpcRespStruct_ClaimFriendRewards respStruct =
                    (XmlRpcRespStruct_ClaimFriendRewards)XMLRPCKingdomsHelper.PopulateCookResponse(response,
                        new XmlRpcRespStruct_ClaimFriendRewards());

                // instantiate new response data object
                mResponse = new XmlRpcClaimFriendRewardsResponse(
                    respStruct.mSuccessCode,
                    respStruct.mMessage,
                    respStruct.mTotalCrowns);
            }
            catch (Exception)
            {
                // Any parse failure becomes success code 0, empty message and 0 crowns, so callers
                // only see a failure through those values.
                mResponse = new XmlRpcClaimFriendRewardsResponse(0, string.Empty, 0);
            }

            // Passes the same object held in Response, so reading Response later returns this
            // result until the next claim replaces it.
            ClaimRewards_UserCallback((IClaimFriendRewardsProvider)this, (IClaimFriendRewardsResponse)Response);
        }
    }
}
