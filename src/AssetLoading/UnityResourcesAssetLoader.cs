using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Kingdoms;

namespace AssetLoading
{
    /// <summary>
    /// Just a simple test of loading from the resources folder..
    /// should really split out the 'fetch' from the lookup
    /// </summary>
    public class UnityResourcesAssetLoader : AssetLoader
    {
        #region fields
        private Dictionary<string,UnityImage> m_images;
        private Dictionary<string, AudioClip> m_audio;
        private Dictionary<string, TextAsset> m_uvs;
        private Dictionary<string, ShrunkImage> m_shrunkimages;
        private Dictionary<AssetRequestRecord, int> uvsToLoad;
        private List<BaseImage> imagesToLoad;

        /// <summary>
        /// brief lag between the workshop and client both being ready... very hacky!
        /// </summary>
        private bool finishedDownload;
        #endregion
        #region methods

        public override void updateLoad()
        {
            AssetLoader.totalprogress = 1f;
            finishedDownload = true;
            postDownload();
        }

        public override void initializeLoader()
        {
            imagesToLoad = new List<BaseImage>();
            uvsToLoad  = new Dictionary<AssetRequestRecord, int>();

            this.m_images = new Dictionary<string, UnityImage>();
            this.m_audio = new Dictionary<string, AudioClip>();
            this.m_uvs = new Dictionary<string, TextAsset>();
            this.m_shrunkimages = new Dictionary<string, ShrunkImage>();
        }

		public override void initializeAsset(BaseImage image)
		{
			if(image.ltype!= BaseImage.loadType.DEFERRED){
				imagesToLoad.Add(image);
			}
		}

		/// <summary>
		/// initializes membership of all the components of the UV
		/// </summary>
		/// <param name="path"></param>
		/// <param name="assetURI"></param>
		/// <param name="spriteCount"></param>
		/// <returns></returns>
		public override BaseImage[] initializeAssetsFromUVs(string path, string assetURI, int spriteCount)
		{
			BaseImage[] images = new BaseImage[spriteCount];
			for(int i = 0; i< images.Length;i++)
			{
				images[i] = new BaseImage(path, assetURI + "_uv_" + i, BaseImage.loadType.DEFERRED);
			}

			AssetRequestRecord cord = new AssetRequestRecord();
			cord.path =path;
			cord.assetURI=assetURI;

			uvsToLoad.Add(cord,spriteCount);
			return images;
		}

	    /// <summary>
	    /// Button's all match %STATE%, so we can use this to initialize them
	    /// </summary>
	    /// <param name="path"></param>
	    /// <param name="assetURI"></param>
	    /// <returns></returns>
	    public override BaseImage[] initializeButtonAssets(string path, string assetURI)
	    {
		    const int numStates = 3;
		    BaseImage[] buttonStates = new BaseImage[numStates];

		    buttonStates[0] = new BaseImage(path, assetURI.Replace("%STATE%","normal"));
			buttonStates[1] = new BaseImage(path, assetURI.Replace("%STATE%","over"));
			buttonStates[2] = new BaseImage(path, assetURI.Replace("%STATE%","in"));

		    return buttonStates;
	    }

		/// <summary>
		/// very experimental, still learning how this all works..
		/// </summary>
		/// <param name="path"></param>
		/// <param name="assetURI"></param>
		/// <param name="spritecount"></param>
        private void loadUVAssetsIntoMemory(string path, string assetURI, int spritecount)
        {
			UnityImage[] Loadedimages = new UnityImage[spritecount];

			for(int i = 0;i<Loadedimages.Length;i++)
			{
				Loadedimages[i]= UnityResourcesAssetLoader.placeholder;
			}

			UnityImage[] images = GetImageFromUV(assetURI, path);

			if (images == null || images.Length == 0) return;

			if (images.Length != spritecount)
			{
				throw new System.Exception("Found " + images.Length + " sprites in " + path + assetURI + ". Expected " + spritecount);
			}

			for (int i = 0; i < Loadedimages.Length; i++)
			{
				try
				{
					m_images.Add(path + assetURI + "_uv_" + i, images[i]);
				}
				catch (System.ArgumentException AE)
				{
					Debug.LogError(path + assetURI + "_uv_" + i + " has already been loaded");
				}
			}
        }

