using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

using SysDrw = System.Drawing;

using Kingdoms;
using Kingdoms.Unity.Helper;

/*
 * Base class for images
 * Based on ImageDPer, but with added support for fillers and
 * also disassociation of the Image/Texture
 */
namespace AssetLoading
{
    /// <summary>
    /// An image reference kept apart from its texture. Colour fills are built here; all other kinds
    /// are resolved through AssetLoader.instance.
    /// </summary>
    public class BaseImage
    {
        public const string LANG_IDENTIFIER = "%LANG%";
        public static string currentLangSetting = "en";
		//determines how this specific baseimage is loaded lazily
		public enum loadType {
			NORMAL, //default, general purpose image: calls UnityLoad on fetch
			DEFERRED, //loaded at a later time: awaiting resize etc
			SHRUNK, //!!shouldn't actually be used in this class, for shrunk iamges!!
			CARD, //card textures: doesn't actually initialize, specific classes must define their own if they want to keep this.
			LOCALIZED,
			FILL, //just a colour
		}
		private string lang = null;
		/*
		Gets the assetURI and replaces "%LANG%" with the language.
		Selects the Language.
		 */
		public string assetURI {
			get{
				// Only LOCALIZED images substitute a language. The language is fixed on first
				// read, so a later change to currentLangSetting does not affect this instance.
				if(ltype == BaseImage.loadType.LOCALIZED)
				{
					//if the language hasn't yet been determined.
					if(lang == null)
					{
						// If the setting fails validation, the language falls back to "en", so
						// %LANG% is always replaced by some value.
						if(LanguageSettings.validate(currentLangSetting))
						{
							lang = currentLangSetting;
						}
						else
						{
							//default to English.
							lang = "en";
						}
					}
					return m_assetURI.Replace(LANG_IDENTIFIER,lang);
				}
				return m_assetURI;
			}
		}
		private static BaseImage blank = null;
		/// <summary>
		/// One shared, fully transparent 1x1 fill, created on first use.
		/// </summary>
		public static BaseImage Blank
		{
			get
			{
				if(blank == null)
				{
					blank = new BaseImage(new Color(0,0,0,0));
				}
				return blank;
			}
		}
		public string path;
		public string m_assetURI;
		public string concatURI;
		public Color fillColor;
		public long memusage;
		public loadType ltype = loadType.NORMAL; //lazy-loading related
		/* 
		 * CONVERT IN HERE - we just deal with strings
		 * and int for passing on
		 * Only classes using AssetLoader do conversion here
		 */
		public BaseImage(){}
		/// <summary>
		/// A fill never goes through the asset loader. Its URI is the four colour components, so
		/// equal colours give equal concatURI values.
		/// </summary>
		public BaseImage(Color c)
		{
			path = "FILL";
			m_assetURI = c.r+","+c.g+","+c.b+","+c.a;
			// This reads assetURI rather than m_assetURI. That makes no difference here because
			// ltype is still NORMAL at this point.
			concatURI = this.path + this.assetURI;
			fillColor = c;
			ltype = loadType.FILL;
		}
		/// <summary>
		/// Construction triggers initializeAsset, which requires the loader singleton. That
		/// singleton is created on first access.
		/// </summary>
		public BaseImage(string path, string assetURI)
		{
			this.path = path;
			this.m_assetURI = assetURI;
			this.concatURI = this.path + this.assetURI;
			this.ltype = loadType.NORMAL;// safe default
		
			//initializes.
			AssetLoader.instance.initializeAsset(this);
		}
		public BaseImage(string path, string assetURI, loadType loadtype)
		{
			this.path = path;
			this.m_assetURI = assetURI;
			this.ltype = loadtype;
			this.concatURI = this.path + this.assetURI;
		
			//initializes.
			AssetLoader.instance.initializeAsset(this);	
		}

		/* Usage
         * BaseImage[] sprites = 
         * BaseImage.createFromUV(<pngpath>,<uvpath>, <number of sprites>);
         */
        public static BaseImage[] createFromUV(string path, string assetURI, int spriteCount)
        {
			return AssetLoader.instance.initializeAssetsFromUVs(path,assetURI, spriteCount);
			
        }
		
