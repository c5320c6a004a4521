/*
 * Wraps the request data sent by the advert provider and exposes its session, user and view fields
 * as properties that read and write the wrapped data directly.
 */
namespace Stronghold.AuthClient
{
    public class XmlRpcAdRequest : IAdRequest
    {
        protected XmlRpcReqStruct_Adverts mRequest;

        /// <summary>
        /// The session and user IDs start as empty strings and Viewed starts at 0, so a request
        /// sent without setting them carries these defaults.
        /// </summary>
        public XmlRpcAdRequest()
        {
            mRequest = new XmlRpcReqStruct_Adverts();
            mRequest.mSessionID = string.Empty;
            mRequest.mUserGUID = string.Empty;
            mRequest.mViewed = 0;
        }

        public XmlRpcReqStruct_Adverts Request
        {
            get { return mRequest; }
        }

        public string UserGUID
        {
            get { return mRequest.mUserGUID; }
            set { mRequest.mUserGUID = value; }
        }

        public string SessionID
        {
            get { return mRequest.mSessionID; }
            set { mRequest.mSessionID = value; }
        }

        public int? Viewed
        {
            get { return mRequest.mViewed; }
            set { mRequest.mViewed = value; }
        }
    }
}
