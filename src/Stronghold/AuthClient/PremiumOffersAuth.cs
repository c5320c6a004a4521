/*
 * Callback type that receives the premium-offers provider and its response when a request ends.
 */
using Stronghold.AuthClient;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient
{
    public delegate void PremiumOffer_EndResponseDelegate(
        IPremiumOffersProvider sender,
        IPremiumOffersResponse response);
}
