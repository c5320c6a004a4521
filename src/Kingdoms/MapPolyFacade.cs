namespace Kingdoms
{
	public enum MapPolyType
	{
		COUNTRY,
		PROVINCE,
		COUNTY,
		PARISH,
		SEA,
	}

	/// <summary>
	/// STATIC draws the loaded polygon layers, DYNAMIC draws the areas frame by frame, MIXED does
	/// both.
	/// </summary>
	public enum MapPolyMode
	{
		STATIC,
		DYNAMIC,
		MIXED,
	}

	/// <summary>
	/// The world map's area polygons, one layer for each kind of area, each shown or hidden as the
	/// zoom changes.
	/// </summary>
	public class MapPolyFacade
	{
		public class MapPolyLayer
		{
			public WorldMap.WorldPointList[] areas;
			public WorldMap.WorldPointList[] extraAreas;
			public bool Visible;

			public void Show()
			{
				Visible = true;
			}

			public void Hide()
			{
				Visible = false;
			}
		}

		static MapPolyFacade instance = new MapPolyFacade();
		MapPolyLayer[] layers = new MapPolyLayer[] { new MapPolyLayer(), new MapPolyLayer(), new MapPolyLayer(), new MapPolyLayer(), new MapPolyLayer() };

		public static MapPolyFacade Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// extraAreas holds the island counties drawn with a country or province layer, or null.
		/// </summary>
		public void Load(MapPolyType type, WorldMap.WorldPointList[] areas, WorldMap.WorldPointList[] extraAreas)
		{
			MapPolyLayer layer = layers[(int)type];
			layer.areas = areas;
			layer.extraAreas = extraAreas;
		}

		public MapPolyLayer GetLayer(MapPolyType type)
		{
			return layers[(int)type];
		}
	}
}
