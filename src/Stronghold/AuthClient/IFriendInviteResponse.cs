/*
 * Read-only view of a friend-invite reply with nullable success and error codes, a success message
 * and the inviter's username.
 */
using System;

namespace Stronghold.AuthClient {
    public interface IFriendInviteResponse {
        
        System.Nullable<int> SuccessCode {
            get;
        }
        
        string SuccessMessage {
            get;
        }
        
        System.Nullable<int> ErrorCode {
            get;
        }
        
        string InviterUsername {
            get;
        }
    }
}
