/*
 * Holds a guest call's result: a success code set only in the constructor, and a message that
 * callers may later replace.
 */
namespace Stronghold.AuthClient
{
	class XmlRpcGuestResponse : IGuestResponse
	{
		protected XmlRpcRespStruct_Guest mResponse;

		public XmlRpcGuestResponse(int? success, string message)
		{
			mResponse.mSuccessCode 	= success;
			mResponse.mMessage 		= message;
		}

		public XmlRpcRespStruct_Guest Response
		{
			get { return mResponse; }
		}

		public int? SuccessCode
		{
			get { return mResponse.mSuccessCode; }
		}

		public string Message
		{
			get { return mResponse.mMessage; }
			set { mResponse.mMessage = value; }
		}
	}
}