		/// <summary>
		/// Attempts to get the texture corresponding to the uv information
		/// </summary>
		/// <param name="assetURI"></param>
		/// <param name="path"></param>
		/// <returns></returns>
		private UnityImage[] GetImageFromUV(string assetURI, string path)
		{
			try
			{
				string texpath = assetURI.Replace(".png", string.Empty).Replace(".PNG", string.Empty);
				texpath = texpath.Replace(".jpg", string.Empty).Replace(".JPG", string.Empty);

				TextAsset uvText = fetchUV(path, assetURI + ".uv");
				UVArea[] UVAreas = UVArea.getUVsFromFile(assetURI, uvText);

				if (UVAreas == null || UVAreas.Length == 0) throw new System.Exception("failed to load UV data: " + path + assetURI);

				UnityImage[] ReturnValue = new UnityImage[UVAreas.Length];

				Texture2D sourceTex = Resources.Load(path + texpath) as Texture2D;
				if (sourceTex == null) return null;
				for (int i = 0; i < UVAreas.Length; i++)
				{
					UVArea thisUV = UVAreas[i];

					System.Drawing.Rectangle UvRect = new System.Drawing.Rectangle((int)thisUV.xOffset, (int)(thisUV.yOffset + thisUV.height), (int)thisUV.width, (int)thisUV.height);

					ReturnValue[i] = new Kingdoms.UnityImage(sourceTex, UvRect);
				}
				return ReturnValue;
			}
			catch (System.Exception E)
			{
				UniversalDebugLog.Log("load UV failed: " + path + assetURI);
				return null;
			}
		}

		/// <summary>
		/// should be pretty nearly the same as the other loader in this respect
		/// </summary>
		/// <param name="path"></param>
		/// <param name="assetURI"></param>
		public override void loadAssetIntoMemory(string path, string assetURI)
		{
			return;
		}

		/// <summary>
		/// removes all traces of this asset from memory, so that it can be reloaded if needed..
		/// (unity doesn't support re-loading prunedassets at the moment)
		/// </summary>
		/// <param name="path"></param>
		/// <param name="assetURI"></param>
		public override void unloadAssetFromMemory(string path, string assetURI)
		{
            string key = path + assetURI;
            if (m_images.ContainsKey(key))
            {
                Resources.UnloadAsset(m_images[key].UnityTexture2D);
                m_images[key] = null;
                m_images.Remove(key);
            }
            
		}
		
		/// <summary>
		/// returns the audio clip
		/// </summary>
		/// <param name="path"></param>
		/// <param name="assetURI"></param>
		/// <returns></returns>
		public override AudioClip fetchAudio(string path, string assetURI)
		{
			if (!Kingdoms.Unity.Helper.PlatformSettings.AudioEnabled) return null;

            if (assetURI == null || assetURI==string.Empty)
            {
                Debug.Log("passed an empty string into the fetchaudio method");
                return null;
            }
			string key = path+assetURI;
			if(m_audio.ContainsKey(key))
			{
				return m_audio[key];
			}

			//audio clips are assumed never to be stored with their extension..
			string noextensionURI = assetURI.Replace(".mp3", string.Empty).Replace(".MP3", string.Empty);

			noextensionURI = noextensionURI.Replace(".wav", string.Empty).Replace(".WAV", string.Empty);
			noextensionURI = noextensionURI.Replace(".ogg", string.Empty).Replace(".OGG", string.Empty);

			AudioClip loadedAudio = Resources.Load(path + noextensionURI) as AudioClip;
			if (loadedAudio == null)
			{
				return null;
			}
			m_audio.Add(key,loadedAudio);

			return loadedAudio;
		}

		public override TextAsset fetchUV(string path, string assetURI)
		{
			//check permitted by memory restrictions
			if (AssetMemoryHelper.AssetAllowed(assetURI) == false)
			{
				throw new System.Exception("tried to load an asset that has been disallowed by memory restrictions " + path + " " + assetURI);
			}
			else
			{
				string key = path + assetURI;
				if (m_uvs.ContainsKey(key))
				{
					return m_uvs[key];
				}

				string noextensionURI = assetURI.Replace(".txt", string.Empty).Replace(".TXT", string.Empty);

				TextAsset loadedText = Resources.Load(path + noextensionURI) as TextAsset;
				if (loadedText == null)
				{
					throw new System.IO.FileNotFoundException("Couldn't fetch uv data: " + path + noextensionURI);
				}
				m_uvs.Add(key, loadedText);

				return loadedText;
			}
		}
		/// <summary>
		/// the king of all placeholder images
		/// </summary>
		/// <returns></returns>
		public static UnityImage placeholder
		{
			get
			{
				if (m_placeholder==null)
				{
					m_placeholder = new UnityImage(new UnityEngine.Texture2D(15,15));
				}
				return m_placeholder;
			}
		}
        private static UnityImage m_placeholder;

