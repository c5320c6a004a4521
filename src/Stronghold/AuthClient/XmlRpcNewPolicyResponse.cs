/*
 * Holds the success code from a terms-and-policy acceptance call. The provider uses 0 when the
 * reply cannot be parsed.
 */
namespace Stronghold.AuthClient
{
	public class XmlRpcNewPolicyResponse : INewPolicyResponse
	{
		#region Protected Data
		protected XmlRpcRespStruct_NewTermsPolicy mResponse;
		#endregion

		#region Public Entry Point
		public XmlRpcNewPolicyResponse(int? successCode) {
			mResponse.mSuccessCode = successCode;
		}
		#endregion

		#region Public Properties
		public int? SuccessCode {
			get { return mResponse.mSuccessCode; }
		}
		#endregion

	}	// End of Class
}		// End of Namespace
