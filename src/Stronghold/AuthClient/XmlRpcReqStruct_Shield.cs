/*
 * XML-RPC request body that sends a shield design along with the user and session GUIDs. Every
 * member is a plain string, so whoever fills the struct decides how each part is encoded.
 */
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient {
    [CookComputing.XmlRpc.XmlRpcMissingMapping(CookComputing.XmlRpc.MappingAction.Ignore)]
    public struct XmlRpcReqStruct_Shield {
        [CookComputing.XmlRpc.XmlRpcMember("userguid")]
        public string mUserGUID;
        
        [CookComputing.XmlRpc.XmlRpcMember("sessionguid")]
        public string mSessionGUID;
        
        /// <summary>
        /// The base element has a single colour. The field, ordinary, subordinary and charges parts
        /// each pair with a separate colours member under its own key.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMember("baseElementColor")]
        public string mBaseElementColor;
        
        [CookComputing.XmlRpc.XmlRpcMember("field")]
        public string mField;
        
        [CookComputing.XmlRpc.XmlRpcMember("fieldColors")]
        public string mFieldColors;
        
        [CookComputing.XmlRpc.XmlRpcMember("ordinary")]
        public string mOrdinary;
        
        [CookComputing.XmlRpc.XmlRpcMember("ordinaryColors")]
        public string mOrdinaryColors;
        
        [CookComputing.XmlRpc.XmlRpcMember("subordinary")]
        public string mSubordinary;
        
        [CookComputing.XmlRpc.XmlRpcMember("subordinaryColors")]
        public string mSubordinaryColors;
        
        [CookComputing.XmlRpc.XmlRpcMember("charges")]
        public string mCharges;
        
        [CookComputing.XmlRpc.XmlRpcMember("chargesColors")]
        public string mChargesColors;
    }
}
