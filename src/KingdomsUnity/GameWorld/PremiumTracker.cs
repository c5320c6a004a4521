/*
 * Shows the time left on premium. Update only refreshes premiumEnabled. GetString reads the expiry
 * from premiumTokenManager at call time, truncates it to whole seconds and formats it, or returns
 * "Not in play" when premium is off.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class PremiumTracker : ResourceTracker
	{
		bool premiumEnabled;
		
		public PremiumTracker ()
		{
		}
		
		public override void Update ()
		{
			premiumEnabled = GameEngine.Instance.World.isAccountPremium();
		}
		
		public override string GetString ()
		{
			if (premiumEnabled)
			{
				return VillageMap.createBuildTimeVariable((int)GameEngine.Instance.premiumTokenManager.ExpiryTimeSpan.TotalSeconds);
			}
			return "Not in play";
		}
	}
}
