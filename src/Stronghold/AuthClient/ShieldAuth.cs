/*
 * Callback type that receives the shield provider and its response when a request ends.
 */
using Stronghold.AuthClient;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient
{
    public delegate void Shield_EndResponseDelegate(
        IShieldProvider sender,
        IShieldResponse response);
}
