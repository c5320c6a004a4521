/*
 * Holds the per-request record for shield fetches and the set of heraldic shield part categories.
 */
using KingdomsUnity;
using System.Security.Cryptography.X509Certificates;

namespace Stronghold.ShieldClient
{
    #region WorldShieldRequestInfo

    public struct WorldShieldRequestInfo
    {
        public string URL;
        /// <summary>
        /// Receives the result; callingFactory names the factory that issued the request.
        /// </summary>
        public ShieldFactory.AsyncDelegate callback;
        public ShieldFactory callingFactory;
        public bool player;
    }

    #endregion

    // enums
    public enum categories
    {
        field,
        ordinary,
        subordinary,
        charge
    }
}
