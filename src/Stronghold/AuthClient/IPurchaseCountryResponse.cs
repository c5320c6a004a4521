/*
 * Purchase-country reply: a plain succeeded flag and a message, with no code.
 */
namespace Stronghold.AuthClient {
    public interface IPurchaseCountryResponse {
        
        bool HasSucceeded {
            get;
        }
        
        string Message {
            get;
        }
    }
}
