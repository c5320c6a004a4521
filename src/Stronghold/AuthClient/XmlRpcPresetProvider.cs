/*
 * Uploads a presets file to an XML-RPC endpoint and turns the reply into a response that holds
 * only a success code. Instances come only from the CreateForEndpoint factories, which set the
 * protocol, server, port and path that EndpointUri joins. UploadFileData stores the request,
 * starts the asynchronous "uploadpresetsfile" call with the request struct converted to a
 * hashtable, and keeps the caller's callback. UploadFileDataResponse then builds the response and
 * hands it, together with this provider, to that callback.
 */
using System.Windows.Forms;
using KingdomsUnity.RPC.XMLRPC.KingdomsHelper;
using WelneVan.Unity.XMLRPC;
using UnityEngine;



namespace Stronghold.AuthClient
{
    public class XmlRpcPresetProvider : IPresetProvider
    {



        #region Member Variables
        private string mProtocol;
        private string mServer;
        private string mPath;
        private string mPort;

        private XmlRpcPresetRequest mRequest;
        private XmlRpcPresetResponse mResponse;

        private PresetEndResponseDelegate CallbackMethod;

        private Control FormsControl;

        public XMLRPCComponent mComponent;        

        private PresetEndResponseDelegate UploadFileData_UserCallback;
        #endregion

        #region Constructors

        /// <summary>
        /// Private so that instances can only be made through the factories, which always set the
        /// endpoint parts.
        /// </summary>
        private XmlRpcPresetProvider()
        {
        }
        #endregion

        #region Properties



        public XMLRPCComponent Component
        {
            get { return this.mComponent; }
            set { this.mComponent = value; }
        }

        public IPresetRequest Request
        {
            get { return mRequest; }
        }

        public IPresetResponse Response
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

        // Factory method
        public static XmlRpcPresetProvider CreateForEndpoint(string protocol, string server, string port,
                                                  string path, XMLRPCComponent component)
        {
            return new XmlRpcPresetProvider()
            {
                EndpointProtocol = protocol,
                EndpointServerName = server,
                EndpointServerPath = path,
                EndpointServerPort = port,
                Component = component
            };
        }


        // Factory method
        public static XmlRpcPresetProvider CreateForEndpoint(string protocol, string server, string port,
                                                  string path)
        {
            // Component stays null here and must be assigned before UploadFileData; otherwise the
            // beginXMLRPC call throws a NullReferenceException.
            return new XmlRpcPresetProvider()
            {
                EndpointProtocol = protocol,
                EndpointServerName = server,
                EndpointServerPath = path,
                EndpointServerPort = port,
            };
        }
        #endregion


        public void UploadFileData(IPresetRequest req, PresetEndResponseDelegate callbackHandler, object ctrl)
        {
            // The cast throws InvalidCastException for any other IPresetRequest implementation,
            // because the XML-RPC struct is only reachable through this concrete type.
            this.mRequest = (XmlRpcPresetRequest)req;

            this.Component.beginXMLRPC(this.EndpointUri,
                                       "uploadpresetsfile",
                                       XMLRPCKingdomsHelper.StructToHashtable(this.mRequest.Request),
                                       UploadFileDataResponse);

            // Only one pending callback is held. A second upload started before the first reply
            // replaces it, and both replies then go to the newer callback.
            this.UploadFileData_UserCallback = callbackHandler;
        }

        private void UploadFileDataResponse(XMLRPCResponse response)
        {
            // Parse the populated struct into a response object
            int? successCode = response.GetScalarInt("successcode");
            // The nullable code is passed through unchanged, so callers must handle a null
            // SuccessCode.
            this.mResponse = new XmlRpcPresetResponse(successCode );

            // Call the user's callback
            this.UploadFileData_UserCallback(this, this.Response);



        }

    }


}
