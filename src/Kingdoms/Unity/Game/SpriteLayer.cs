/*
 * Holds the rendering setup for one named group of sprites: a type code, texture, UV table,
 * material, shader, mesh and related GameObjects, plus a list of UnitySpriteWrapper entries.
 * SpriteManager.AddSpriteLayer fills these properties and then calls Start; its Update loop calls
 * this Update only while Visible is true. Update itself is empty, and makeDirty only sets a flag.
 */
using System;
using System.Collections.Generic;
using AssetLoading;
using UnityEngine;

namespace Kingdoms.Unity.Game
{
	public class SpriteLayer
	{
		/// <summary>
		/// Layer type codes passed to the constructor; they are mutable statics, not constants.
		/// </summary>
		public static int LAYER_TYPE_STATIC = 1;
		public static int LAYER_TYPE_DYNAMIC = 2;
		
		/// <summary>
		/// Subtype codes are distinct powers of two: 1, 2 and 4.
		/// </summary>
		public static int LAYER_SUBTYPE_VILLAGES = 1;
		public static int LAYER_SUBTYPE_POLYS = 2;
		public static int LAYER_SUBTYPE_LINES = 4;
		
		private int absoluteHeight;
		private int absoluteWidth;
		private bool dirty;
		private bool refreshing;
		private bool visible = true;
		private int subtype = 0;
		private int type = 0;
		
		private List<UnitySpriteWrapper> spritelist;
		
		private Texture texture;
		private UVArea[] uvs;
		
		private GameObject layerObject;
		private Mesh mesh;
		
		private Material material;
		private Shader shader;
		
		private string name;
		private GameObject hostObject;
		
		private bool started = false;
		
		/// <summary>
		/// Starts with an empty sprite list, Visible true and subtype 0 until set.
		/// </summary>
		public SpriteLayer(int layerType)
		{
			spritelist = new List<UnitySpriteWrapper>();
			this.type = layerType;
		}
		
		public int Subtype
    	{
        	get { return this.subtype; }
        	set { this.subtype = value; }
    	}
		
		public int Type
    	{
        	get { return this.type; }
        	set { this.type = value; }
    	}
		
		public bool Visible
    	{
        	get { return this.visible; }
        	set { this.visible = value; }
    	}
		
    	/// <summary>
    	/// Returns the layer's own list rather than a copy, so changes made through it act on the
    	/// same list that clearSprites and addSprite use.
    	/// </summary>
    	public List<UnitySpriteWrapper> SpriteList
    	{
        	get { return this.spritelist; }
    	}
		
    	public Texture Texture
    	{
        	get { return this.texture; }
        	set { this.texture = value; }
    	}
		
    	public UVArea[] Uvs
    	{
        	get { return this.uvs; }
        	set { this.uvs = value; }
    	}
		
    	public GameObject LayerObject
    	{
        	get { return this.layerObject; }
        	set { this.layerObject = value; }
    	}
		
    	public Mesh Mesh
    	{
        	get { return this.mesh; }
        	set { this.mesh = value; }
    	}
		
    	public Material Material
    	{
        	get { return this.material; }
        	set { this.material = value; }
    	}
		
    	public Shader Shader
    	{
        	get { return this.shader; }
        	set { this.shader = value; }
    	}
		
    	public string Name
    	{
        	get { return this.name; }
        	set { this.name = value; }
    	}
		
    	public GameObject HostObject
    	{
        	get { return this.hostObject; }
        	set { this.hostObject = value; }
    	}
		
		
		
		
		public void Start()
		{
			this.started = true;
		}
		
		public void Update()
		{
		}
		
		public void makeDirty()
		{
			this.dirty = true;
		}
		
		public void clearSprites()
		{
			this.spritelist.Clear();
		}
		
		public void addSprite(UnitySpriteWrapper s)
		{
			this.spritelist.Add(s);
		}
	}
}
