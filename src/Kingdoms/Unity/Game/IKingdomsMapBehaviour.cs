/*
 * Contract for a map layer that can be initialised, toggled and retiled.
 */
namespace Kingdoms.Unity.Game
{
	public interface IKingdomsMapBehaviour
	{
		void activate();
		void deactivate();
		
		void init();
		
		void updateTileset();
		
	}
}
