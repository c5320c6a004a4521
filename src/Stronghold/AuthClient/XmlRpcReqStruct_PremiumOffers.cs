/*
 * XML-RPC request body for premium offers: user and session GUIDs plus nullable world and offer
 * ids. The Ignore mapping lets the call leave out either id when it holds no value.
 */
using System;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient {
    [CookComputing.XmlRpc.XmlRpcMissingMapping(CookComputing.XmlRpc.MappingAction.Ignore)]
    public struct XmlRpcReqStruct_PremiumOffers {
        [CookComputing.XmlRpc.XmlRpcMember("userguid")]
        public string mUserGUID;
        
        [CookComputing.XmlRpc.XmlRpcMember("sessionguid")]
        public string mSessionGUID;
        
        [CookComputing.XmlRpc.XmlRpcMember("worldid")]
        public System.Nullable<int> mWorldID;
        
        [CookComputing.XmlRpc.XmlRpcMember("offerid")]
        public System.Nullable<int> mOfferID;
    }
}
