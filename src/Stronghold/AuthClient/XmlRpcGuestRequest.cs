/*
 * Wraps the request data for guest calls, with one property per field that reads and writes the
 * wrapped data directly. The same request type serves the username, attribution and feedback
 * calls, so each call sends all fields.
 */
namespace Stronghold.AuthClient
{
	public class XmlRpcGuestRequest : IGuestRequest
	{
		protected XmlRpcReqStruct_Guest mRequest;
		
		/// <summary>
		/// Every string field starts empty except the opt-in, which defaults to "OPT_OUT". A caller
		/// that never sets OptIn therefore sends an opt-out, and fields a given call does not use
		/// keep these defaults.
		/// </summary>
		public XmlRpcGuestRequest()
		{
			mRequest 				= new XmlRpcReqStruct_Guest();
			mRequest.mSessionID 	= string.Empty;
			mRequest.mUserGUID		= string.Empty;
			mRequest.mUsername 		= string.Empty;
			mRequest.mEmail 		= string.Empty;
			mRequest.mPassword 		= string.Empty;
			mRequest.mOptin 		= "OPT_OUT";
			mRequest.mKochavaDeviceID = string.Empty;
			mRequest.mAttributionData = string.Empty;
            mRequest.mFeedbackData = string.Empty;
		}

		public XmlRpcReqStruct_Guest Request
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
		public string Username
		{
			get { return mRequest.mUsername; } 
			set { mRequest.mUsername = value; }
		}
		public string Email
		{
			get { return mRequest.mEmail; } 
			set { mRequest.mEmail = value; }
		}
		public string Password
		{
			get { return mRequest.mPassword; } 
			set { mRequest.mPassword = value; }
		}
		/// <summary>
		/// Stored as a string token such as the default "OPT_OUT", not as a boolean.
		/// </summary>
		public string OptIn
		{
			get { return mRequest.mOptin; } 
			set { mRequest.mOptin = value; }
		}
		public string KochavaDeviceID
		{
			get { return mRequest.mKochavaDeviceID; } 
			set { mRequest.mKochavaDeviceID = value; }
		}
		public string AttributionData
		{
			get { return mRequest.mAttributionData; } 
			set { mRequest.mAttributionData = value; }
		}
        /// <summary>
        /// Maps to the wrapped field mFeedbackData.
        /// </summary>
        public string FeedbackMessage
        {
            get { return mRequest.mFeedbackData; }
            set { mRequest.mFeedbackData = value; }
        }
	}
}
