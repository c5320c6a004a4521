namespace Stronghold.AuthClient
{
	/// <summary>
	/// 	XmlRpcContestRequest is the conrete Request for an XmlRpc implementation of
	/// 	IContest.
	/// </summary>
	public class XmlRpcContestRequest : IContestRequest {
	
		#region Protected Data
		/// <summary>
		/// The write-only setters fill this struct, and providers read it back through Request.
		/// </summary>
		protected XmlRpcReqStruct_Contests mRequest;
		#endregion

		#region Public Entry Point
		/// <summary>
		/// Unset fields hold empty strings and zero IDs rather than null.
		/// </summary>
		public XmlRpcContestRequest() {
			mRequest = new XmlRpcReqStruct_Contests();
			mRequest.mSessionID	  = string.Empty;
			mRequest.mUserGUID 	  = string.Empty;
			mRequest.mEventID 	  = 0;
			mRequest.mPrizeID 	  = 0;
			mRequest.mWorldID	  = 0;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// 	<info on="XmlRpcContestRequest about Request"/>
		/// 	
		/// 	This property returns the actual request data element, generally used only
		/// 	by the actual XmlRpc provider
		/// </summary>
		public XmlRpcReqStruct_Contests Request {
			get { return mRequest; }
		}

		/// <summary>
		/// 	<info on="XmlRpcContestRequest about UserGUID"/>
		/// 	
		/// 	Sets UserGUID
		/// </summary>
		public string UserGUID {
			set { mRequest.mUserGUID = value; }
		}

		/// <summary>
		/// 	<info on="XmlRpcContestRequest about SessionID"/>
		/// 	
		/// 	Sets SessionID
		/// </summary>
		public string SessionID {
			set { mRequest.mSessionID = value; }
		}

		/// <summary>
		/// 	<info on="XmlRpcContestRequest about EventID"/>
		/// 	
		/// 	Sets EventID
		/// </summary>
		public int? EventID {
			// The IDs are nullable, so a caller can replace the default 0 with null.
			set { mRequest.mEventID = value; }
		}

		/// <summary>
		/// 	<info on="XmlRpcContestRequest about PrizeID"/>
		/// 	
		/// 	Sets PrizeID.
		/// </summary>
		public int? PrizeID {
			set { mRequest.mPrizeID = value; }
		}

		/// <summary>
		/// 	<info on="XmlRpcContestRequest about WorldID"/>
		/// 	
		/// 	Sets WorldID
		/// </summary>
		public int? WorldID {
			set { mRequest.mWorldID = value; }
		}
		#endregion
		
	}	// End of Class
}		// End of Namespace
