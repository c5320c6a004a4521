/*
 * Declares the structs that XML-RPC.NET fills from server replies about contests, friend invites,
 * terms acceptance, premium offers, purchase country checks and shield data. Each field gets its
 * wire member name from XmlRpcMember, and XmlRpcMissingMapping(Ignore) lets a reply leave members
 * out, so those fields stay null. Fields typed object keep whatever nested value the library
 * builds, and the code that reads them must type it.
 */
using System;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient
{
    /// <summary>
    /// A reply without, say, claimedprize still deserializes here, and mRawClaimedPrize is left
    /// null.
    /// </summary>
    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_Contests
    {
        [XmlRpcMember("successcode")]
        public int? mSuccessCode;

        [XmlRpcMember("prizes")]
        public object mRawPrizeData;

        [XmlRpcMember("claimedprize")]
        public object mRawClaimedPrize;

        [XmlRpcMember("id")]
        public int? mContestID;

        [XmlRpcMember("name")]
        public string mContestName;

        [XmlRpcMember("description")]
        public string mContestDescription;

        /// <summary>
        /// start_date and end_date map to int? rather than DateTime, so the times are read as
        /// XML-RPC integers.
        /// </summary>
        [XmlRpcMember("start_date")]
        public int? mStartTime;

        [XmlRpcMember("end_date")]
        public int? mEndTime;

        [XmlRpcMember("events")]
        public object mEventHistory;
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_FriendInvite
    {
        [XmlRpcMember("successcode")]
        public int? mSuccessCode;

        [XmlRpcMember("message")]
        public string mSuccessMessage;

        [XmlRpcMember("error_code")]
        public int? mErrorCode;

        [XmlRpcMember("inviter_username")]
        public string mInviterUsername;
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_NewTermsPolicy
    {
        [XmlRpcMember("successcode")]
        public int? mSuccessCode;
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_PremiumOffers
    {
        [XmlRpcMember("successcode")]
        public int? mSuccessCode;

        [XmlRpcMember("errormessage")]
        public string mErrorMessage;

        [XmlRpcMember("offers")]
        public object mRawOffers;

        [XmlRpcMember("cardsUniqueIDs")]
        public object mRawCardsUniqueIDs;

        [XmlRpcMember("tokensUniqueIDs")]
        public object mRawTokenUniqueIDs;
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_PurchaseCountryValidator
    {
        /// <summary>
        /// This struct has no successcode member, so message is the only value taken from the
        /// reply.
        /// </summary>
        [XmlRpcMember("message")]
        public string mMessage;
    }
   
    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_Shield
    {
        [XmlRpcMember("successcode")]
        public int? mSuccessCode;

        [XmlRpcMember("error_code")]
        public int? mErrorCode;

        /// <summary>
        /// banned maps to int? rather than bool, so the flag is read as an integer.
        /// </summary>
        [XmlRpcMember("banned")]
        public int? mIsBanned;

        [XmlRpcMember("flashMessage")]
        public String mPopupMessage;

        [XmlRpcMember("fields")]
        public object mRawFields;

        [XmlRpcMember("ordinary")]
        public object mRawOrdinaries;

        /// <summary>
        /// sub-ordinary has a hyphen and can't be a C# identifier, so only the attribute carries
        /// the wire name.
        /// </summary>
        [XmlRpcMember("sub-ordinary")]
        public object mRawSubOrdinaries;

        [XmlRpcMember("charge")]
        public object mRawCharges;

        [XmlRpcMember("fixedCharges")]
        public object mRawFixedCharges;
    }
};
