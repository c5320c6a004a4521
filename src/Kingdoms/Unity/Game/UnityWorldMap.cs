/*
 * Shared world-map state: tile dimensions, the terrain and vector-map GameObjects, registered map
 * behaviours and debug counters. Callers set the tile counts, base positions and init flags;
 * moveTerrainToTile and moveVectorsToTile then turn a tile coordinate, an offset and a zoom scale
 * into a world position, flipping the row as tiles-in-Y minus y and adding the current camera's z
 * position and orthographic size. scaleUpVectormap stretches the vector map so its width and
 * height match the terrain. The first terrain and vector map registered become current.
 */
using UnityEngine;

using System.Collections.Generic;
using Kingdoms.Unity.Helper;

namespace Kingdoms.Unity.Game
{
	//define all globals in UnityWorldMap, so that the KingdomsMap behaviour and the mesh writer can work together
	
	public class UnityWorldMap
	{
		public static bool USE_TILEMAP = false;
		
		public string debugoutput = string.Empty;
		
		public static float OrthMultiplier = 1;
		public static string SPRITELAYER_VILLAGE_LAYER_NAME = "WORLDMAP_VILLAGES";
		public static string SPRITELAYER_VILLAGE_ATLAS_NAME = "world_map_icons";
		public static string SPRITELAYER_VILLAGE_UV_NAME = "world_map_icons.uv";
		public static string SPRITELAYER_VILLAGE_SHADER_NAME = "WelneVan/SpriteLayer";
		
		/// <summary>
		/// Tile mode codes; mapTileMode starts as MAP_TILE_MODE_SHADER.
		/// </summary>
		public const int MAP_TILE_MODE_SPRITES = 1;
		public const int MAP_TILE_MODE_SHADER = 2;
		
		public const int MAPSIZE_MAP_HEIGHT_TILES = 32;
		public const int MAPSIZE_MAP_WIDTH_TILES = 32;
		
		/// <summary>
		/// World-space size of one tile; every size and position derived from tile counts
		/// multiplies by these 90 units.
		/// </summary>
		public const float MAPSIZE_TILE_HEIGHT_GEO = 90;
		public const float MAPSIZE_TILE_WIDTH_GEO = 90;
		
		public const float MAPSIZE_TILE_HEIGHT_UV = 64;
		public const float MAPSIZE_TILE_WIDTH_UV = 64;
		
		public const float MAPSIZE_TILEARRAY_HEIGHT_TILES = 32;
		public const float MAPSIZE_TILEARRAY_WIDTH_TILES = 32;
		
		/// <summary>
		/// The tile array spans 2048 UV units over 32 tiles, so 2048 / 32 = 64 per tile, matching
		/// MAPSIZE_TILE_WIDTH_UV and MAPSIZE_TILE_HEIGHT_UV.
		/// </summary>
		public const float MAPSIZE_TILEARRAY_HEIGHT_UV = 2048;
		public const float MAPSIZE_TILEARRAY_WIDTH_UV = 2048;
		
		
		/// <summary>
		/// Running height offset: each IncGlobalY adds 0.2, so three calls give about 0.6 with
		/// float rounding; ResetGlobalY returns it to 0.
		/// </summary>
		private float globalY = 0;
		private static float YINC = 0.2f;
		
		private IKingdomsMapBehaviour currentVectorMap = null;
		private IKingdomsMapBehaviour currentTerrain = null;
		
		public float CurrentVectorMapWidth;
		public float CurrentVectorMapHeight;
		
		public int CurrentMapziseInTilesX;
		public int CurrentMapziseInTilesY;
		public int CurrentMapTextureSizeInTilesX;
		public int CurrentMapTextureSizeInTilesY;
		
		//debug
		public int addThickLineCalls = 0;
		public int drawThickLineCalls = 0;
		public int clearThickLineCalls = 0;
		public int thickLineAddTriangle = 0;
		
		/// <summary>
		/// Vector maps are keyed by level, so each level holds at most one; terrains are a plain
		/// list that accepts repeats.
		/// </summary>
		private Dictionary <int,IKingdomsMapBehaviour> vectormaps = new Dictionary<int, IKingdomsMapBehaviour>();
		private List<IKingdomsMapBehaviour> terrains = new List<IKingdomsMapBehaviour>();
		
		private int mapTileMode = MAP_TILE_MODE_SHADER;
		
		private GameObject polyObject = null;
		private GameObject lineObject = null;
		
		public UnityWorldMap ()
		{
		}
		
		public void IncGlobalY()
		{
			globalY += YINC;
		}
		
		public float GetGlobalY()
		{
			return globalY;
		}
		
