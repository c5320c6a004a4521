/*
 * Serves textures, UV atlas sprites, audio clips and UV text data to the game, and caches each
 * result by path plus asset name so that later requests skip the loading work. Textures come from
 * the asset bundle behaviour, while audio and UV text come from Resources. initializeLoader must
 * run first because it creates every collection. Sprites declared through initializeAssetsFromUVs
 * are only recorded at first. postDownload cuts them out of their atlases once bundles are
 * available, and it also caches the big trading card images, moving totalprogress from 1 to 2.
 */
using System;
using System.Collections.Generic;
using Kingdoms.Unity.Helper;
using CommonTypes;
using UnityEngine;
using System.IO;
using Kingdoms;
using System.Xml;

namespace AssetLoading
{
    class UnityAssetBundleLoader : AssetLoader
    {
        /// <summary>
        /// Textures and atlas sprites, keyed by path + assetURI; sprite keys add "_uv_" and the
        /// sprite index, matching the BaseImage names made in initializeAssetsFromUVs.
        /// </summary>
        Dictionary<string, UnityImage> m_images;
        Dictionary<string, AudioClip> m_audio;
        Dictionary<string, TextAsset> m_uvs;
        Dictionary<string, UnityImage> m_tradingCardsBigImages; // string key is resource name

        /// <summary>
        /// Atlas requests waiting for postDownload, each mapped to the number of sprites the caller
        /// expects in that atlas.
        /// </summary>
        Dictionary<AssetRequestRecord, int> uvsToLoad;
        /// <summary>
        /// Non-deferred images recorded for onStartup to walk.
        /// </summary>
        List<BaseImage> imagesToLoad;
        
        bool finishedDownload = false;
        public UnityAssetBundleLoader()
        {
        }

        public override void updateLoad()
        {
            #region Fetch image downloads making sure they work

            totalprogress = 1;
            finishedDownload = true;

            #endregion

            #region Post Processing (Textures and such)

           // Main thread cause this function may fetch Unity Objects
            postDownload();
            #endregion
        }

        /// <summary>
        /// Every other member reads these collections, so calling anything before this method
        /// dereferences null.
        /// </summary>
        public override void initializeLoader()
        {
            imagesToLoad = new List<BaseImage>();
            uvsToLoad = new Dictionary<AssetRequestRecord, int>();
            m_images = new Dictionary<string, UnityImage>();
            m_audio = new Dictionary<string, AudioClip>();
            m_uvs = new Dictionary<string, TextAsset>();
            m_tradingCardsBigImages = new Dictionary<string, UnityImage>();
        }

        public override void initializeAsset(BaseImage image)
        {
            // Deferred images are skipped because their textures arrive later through the UV atlas
            // pass in postDownload rather than at startup.
            if (image.ltype != BaseImage.loadType.DEFERRED)
                imagesToLoad.Add(image);
        }

        /// <summary>
        /// Returns names only, not textures. With spriteCount 3 and asset "icons", the images are
        /// "icons_uv_0" to "icons_uv_2", and the pair (path, "icons") is stored with 3 so that
        /// postDownload can fill those keys later.
        /// </summary>
        public override BaseImage[] initializeAssetsFromUVs(string path, string assetURI, int spriteCount)
        {
            BaseImage[] images = new BaseImage[spriteCount];
            for (int i = 0; i < images.Length; i++)
            {
                images[i] = new BaseImage(path, assetURI + "_uv_" + i, BaseImage.loadType.DEFERRED);
            }

            AssetRequestRecord r = new AssetRequestRecord();
            r.path = path;
            r.assetURI = assetURI;
            uvsToLoad.Add(r, spriteCount);

            return images;
        }

