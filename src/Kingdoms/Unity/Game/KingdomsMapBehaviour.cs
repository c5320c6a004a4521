using UnityEngine;

namespace Kingdoms.Unity.Game
{
	/// <summary>
	/// A world map layer on its own scene object: the terrain, or the vector map of one zoom level.
	/// It registers with the UnityWorldMap when the scene starts, and the world map switches it on
	/// and off. Nothing is drawn here.
	/// </summary>
	public class KingdomsMapBehaviour : MonoBehaviour, IKingdomsMapBehaviour
	{
		/// <summary>
		/// The vector map level this layer shows; below 0 the layer is the terrain.
		/// </summary>
		public int vectorLevel = -1;

		void Start()
		{
			if (vectorLevel < 0)
			{
				GameState.getInstance().UnityWorldMap.registerTerrain(this);
			}
			else
			{
				GameState.getInstance().UnityWorldMap.registerVectormap(this, vectorLevel);
			}
		}

		public void activate()
		{
			gameObject.SetActive(true);
		}

		public void deactivate()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Called once the world's tile map is read: from then on the map moves this object to the
		/// tile in view.
		/// </summary>
		public void init()
		{
			GameState.getInstance().UnityWorldMap.WorldMapObject = gameObject;
			GameState.getInstance().UnityWorldMap.TerrainObjectIsInit = true;
		}

		/// <summary>
		/// The tile textures are not drawn, so there is no tileset to reload.
		/// </summary>
		public void updateTileset()
		{
		}
	}
}