		public void ResetGlobalY()
		{
			globalY = 0;
		}
		
		
		
		
		/******************
		 * a crude geometry counter for line vertices 
		 * 
		 * **/
		
		
		public void clearlinecallcounts()
		{
			this.addThickLineCalls = 0;
			this.drawThickLineCalls = 0;
			this.clearThickLineCalls = 0;
			this.thickLineAddTriangle = 0;
		}
		
		
		public int MapTileMode
		{
			get
			{
				return this.mapTileMode;
			}
			set
			{
				this.mapTileMode = value;
			}
		}
		
		/// <summary>
		/// Tile count times 90, truncated to int; 32 tiles give 2880.
		/// </summary>
		public int WorldMapTextureHeight
		{
			get
			{
			return (int)((((float)this.CurrentMapTextureSizeInTilesY)*(UnityWorldMap.MAPSIZE_TILE_HEIGHT_GEO)));
			}
		}
		
		public int WorldMapTextureWidth
		{
			get
			{
				return (int)((((float)this.CurrentMapTextureSizeInTilesX)*(UnityWorldMap.MAPSIZE_TILE_WIDTH_GEO)));
			}
		}
		
		
		/// <summary>
		/// Same rule applied to CurrentMapziseInTilesX and CurrentMapziseInTilesY.
		/// </summary>
		public int WorldMapWidth
		{
			get
			{
				return (int)(((float)this.CurrentMapziseInTilesX)*(UnityWorldMap.MAPSIZE_TILE_WIDTH_GEO));
			}
		}
		
		public int WorldMapHeight
		{
			get
			{
				return (int)(((float)this.CurrentMapziseInTilesY)*(UnityWorldMap.MAPSIZE_TILE_HEIGHT_GEO));	
			}
		}
		
		/// <summary>
		/// Ratio of terrain world width to vector-map width in float division: 2880 / 1440 gives 2.
		/// A CurrentVectorMapWidth of 0 yields infinity or NaN rather than an exception.
		/// </summary>
		public float WorldVectorScaleBaseWidth
		{
			get
			{
			return (this.WorldMapWidth)/this.CurrentVectorMapWidth;
			}
		}

		public float WorldVectorScaleBaseHeight
		{
			get
			{
			return (this.WorldMapHeight)/this.CurrentVectorMapHeight;
			}
		}
		
		public Mesh WorldMapMesh = null;
		public GameObject WorldMapObject = null;
		public GameObject VectorMapObject = null;
		
		public System.Drawing.Point BottomLeft{get{return this.bottomLeft;}}
		public System.Drawing.Point BottomRight{get{return this.bottomLeft;}}
		public System.Drawing.Point TopLeft{get{return this.bottomLeft;}}
		public System.Drawing.Point TopRight{get{return this.bottomLeft;}}
		
		private System.Drawing.Point bottomLeft;
		private System.Drawing.Point bottomRight;
		private System.Drawing.Point topLeft;
		private System.Drawing.Point topRight;
		
		public System.Drawing.PointF basePosition;
		public System.Drawing.PointF baseVectorPosition;
		
		public bool TerrainObjectIsInit = false;
		public bool VectorObjectIsInit = false;
		
		/// <summary>
		/// Last camera z position and orthographic size seen by either move method; reused when
		/// Camera.current is null, and 0 until a camera has been seen.
		/// </summary>
		private float lastCameraZOffset = 0;
		private float lastCameraOrthsize = 0;
		
		/// <summary>
		/// Integer division of vertCount, so 10 vertices report 3 triangles.
		/// </summary>
		public int getTriCount()
		{
			return this.vertCount / 3;
		}
		
		public int getVertCount()
		{
			return this.vertCount;
		}
		
		private int vertCount = 0;
		
		public float tileOffX = 0;
		public float tileOffY = 0;
		
		//Additional Methods
		
		public void UpdatePolyObject(CustomVertex.PositionColored[] verts)
		{
		}
		
		public void registerPolyObject(GameObject o)
		{
			this.polyObject = o;
		}
		
		public void registerLineObject(GameObject o)
		{
			this.lineObject = o;
		}
		