        /// <summary>
        /// Builds the three button states in the order normal, over, in. For example
        /// "btn_%STATE%.png" becomes "btn_normal.png", "btn_over.png" and "btn_in.png".
        /// </summary>
        public override BaseImage[] initializeButtonAssets(string path, string assetURI)
        {
            BaseImage[] images = new BaseImage[3];
            images[0] = new BaseImage(path, assetURI.Replace("%STATE%", "normal"));
            images[1] = new BaseImage(path, assetURI.Replace("%STATE%", "over"));
            images[2] = new BaseImage(path, assetURI.Replace("%STATE%", "in"));
            return images;
        }

        void loadUVAssetsIntoMemory(string path, string assetURI, int spritecount)
        {
            UnityImage[] images = new UnityImage[spritecount];
            for (int i = 0; i < images.Length; i++)
                images[i] = placeholder;

            UnityImage[] atlasImages = GetImageFromUV(assetURI, path);
            // A missing atlas is logged inside GetImageFromUV and then skipped here, so its sprite
            // keys stay absent and fetch falls through to the bundle for them.
            if (atlasImages == null || atlasImages.Length == 0) 
                return;

            // A sprite count that differs from the one declared in initializeAssetsFromUVs is an
            // error, because index j must line up with the BaseImage named "_uv_j".
            if (atlasImages.Length != spritecount)
                throw new Exception("Found " + atlasImages.Length + " sprites in " + path + assetURI + ". Expected " + spritecount);

            for (int j = 0; j < images.Length; j++)
            {
                try
                {
                    // Dictionary.Add throws on a key that is already present. The catch below
                    // turns a repeat load into a log line, and the first sprite stays in place.
                    m_images.Add(path + assetURI + "_uv_" + j, atlasImages[j]);
                }
                catch (System.ArgumentException e)
                {
                    // item already loaded. dont freak out
                    Debug.LogError(path + assetURI + "_uv_" + j + " has already been loaded");
                }
            }
        }

        /// <summary>
        /// Every failure inside is logged and turned into a null return, including the
        /// FileNotFoundException that fetchUV throws for a missing UV file.
        /// </summary>
        UnityImage[] GetImageFromUV(string assetURI, string path)
        {
            try
            {
                // Replace strips every occurrence and not only a trailing extension. "map.png"
                // names the bundle object "map", while the UV file is still looked up as
                // "map.png.uv".
                string uvResultsPath = assetURI.Replace(".png", string.Empty).Replace(".PNG", string.Empty);
                uvResultsPath = uvResultsPath.Replace(".jpg", string.Empty).Replace(".JPG", string.Empty);

                TextAsset asset = fetchUV(path, assetURI + ".uv");
                UVArea[] areas = UVArea.getUVsFromFile(assetURI, asset);
                if (areas == null || areas.Length == 0)
                    throw new Exception("failed to load UV data: " + path + assetURI);

                UnityImage[] images = new UnityImage[areas.Length];

                Texture2D atlasTexture = KingdomsAssetBundles.behaviour.GetObject(path, uvResultsPath) as Texture2D;
                if (atlasTexture == null)
                    return null;
                for (int i = 0; i < areas.Length; i++)
                {
                    UVArea a = areas[i];

                    // not sure cropping this way is right, but results look good
                    System.Drawing.Rectangle r = new System.Drawing.Rectangle((int)a.xOffset, a.yOffset + a.height, (int)a.width, (int)a.height);

                    images[i] = new UnityImage(atlasTexture, r);
                }

                return images;
            }
            catch (Exception e)
            {
                UniversalDebugLog.Log("load UV failed: " + path + assetURI + " | " + e.Message);
            }

            return null;
        }

        public override void loadAssetIntoMemory(string path, string assetURI)
        {
            // for the Unity Implementation, we dont need to do anything because we upload into VRAM when we need the resource
            // (unlike the HTML5 implementation where we must upload into memory synchronously)

            return;
        }

        /// <summary>
        /// Only the m_images entry is dropped, so the next fetch of this key builds a new
        /// UnityImage from the bundle.
        /// </summary>
        public override void unloadAssetFromMemory(string path, string assetURI)
        {
            // the bundle keeps the texture; dropping it here lets the next fetch take it afresh
            m_images.Remove(path + assetURI);
        }

