/*
 * Callback type that receives the claim-friend-rewards provider and its response when a request
 * ends.
 */
using Stronghold.AuthClient;
using CookComputing.XmlRpc;

namespace Stronghold.AuthClient
{
    public delegate void ClaimFriendRewards_EndResponseDelegate(
        IClaimFriendRewardsProvider sender,
        IClaimFriendRewardsResponse response);
}