		/* returns button images (normal, rollover, active, disabled) */
        public static BaseImage[] createButton(string path, string assetURI)
        {
			return AssetLoader.instance.initializeButtonAssets(path,assetURI);
        }
		
		/* just a wrapper, can return null if you use it directly */
        public virtual Texture2D UnityTexture2D
        {
            set
            {
				UnityImage __us = (UnityImage)this;
				__us.UnityTexture2D = value;
            }
            get
            {
				UnityImage __us = (UnityImage)this;
				return __us.UnityTexture2D;
            }
        }

		
		/*
		 * DIFFERS FROM DPER WRAPPER:
		 * 
		 * Fetches image and loads from disk to GPU memory
		 * if error occurs, return missing texture
		 */
		public static implicit operator UnityImage(BaseImage b)
		{
			if(b == null) return null;
			if(AssetLoader.instance == null) 
				throw new System.Exception("asset loader instance was null");
			// Fill textures are cached by colour, so every BaseImage with the same colour shares
			// one 1x1 texture.
			if(b.ltype == loadType.FILL)
			{
				if(fills == null) fills = new Dictionary<Color, UnityImage>();
				if(!fills.ContainsKey(b.fillColor))
				{
					Texture2D tex = new Texture2D(1,1);
					tex.name = "phil";
					tex.SetPixel(0,0,b.fillColor);
					tex.Apply();
					numFills++;
					fills.Add(b.fillColor,new UnityImage(tex));
				}
				// The cached entry is rebuilt if it or its texture has gone null, for example
				// after Unity has destroyed the texture.
				if(fills[b.fillColor] == null || fills[b.fillColor].UnityTexture2D == null)
				{
					Texture2D tex = new Texture2D(1,1);
					tex.name = "phil";
					tex.SetPixel(0,0,b.fillColor);
					tex.Apply();
					numFills++;
					fills[b.fillColor] = new UnityImage(tex);
				}
				
				return fills[b.fillColor];
			}
			
			else return AssetLoader.instance.fetchAsset(b);
		}

		public static implicit operator ShrunkImage(BaseImage b)
		{
			if(b == null) return null;
			if(AssetLoader.instance == null) throw new System.Exception("asset loader instance was null");
			return AssetLoader.instance.fetchShrunkAsset(b);
		}
		
		
		/* forwarder */
		public virtual UnityEngine.Rect uvArea
		{
			get{
				if(this.ltype == loadType.FILL)
				{
					Rect uv = new Rect(0,0,1,1);
					return uv;
				}
				return AssetLoader.instance.fetchAsset(this).uvArea;
			}
			
		}
		public virtual int Width
		{
			get{
				// A fill always reports a size of 1x1. For other images, any failure while
				// fetching gives 0 instead of an exception.
				if(this.ltype == loadType.FILL) return 1;
				try{
					return AssetLoader.instance.fetchAsset(this).Width;
				}
				catch
				{
					return 0;
				}
			}
		}
		
		/* forwarder */
		public virtual int Height
		{
			get{
				if(this.ltype == loadType.FILL) return 1;
				try{
					return AssetLoader.instance.fetchAsset(this).Height;
				}
				catch
				{
					return 0;
				}
			}
		}
		
		/* forwarder */
		public SysDrw.Size Size
		{
			get{
				if(this.ltype == loadType.FILL) return new SysDrw.Size(1,1);
				try{
					return AssetLoader.instance.fetchAsset(this).Size;
				}
				catch
				{
					return new SysDrw.Size(0,0);
				}
			}
		}
		
		/*Button stuff*/
		public const string BUTTON_STATE = "%STATE%";
		
		
		public static MD5 MD5Hash = null;
		
		public static int numFills = 0;
		/// <summary>
		/// Created lazily on the first fill conversion. numFills counts every texture made for it,
		/// including rebuilt ones.
		/// </summary>
		static Dictionary<Color,UnityImage> fills = null;// shared between all: no need to keep instances of 1-pixel images
    }
}
