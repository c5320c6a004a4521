/*
 * Declares the reply shapes that XML-RPC.NET maps server responses onto, plus the callback
 * signatures callers supply to receive async results. Every struct is marked to ignore members the
 * reply lacks, so a missing field leaves its default instead of failing the call; that is why
 * success codes and counts are nullable ints, keeping "absent" (null) apart from a real zero.
 */
using CookComputing.XmlRpc;
using Kingdoms;
using KingdomsUnity;
using Stronghold.AuthClient;
using System;
using System.Collections.Generic;

namespace Stronghold.AuthClient
{
    #region All the responses are declared here

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_Guest
    {
        [XmlRpcMember("successcode")]
        public int? mSuccessCode;
        [XmlRpcMember("message")]
        public String mMessage;
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_Preset
    {
        [XmlRpcMember("successcode")]
        public int? mSuccessCode;
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_Sql
    {
        /// <summary>
        /// Typed as object because the result set has no fixed shape, so callers must inspect and
        /// cast it themselves.
        /// </summary>
        [XmlRpcMember("resultset")]
        public object mResultset;
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_StarterPack
    {
        [XmlRpcMember("successcode")]
        public int? mSuccessCode;
        [XmlRpcMember("card_points")]
        public int? mCardPoints;
        [XmlRpcMember("crowns")]
        public int? mCrowns;
        [XmlRpcMember("card_packs")]
        public Dictionary<int, int> mCardPacks;
        /// <summary>
        /// Left as object like charges below, so their structure is decided by whoever reads them.
        /// </summary>
        [XmlRpcMember("tokens")]
        public object mTokens;
        [XmlRpcMember("charges")]
        public object mCharges;
        [XmlRpcMember("message")]
        public String mMessage;
    }

    #endregion /All the responses are declared here

    #region Other stuffs for XmlRpcApi

    // some events that the caller can subcribe to
    // when providing an end-response handle
    public delegate void mySqlGetResponseDelegate(IAsyncResult asr);
    /// <summary>
    /// Passes the provider that issued the call with the response, so one handler can serve several
    /// providers.
    /// </summary>
    public delegate void mySqlEndResponseDelegate(ICardsProvider sender, ICardsResponse response);
    public delegate void mySqlEndResponseStringDelegate(ICardsProvider sender, String response);
    public delegate void mySqlEndResponseObjectDelegate(ICardsProvider sender, object response);

    #endregion /Other stuffs for XmlRpcApi
}
