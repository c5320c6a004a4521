/*
 * Sends contest requests to the server over XML-RPC and returns each parsed reply through a
 * callback the caller supplies. Each public operation casts its request to XmlRpcContestRequest,
 * converts the request struct to a hashtable, starts an asynchronous call under its own method
 * name and stores the callback. The matching private handler parses the reply into an
 * XmlRpcContestResponse and invokes that callback with this provider and the response. The request
 * and response fields are shared by all three operations and hold only the most recent one.
 */
namespace Stronghold.AuthClient
{
	using System;
	using KingdomsUnity.RPC.XMLRPC.KingdomsHelper;
	using WelneVan.Unity.XMLRPC;

	/// <summary>
	/// 	XmlRpcContestProvider implements the IContestProvider interface, using
	/// 	XmlRpc to interact with the Kingdoms servers.
	/// </summary>
	public class XmlRpcContestProvider : IContestProvider {
		
		#region Private Data
		/// <summary>
		/// These endpoint pieces are write-only and are read only when EndpointUri joins them.
		/// </summary>
		private string mProtocol;
		private string mServer;
		private string mPath;
		private string mPort;
		private XmlRpcContestRequest mRequest;
		private XmlRpcContestResponse mResponse;

		public XMLRPCComponent mComponent;

		/// <summary>
		/// There is one callback slot per operation, so a pending history call and a pending claim
		/// call each reach their own caller.
		/// </summary>
		private ContestEndResponseDelegate RetrieveContestHistory_UserCallback;
		private ContestEndResponseDelegate RetrieveContestMetaData_UserCallback;
		private ContestEndResponseDelegate ClaimContestPrize_UserCallback;
		#endregion

		#region Private Entry Point
		
		/// <summary>
		/// Because this constructor is private, outside code builds instances through
		/// CreateForEndpoint.
		/// </summary>
		private XmlRpcContestProvider() {}

		#endregion
	
		#region Public Properties
		
		public XMLRPCComponent Component {
			get { return mComponent; }
			set { mComponent = value; }
		}

		/// <summary>
		/// Returns the response built by the most recent reply handler, and is null until the first
		/// reply has been handled.
		/// </summary>
		public IContestResponse Response {
			get { return mResponse; }
		}

		public string EndpointProtocol {
			set { mProtocol = value; }
		}

		public string EndpointServerName {
			set { mServer = value; }
		}

		public string EndpointServerPort {
			set { mPort = value; }
		}

		public string EndpointServerPath {
			set { mPath = value; }
		}

		public string EndpointUri {
			// The pieces are joined with no separator before the path, so the path needs its own
			// leading slash. The colon is always written, even when the port string is empty.
			get { return (mProtocol + "://" + mServer + ":" + mPort + mPath); }
		}

		#endregion

		#region Public Class Helpers
		public static XmlRpcContestProvider CreateForEndpoint(string protocol, string server, string port, 
													  string path, XMLRPCComponent component) {
			return new XmlRpcContestProvider {
				EndpointProtocol = protocol, EndpointServerName = server, EndpointServerPath = path, 
				EndpointServerPort = port, Component = component
			};

		}	// End of CreateForEndpoint

		#endregion

		#region IContestProvider Implementation
		public void RetrieveContestHistory(IContestRequest req, ContestEndResponseDelegate callbackHandler, object ctrl) {
			// A request that is not an XmlRpcContestRequest makes this cast throw
			// InvalidCastException before any call is sent.
			mRequest=(XmlRpcContestRequest)req;

			Component.beginXMLRPC(EndpointUri,

								  "geteventhistory",

								  XMLRPCKingdomsHelper.StructToHashtable(mRequest.Request),
								  
								  this.RetrieveContestHistoryResponse);

			RetrieveContestHistory_UserCallback = callbackHandler;

		}	// End of RetrieveContestHistory()
					
