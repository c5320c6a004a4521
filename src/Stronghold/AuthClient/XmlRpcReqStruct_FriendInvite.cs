/*
 * XML-RPC request body naming the inviting user and the invited friend by GUID, under the
 * inviter_userguid and friend_userguid keys.
 */
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient {
    [CookComputing.XmlRpc.XmlRpcMissingMapping(CookComputing.XmlRpc.MappingAction.Ignore)]
    public struct XmlRpcReqStruct_FriendInvite {
        [CookComputing.XmlRpc.XmlRpcMember("inviter_userguid")]
        public string mInviterUserGUID;
        
        [CookComputing.XmlRpc.XmlRpcMember("friend_userguid")]
        public string mFriendUserGUID;
    }
}
