// Stand-in for the advertising SDK (a free card for watching an ad): no ad is ever ready.
namespace Kingdoms.Unity.Game
{
	public class AdStandIn : IAdBehaviour
	{
		public IAdProvider GetNextReadyAdProvider()
		{
			return null;
		}
	}
}
