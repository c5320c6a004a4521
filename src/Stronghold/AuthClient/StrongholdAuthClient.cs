/*
 * Adapts a raw SQL query string and its result set to the ImySqlRequest and ImySqlResponse
 * interfaces. Each is stored inside the XML-RPC request or response structure.
 */
using CookComputing.XmlRpc;
using KingdomsUnity.RPC.XMLRPC;
using KingdomsUnity.RPC.XMLRPC.KingdomsHelper;

using Kingdoms;

namespace Stronghold.AuthClient
{				
	public class XmlRpcMySqlRequest : ImySqlRequest
	{
		protected XmlRpcReqStruct_Sql mRequest;
		
		/// <summary>
		/// The query string is held only in the request structure. The Query property reads and
		/// writes that same field.
		/// </summary>
		public XmlRpcMySqlRequest(string query)
		{
			mRequest = new XmlRpcReqStruct_Sql();
			mRequest.mQuery = query;
		}
		
		public XmlRpcReqStruct_Sql Request {
			get {
		        return mRequest;
		    }
		}
		
		public string Query {
			get {
		        return mRequest.mQuery;
		    }
			set {
			    mRequest.mQuery = value;
		    }
		}
		
	}
	
	public class XmlRpcMySqlResponse : ImySqlResponse
	{
		protected XmlRpcRespStruct_Sql mResponse;
		
		/// <summary>
		/// The result set is stored untyped. Callers must know its shape when reading Resultset.
		/// </summary>
		public XmlRpcMySqlResponse(object resultset)
		{
			mResponse.mResultset = resultset;
		}
		
		public XmlRpcRespStruct_Sql Response {
			get {
		        return mResponse;
		    }
		}
		
		public object Resultset
		{
			get {
		        return mResponse.mResultset;
		    }
		}
		
	}

}
