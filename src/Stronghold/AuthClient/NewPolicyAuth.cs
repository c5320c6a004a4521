/*
 * Callback type that receives the new-policy provider and its response when a request ends.
 */
using Stronghold.AuthClient;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient
{
    public delegate void NewTermsPolicy_EndResponseDelegate(
        INewPolicyProvider sender,
        INewPolicyResponse response);
}