		private void RetrieveContestHistoryResponse(XMLRPCResponse response) {
			try {
				XmlRpcRespStruct_Contests tResponse = (XmlRpcRespStruct_Contests)XMLRPCKingdomsHelper.PopulateCookResponse(response, new XmlRpcRespStruct_Contests());

				// History replies keep only the success code and the raw event list. The -1 and
				// empty-string values fill metadata fields that this operation does not return.
				mResponse = new XmlRpcContestResponse(tResponse.mSuccessCode, null, null, -1, string.Empty, string.Empty,-1, -1, 
													  tResponse.mEventHistory);

			} catch(Exception) {
				// On any parse failure the caller still gets a response, with success code 0 and
				// contest ID 0, instead of an exception.
				mResponse = new XmlRpcContestResponse(0, null, null, 0, string.Empty, string.Empty, -1, -1, null);
			}

			// This line is reached on both the success and the failure path, so the callback runs
			// once per reply.
			RetrieveContestHistory_UserCallback(this, Response);

		}	// End of RetrieveContestHistoryResponse()

		public void RetrieveContestMetaData(IContestRequest req, ContestEndResponseDelegate callbackHandler, object ctrl) {
			mRequest=(XmlRpcContestRequest)req;

			Component.beginXMLRPC(EndpointUri,

								  "geteventdata",

								  XMLRPCKingdomsHelper.StructToHashtable(mRequest.Request),
								  
								  this.RetrieveContestMetaDataResponse);

			RetrieveContestMetaData_UserCallback = callbackHandler;

		}	// End of RetrieveContestMetaData()
					
		private void RetrieveContestMetaDataResponse(XMLRPCResponse response) {
			try {
				XmlRpcRespStruct_Contests tResponse = (XmlRpcRespStruct_Contests)XMLRPCKingdomsHelper.PopulateCookResponse(response, new XmlRpcRespStruct_Contests());

				// Metadata replies keep the prize data, the claimed prize, the contest ID, name,
				// description and start/end times, but no event history.
				mResponse = new XmlRpcContestResponse(tResponse.mSuccessCode, tResponse.mRawPrizeData, tResponse.mRawClaimedPrize, tResponse.mContestID, tResponse.mContestName,
													  tResponse.mContestDescription, tResponse.mStartTime, tResponse.mEndTime, null);

			} catch(Exception) {
				mResponse = new XmlRpcContestResponse(0, null, null, 0, string.Empty, string.Empty, -1, -1, null);
			}

			RetrieveContestMetaData_UserCallback(this, Response);

		}	// End of RetrieveContestMetaDataResponse()

		public void ClaimContestPrize(IContestRequest req, ContestEndResponseDelegate callbackHandler, object ctrl) {
			mRequest=(XmlRpcContestRequest)req;

			Component.beginXMLRPC(EndpointUri,

								  "claimeventprize",

								  XMLRPCKingdomsHelper.StructToHashtable(mRequest.Request),
								  
								  this.ClaimContestPrizeResponse);

			ClaimContestPrize_UserCallback = callbackHandler;

		}	// End of ClaimContestPrize()
					
		private void ClaimContestPrizeResponse(XMLRPCResponse response) {
			try {
				XmlRpcRespStruct_Contests tResponse = (XmlRpcRespStruct_Contests)XMLRPCKingdomsHelper.PopulateCookResponse(response, new XmlRpcRespStruct_Contests());

				// Claim replies keep only the success code, the prize data and the claimed prize.
				mResponse = new XmlRpcContestResponse(tResponse.mSuccessCode, tResponse.mRawPrizeData, tResponse.mRawClaimedPrize, -1, string.Empty,
													  string.Empty, -1, -1, null);

			} catch(Exception) {
				// This failure response uses -1 as the contest ID, where the other two handlers
				// use 0.
				mResponse = new XmlRpcContestResponse(0, null, null, -1, string.Empty, string.Empty, -1, -1, null);
			}
			
			ClaimContestPrize_UserCallback(this, Response);

		}	// End of ClaimContestPrizeResponse()
		#endregion

	}	// End of Class
}		// End of Namespace
