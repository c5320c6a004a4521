/*
 * Reply to a new-policy request, exposing only a nullable success code.
 */
using System;

namespace Stronghold.AuthClient {
    public interface INewPolicyResponse {
        
        System.Nullable<int> SuccessCode {
            get;
        }
    }
}
