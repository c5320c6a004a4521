/*
 * Shield reply exposing nullable success and error codes, either of which may be absent.
 */
using System;

namespace Stronghold.AuthClient {
    public interface IShieldResponse {
        
        System.Nullable<int> SuccessCode {
            get;
        }
        
        System.Nullable<int> ErrorCode {
            get;
        }
    }
}
