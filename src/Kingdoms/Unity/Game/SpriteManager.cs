/*
 * A single process-wide registry of SpriteLayer objects keyed by layer name, reached through
 * Instance. Callers first store materials in SpriteMaterials under their atlas names and register
 * a host GameObject, then call AddSpriteLayer, which loads the UV table, takes shader and texture
 * from the stored material, links the host and starts the layer. Once Start has run, Update
 * forwards to each visible layer.
 */
using System.Collections.Generic;
using AssetLoading;
using UnityEngine;

namespace Kingdoms.Unity.Game
{
	public class SpriteManager
	{
		/// <summary>
		/// Each layer-name constant holds its own string, so each addresses its own dictionary
		/// entry. Adding a layer under the same one twice throws.
		/// </summary>
		public static string SPRITE_LAYER_WORLDMAP_VILLAGES = "WORLDMAP_VILLAGES";
		public static string SPRITE_LAYER_WORLDMAP_MOBS = "WORLDMAP_MOBS";
		public static string SPRITE_LAYER_VILLAGE_BUILDINGS = "VILLAGE_BUILDINGS";
		public static string SPRITE_LAYER_VILLAGE_MOBS = "VILLAGE_MOBS";
		public static string SPRITE_LAYER_CASTLE_BUILDINGS = "CASTLE_BUILDINGS";
		public static string SPRITE_LAYER_CASTLE_MOBS = "CASTLE_MOBS";
		
		/// <summary>
		/// Lock object taken when the singleton is created.
		/// </summary>
		private static object mutex = new object();
		
		public const float pixelsize = 0.02f;
		
		public static Vector3 GlobalTranslation;
		public static Vector3 GlobalScale;
		
		/// <summary>
		/// Materials keyed by atlas name; AddSpriteLayer reads a layer's material, shader and
		/// texture from here, so the entry must exist before a layer using that atlas is added.
		/// </summary>
		Dictionary<string, Material> spriteMaterials = new Dictionary<string, Material>();
		
		private GameObject hostObject;
		
		private Dictionary<string, SpriteLayer> layers;
		
		private bool started = false;
		
		//singleton factory
		private static SpriteManager instance;
		
		private SpriteManager()
		{
			layers = new Dictionary<string, SpriteLayer>();
		}
		
    	public GameObject HostObject
    	{
        	get { return this.hostObject; }
    	}
		
    	public Dictionary<string, SpriteLayer> Layers
    	{
        	get { return this.layers; }
        	set { this.layers = value; }
    	}
		
		public Dictionary<string, Material> SpriteMaterials
    	{
        	get { return this.spriteMaterials; }
        	set { this.spriteMaterials = value; }
    	}
		
		
		public void registerHostObject(GameObject obj)
		{
			this.hostObject = obj;
		}
				
		public void Start()
		{
			this.started = true;
		}
		
		
		
		/// <summary>
		/// Does nothing before Start; layers whose Visible is false are skipped.
		/// </summary>
		public void Update()
		{
			if(started)
			{
			   foreach( SpriteLayer layer in this.layers.Values)
				{
					if(layer.Visible)
					{
						layer.Update();
					}
				}
			}
		}
		
		public void AddSpriteLayer(string layerName, string atlasName, string uvFileName, string shaderName, int layertype)
		{
			UnityEngine.Debug.Log("Adding sprite layer "+layerName);
			
			SpriteLayer newSpriteLayer = new SpriteLayer(layertype);
			newSpriteLayer.Name = layerName;
			
			UVArea[] uvs = UVArea.getUVsFromFile(uvFileName);
			
			bool useSharedmaterials = true;
			
			Shader shdr; Material sprite_mat; Texture atlasTexture;
			
			if(useSharedmaterials)
			{
				// The dictionary indexer throws KeyNotFoundException when atlasName was never
				// stored in SpriteMaterials.
				sprite_mat = (Material)Instance.spriteMaterials[atlasName];
				shdr = sprite_mat.shader;
				atlasTexture = sprite_mat.mainTexture;
			}
			else
			{
				shdr = Shader.Find(shaderName);
				sprite_mat = new Material (shdr);
				atlasTexture = UnityEngine.Resources.Load(atlasName) as Texture;
				atlasTexture.filterMode = FilterMode.Trilinear;
				atlasTexture.anisoLevel = 9;
				atlasTexture.wrapMode = TextureWrapMode.Clamp;
				sprite_mat.mainTexture = atlasTexture;
				
			}
			
			newSpriteLayer.Texture = atlasTexture;
			newSpriteLayer.Material = sprite_mat;
			newSpriteLayer.Shader = shdr;
			newSpriteLayer.Uvs = uvs;
			
			// Copies the host reference held right now; a later registerHostObject call does not
			// change layers already added.
			newSpriteLayer.HostObject = this.hostObject;
			
			newSpriteLayer.Visible = true;
			
			this.layers.Add(layerName,newSpriteLayer);
			
			// Start runs only after the layer is stored, so a duplicate name fails before anything
			// is started.
			newSpriteLayer.Start();
			
		}
		
		
		
		/// <summary>
		/// Creates the manager on first access; the constructor is private, so this property is the
		/// only way to obtain one.
		/// </summary>
		public static SpriteManager Instance
		{
			get 
			{
				if(instance == null)
				{
					lock(mutex)
					{
						instance = new SpriteManager();
					}
				}
			
				return instance;
			}
		}
		
	} 
}
