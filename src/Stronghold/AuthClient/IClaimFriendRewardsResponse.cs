/*
 * Read-only view of a claim-friend-rewards reply: a message, plus a nullable success code and
 * crown total.
 */
using System;

namespace Stronghold.AuthClient {
    public interface IClaimFriendRewardsResponse {
        
        System.Nullable<int> SuccessCode {
            get;
        }
        
        string Message {
            get;
        }
        
        System.Nullable<int> TotalCrowns {
            get;
        }
    }
}
