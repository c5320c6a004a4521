/*
 * Wraps the nullable success code from a preset-upload reply in a response struct and exposes it
 * through SuccessCode.
 */
using static CommonTypes.CardTypes;

namespace Stronghold.AuthClient
{
    class XmlRpcPresetResponse : IPresetResponse
    {
        #region Member Variables
        protected XmlRpcRespStruct_Preset mResponse;

        #endregion
        #region Contructors
        public XmlRpcPresetResponse(int? success)
		{
            this.mResponse.mSuccessCode = success;
		}
        #endregion

        #region Methods; member variable accessors
        public XmlRpcRespStruct_Preset Response
        {
            get { return mResponse; }
        }

        public int? SuccessCode
        {
            get
            {
                return mResponse.mSuccessCode;
            }
        }
        #endregion
    }
}