		/// <summary>
		/// Does nothing until TerrainObjectIsInit is true; WorldMapObject and basePosition must be
		/// set by then.
		/// </summary>
		public void moveTerrainToTile(int x, int y, float offsetx, float offsety, float worldActualScale)
		{
			if(TerrainObjectIsInit)
			{
				// Flips the row index: with 32 tiles, y = 30 gives moveTileY = 2.
				int moveTileY = this.CurrentMapziseInTilesY - y;
				
				Vector3 movevector = new Vector3();
				tileOffX = offsetx;
				tileOffY = offsety;
				movevector.y = this.WorldMapObject.transform.position.y;
				
				// Example: basePosition (0, 0), x = 2 and moveTileY = 2 give x = -180 and z = -180
				// before scaling.
				movevector.x = this.basePosition.X - (((float)x) * UnityWorldMap.MAPSIZE_TILE_WIDTH_GEO);
				movevector.z = (this.basePosition.Y - (((float)moveTileY) * UnityWorldMap.MAPSIZE_TILE_HEIGHT_GEO));
				
				//get z offset of camera and ortsize
				if(UnityEngine.Camera.current != null && UnityEngine.Camera.current.transform != null)
				{
					this.lastCameraZOffset = UnityEngine.Camera.current.transform.position.z;
					this.lastCameraOrthsize = UnityEngine.Camera.current.orthographicSize;
				}
				
				// Scaling multiplies y too, so y is restored from the object afterwards; with
				// scale 0.5 the example becomes (-90, -90).
				movevector = movevector * worldActualScale;
		      	movevector.y = this.WorldMapObject.transform.position.y;
				// The camera terms and offsetx/offsety are added after scaling, so
				// worldActualScale does not multiply them.
				movevector.z = movevector.z + ((this.lastCameraZOffset+(this.lastCameraOrthsize*OrthMultiplier))+offsety);
				movevector.x = movevector.x - offsetx;
				
				// Only x and z follow the zoom scale; y stays 1.
				Vector3 scaleVector = new Vector3(1f,1f,1f)*worldActualScale;
				scaleVector.y = 1;
				this.WorldMapObject.transform.localScale = scaleVector;
				this.WorldMapObject.transform.position = movevector;
			}
		}
		
		/// <summary>
		/// Unlike moveTerrainToTile, the offsets are applied before scaling and so are scaled, the
		/// orthographic size is added without OrthMultiplier, the object's scale is left alone and
		/// tileOffX/tileOffY are not updated.
		/// </summary>
		public void moveVectorsToTile(int x, int y, float offsetx, float offsety, float worldActualScale)
		{
			
			if(VectorObjectIsInit)
			{
				int moveTileY = this.CurrentMapziseInTilesY - y;
				
				Vector3 movevector = new Vector3();
				
				movevector.x = -offsetx - ((float)x) * UnityWorldMap.MAPSIZE_TILE_WIDTH_GEO;
				movevector.y = this.VectorMapObject.transform.position.y;
				movevector.z = (+offsety - ((float)moveTileY) * UnityWorldMap.MAPSIZE_TILE_HEIGHT_GEO);
				
				//get z offset of camera and ortsize
				if(UnityEngine.Camera.current != null && UnityEngine.Camera.current.transform != null)
				{
					this.lastCameraZOffset = UnityEngine.Camera.current.transform.position.z;
					this.lastCameraOrthsize = UnityEngine.Camera.current.orthographicSize;
				}
				
				movevector = movevector * worldActualScale;
				movevector.y = this.VectorMapObject.transform.position.y;
				
				movevector.z = movevector.z + ((this.lastCameraZOffset+(this.lastCameraOrthsize)));
				this.VectorMapObject.transform.position = movevector;
			}
		}
		
		/// <summary>
		/// Needs both init flags, otherwise returns false and changes nothing; x and z take the
		/// width and height ratios while y stays 1.
		/// </summary>
		public bool scaleUpVectormap()
		{
			if(this.TerrainObjectIsInit && this.VectorObjectIsInit)
			{
				Vector3 scaleVector = new Vector3(1f,1f,1f);
				scaleVector.x = this.WorldVectorScaleBaseWidth;
				scaleVector.z = this.WorldVectorScaleBaseHeight;
				this.VectorMapObject.transform.localScale = scaleVector;
				return true;
			}
			else
			{
				return false;
			}
		}
		
		//add vectormap objects
		//add terrainobjects
		
		public IKingdomsMapBehaviour getCurrentVectorMap()
		{
			return this.currentVectorMap;
		}
		
		public IKingdomsMapBehaviour getCurrentTerrain()
		{
			return this.currentTerrain;
		}
		
		/// <summary>
		/// Dictionary.Add throws ArgumentException if the level is already registered; the first
		/// vector map added becomes current and later ones do not replace it.
		/// </summary>
		public void registerVectormap(IKingdomsMapBehaviour vectormap, int level)
		{
			this.vectormaps.Add(level,vectormap);
			if(this.currentVectorMap == null)
			{
				currentVectorMap = vectormap;
			}
		}
		
		/// <summary>
		/// The first terrain added becomes current; later ones are only appended.
		/// </summary>
		public void registerTerrain(IKingdomsMapBehaviour terrain)
		{
			this.terrains.Add(terrain);
			if(this.currentTerrain == null)
			{
				currentTerrain = terrain;
			}
		}
	}
}
