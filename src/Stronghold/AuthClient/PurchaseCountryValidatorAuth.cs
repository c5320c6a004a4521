/*
 * Callback type that receives the purchase-country provider and its response when a request ends.
 */
using Stronghold.AuthClient;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient
{
    public delegate void PurchaseCountryValidator_EndResponseDelegate(
        IPurchaseCountryProvider sender,
        IPurchaseCountryResponse response);
}
