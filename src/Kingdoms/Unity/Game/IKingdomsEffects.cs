/*
 * Contract for visual effects, declaring a single screen-shake call.
 */
namespace Kingdoms.Unity.Game
{
	public interface IKingdomsEffects
	{
		void ScreenShake();
		
	}
}
