/*
 * XML-RPC request body holding the user and session GUIDs. The Ignore mapping tolerates a member
 * left null rather than treating it as an error.
 */
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient {
    [CookComputing.XmlRpc.XmlRpcMissingMapping(CookComputing.XmlRpc.MappingAction.Ignore)]
    public struct XmlRpcReqStruct_ClaimFriendRewards {
        [CookComputing.XmlRpc.XmlRpcMember("userguid")]
        public string mUserGUID;
        
        [CookComputing.XmlRpc.XmlRpcMember("sessionguid")]
        public string mSessionGUID;
    }
}
