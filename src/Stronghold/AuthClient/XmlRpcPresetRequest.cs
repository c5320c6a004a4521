/*
 * Holds the session ID, user GUID and file data for a preset upload in a request struct, which the
 * provider converts into the XML-RPC argument hashtable. Each property reads and writes that
 * struct's field directly.
 */
using System;

namespace Stronghold.AuthClient
{
    public class XmlRpcPresetRequest : IPresetRequest
    {
        protected XmlRpcReqStruct_Preset mRequest;

        #region constructors
        public XmlRpcPresetRequest()
        {
            // All three fields start as empty strings, so none of them is null when the struct is
            // converted.
            this.mRequest = new XmlRpcReqStruct_Preset();
            this.mRequest.mSessionID = String.Empty;
            this.mRequest.mUserGUID = String.Empty;
            this.mRequest.mFileData = String.Empty;
        }
        #endregion

        #region properties
        public XmlRpcReqStruct_Preset Request
        {
            get { return mRequest; }
        }

        public string UserGUID
        {
            get { return this.mRequest.mUserGUID; }
            set { this.mRequest.mUserGUID = value; }
        }

        public string SessionID
        {
            get { return this.mRequest.mSessionID; }
            set { this.mRequest.mSessionID = value; }
        }

        public string FileData
        {
            get { return this.mRequest.mFileData; }
            set { this.mRequest.mFileData = value; }
        }
        #endregion
    }
}
