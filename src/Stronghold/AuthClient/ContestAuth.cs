/*
 * Callback type that receives the contest provider and its response when a request ends.
 */
using Stronghold.AuthClient;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient
{
    public delegate void ContestEndResponseDelegate(
        IContestProvider sender,
        IContestResponse response);
}
