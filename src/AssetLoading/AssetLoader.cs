using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;
using Kingdoms;
using SysDrw = System.Drawing;

using AssetLoading;

/*
 * Kingdoms implementation of Asset Loader
 * ties together GUI generic references
 * with builtin methods based on platform
 */
namespace AssetLoading
{
    public abstract class AssetLoader
    {
        private static AssetLoader m_instance = null;
        public static float totalprogress;
        public static Dictionary<string, float> preloaderprogress;
        public static IStyleManager styleManager = new StyleManagerPhone();

        public static int totalBundles = 0;
        public static int loadedBundles = 0;

        /// <summary>
        /// Lazily creates the single loader, which is always UnityResourcesAssetLoader. Not
        /// thread-safe.
        /// </summary>
        public static AssetLoader instance
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new UnityResourcesAssetLoader();
                    // The constructor has already called initializeLoader, so this second call
                    // means it runs twice on first access.
                    m_instance.initializeLoader();
                }
                return m_instance;
            }
        }
        public string currentView = "loaded_at_start";

        // holds a count of number of times a file has been requested: view-based for now
        public Dictionary<string, Dictionary<string, AssetRequestRecord>> assetRequests;

        // used for recording memory usage
        public Dictionary<string, long> mem_usage;

        /// <summary>
        /// These dictionaries are static and are recreated by every constructor, so building
        /// another loader wipes the preloader progress.
        /// </summary>
        public AssetLoader()
        {
            preloaderprogress = new Dictionary<string, float>();
            assetRequests = new Dictionary<string, Dictionary<string, AssetRequestRecord>>();
            mem_usage = new Dictionary<string, long>();
            initializeLoader();
        }

        #region Extension Methods

        /// <summary>
        /// Intentionally empty hooks. Calling them records nothing.
        /// </summary>
        public void recordTextureUse(string texturename, int width, int height)
        {
        }
        public void recordAssetLoadToXML(string path, string assetURI)
        {
        }
        #endregion

        #region Public API Methods
        /* Platform-dependent methods */
        public abstract void updateLoad();



        /* called when AssetLoader gets loaded */
        public abstract void initializeLoader();

        /* called when a bitmapper class gets loaded - fix it in bitmap if not loaded*/
        public abstract void initializeAsset(BaseImage baseimage);

        /* used to initialize from uv, returns an array of sprites */
        public abstract BaseImage[] initializeAssetsFromUVs(string path, string assetURI, int spriteCount);

        /* returns normal, rollover, active, disabled */
        public abstract BaseImage[] initializeButtonAssets(string path, string assetURI);

        /* loads textures into memory */
        public abstract void loadAssetIntoMemory(string path, string assetURI);

        /* remove from system memory when not needed - the unity inteface gets rid of this for us*/
        public abstract void unloadAssetFromMemory(string path, string assetURI);

        public abstract void recordViewChange(string currentView);

        /* Fetches the complete asset */
        public abstract UnityImage fetchAsset(BaseImage b);
        public abstract UnityImage fetchAsset(string path, string assetURI);

        /* Fetches any audio file, and caches it if needed */
        public abstract AudioClip fetchAudio(string path, string assetURI);

        /* Fetches uvs file, and caches it if needed */
        public abstract TextAsset fetchUV(string path, string assetURI);

        /* Fetches the shrunk asset */
        public abstract ShrunkImage fetchShrunkAsset(BaseImage b);
        /* Called at game startup, in case we need to do specific initialization
         * for a platform
         */
        public abstract void onStartup();

        /* Called on app close */
        public abstract void OnApplicationClose();

        #endregion
    }
}
