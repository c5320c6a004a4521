/*
 * XML-RPC request body for contest calls: user and session GUIDs plus optional event, prize and
 * world ids. The Ignore mapping lets a null id be left out of the struct that is sent. The session
 * field is named mSessionID but is mapped to the sessionguid key.
 */
using System;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient {
    [CookComputing.XmlRpc.XmlRpcMissingMapping(CookComputing.XmlRpc.MappingAction.Ignore)]
    public struct XmlRpcReqStruct_Contests {
        [CookComputing.XmlRpc.XmlRpcMember("userguid")]
        public string mUserGUID;
        
        [CookComputing.XmlRpc.XmlRpcMember("sessionguid")]
        public string mSessionID;
        
        [CookComputing.XmlRpc.XmlRpcMember("eventid")]
        public System.Nullable<int> mEventID;
        
        [CookComputing.XmlRpc.XmlRpcMember("prizeid")]
        public System.Nullable<int> mPrizeID;
        
        [CookComputing.XmlRpc.XmlRpcMember("worldid")]
        public System.Nullable<int> mWorldID;
    }
}