        /// <summary>
        /// This loader never produces shrunk images, so any call ends in an exception.
        /// </summary>
        public override ShrunkImage fetchShrunkAsset(BaseImage b)
        {
            // bundles hold no shrunk images
            throw new Exception("tried to access an asset that hasn't been loaded " + b.path + " " + b.assetURI);
        }

        public override void OnApplicationClose()
        {
        }

        public override AudioClip fetchAudio(string path, string assetURI)
        {
            // disable audio. on Android 2.x Unity hard crashes
            if (!PlatformSettings.AudioEnabled)
                return null;

            // Null and empty names are both rejected before they can form a key.
            if (assetURI == null || assetURI == String.Empty)
            {
                Debug.Log("passed an empty string into the fetchaudio method");
                return null;
            }

            string assetkey = path + assetURI;
            if (m_audio.ContainsKey(assetkey))
                return m_audio[assetkey];

            string extensionlessURI = assetURI.Replace(".mp3", String.Empty).Replace(".MP3", String.Empty);
            extensionlessURI = extensionlessURI.Replace(".wav", String.Empty).Replace(".WAV", String.Empty);
            extensionlessURI = extensionlessURI.Replace(".ogg", String.Empty).Replace(".OGG", String.Empty);

            // The lookup uses the name without its extension. A clip that cannot be found is not
            // cached, so every later call tries Resources.Load again.
            AudioClip s = Resources.Load(path + extensionlessURI) as AudioClip;

            if (s == null)
            {
                return null;
            }

            m_audio.Add(assetkey, s);

            return s;
        }

        public override TextAsset fetchUV(string path, string assetURI)
        {
            // A disallowed asset throws here instead of returning a placeholder, unlike a missing
            // texture in fetch.
            if (!AssetMemoryHelper.AssetAllowed(assetURI))
            {
                // shouldn't happen
                throw new Exception("tried to load an asset that has been disallowed by memory restrictions " + path + " " + assetURI);
            }

            string assetkey = path + assetURI;
            if (m_uvs.ContainsKey(assetkey))
                return m_uvs[assetkey];

            // strip extensions
            string extensionlessURI = assetURI.Replace(".txt", string.Empty).Replace(".TXT", string.Empty);
            TextAsset asset = Resources.Load(path + extensionlessURI) as TextAsset;
            if (asset == null)
                throw new FileNotFoundException("Couldn't fetch uv data: " + path + assetURI);

            m_uvs.Add(assetkey, asset);

            return asset;
        }

        static UnityImage m_placeholder;
        /// <summary>
        /// Built lazily on first use and shared by every caller, this is a blank 15x15 texture that
        /// stands in for missing sprites and textures.
        /// </summary>
        public static UnityImage placeholder
        {
            get
            {
                if (m_placeholder == null)
                    m_placeholder = new UnityImage(new Texture2D(15, 15));

                return m_placeholder;
            }
        }

        public override UnityImage fetchAsset(string path, string assetURI)
        {
            return fetch(path, assetURI, path + assetURI);
        }

        public override UnityImage fetchAsset(BaseImage b)
        {
            return fetch(b.path, b.assetURI, b.concatURI);
        }

        /// <summary>
        /// Lookups run in a fixed order: memory permission first, then the trading card table keyed
        /// by assetURI alone, then m_images by concatURI, and only then the bundle.
        /// </summary>
        UnityImage fetch(string path, string assetURI, string concatURI)
        {
            if (!AssetMemoryHelper.AssetAllowed(assetURI))
            {
                // shouldn't happen
                throw new Exception("tried to load an asset that has been disallowed by memory restrictions " + path + " " + assetURI);
            }

            if (m_tradingCardsBigImages.ContainsKey(assetURI))
                return m_tradingCardsBigImages[assetURI];

            if (m_images.ContainsKey(concatURI))
                return m_images[concatURI];

            // trade the fake extension for a .unity3d file
            string extensionlessURI = assetURI.Replace(".png", String.Empty).Replace(".PNG", String.Empty);
            extensionlessURI = extensionlessURI.Replace(".jpg", String.Empty).Replace(".JPG", String.Empty);

            Texture2D t = KingdomsAssetBundles.behaviour.GetObject(path, extensionlessURI) as Texture2D;
            // The placeholder is returned without being cached, so a texture that appears in the
            // bundle later can still be picked up on a later call.
            if (t == null)
                return placeholder;

            UnityImage result = new UnityImage(t);
            m_images.Add(concatURI, result);

            return result;
        }

