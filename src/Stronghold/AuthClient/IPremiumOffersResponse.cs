/*
 * Premium-offers reply exposing a nullable success code and an error message.
 */
using System;

namespace Stronghold.AuthClient {
    public interface IPremiumOffersResponse {
        
        System.Nullable<int> SuccessCode {
            get;
        }
        
        string ErrorMessage {
            get;
        }
    }
}
