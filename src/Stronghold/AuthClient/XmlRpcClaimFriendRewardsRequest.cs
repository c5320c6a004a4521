using System;
using System.Linq;

namespace Stronghold.AuthClient
{
    /// <summary>
    /// XML-RPC request data for claiming friend rewards
    /// </summary>
    public class XmlRpcClaimFriendRewardsRequest : IClaimFriendRewardsRequest
    {
        protected XmlRpcReqStruct_ClaimFriendRewards mRequest; /// Request struct (from interface)

        /// <summary>
        /// Constructor to create a general data request struct
        /// </summary>
        public XmlRpcClaimFriendRewardsRequest()
        {
            // GUIDs default to empty strings so the struct never carries nulls into
            // StructToHashtable when the setters are not used.
            mRequest = new XmlRpcReqStruct_ClaimFriendRewards();
            mRequest.mUserGUID = string.Empty;
            mRequest.mSessionGUID = string.Empty;
        }

        /// <summary>
        /// Get the request struct for this request class
        /// </summary>
        public XmlRpcReqStruct_ClaimFriendRewards Request
        {
            get
            {
                return mRequest;
            }
        }

        /// <summary>
        /// User GUID for sender
        /// </summary>
        public String UserGUID
        {
            set
            {
                // Writes through to the shared request struct; the provider reads this same struct
                // when it sends.
                mRequest.mUserGUID = value;
            }
        }

        /// <summary>
        /// Session GUID for sender
        /// </summary>
        public String SessionGUID
        {
            set
            {
                mRequest.mSessionGUID = value;
            }
        }
    }
}