		/// <summary>
		/// fetches a copy of the image from memory.
		/// in this current implementation.. returns a generic placeholder if no asset is found in memory
		/// </summary>
		/// <param name="assetURI"></param>
		/// <returns></returns>
		public override UnityImage fetchAsset(string path, string assetURI)
		{
            return fetch(path, assetURI, path + assetURI);
		}

        /// <summary>
        /// common wrapper around asset lookup
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public override UnityImage fetchAsset(BaseImage b)
        {
            return fetch(b.path,b.assetURI,b.concatURI);
        }

        /// <summary>
        /// method called to actually lookup the images in memory, conceptually the bit that
        /// could be shared between virtuallly all platforms
        /// </summary>
        /// <returns></returns>
        private UnityImage fetch(string path, string assetURI, string concatURI)
        {
            //test to see if we're even allowed to load this as a texture
            if (!AssetMemoryHelper.AssetAllowed(assetURI))
            {
                throw new System.Exception("tried to load an asset that has been disallowed by memory restrictions " + path + " " + assetURI);
            }
            if (m_images.ContainsKey(concatURI))
            {
                return m_images[concatURI];
            }

            //textures on unity don't like having the extensions...
            string noextensionURI = assetURI.Replace(".png", string.Empty).Replace(".PNG", string.Empty);
            noextensionURI = noextensionURI.Replace(".jpg", string.Empty).Replace(".JPG", string.Empty);

            Texture2D loadedImage = Resources.Load(path + noextensionURI) as Texture2D;
            if (loadedImage == null)
            {
                return placeholder;
            }

            UnityImage uimg = new UnityImage(loadedImage);
            m_images.Add(concatURI, uimg);

            return uimg;
            
        }

		/// <summary>
		/// fetch an 'shrunk' version of the asset. 
		/// only for the architecture screen..
		/// </summary>
		/// <returns></returns>
		public override ShrunkImage fetchShrunkAsset(BaseImage b)
		{
			if (!m_shrunkimages.ContainsKey(b.concatURI))
			{
				throw new System.Exception("tried to access an asset that hasn't been loaded "+b.path+" "+b.assetURI);
			}
			if (m_shrunkimages[b.concatURI] == null)
			{
				throw new System.Exception("tried to access an asset which has been set to null: " + b.path + " " + b.assetURI);
			}

			return m_shrunkimages[b.concatURI];
		}

		public override void recordViewChange(string currentView)
		{
			this.currentView = currentView;

			Resources.UnloadUnusedAssets();
		}


        /// <summary>
        /// kickstarts all the 'load on startup' assets
        /// </summary>
        public override void onStartup()
        {
            if(Kingdoms.Unity.Helper.PlatformSettings.AudioEnabled)
            {
                loadAssetIntoMemory(AssetPaths.Music,      "MusicBundle");
			    loadAssetIntoMemory(AssetPaths.SFX,        "SFXBundle");
            }

			loadAssetIntoMemory(AssetPaths.DXAssets, "DXBundle");

            foreach(BaseImage b in imagesToLoad)
            {
                loadAssetIntoMemory(b.path,b.assetURI);
            }
        }

	    /// <summary>
	    /// after downloading has been completed..
	    /// </summary>
	    public void postDownload()
	    {
            foreach(KeyValuePair<AssetRequestRecord,int> p in uvsToLoad)
            {
                AssetRequestRecord k = p.Key;
                int v = p.Value;

                loadUVAssetsIntoMemory(k.path,k.assetURI,v);
            }
		    AssetLoader.totalprogress = 2f;
		    return;
	    }

		public override void OnApplicationClose()
		{
            dumpXML();

			string URI = "http://dev-login.example/unitylogin/xmlpost.php";
			string filename = "assetManifest.xml";

			string postData;
			StreamReader sr = new StreamReader(filename);
			postData = "xml=" + sr.ReadToEnd();

			SendPost(URI, postData);
		}

        public void dumpXML()
        {
            
        }

		public string SendPost(string url, string postData)
		{
			return string.Empty;
		}
        #endregion
    }
}