        public override void recordViewChange(string currentView)
        {
            this.currentView = currentView;

            #region GC
            // Unloads assets that nothing references any more, each time the view changes.
            Resources.UnloadUnusedAssets();
            #endregion
        }

        public override void onStartup()
        {
            // music and sfx bundles are handled differently. audio system gets foobarred if there's a prefab at a path and we try 
            // to add a clip to within that same parent path.
            // i.e. music bundle has ROT_Music, and sfx bundle has ROT_Music_Data ... the Resource.load will try "ROT_Music_Data" from
            // a bundle prefab called "ROT_Music" ... BOOM!
            if (PlatformSettings.AudioEnabled)
            {
                loadAssetIntoMemory(AssetPaths.Music, "MusicBundle");
                loadAssetIntoMemory(AssetPaths.SFX, "SFXBundle");
            }
            loadAssetIntoMemory(AssetPaths.DXAssets, "DXBundle");

            // loadAssetIntoMemory is empty in this loader, so startup itself reads nothing. Each
            // texture comes from the bundle on its first fetch.
            foreach (BaseImage b in imagesToLoad)
            {
                loadAssetIntoMemory(b.path, b.assetURI);
            }
        }

        bool m_tradingCardsCachingDone = false;

        void CacheTradingCards()
        {
            if (m_tradingCardsCachingDone)
                return;

            // The flag is set before the loop, so the walk runs at most once, even if a fetch
            // inside it throws.
            m_tradingCardsCachingDone = true;

            foreach (XmlNode n in CardTypes.CardsXML.Document.DocumentElement.ChildNodes)
            {
                // Card elements are matched after trimming, ignoring case. Only the first "name"
                // attribute whose value starts with "CARDTYPE_" is used per card.
                if (n.Name.Trim().ToLower() == "card")
                {
                    foreach (XmlAttribute a in n.Attributes)
                    {
                        if (a.Name == "name" && a.Value.Trim().StartsWith("CARDTYPE_"))
                        {
                            // we don't create the UnityImages using a UV atlas ... so must be very specific about path to .jpg
                            fetch(AssetPaths.AssetIconsBigCards, a.Value.Trim() + ".jpg", AssetPaths.AssetIconsBigCards + a.Value.Trim() + ".jpg");
                            break;
                        }
                    }
                }
            }
        }

        public void postDownload()
        {
            // While bundles are unavailable nothing is processed and totalprogress stays at the 1
            // set by updateLoad. The next updateLoad call tries again.
            if (!KingdomsAssetBundles.behaviour.BundlesAvailable())
                return; // Data not availble right now

            #region Post Process textures

            // broken up into multiple functions just to improve readability

            #region load images from UV atlases

            foreach (KeyValuePair<AssetRequestRecord, int> k in uvsToLoad)
            {
                AssetRequestRecord r = k.Key;
                int v = k.Value;

                // Each call walks the whole request list again. Sprites that are already loaded
                // only produce the "already been loaded" log in loadUVAssetsIntoMemory.
                loadUVAssetsIntoMemory(r.path, r.assetURI, v);
            }

            #endregion
            CacheTradingCards();

            #endregion

            // A value of 2 marks post-processing as complete, one step past the 1 that marks the
            // download as finished.
            AssetLoader.totalprogress = 2;
        }
    }
}
