/*
 * Builds and caches Unity materials for sprite-sheet textures, along with each sheet's frame UV
 * rectangles, tag lookup tables and optional masks, all reached through the single Instance.
 * loadSprites and loadTexture register a sheet. getMaterial(string) makes the material, and its
 * position in materialIndexes and materialsByIndex becomes its numeric ID. UVs, tag tables and
 * masks are stored keyed by the Material object. Lookups by ID go through getMaterial(int), which
 * also takes IDs above 10000, and frame UVs are memoised in a 600×2500 array whose row is the ID
 * folded the same way. Lazy properties and helper methods build team-coloured unit materials and
 * colour-replacement materials that are never registered.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Kingdoms.Unity.Helper;
using AssetLoading;

namespace Kingdoms.Unity.Game
{
	public class SpriteMaterialHelper
	{
		/// <summary>
		/// When true (the default), every guarded LogHelper call in this class is skipped,
		/// including the error explanations built in the catch blocks; the Debug.Log for a missing
		/// mask still runs.
		/// </summary>
		public static bool suppressStrings = true;
		/// <summary>
		/// Row count of materialUVsCacheUVs. Rows are indexed by the folded material ID computed in
		/// getUVAreaForSpriteFrame, not by the raw ID.
		/// </summary>
		public const int MAX_TEXTUREID = 600;
		/// <summary>
		/// Column count of materialUVsCacheUVs, so frame indexes at or above this cannot be cached.
		/// </summary>
		public const int MAX_SPRITEID = 2500;
		public const string SPRITE_SHADER_NAME = "WelneVan/SpriteLayer";
		public const string SPRITE_SHADER_SUBSTITUTION_NAME = "WelneVan/SpriteLayerSubstitution";
		public const string SPRITE_SHADER_SUBSTITUTION_ALPHA_NAME = "WelneVan/SpriteLayerSubstitutionAlpha";
		public const string COLOR_REPLACEMENT_SHADER_NAME = "WelneVan/ColorReplacement";
		public const string SPRITE_PATH = "DXAssets/";
		public const string SPRITE_PATH_EXTRA = "source/";
		/// <summary>
		/// Sheet names whose materials get the substitution shader in getMaterial(string). Matching
		/// is a case-insensitive substring test, so any longer name that contains one of these also
		/// matches.
		/// </summary>
		public static string[] SUBSTITUTION_SPRITESHEET_NAMES = new string[]
		{
			"MRG_archer1_sub",
			"MRG_lord_sub",
			"MRG_pikeman1_sub",
			"MRG_swordsman1_sub",
		};
		
		public static string[] TINT_NAMES_DAMAGE = new string[]{
			"MRG_castle",
		};
		/// <summary>
		/// Name-to-material cache filled by getMaterial(string). A name can be in here without
		/// having a numeric ID.
		/// </summary>
		private Dictionary<string, Material> materials;
		/// <summary>
		/// Second name-to-material map, filled only for names matching
		/// SUBSTITUTION_SPRITESHEET_NAMES. It is read when a substitute material is requested.
		/// </summary>
		private Dictionary<string, Material> subMaterials;
		
		/// <summary>
		/// The position of a name in this list is the material ID handed out by loadTexture and
		/// loadSprites. Removed entries stay as the placeholder "NULL", so later IDs never shift.
		/// </summary>
		private List<string> materialIndexes;
		/// <summary>
		/// UV frames per material. The value is null for textures registered by loadTexture, which
		/// have no UV file.
		/// </summary>
		private Dictionary<Material, UVArea[]> materialUVs;
		private Dictionary<Material, SpriteMask> materialMasks;
		
		/// <summary>
		/// Per-material table that maps a tag number to the index of its first frame;
		/// buildTagIDList fills it.
		/// </summary>
		private Dictionary<Material, int[]> materialTagIDs;
		
		private SparseArray materialUVsCacheIDs;
		/// <summary>
		/// Memo of UVArea lookups as [folded material ID, frame index]. A null slot means the frame
		/// has not been cached yet.
		/// </summary>
		private UVArea[,] materialUVsCacheUVs;
		
		/// <summary>
		/// Kept parallel to materialIndexes: the same index holds the Material for that name.
		/// </summary>
		private List<Material> materialsByIndex;
		
		private const LogHelper.LogLevel errorLogLevel = LogHelper.LogLevel.ERROR;
		
		private Material archerRedMaterial;
		private Material archerBlueMaterial;
		private Material archerGreenMaterial;
		
		private Material archerDigRedMaterial;
		private Material archerDigBlueMaterial;
		private Material archerDigGreenMaterial;
		
		private Material captainRedMaterial;
		private Material captainBlueMaterial;
		private Material captainGreenMaterial;
		
		private Material pikemanRedMaterial;
		private Material pikemanBlueMaterial;
		private Material pikemanGreenMaterial;
		
		private Material swordsmanRedMaterial;
		private Material swordsmanBlueMaterial;
		private Material swordsmanGreenMaterial;
		
		
		/// <summary>
		/// IDs registered by loadTexture, which have no UVs. materialHasUVs treats every ID not in
		/// this list, including unknown ones, as having UVs.
		/// </summary>
		public List<int> nonUVMaterialIDs = new List<int>();
		
		/// <summary>
		/// Private, so Instance is the only way to get an object. The cache array holds 1,500,000
		/// references and is reset slot by slot here.
		/// </summary>
		private SpriteMaterialHelper()
		{
			materials = new Dictionary<string, Material>();
			subMaterials = new Dictionary<string, Material>();
			
			materialIndexes = new List<string>();
			materialUVs = new Dictionary<Material, UVArea[]>();
			
			materialTagIDs = new Dictionary<Material, int[]>();
			materialMasks = new Dictionary<Material, SpriteMask>();
			materialsByIndex = new List<Material>();
			
			materialUVsCacheIDs = new SparseArray();
			
			materialUVsCacheUVs = new UVArea[MAX_TEXTUREID,MAX_SPRITEID];
			for (int x=0; x<MAX_TEXTUREID; x++)
			{
				for (int y=0; y<MAX_SPRITEID; y++)
				{
					materialUVsCacheUVs[x,y] = null;
				}
			}
		}
		
		/// <summary>
		/// Each team-colour property builds its material on first read and then returns the same
		/// object. removeAllMaterials does not reset these fields.
		/// </summary>
		public Material ArcherRedMaterial
		{
			get
			{
				// The alpha variants pass the colour to be replaced as origin: green for archer,
				// pikeman and swordsman sheets, blue for the lord sheet.
				if (archerRedMaterial == null) archerRedMaterial = GetCastleRedMaterialAlpha("MRG_archer_sub_alpha", Color.green);
				return archerRedMaterial;
			}
		}
		
		public Material ArcherBlueMaterial
		{
			get
			{
				if (archerBlueMaterial == null) archerBlueMaterial = GetCastleBlueMaterialAlpha("MRG_archer_sub_alpha", Color.green);
				return archerBlueMaterial;
			}
		}
		
		public Material ArcherGreenMaterial
		{
			get
			{
				if (archerGreenMaterial == null) archerGreenMaterial = GetCastleGreenMaterialAlpha("MRG_archer_sub_alpha", Color.green);
				return archerGreenMaterial;
			}
		}
		
		public Material ArcherDigRedMaterial
		{
			get
			{
				// The dig material for red uses the plain sprite shader with no _SubColour, unlike
				// the blue and green dig materials.
				if (archerDigRedMaterial == null) archerDigRedMaterial = GetCastleRedMaterial("archer_dig");
				return archerDigRedMaterial;
			}
		}
		
		public Material ArcherDigBlueMaterial
		{
			get
			{
				if (archerDigBlueMaterial == null) archerDigBlueMaterial = GetCastleBlueMaterial("archer_dig");
				return archerDigBlueMaterial;
			}
		}
		
		public Material ArcherDigGreenMaterial
		{
			get
			{
				if (archerDigGreenMaterial == null) archerDigGreenMaterial = GetCastleGreenMaterial("archer_dig");
				return archerDigGreenMaterial;
			}
		}
		
		public Material CaptainRedMaterial
		{
			get
			{
				if (captainRedMaterial == null) captainRedMaterial = GetCastleRedMaterialAlpha("MRG_lord_sub_alpha", Color.blue);
				return captainRedMaterial;
			}
		}
		
		public Material CaptainBlueMaterial
		{
			get
			{
				if (captainBlueMaterial == null) captainBlueMaterial = GetCastleBlueMaterialAlpha("MRG_lord_sub_alpha", Color.blue);
				return captainBlueMaterial;
			}
		}
		
		public Material CaptainGreenMaterial
		{
			get
			{
				if (captainGreenMaterial == null) captainGreenMaterial = GetCastleGreenMaterialAlpha("MRG_lord_sub_alpha", Color.blue);
				return captainGreenMaterial;
			}
		}
		
		public Material PikemanRedMaterial
		{
			get
			{
				if (pikemanRedMaterial == null) pikemanRedMaterial = GetCastleRedMaterialAlpha("MRG_pikeman_sub_alpha", Color.green);
				return pikemanRedMaterial;
			}
		}
		
		public Material PikemanBlueMaterial
		{
			get
			{
				if (pikemanBlueMaterial == null) pikemanBlueMaterial = GetCastleBlueMaterialAlpha("MRG_pikeman_sub_alpha", Color.green);
				return pikemanBlueMaterial;
			}
		}
		
		public Material PikemanGreenMaterial
		{
			get
			{
				if (pikemanGreenMaterial == null) pikemanGreenMaterial = GetCastleGreenMaterialAlpha("MRG_pikeman_sub_alpha", Color.green);
				return pikemanGreenMaterial;
			}
		}
		
		public Material SwordsmanRedMaterial
		{
			get
			{
				if (swordsmanRedMaterial == null) swordsmanRedMaterial = GetCastleRedMaterialAlpha("MRG_swordsman_sub_alpha", Color.green);
				return swordsmanRedMaterial;
			}
		}
		
		public Material SwordsmanBlueMaterial
		{
			get
			{
				if (swordsmanBlueMaterial == null) swordsmanBlueMaterial = GetCastleBlueMaterialAlpha("MRG_swordsman_sub_alpha", Color.green);
				return swordsmanBlueMaterial;
			}
		}
		
		public Material SwordsmanGreenMaterial
		{
			get
			{
				if (swordsmanGreenMaterial == null) swordsmanGreenMaterial = GetCastleGreenMaterialAlpha("MRG_swordsman_sub_alpha", Color.green);
				return swordsmanGreenMaterial;
			}
		}
		
		static Shader colorReplacementShader = null;
		public static Shader ColorReplacementShader
		{
			get
			{
				// Shader.Find is retried on every read for as long as it returns null; only a
				// found shader is kept.
				if (colorReplacementShader == null) colorReplacementShader = Shader.Find(SpriteMaterialHelper.COLOR_REPLACEMENT_SHADER_NAME);
				return colorReplacementShader;
			}
		}
		
		static Shader spriteShader = null;
		public static Shader SpriteShader
		{
			get
			{
				if (spriteShader == null) spriteShader = Shader.Find(SpriteMaterialHelper.SPRITE_SHADER_NAME);
				return spriteShader;
			}
		}
		
		static Shader spriteShaderSubstitution = null;
		public static Shader SpriteShaderSubstitution
		{
			get
			{
				if (spriteShaderSubstitution == null) spriteShaderSubstitution = Shader.Find(SpriteMaterialHelper.SPRITE_SHADER_SUBSTITUTION_NAME);
				return spriteShaderSubstitution;
			}
		}
		
		static Shader spriteShaderSubstitutionAlpha = null;
		public static Shader SpriteShaderSubstitutionAlpha
		{
			get
			{
				if (spriteShaderSubstitutionAlpha == null) spriteShaderSubstitutionAlpha = Shader.Find(SpriteMaterialHelper.SPRITE_SHADER_SUBSTITUTION_ALPHA_NAME);
				return spriteShaderSubstitutionAlpha;
			}
		}
		
		/// <summary>
		/// Packs the four colours in red, green, blue, yellow order and forwards to the array
		/// overload.
		/// </summary>
		public static Material CreateColorReplacementMaterial(Texture2D source, System.Drawing.Color redReplacement, System.Drawing.Color greenReplacement, System.Drawing.Color blueReplacement, System.Drawing.Color yellowReplacement)
		{
			return CreateColorReplacementMaterial(source, new System.Drawing.Color[]{redReplacement,greenReplacement,blueReplacement,yellowReplacement});
		}
		/// <summary>
		/// Only as many replacement vectors are set as there are colours, up to four. For example,
		/// two colours set only _RedReplacement and _GreenReplacement, and entries past the fourth
		/// are ignored. The material is not cached or registered.
		/// </summary>
		public static Material CreateColorReplacementMaterial(Texture2D source, System.Drawing.Color[] colors)
		{
			Material m = new Material(ColorReplacementShader);
			m.mainTexture = source;
			if (colors.Length>0)
			{
				m.SetVector("_RedReplacement",ColorToVector(colors[0]));
			}
			if (colors.Length>1)
			{
				m.SetVector("_GreenReplacement",ColorToVector(colors[1]));
			}
			if (colors.Length>2)
			{
				m.SetVector("_BlueReplacement",ColorToVector(colors[2]));
			}
			if (colors.Length>3)
			{
				m.SetVector("_YellowReplacement",ColorToVector(colors[3]));
			}
			return m;
		}
		
		/// <summary>
		/// Scales each 0–255 byte into 0–1. For example, (R 255, G 128, B 0, A 255) becomes (1,
		/// 0.50196, 0, 1).
		/// </summary>
		public static Vector4 ColorToVector(System.Drawing.Color c)
		{
			return new Vector4((float)c.R/255,(float)c.G/255,(float)c.B/255,(float)c.A/255);
		}
		
		/// <summary>
		/// Drops every registration, so IDs handed out earlier no longer resolve. The next
		/// loadTexture or loadSprites starts numbering again at 0.
		/// </summary>
		public void removeAllMaterials()
		{
			materials.Clear();
		
			materialIndexes.Clear();
			materialsByIndex.Clear();
			subMaterials.Clear();
			
			materialUVs.Clear();
			materialUVsCacheIDs.Clear();
			// Every cached UVArea must go too, or a reused ID would return frames of the old
			// sheet.
			for (int x=0; x<MAX_TEXTUREID; x++)
			{
				for (int y=0; y<MAX_SPRITEID; y++)
				{
					materialUVsCacheUVs[x,y] = null;
				}
			}
		
			materialTagIDs.Clear();
			nonUVMaterialIDs.Clear();
			materialMasks.Clear();
			LogHelper.Log(LogHelper.LogLevel.DEBUG,"Cleared all materials");
		}
		
		/// <summary>
		/// Linear search by reference over the name cache. The method returns right after the inner
		/// call changes materials, so the enumeration is never resumed on the changed dictionary.
		/// </summary>
		public bool removeMaterial(Material material)
		{
			foreach (string s in materials.Keys)
			{
				if (materials[s] == material) return removeMaterial(s);
			}
			if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Trying to remove material by reference, couldn't find material: "+material.name);
			return false;
		}
		
		/// <summary>
		/// Precondition: the name must also be in materialIndexes. IndexOf returns -1 for a name
		/// that getMaterial(string) cached but no load method registered, and indexing the list
		/// with -1 throws.
		/// </summary>
		public bool removeMaterial(string name)
		{
			if (!materials.ContainsKey(name)) 
			{
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Trying to remove material by name, couldn't find material: "+name);
				return false;
			}
			
			Material m = materials[name];
			int i = materialIndexes.IndexOf(name);
			// The slot is blanked rather than removed so that the IDs of all later materials stay
			// valid.
			materialIndexes[i] = "NULL";
			materialsByIndex[i] = null;
			materials.Remove(name);
			// Empty the cache rows that can hold frames of this ID, directly or folded.
			for (int x=i; x<MAX_TEXTUREID; x+=100)
			{
				for (int y=0; y<MAX_SPRITEID; y++)
				{
					materialUVsCacheUVs[x,y] = null;
				}
			}
			
			materialUVs.Remove(m);
			materialMasks.Remove(m);
			materialTagIDs.Remove(m);
			// List.Remove drops only the first occurrence of this ID, and loadTexture can add the
			// same ID more than once.
			nonUVMaterialIDs.Remove(i);
			if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.DEBUG,"Removed Material: "+name);
			return true;
		}
		
		/// <summary>
		/// Resolves the material by ID and then indexes its tag table. Any failure (unknown ID, no
		/// table, index out of range) is caught and returns 0, which is also the value stored for
		/// unused tag slots.
		/// </summary>
		public int getTagID(int textureID, int index)
		{
			try
			{
				return materialTagIDs[getMaterial(textureID)][index];
			}
			catch
			{
				string reason = string.Empty;
				Material m = getMaterial(textureID);
				if (m == null)
				{
					reason = " The Material was not found";
				}
				else if (!materialTagIDs.ContainsKey(m) || materialTagIDs[m]==null)
				{
					reason=" The Material has no tags";
				}
				else
				{
					reason = " The index was "+index+" out of "+materialTagIDs[m].Length;
				}
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Failed to get TagID "+index+" for TextureID "+textureID+" because: "+reason,null,true);
				return 0;
			}
		}
		/// <summary>
		/// Same as above but with the material already resolved, so the ID is used only in the log
		/// text.
		/// </summary>
		public int getTagID(int textureID, int index, Material m)
		{
			try
			{
				return materialTagIDs[m][index];
			}
			catch
			{
				string reason = string.Empty;
				if (m == null)
				{
					reason = " The Material was not found";
				}
				else if (!materialTagIDs.ContainsKey(m) || materialTagIDs[m]==null)
				{
					reason=" The Material has no tags";
				}
				else
				{
					reason = " The index was "+index+" out of "+materialTagIDs[m].Length;
				}
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Failed to get TagID "+index+" for TextureID "+textureID+" because: "+reason,null,true);
				return 0;
			}
		}
		
		/// <summary>
		/// Returns the whole table, or the one-element array {-1} when the ID or its table is
		/// missing.
		/// </summary>
		public int[] getTagIDs(int textureID)
		{
			try
			{
				return materialTagIDs[getMaterial(textureID)];
			}
			catch
			{
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Failed to get TagIDs for TextureID "+textureID,null,true);
				return new int[]{-1};
			}
		}
		
		/// <summary>
		/// Slot 0 stays 0, slot k holds the frame index of the k-th frame whose TagID is not -1,
		/// and one trailing 0 is kept. For example, tags on frames 0, 4 and 9 give [0, 0, 4, 9, 0].
		/// Null or empty UVs store nothing, so loadTexture materials have no table. Dictionary.Add
		/// throws if the material already has one.
		/// </summary>
		public void buildTagIDList(Material m, UVArea[] uvs, string pngname)
		{
			if (uvs !=null && uvs.Length>0)
			{
				// Starts at 2 to reserve the unused slot 0 and the trailing slot.
				int maxTagID = 2;
				foreach (UVArea uva in uvs)
				{
					if (uva.TagID != -1) maxTagID++;
				}
				int uvIndex = 0;
				int tagListIndex = 1;
				int[] tagIDs = new int[maxTagID];
				// fill with zeros
				for (int i=0; i<maxTagID; i++)
				{
					tagIDs[i] = 0;
				}
				foreach (UVArea uva in uvs)
				{
					if (uva.TagID != -1) tagIDs[tagListIndex++] = uvIndex;
					uvIndex++;
				}
				materialTagIDs.Add(m,tagIDs);
				
				// tagListIndex ends at the tagged count plus one, so the logged number is one
				// above the tagged frames.
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.INFO,"Found "+tagListIndex.ToString()+" sprites in texture "+pngname,null,true);
			}
		}
		
		/// <summary>
		/// Returns 0 for IDs listed in nonUVMaterialIDs or with no UV array. Otherwise it returns
		/// the count of all frames, tagged or not.
		/// </summary>
		public int GetNumSprites(int texID)
		{
			if (materialHasUVs(texID))
			{
				Material m = getMaterial (texID);
				UVArea[] uvas = getUVs (m);
				if (uvas != null)
				{
					return getUVs(m).Length;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// The frame is the tag's first frame plus the offset. For example, if tag 2 starts at
		/// frame 4, offset 3 reads frame 7. Returns 0 on any failure, including the plain
		/// Exceptions thrown by the three-argument getUVAreaForSpriteFrame.
		/// </summary>
		public int GetSpriteXYdataOrigHeightOnly(int texID, int spriteTag, int spriteTagOfset)
		{
			try
			{
				Material m = getMaterial ((int)texID);
				if (m != null)
				{
					int spriteID = getTagID(texID,spriteTag,m)+spriteTagOfset;
					UVArea uva = getUVAreaForSpriteFrame((int)texID, spriteID, m);
					if (uva != null)
					{
						return uva.oldHeight;
					}
				}
			}
			catch (System.Exception df)
			{
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Failed to GetSpriteXYdata for texid "+texID+" tagid "+spriteTag+" offset "+spriteTagOfset+" ; because of "+df.Message,null,true);
			}
			
			return 0;
		}

		/// <summary>
		/// Reads the same frame as GetSpriteXYdataOrigHeightOnly: its rectangle (placed at its
		/// trimmed corner, as SpriteWrapper.loadUVArea does), that corner as an offset and the
		/// untrimmed size. Returns false, leaving all three empty, on any failure.
		/// </summary>
		public bool GetSpriteXYdata(int texID, int spriteTag, int spriteTagOfset, out System.Drawing.Rectangle sourceRect, out System.Drawing.PointF cornerOffset, out System.Drawing.SizeF originalSize)
		{
			// The out values are set before the try so that every failing path returns them empty.
			sourceRect = System.Drawing.Rectangle.Empty;
			cornerOffset = System.Drawing.PointF.Empty;
			originalSize = System.Drawing.SizeF.Empty;
			try
			{
				Material m = getMaterial(texID);
				if (m != null)
				{
					int spriteID = getTagID(texID,spriteTag,m)+spriteTagOfset;
					UVArea uva = getUVAreaForSpriteFrame(texID, spriteID, m);
					if (uva != null)
					{
						sourceRect = new System.Drawing.Rectangle(uva.xCorner, uva.yCorner, uva.width, uva.height);
						cornerOffset = new System.Drawing.PointF(uva.xCorner, uva.yCorner);
						originalSize = new System.Drawing.SizeF(uva.oldWidth, uva.oldHeight);
						return true;
					}
				}
			}
			catch (System.Exception df)
			{
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Failed to GetSpriteXYdata for texid "+texID+" tagid "+spriteTag+" offset "+spriteTagOfset+" ; because of "+df.Message,null,true);
			}

			return false;
		}
		
		/// <summary>
		/// Only IDs registered through loadTexture appear in the list, so this is true for unknown
		/// or removed IDs as well.
		/// </summary>
		public bool materialHasUVs(int materialID)
		{
			return !nonUVMaterialIDs.Contains(materialID);
		}
		
		/// <summary>
		/// Registers a texture that has no UV file. An existing name reuses its ID, and replace
		/// selects a slot to overwrite instead of appending. The ID, even -1 or a reused one, is
		/// always added to nonUVMaterialIDs.
		/// </summary>
		public int loadTexture(string pngName, int replace)
		{
			int rtn = -1;
			// Names are stored without the "assets\" prefix, so both spellings map to one
			// material.
			pngName = pngName.Replace("assets\\",string.Empty).Trim ();
			if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.INFO,"Will attempt to load texture "+pngName+" with no uvs ",null,true);
			if (rtn == -1)
			{
				rtn = getMaterialIndexByName(pngName);
			}
			
			if (rtn == -1)
			{
				Material m = getMaterial(pngName);
				if (m.mainTexture != null)
				{
					// Overwrites the given slot only if it already exists; otherwise the material
					// gets the next new ID.
					if (replace != -1 && materialIndexes.Count>replace && materialIndexes[replace] != null)
					{
						materialIndexes[replace] = pngName;
						materialsByIndex[replace] = m;
						rtn = replace;
					}
					else
					{
						materialIndexes.Add(pngName);
						materialsByIndex.Add(m);
						rtn = materialIndexes.Count-1;
					}
					if (materialUVs.ContainsKey(m))
					{
						if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.INFO,"Loading texture "+pngName+" but it already has an entry for materialUVs");
					}
					else
					{
						// A null UV array marks the material as known but without frames.
						// getUVAreaForSpriteFrame returns null for it.
						materialUVs.Add(m,null);
					}
					if (materialMasks.ContainsKey(m))
					{
						if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.INFO,"Loading texture "+pngName+" but it already has an entry for materialMasks");
					}
					else
					{
						materialMasks.Add(m,null);
					}
					// With null UVs this builds no tag table, so getTagID on this ID always falls
					// back to 0.
					buildTagIDList(m,null,pngName);
					
				}
				else
				{
					if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Failed to make material for "+pngName,null,true);
				}
			}
			if (rtn == -1)
			{
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"loadTexture is going to return -1 " + pngName,null,true);
			}
			nonUVMaterialIDs.Add(rtn);
			return rtn;
		}
		
		/// <summary>
		/// Registers a sheet from its ".uv" file name. The texture name drops ".uv" and the mask
		/// name swaps it for ".msk". An already-loaded texture returns its existing ID without
		/// reloading UVs.
		/// </summary>
		public int loadSprites(string sUVFilename)
		{
			int rtn = -1;
			string sProperFilename = sUVFilename.Replace("assets\\",string.Empty).Trim();
			
			string sTempName = sProperFilename.Replace(".uv",string.Empty);
			string sMaskFilename = sProperFilename.Replace(".uv",".msk");
			if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.INFO,"Will attempt to load texture "+sTempName+" with uvs "+sProperFilename,null,true);
			if (rtn == -1)
			{
				rtn = getMaterialIndexByName(sTempName);
			}
			
			if (rtn == -1)
			{
				// If the asset is not allowed, the method returns -1 straight away and skips the
				// failure log below.
				if (AssetMemoryHelper.AssetAllowed(sTempName) == false)
				{
					return -1;
				}
				
				
				Material m = getMaterial(sTempName);
				if (m.mainTexture != null)
				{
					materialIndexes.Add(sTempName);
					materialsByIndex.Add(m);
					UVArea[] uvas = getUVsFromFilename(sProperFilename);
					// The fix-up needs the loaded texture's size, so it runs after getMaterial and
					// before the UVs are stored and tagged.
					checkAndFixUVs(uvas,m);
					materialUVs.Add(m,uvas);
					buildTagIDList(m,uvas,sTempName);
					// The ID is the position just appended, so it matches the materialIndexes and
					// materialsByIndex entries added above.
					rtn = materialIndexes.Count - 1;
					
					SpriteMask mask = getMaskFromFilename(sMaskFilename);
					if (mask != null)
					{
						// Not every sheet has a mask: getMaskFromFilename returns null for names
						// it does not list, and such materials get no materialMasks entry.
						mask.MaterialIndex = rtn;
						mask.MaterialName = sTempName;
						materialMasks.Add(m,mask);
					}
					
				}
				else
				{
					if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Failed to make material for "+sTempName,null,true);
				}
			}
			if (rtn == -1)
			{
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"loadSprites is going to return -1 " + sTempName,null,true);
			}
			return rtn;
		}
		
		/// <summary>
		/// Recomputes TU2/TV2 of each frame from the frame size and the texture size,
		/// avoiding rounding errors at the frame edges
		/// </summary>
		private void checkAndFixUVs(UVArea[] uvs, Material m)
		{
			if (uvs == null) return;
			Texture mat = m.mainTexture;
			foreach (UVArea uv in uvs)
			{
				float realHeight = (uv.height/uv.DownsizeFactor);
				float realWidth = (uv.width/uv.DownsizeFactor);
				float realXoffset = ((uv.yOffset/uv.DownsizeFactor));
				uv.TU2 = uv.TU1 + realWidth/(mat.width)*.999995f;
				uv.TV2 = (realXoffset + realHeight)/mat.height;
			}
		}
		
		/// <summary>
		/// Returns null when the asset is not allowed or the UV text is not found. loadSprites then
		/// stores a null array for the material.
		/// </summary>
		private UVArea[] getUVsFromFilename(string filename)
		{
			if (AssetMemoryHelper.AssetAllowed(filename) == false)
			{
				return null;
			}
			
			TextAsset ta = AssetLoader.instance.fetchUV(AssetPaths.DXAssets,filename);
			if (ta!=null)
			{
				return UVArea.getUVsFromFile(filename,ta);
			}
			else
			{
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Failed to get UV file for "+filename,null,true);		
				return null;
			}
		}
		
		/// <summary>
		/// Only the mask files named in the switch are loaded, each with its fixed shift passed to
		/// SpriteMask.LoadNewMask. Any other name returns null without fetching.
		/// </summary>
		private SpriteMask getMaskFromFilename(string filename)
		{
			if (AssetMemoryHelper.AssetAllowed(filename) == false)
			{
				return null;
			}
			
			int shift = 0;
			switch (filename.ToLowerInvariant())
			{
				case "bld_6x6_1.msk":
				case "bld_8x8_1.msk":
				case "bld_various_01.msk":
				case "mrg_small_buildings.msk":
				case "town_buildings_01.msk":
				case "mrg_large_buildings.msk":
				{
					shift = 0;
					break;
				}
				
				case "mrg_iron2.msk":
				{
					shift = -6;
					break;
				}
				case "mrg_town.msk":
				{
					shift = 10*8;
					break;
				}
				
				default:
				{
					return null;
				}
			}
			
			
			TextAsset ta = AssetLoader.instance.fetchUV(AssetPaths.DXAssets,filename);
			if (ta!=null)
			{
				return SpriteMask.LoadNewMask(ta,shift);
			}
			else
			{
				if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Failed to get Mask file for "+filename,null,true);		
				return null;
			}
		}
		
		/// <summary>
		/// Returns a mask image only when one exists for the tag and frame and its data is
		/// non-null. Every other case returns null.
		/// </summary>
		public SpriteMask.MaskImage GetSpriteMaskImageForSpriteFrame(int textureID, int tagID, int spriteID)
		{
			if (materialHasUVs (textureID))
			{
				Material m = getMaterial(textureID);
				if (m != null)
				{
					if (materialMasks.ContainsKey(m))
					{
						// The stored value can be null for materials registered by loadTexture,
						// which add a null mask entry.
						SpriteMask s = materialMasks[m] as SpriteMask;
						
						SpriteMask.MaskImage i = s.getMask(tagID,spriteID);
						if (i!=null)
						{
							if (i.data != null)
							{
								return i;
							}
							Debug.Log("Missing Mask : "+textureID+" Tag:"+tagID+" Sprite:"+spriteID+"  :"+m.name);
							return null;
						}
						else
						{
							if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Tried to get Mask for material that has no mask image for sprite mat:"+textureID+" tag: "+tagID+" sp: "+spriteID,null,true);		
						}
					}
					else
					{
						if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Tried to get Mask for material that has no mask mat:"+textureID+" sp: "+spriteID,null,true);		
					}
				}
				else
				{
					if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Tried to get Mask for material that can't be found by ID mat:"+textureID+" sp: "+spriteID,null,true);		
				}
			}
			return null;
		}
		
		/// <summary>
		/// Looks in the cache first. On a miss it resolves the material, reads the frame and stores
		/// it in the cache. Every failure, including the plain Exceptions thrown here, is caught
		/// and returns null.
		/// </summary>
		public UVArea getUVAreaForSpriteFrame(int materialID, int spriteID)
		{
			int materialIDCopy = -1;
			
			if ((materialID >=0) && (spriteID>=0)) {
				// IDs of 10000 and above are folded as (ID % 10000)*100 + ID/10000. For example,
				// 20003 becomes 3*100 + 2 = 302, and removeMaterial clears rows on that same
				// pattern.
				if (materialID >= 10000) {
					materialIDCopy = ((materialID % 10000) * 100) + (materialID / 10000);
				} else {
					materialIDCopy = materialID;
				}
				try {
					// A folded row of 600 or more, or a frame of 2500 or more, throws here; that
					// is only logged, and the lookup carries on uncached.
					UVArea UVAreaCached = materialUVsCacheUVs[materialIDCopy,spriteID];
					if (UVAreaCached != null) {
						return UVAreaCached;
					}
				} catch (System.IndexOutOfRangeException) {
					UniversalDebugLog.Log ("indexoutofrange mID="+materialIDCopy+" spriteID="+spriteID);
				}
			}
			Material m = null;
			try
			{
				m = getMaterial(materialID);
				if (m==null)
				{
					throw new Exception("preemptiveException material null "+materialID+" "+materialIDCopy+" "+spriteID);
				}

				if (!this.materialUVs.ContainsKey(m))
				{
					throw new Exception("preemptiveException !containskey"+materialID+" "+materialIDCopy+" "+spriteID);
				}
				
				UVArea[] uva = this.materialUVs[m];
				if (uva == null)
				{
					// A null array means the material was registered without UVs, which counts as
					// "no frame" rather than an error.
					return null;
				}
				if ((UVArea)(uva[spriteID])==null)
				{
					throw new Exception("preemptiveException uva[spriteID] null"+materialID+" "+materialIDCopy+" "+spriteID);
				}
				
				try
				{
					// A negative ID or frame leaves materialIDCopy at -1, so such lookups are
					// never cached.
					if (materialIDCopy >= 0) {
						materialUVsCacheUVs[materialIDCopy,spriteID] = uva[spriteID];
					}
				}
				catch (IndexOutOfRangeException)
				{
					Debug.LogError("index out of range mID="+materialIDCopy+" spriteID="+spriteID);
				}
				return (UVArea)(uva[spriteID]);
			}
			catch (Exception e)
			{
				if (!SpriteMaterialHelper.suppressStrings)
				{
					if (m == null)
					{
						LogHelper.Log(LogHelper.LogLevel.ERROR,
							"Tried to get UVs for material that can't be found by ID mat:"+materialID+" sp: "+spriteID,null,true);			
						return null;
					}
					else if (!this.materialUVs.ContainsKey(m) || this.materialUVs[m] == null)
					{
						LogHelper.Log(LogHelper.LogLevel.ERROR,
							"Tried to get UVs for material that doesn't have UVs; mat:"+materialID+" sp: "+spriteID,null,true);			
						return null;
					}	
					else if (this.materialUVs[m].Length <= spriteID || spriteID < 0)
					{
						LogHelper.Log(LogHelper.LogLevel.ERROR,
							"Tried to get sprite out of bounds for material mat:"+materialID+" ("+materialIndexes[materialID]+") sp: "+spriteID,null,true);			
						return null;
					}					
				}
				
				UniversalDebugLog.Log("caught some sort of exception "+e.Message);
				return null;
			}
		}
		
		/// <summary>
		/// Same lookup with the material supplied by the caller. The cache write is bounds-checked
		/// here rather than caught. A missing or null UV array throws a plain Exception, which the
		/// IndexOutOfRangeException handler below does not catch, so it reaches the caller.
		/// </summary>
		public UVArea getUVAreaForSpriteFrame(int materialID, int spriteID, Material m)
		{
			int materialIDCopy = -1;
			if ((materialID >=0) && (spriteID>=0)) {
				if (materialID >= 10000) {
					materialIDCopy = ((materialID % 10000) * 100) + (materialID / 10000);
				} else {
					materialIDCopy = materialID;
				}
				try {
					UVArea UVAreaCached = materialUVsCacheUVs[materialIDCopy,spriteID];
					if (UVAreaCached != null) {
						return UVAreaCached;
					}
				} catch (System.IndexOutOfRangeException) {
					UniversalDebugLog.Log ("Indexoutofrange! materialID="+materialID+" mID="+materialIDCopy+"/"+materialUVsCacheUVs.GetLength(0)+" spriteID="+spriteID+"/"+materialUVsCacheUVs.GetLength(1));
				}
			}
			try
			{
				if (!this.materialUVs.ContainsKey(m))
				{
					throw new Exception("preemptiveException");
				}
				UVArea[] uva = this.materialUVs[m];
				if (uva == null)
				{
					throw new Exception("preemptiveException");
				}
				
				// An out-of-range frame index still throws on the read below, and the handler
				// catches it and returns null.
				if (materialIDCopy >= 0 && materialIDCopy < MAX_TEXTUREID && spriteID < MAX_SPRITEID) {
					materialUVsCacheUVs[materialIDCopy,spriteID] = uva[spriteID];
				}
				return (UVArea)(uva[spriteID]);
			}
			catch(IndexOutOfRangeException e)
			{
				if (!SpriteMaterialHelper.suppressStrings)
				{
					if (!this.materialUVs.ContainsKey(m) || this.materialUVs[m] == null)
					{
						LogHelper.Log(LogHelper.LogLevel.ERROR,
						              "Tried to get UVs for material that doesn't have UVs; mat:"+materialID+" sp: "+spriteID,null,true);			
						return null;
					}	
					else if (this.materialUVs[m].Length <= spriteID || spriteID < 0)
					{
						LogHelper.Log(LogHelper.LogLevel.ERROR,
						              "Tried to get sprite out of bounds for material mat:"+materialID+" ("+materialIndexes[materialID]+") sp: "+spriteID,null,true);			
						return null;
					}	
				}
				UniversalDebugLog.Log(e.Message);
				return null;
			}
		}
		
		/// <summary>
		/// Returns null when the ID does not resolve or the material has no UV entry.
		/// </summary>
		public UVArea[] getUVs(int i)
		{
			return getUVs(getMaterial(i));
		}
		public UVArea[] getUVs(Material m)
		{
			if (m!=null && materialUVs.ContainsKey(m))
			{
				return materialUVs[m];
			}
			return null;
		}
		/// <summary>
		/// Linear scan returning the first matching slot, or -1. Removed slots hold "NULL", so that
		/// name matches them.
		/// </summary>
		public int getMaterialIndexByName(string name)
		{
			int rtn = -1;
			for (int i=0; i<materialIndexes.Count; i++)
			{
				if (materialIndexes[i].Equals(name))
				{
					rtn = i;
					break;
				}
			}
			return rtn;
		}
		
		public Material getMaterial(int i)
		{
			return getMaterial(i, false);
		}
		
		/// <summary>
		/// IDs above 10000 keep only the part above the last four digits. For example, 20003
		/// becomes 2. With substitute set, the material is looked up again by name in subMaterials.
		/// </summary>
		public Material getMaterial(int i, bool substitute)
		{
			int iCopy = i;
			if (i > 10000) {
				int x = i % 10000;
				i -= x;
				i /= 10000;
			}
			try
			{
				if (!substitute)
				{
					return materialsByIndex[i];
				}
				return getMaterial(materialsByIndex[i].name, true);
			}
			catch
			{
				// Any exception returns null, but only out-of-range indexes are logged. A removed
				// slot holds null, so it also yields null.
				if (i<0 || i>=materialIndexes.Count)
				{
					if (!SpriteMaterialHelper.suppressStrings) LogHelper.Log(LogHelper.LogLevel.ERROR,"Tried to get material with id out of bounds : "+iCopy.ToString()+" / "+i.ToString() +" len is "+materialIndexes.Count,null,true);
				}
			}
			return null;
		}
		
		public Material getMaterial(string name)
		{
			return getMaterial(name, false);
		}
		
		/// <summary>
		/// On first request for a name, this creates the material, fetches its texture and caches
		/// it. Later calls return the cached object whatever the texture state. With substitute
		/// true, the result comes from subMaterials, and a name that matched no substitution sheet
		/// has no entry there, so the indexer throws KeyNotFoundException.
		/// </summary>
		public Material getMaterial(string name, bool substitute)
		{
			Dictionary<string, Material> d = materials;
			
			if (substitute)
			{
				d = subMaterials;
			}
			
			
			if (!materials.ContainsKey(name))
			{
				Shader s = SpriteShader;
				bool shouldsub = false;
				
				// The first substitution sheet contained in the lower-cased name decides the
				// shader. For example, "MRG_lord_sub_red" contains "mrg_lord_sub" and so gets
				// SpriteShaderSubstitution.
				for (int k = 0; k < SUBSTITUTION_SPRITESHEET_NAMES.Length; k++)
				{
					if (name.ToLower().Contains(SUBSTITUTION_SPRITESHEET_NAMES[k].ToLower())) 
					{
						s = SpriteShaderSubstitution;
						shouldsub = true;
						break;
					}
				}
				Material rtn = new Material (s);
				rtn.name = name;
				
				
				Texture tex = AssetLoader.instance.fetchAsset(AssetPaths.DXAssets,name).UnityTexture2D;
				if (tex == null && !SpriteMaterialHelper.suppressStrings)
				{
					LogHelper.Log(LogHelper.LogLevel.ERROR,"No texture found at DXAssets/(source/)"+name,null,true);
				}
				// world map icons use bilinear filtering
				if (name.ToLower().Contains("world_map_icons")) tex.filterMode = FilterMode.Bilinear;
				
				// The material is cached even when no texture was found. loadTexture and
				// loadSprites check mainTexture afterwards to decide whether to register it.
				rtn.mainTexture = tex;
				materials.Add(name,rtn);
				if (shouldsub)
				{
					Material a = new Material(rtn);
					subMaterials.Add(name,rtn);
				}
			}
			return d[name];
		}
		
		/// <summary>
		/// Builds a new uncached material on every call. The alpha substitution shader gets
		/// _SubColour set to red and _OriginColour set to the colour being replaced. The cached
		/// team properties above call this only once each.
		/// </summary>
		public Material GetCastleRedMaterialAlpha(string texturename, Color origin)
		{
			Shader s = SpriteShaderSubstitutionAlpha;
			Material ra = new Material(s);
			
			ra.name = texturename;
			
			

			
			Texture tex = AssetLoader.instance.fetchAsset(AssetPaths.DXAssets,texturename).UnityTexture2D;
			ra.mainTexture = tex;
			ra.SetColor("_SubColour", Color.red);
			ra.SetColor("_OriginColour", origin);

			
			return ra;
		}
		
		/// <summary>
		/// Same as the red variant with _SubColour set to blue.
		/// </summary>
		public Material GetCastleBlueMaterialAlpha(string texturename, Color origin)
		{
			Shader s = SpriteShaderSubstitutionAlpha;
			Material ra = new Material(s);
			
			ra.name = texturename;
			
			

			
			Texture tex = AssetLoader.instance.fetchAsset(AssetPaths.DXAssets,texturename).UnityTexture2D;
			ra.mainTexture = tex;
			ra.SetColor("_SubColour", Color.blue);
			ra.SetColor("_OriginColour", origin);

			
			return ra;
		}
		
		/// <summary>
		/// Same as the red variant with _SubColour set to green.
		/// </summary>
		public Material GetCastleGreenMaterialAlpha(string texturename, Color origin)
		{
			Shader s = SpriteShaderSubstitutionAlpha;
			Material ra = new Material(s);
			
			ra.name = texturename;
			
			

			
			Texture tex = AssetLoader.instance.fetchAsset(AssetPaths.DXAssets,texturename).UnityTexture2D;
			ra.mainTexture = tex;
			ra.SetColor("_SubColour", Color.green);
			ra.SetColor("_OriginColour", origin);

			
			return ra;
		}

		/// <summary>
		/// Uses the plain sprite shader and sets no colours. The blue and green variants below use
		/// the substitution shader with _SubColour set.
		/// </summary>
		public Material GetCastleRedMaterial(string texturename)
		{
			Shader s = SpriteShader;
			Material ra = new Material(s);
			
			ra.name = texturename;
			

			
			Texture tex = AssetLoader.instance.fetchAsset(AssetPaths.DXAssets,texturename).UnityTexture2D;
			ra.mainTexture = tex;

			
			return ra;
		}
		
		public Material GetCastleBlueMaterial(string texturename)
		{
			Shader s = SpriteShaderSubstitution;
			Material ra = new Material(s);
			
			ra.name = texturename;
			

			
			Texture tex = AssetLoader.instance.fetchAsset(AssetPaths.DXAssets,texturename).UnityTexture2D;
			ra.mainTexture = tex;
			ra.SetColor("_SubColour", Color.blue);
			
			return ra;
		}
		
		public Material GetCastleGreenMaterial(string texturename)
		{
			Shader s = SpriteShaderSubstitution;
			Material ra = new Material(s);
			
			ra.name = texturename;
			

			Texture tex = AssetLoader.instance.fetchAsset(AssetPaths.DXAssets,texturename).UnityTexture2D;
			ra.mainTexture = tex;
			ra.SetColor("_SubColour", Color.green);
			
			return ra;
		}
		
		private static SpriteMaterialHelper instance = null;
		
		/// <summary>
		/// Created on first access. Every registry lookup in the program goes through this one
		/// object, so its IDs and caches are shared by all callers.
		/// </summary>
		public static SpriteMaterialHelper Instance
		{
			get
			{
				if (instance == null) instance = new SpriteMaterialHelper();
				return instance;
			}
		}
	}
}
