/*
 * Holds the outcome of an advert call: a success code fixed at construction, plus a card ID or
 * availability value that the provider fills in afterwards.
 */
namespace Stronghold.AuthClient
{
    class XmlRpcAdResponse : IAdResponse
    {
        protected XmlRpcRespStruct_Adverts mResponse;

        /// <summary>
        /// SuccessCode has no setter, so this constructor is the only place it is set.
        /// </summary>
        public XmlRpcAdResponse(int? success)
        {
            mResponse.mSuccessCode = success;
        }

        public XmlRpcRespStruct_Adverts Response
        {
            get { return mResponse; }
        }

        public int? SuccessCode
        {
            get { return mResponse.mSuccessCode; }
        }

        public int? CardID
        {
            get { return mResponse.mCardID; }
            set { mResponse.mCardID = value; }
        }

        public int? Available
        {
            get { return mResponse.mAvailable; }
            set { mResponse.mAvailable = value; }
        }

    }
}
