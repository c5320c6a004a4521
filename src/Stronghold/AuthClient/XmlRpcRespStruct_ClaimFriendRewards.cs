/*
 * XML-RPC reply body for claiming friend rewards: a nullable success code, a message and a
 * nullable crown total. With the Ignore mapping, a reply that lacks a member still deserializes,
 * leaving that member null.
 */
using System;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient {
    [CookComputing.XmlRpc.XmlRpcMissingMapping(CookComputing.XmlRpc.MappingAction.Ignore)]
    public struct XmlRpcRespStruct_ClaimFriendRewards {
        [CookComputing.XmlRpc.XmlRpcMember("successcode")]
        public System.Nullable<int> mSuccessCode;
        
        [CookComputing.XmlRpc.XmlRpcMember("message")]
        public string mMessage;
        
        [CookComputing.XmlRpc.XmlRpcMember("totalcrowns")]
        public System.Nullable<int> mTotalCrowns;
    }
}
