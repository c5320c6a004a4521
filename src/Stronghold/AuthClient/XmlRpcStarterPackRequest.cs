/*
 * Holds the session GUID and user GUID for a starter-pack claim in a request struct, which the
 * provider converts into XML-RPC arguments. The properties map straight onto the struct fields.
 */
using System;

namespace Stronghold.AuthClient
{
    public class XmlRpcStarterPackRequest : IStarterPackRequest
    {
        protected XmlRpcReqStruct_StarterPack mRequest;

        #region constructors
        public XmlRpcStarterPackRequest()
        {
            // Both fields start as empty strings, so neither is null when the struct is converted.
            this.mRequest = new XmlRpcReqStruct_StarterPack();
            this.mRequest.mSessionGUID = String.Empty;
            this.mRequest.mUserGUID = String.Empty;
        }
        #endregion

        #region properties
        public XmlRpcReqStruct_StarterPack Request
        {
            get { return mRequest; }
        }

        public string UserGUID
        {
            get { return this.mRequest.mUserGUID; }
            set { this.mRequest.mUserGUID = value; }
        }

        public string SessionGUID
        {
            get { return this.mRequest.mSessionGUID; } 
            set { this.mRequest.mSessionGUID = value; }
        }
        #endregion

      
    }
}
