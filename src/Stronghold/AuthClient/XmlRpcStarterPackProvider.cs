/*
 * Claims a tutorial starter pack over XML-RPC. ClaimStarterPack stores the request, starts the
 * asynchronous "claimTutorialPack" call with the request struct converted to a hashtable, and
 * keeps the caller's callback. GetStarterPackResponse fills a starter-pack struct from the reply.
 * If that throws, it builds a response with code 0 and the exception message instead, so the
 * callback is reached either way. Instances come only from CreateForEndpoint, and EndpointUri
 * joins the endpoint parts.
 */
using System;
using System.Windows.Forms;
using KingdomsUnity.RPC.XMLRPC.KingdomsHelper;
using WelneVan.Unity.XMLRPC;
using UnityEngine;



namespace Stronghold.AuthClient
{
    public class XmlRpcStarterPackProvider : IStarterPackProvider
    {



        #region Member Variables
        private string mProtocol;
        private string mServer;
        private string mPath;
        private string mPort;

        private XmlRpcStarterPackRequest mRequest;
        private XmlRpcStarterPackResponse mResponse;

        private StarterPackEndResponseDelegate CallbackMethod;

        private Control FormsControl;

        public XMLRPCComponent mComponent;        

        private StarterPackEndResponseDelegate GetStarterPack_UserCallback;
        #endregion

        #region Constructors

        /// <summary>
        /// Private so that instances can only be made through the factories below.
        /// </summary>
        private XmlRpcStarterPackProvider()
        {
        }
        #endregion

        #region Properties



        public XMLRPCComponent Component
        {
            get { return this.mComponent; }
            set { this.mComponent = value; }
        }

        public IStarterPackRequest Request
        {
            get { return mRequest; }
        }

        public IStarterPackResponse Response
        {
            get { return mResponse; }
        }

        #endregion
        #region Methods

        
        public void ClaimStarterPack(IStarterPackRequest req, StarterPackEndResponseDelegate callbackHandler, object control)
        {
            // The cast throws InvalidCastException for any other IStarterPackRequest
            // implementation.
            this.mRequest = (XmlRpcStarterPackRequest)req;

            this.Component.beginXMLRPC(this.EndpointUri,
                                       "claimTutorialPack",
                                       XMLRPCKingdomsHelper.StructToHashtable(this.mRequest.Request),
                                       GetStarterPackResponse);

            // Only one pending callback is held; a claim started before the previous reply arrives
            // replaces it.
            this.GetStarterPack_UserCallback = callbackHandler;
        }

        private void GetStarterPackResponse(XMLRPCResponse response)
        {
            // Parse the populated struct into a response object

            try
            {
                // A failed conversion or a wrong struct type here falls into the catch, so the
                // callback still receives a response.
                XmlRpcRespStruct_StarterPack theStruct = (XmlRpcRespStruct_StarterPack)XMLRPCKingdomsHelper.PopulateCookResponse(response, new XmlRpcRespStruct_StarterPack());
                this.mResponse = new XmlRpcStarterPackResponse(theStruct);
            }

            catch (Exception e)
            {
                // On this local failure path the code is 0 and the message carries the exception
                // text; all other struct fields keep their defaults.
                this.mResponse = new XmlRpcStarterPackResponse(0, e.Message);
            }

            // Call the original callback

            this.GetStarterPack_UserCallback(this, this.mResponse);



        }

        #region interface methods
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
        #endregion


        // Factory method
        public static XmlRpcStarterPackProvider CreateForEndpoint(string protocol, string server, string port,
                                                  string path, XMLRPCComponent component)
        {
            return new XmlRpcStarterPackProvider()
            {
                EndpointProtocol = protocol,
                EndpointServerName = server,
                EndpointServerPath = path,
                EndpointServerPort = port,
                Component = component
            };
        }


        // Factory method
        public static XmlRpcStarterPackProvider CreateForEndpoint(string protocol, string server, string port,
                                                  string path)
        {
            // Component is left null here and must be set before ClaimStarterPack, or the
            // beginXMLRPC call throws.
            return new XmlRpcStarterPackProvider()
            {
                EndpointProtocol = protocol,
                EndpointServerName = server,
                EndpointServerPath = path,
                EndpointServerPort = port,
            };
        }

        #endregion


    }


}
