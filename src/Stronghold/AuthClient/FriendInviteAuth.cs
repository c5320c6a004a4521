/*
 * Callback type that receives the friend-invite provider and its response when a request ends.
 */
using Stronghold.AuthClient;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient
{
    public delegate void FriendInvite_EndResponseDelegate(
        IFriendInviteProvider sender,
        IFriendInviteResponse response);
}
