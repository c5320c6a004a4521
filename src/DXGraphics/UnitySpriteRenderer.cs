/*
 * Keeps Unity GameObjects in step with a frame's list of 2D sprites, reusing objects across frames
 * instead of rebuilding them. A frame runs BeginSprites, then Draw for each SpriteWrapper in
 * back-to-front order, then EndSprites. Draw gives each sprite a rising world Y for depth and lets
 * getOrUpdateUnityWrapper create, retexture or move its mesh object. EndSprites returns the
 * objects of sprites not drawn this frame to a capped pool. Map sprites are matched across frames
 * through mapSpritePoint keys, so the same map cell keeps one persistent wrapper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using Kingdoms.Unity.Game;
using Kingdoms.Unity.Helper;
using System.Runtime.CompilerServices;
using DXGraphics;
using Stronghold.ShieldClient;
using AssetLoading;
using Kingdoms;

namespace DXGraphics
{
    /// <summary>
    /// Accessed through the lazily created Instance singleton; the protected constructor keeps
    /// other code from making a second renderer. renderList holds the sprites drawn this frame and
    /// sceneList holds every sprite that currently owns a Unity object.
    /// </summary>
    public class UnitySpriteRenderer
    {
        /// <summary>
        /// The name given to the GameObject of a sprite whose isBackground flag is set.
        /// </summary>
        public static string MAP_BACKGROUND_OBJECT_NAME = "MapBackground";
        /// <summary>
        /// Reference screen height for getScreenheightOffset; taller or shorter screens shift every
        /// sprite by half the difference.
        /// </summary>
        private static float SCREENHEIGHT_TARGET = 886;
        private static float STANDARD_CAM_POSITION = 756.5f;
        private static float Z_HEIGHT = 1200;
        private static float zoff;

        /// <summary>
        /// Runs GameObject.Find on every read, so each sprite position costs one scene lookup. With
        /// the camera at z 756.5 the result is 1200; with the camera at z 700, zoff is 56.5 and the
        /// result is 1143.5.
        /// </summary>
        private static float zOffset
        {
            get
            {
                zoff = STANDARD_CAM_POSITION - GameObject.Find("TheCamera").transform.position.z;
                return Z_HEIGHT - zoff;
            }
        }

        /// <summary>
        /// Each new sprite in a frame sits Y_INC above the one before, starting just above Y_BASE,
        /// so later draws render in front: the third sprite gets 5.06.
        /// </summary>
        private static float Y_BASE = 5f;
        private static float Y_INC = 0.02f;

        /// <summary>
        /// Deactivated GameObjects kept for reuse; getGameObject takes from it, returnObjectToPool
        /// adds to it and cleanPool caps it at 100.
        /// </summary>
        private Queue<GameObject> objectPool = new Queue<GameObject>();
        /// <summary>
        /// IsInRenderList and IsInSceneList on each wrapper mirror membership in these two lists,
        /// so code tests the flags instead of searching the lists.
        /// </summary>
        private List<SpriteWrapper> renderList;
        private List<SpriteWrapper> sceneList;
        /// <summary>
        /// Scratch list filled and consumed inside EndSprites only.
        /// </summary>
        private List<SpriteWrapper> removelist;
        private List<string> drawPositions = new List<string>();

        /// <summary>
        /// A 1000-pixel screen gives (1000 - 886) / 2 = 57; a screen shorter than 886 gives a
        /// negative offset.
        /// </summary>
        public float getScreenheightOffset()
        {
            if (Screen.height != SCREENHEIGHT_TARGET)
            {
                return (Screen.height - SCREENHEIGHT_TARGET) / 2.0f;
            }
            else
            {
                return 0.0f;
            }
        }

    public static double LAST_DRAW_DURATION = 0.0;
    public static double LONGEST_DRAW_DURATION = 0.0;
    public static double DRAWS_PER_SECOND = 0.0;
    public static double MOST_DRAWS_PER_SECOND = 0.0;
    public const double MILLIS_IN_PROFILING_PEROID = 5000.0;

    public const Boolean suppressStrings = true;


        /// <summary>
        /// mapPoints must exist before Draw, since every map sprite is looked up in it.
        /// </summary>
        protected UnitySpriteRenderer()
        {
            renderList = new List<SpriteWrapper>();
            sceneList = new List<SpriteWrapper>();
            removelist = new List<SpriteWrapper>();
            mapPoints = new Dictionary<long, mapSpritePoint>();
        }

        /// <summary>
        /// Starts a frame; Draw does nothing until this sets drawing, and depth restarts at Y_BASE.
        /// </summary>
        public void BeginSprites()
        {
            drawing = true;
            currentY = Y_BASE;
            ClearRenderList();
        }

        /// <summary>
        /// Clears the flags before the list so that each wrapper is treated as not yet drawn in the
        /// coming frame.
        /// </summary>
        private void ClearRenderList()
        {
            for( int i = renderList.Count - 1; i >= 0; i-- )
            {
                SpriteWrapper wrapper = renderList[i];
                wrapper.IsInRenderList = false;
            }
            renderList.Clear();
        }

        /// <summary>
        /// Keeps only static sprites that are not dead; walking backwards lets RemoveAt run without
        /// skipping the entry after each removal.
        /// </summary>
        private void ClearRenderListSTATIC()
        {
            for( int i = renderList.Count - 1; i >= 0; i-- )
            {
                SpriteWrapper wrapper = renderList[i];

                if( !(wrapper.isStatic) || wrapper.isDead )
                {
                    wrapper.IsInRenderList = false;
                    renderList.RemoveAt(i);
                }
            }
        }


  
        public int oocdrawcalls = 0;

        /// <summary>
        /// Exceptions from the whole step are caught below, so a failing sprite is left out of this
        /// frame instead of stopping the frame.
        /// </summary>
        public void Draw(SpriteWrapper wrapper)
        {
            try
            {

                if( drawing )
                {

                    // A map sprite is swapped for the wrapper stored at its map cell and type.
                    // When one exists, SpriteWrapper.Copy is called with the incoming and the
                    // stored wrapper and the stored one is drawn, so it keeps its Unity object
                    // from earlier frames. Otherwise a clone is stored, which keeps the caller's
                    // object out of the renderer's lists.
                    if (wrapper.IsMapSprite )
                    {
                        mapSpritePoint msp = new mapSpritePoint( wrapper.mapX, wrapper.mapY, wrapper.mapSpriteType );
                        long key = msp.GetKey();

                        mapSpritePoint other = null;
                        mapPoints.TryGetValue(key, out other);
                        if( other != null )
                        {
                            if( other.wrapper != null )
                            {
                                SpriteWrapper.Copy(wrapper, other.wrapper);
                                wrapper = other.wrapper;
                                wrapper.MapPoint = other;
                            }
                            else
                            {
                                wrapper = wrapper.Clone();
                                other.wrapper = wrapper;
                                wrapper.MapPoint = other;
                            }
                        }
                        else
                        {

                            wrapper = wrapper.Clone();
                            wrapper.MapPoint = msp;
                            msp.wrapper = wrapper;
                            mapPoints.Add(key, msp);
                        }
                    }

                    // A wrapper already drawn this frame is only refreshed: it gets no new depth
                    // and is not added a second time.
                    if( !wrapper.IsInRenderList )
                    {


                        // Depth rises before the object is placed, so the first sprite of a frame
                        // sits at 5.02.
                        currentY += Y_INC;

                        wrapper.UnityWrapper = getOrUpdateUnityWrapper( wrapper );

                        if( wrapper.UnityWrapper == null )
                            return;

                        // A shield whose texture is missing returns here without joining the
                        // render list, so EndSprites treats it as undrawn and frees its object.
                        if (wrapper.isShield)
                        {
                            if (wrapper.ShieldImg == null || wrapper.ShieldImg.UnityTexture2D == null)
                                return;
                        }

                        renderList.Add( wrapper );
                        wrapper.IsInRenderList = true;
                    }
                    else
                    {
                        getOrUpdateUnityWrapper(wrapper);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only shield failures are logged; any other sprite that throws is dropped
                // silently for this frame.
                if (wrapper.isShield)
                {
                    LogHelper.Log(LogHelper.LogLevel.EXCEPTION, "general draw failure for sprite " + wrapper.TextureID.ToString() + ", " + wrapper.CurrentFramID.ToString() +"" + ex.Message);
                }
            }

        }

        /// <summary>
        /// For shields the offset is written back into the wrapper's RenderPosition, not only into
        /// the returned vector.
        /// </summary>
        private Vector3 getRenderPositionFromSprite(SpriteWrapper w, float y)
        {
            if (w.isShield)
            {
                w.RenderPosition = new PointF(w.RenderPosition.X, w.RenderPosition.Y - w.Height);
            }


            float x = w.RenderPosition.X;
            // Screen Y grows downward while world Z grows upward, so Y is subtracted. With zOffset
            // 1200, Y 100, Height 50 and no screen offset, z is 1050.
            float z = zOffset - w.RenderPosition.Y - w.Height + getScreenheightOffset();

            if( float.IsNaN( x ) ) { x = 0; }
            if( float.IsNaN( z ) ) { z = 0; }
            return new Vector3( x, y, z );
        }

        /// <summary>
        /// Returns the sprite's UnitySpriteWrapper, making a new one when the sprite has none, its
        /// texture changed or CompleteRefresh is set, and otherwise patching UVs and scale in
        /// place. It then places, rotates and tints the object. Returns null only for a shield
        /// without a texture.
        /// </summary>
        private UnitySpriteWrapper getOrUpdateUnityWrapper( SpriteWrapper wrapper )
        {
            float oldU1 = 0;
            float oldV1 = 0;
            float newU1 = 0;
            float newV1 = 0;

            UnitySpriteWrapper uw = null;

            // Shields use a whole texture, so only other sprites reload their UV area, using the
            // current frame when animated and -1 otherwise. The first UV corner is recorded before
            // and after to detect a frame change.
            if (!wrapper.isShield)
            {
                oldU1 = wrapper.UVArea.TU1;
                oldV1 = wrapper.UVArea.TV1;

                if (wrapper.isAnimated)
                {   
                    wrapper.loadUVArea(wrapper.CurrentFramID);
                }
                else
                {   
                    wrapper.loadUVArea(-1);
                }

                newU1 = wrapper.UVArea.TU1;
                newV1 = wrapper.UVArea.TV1;
            }

            // Path for a sprite that already owns an object in the scene.
            if ( wrapper.IsInSceneList && wrapper.UnityWrapper != null)
            {
                uw = wrapper.UnityWrapper;

                // Shield textures are set on every call, and the object is shown once its render
                // delay has passed.
                if (wrapper.isShield)
                {
                    uw.gameObject.GetComponent<MeshRenderer>().material.mainTexture = wrapper.ShieldImg.UnityTexture2D;
                    uw.Update();
                    if (!uw.isDelayed()) { uw.gameObject.SetActive(true); }
                }

                // A texture change needs a different material, so the object goes back to the pool
                // and the null below sends the sprite through the creation path further down.
                if (wrapper.TextureID != uw.TextureID || CompleteRefresh )
                {
                    if( uw.gameObject != null )
                    {
                        returnObjectToPool( uw.gameObject, wrapper );
                    }
                    
                    wrapper.UnityWrapper = null; // setting to null tells wrapper to do create a new unity sprite wrapper
                }
                else
                {
                    MeshFilter filter = null;

                    bool changedUV = false;
                    if (!wrapper.isShield)
                    {
                        // The change test compares only the first UV corner, TU1 and TV1.
                        changedUV = (( oldU1 != newU1 || oldV1 != newV1 ));
                    }

                    bool dimensionsChanged = wrapper.LastDrawnWidth != wrapper.Width || wrapper.LastDrawnHeight != wrapper.Height;

                    if( changedUV )
                    { 
                        filter = uw.gameObject.GetComponent<MeshFilter>();

                        // V is flipped as 1 - v, because Unity places the texture V origin at the
                        // bottom.
                        MeshFactory.updateUVs(filter.sharedMesh, wrapper.UVArea.TU1,
                            1.0f - wrapper.UVArea.TV2, wrapper.UVArea.TU2, 1.0f - wrapper.UVArea.TV1);

                    }

                    if( dimensionsChanged )
                    {

                        if( filter == null ) { filter = uw.gameObject.GetComponent<MeshFilter>(); }

                        // Shields scale filter.mesh, which Unity turns into a copy for that one
                        // object; other sprites scale the mesh shared by that filter.
                        if (!wrapper.isShield)
                        {
                            MeshFactory.updateScale(filter.sharedMesh, wrapper.Width, wrapper.Height);
                        }
                        else
                        {
                            MeshFactory.updateScale(filter.mesh, wrapper.Width, wrapper.Height);
                        }
                    }

                    // Recorded so the next call can tell whether the size changed.
                    wrapper.LastDrawnWidth  = wrapper.Width;
                    wrapper.LastDrawnHeight = wrapper.Height;

                }
            }

            // Also reached by sprites that EndSprites freed in an earlier frame: they stay in
            // sceneList with IsInSceneList set, so they get a new object but are not added to the
            // list again.
            if(!wrapper.IsInSceneList || wrapper.UnityWrapper == null)
            {
                // Checked before any object is taken from the pool, so a shield without a texture
                // consumes nothing.
                if (wrapper.isShield && (wrapper.ShieldImg == null || wrapper.ShieldImg.UnityTexture2D == null))
                    return null;

                uw = new UnitySpriteWrapper();

                // The id wraps to 0 before it would overflow short, so ids repeat after 32767
                // sprites.
                if( spriteCount == short.MaxValue )
                    spriteCount = 0;

                uw.id = spriteCount++;
                GameObject go = getGameObject();
     
                MeshFilter meshFilter = go.GetComponent<MeshFilter>();
                MeshRenderer meshRenderer = go.GetComponent<MeshRenderer>();

                meshRenderer.castShadows = false;
                meshRenderer.receiveShadows = false;
                meshRenderer.useLightProbes = false;

                // New shields start hidden and wait two frames before the update path above may
                // show them.
                if (wrapper.isShield)
                {
                    go.SetActive(false);
                    uw.DelayRenderingByFrames = 2;
                }

                if (wrapper.isBackground)
                {
                    go.name = MAP_BACKGROUND_OBJECT_NAME;
                }

                // Shields get full 0..1 UVs on a mesh of their own; other sprites get their atlas
                // UV rectangle with V flipped.
                if (wrapper.isShield)
                {
                    meshFilter.mesh = MeshFactory.NewSprite(wrapper.Height, wrapper.Width, 0f, 0f, 1f, 1f );
                }else{
                    meshFilter.sharedMesh = MeshFactory.NewSprite(wrapper.Height, wrapper.Width, wrapper.UVArea.TU1,
                            1.0f - wrapper.UVArea.TV2, wrapper.UVArea.TU2, 1.0f - wrapper.UVArea.TV1 );
                }

                Texture tex = null;
                if (wrapper.isShield)
                {
                    meshRenderer.material = Shield.getMaterial(wrapper.ShieldImg.type.Width, wrapper.ShieldImg.type.Height);
                    tex = wrapper.ShieldImg.UnityTexture2D;
                    GFXLibrary.Instance.recordTextureUse(tex.name, tex.width, tex.height );

                } else {
                    Material mat = null;

                    // Fixed troop type codes choose team-coloured materials, and GreenTroop picks
                    // green over blue where both exist. Any other value falls back to the material
                    // for the texture ID.
                    if (wrapper.TroopType == 72)
                    {
                        if (wrapper.TextureID == GFXLibrary.Instance.Archer2AnimTexID)
                        {
                            mat = wrapper.GreenTroop ? SpriteMaterialHelper.Instance.ArcherDigGreenMaterial : SpriteMaterialHelper.Instance.ArcherDigBlueMaterial;
                        } else {
                            mat = wrapper.GreenTroop ? SpriteMaterialHelper.Instance.ArcherGreenMaterial : SpriteMaterialHelper.Instance.ArcherBlueMaterial;
                        }
                    }
                    else if (wrapper.TroopType == 92)
                    {
                        if (wrapper.TextureID == GFXLibrary.Instance.Archer2AnimTexID)
                        {
                            mat = SpriteMaterialHelper.Instance.ArcherDigRedMaterial;
                        }
                        else
                        {
                            mat = SpriteMaterialHelper.Instance.ArcherRedMaterial;
                        }
                    }
                    else if (wrapper.TroopType == 85)
                    {
                        mat = SpriteMaterialHelper.Instance.CaptainBlueMaterial;
                    }
                    else if (wrapper.TroopType == 89)
                    {
                        mat = SpriteMaterialHelper.Instance.CaptainBlueMaterial;
                    }
                    else if (wrapper.TroopType == 93)
                    {
                        mat = SpriteMaterialHelper.Instance.PikemanRedMaterial;
                    }
                    else if (wrapper.TroopType == 73)
                    {
                        mat = wrapper.GreenTroop ? SpriteMaterialHelper.Instance.PikemanGreenMaterial : SpriteMaterialHelper.Instance.PikemanBlueMaterial;
                    }
                    else if (wrapper.TroopType == 82)
                    {
                        mat = wrapper.GreenTroop ? SpriteMaterialHelper.Instance.PikemanGreenMaterial : SpriteMaterialHelper.Instance.PikemanBlueMaterial;
                    }
                    else if (wrapper.TroopType == 91)
                    {
                        mat = SpriteMaterialHelper.Instance.SwordsmanRedMaterial;
                    }
                    else if (wrapper.TroopType == 71)
                    {
                        mat = wrapper.GreenTroop ? SpriteMaterialHelper.Instance.SwordsmanGreenMaterial : SpriteMaterialHelper.Instance.SwordsmanBlueMaterial;
                    }
                    else if (wrapper.TroopType == 81)
                    {
                        mat = wrapper.GreenTroop ? SpriteMaterialHelper.Instance.SwordsmanGreenMaterial : SpriteMaterialHelper.Instance.SwordsmanBlueMaterial;
                    }
                    else if (wrapper.TroopType == 83)
                    {
                        mat = wrapper.GreenTroop ? SpriteMaterialHelper.Instance.SwordsmanGreenMaterial : SpriteMaterialHelper.Instance.SwordsmanBlueMaterial;
                    }
                    else
                    {
                        mat = SpriteMaterialHelper.Instance.getMaterial( wrapper.TextureID );
                    }

                    // Setting sharedMaterial lets many objects use one material instead of each
                    // getting a copy.
                    meshRenderer.sharedMaterial = mat; // attempt shared material for optimiation

                    tex = meshRenderer.sharedMaterial.mainTexture;
                    GFXLibrary.Instance.recordTextureUse(tex.name, tex.width, tex.height );

                }

                uw.gameObject = go;

                uw.TextureID = wrapper.TextureID;

                // After a pool reuse or a texture change the mesh may not match the current size,
                // so scale is applied whenever the recorded size differs.
                bool sizeChanged = (wrapper.LastDrawnWidth != wrapper.Width || wrapper.LastDrawnHeight != wrapper.Height );


                if( sizeChanged )
                {
                    if( !wrapper.isShield )
                    {
                        MeshFactory.updateScale(meshFilter.sharedMesh, wrapper.Width, wrapper.Height);
                    }
                    else
                    {
                        MeshFactory.updateScale(meshFilter.mesh, wrapper.Width, wrapper.Height);
                    }
                }

                wrapper.LastDrawnWidth  = wrapper.Width ;
                wrapper.LastDrawnHeight = wrapper.Height;


                // Any exception while registering in sceneList is swallowed, so the object is
                // still returned and placed.
                try
                {
                    wrapper.UnityWrapper = uw;
                    if( !wrapper.IsInSceneList )
                    {
                        sceneList.Add(wrapper);
                        wrapper.IsInSceneList = true;
                    }
                }
                catch(Exception)
                {
                }
            }


            // Placement runs on every call, so sprites follow movement and camera changes.
            if( uw != null )
            {
                Vector3 v = getRenderPositionFromSprite(wrapper, currentY);
                uw.gameObject.transform.position = v;
                if (wrapper.OverrideRotation) wrapper.RotationAngle = wrapper.RotationOverrideDelta;
                // Rotation is reset to identity and then turned about the world up axis through
                // the rotation centre. The centre's Y is measured from the sprite's top, so it is
                // turned into Height - Y to match the flipped z. An angle of zero or less leaves
                // the rotation unchanged.
                if (wrapper.RotationAngle > 0)
                {
                    uw.gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);    //Make sure we haven't rotated already
                    uw.gameObject.transform.RotateAround(new Vector3(v.x + wrapper.RotationCenter.X, v.y, v.z + wrapper.Height - wrapper.RotationCenter.Y), Vector3.up, wrapper.RotationAngle);
                }
            }

            Material mat2 = null;
            // White sets the tint on the shared material, which affects every object sharing it.
            // Any other colour calls material, which gives this object a copy of its own; the
            // "tinted" tag marks it so the pool and destroy code free that copy. R 128 becomes 128
            // / 255 ≈ 0.502.
            if( wrapper.ColorToUse == ARGBColors.White )
            {
                mat2 = uw.gameObject.GetComponent<Renderer>().sharedMaterial; // shared material optimization

                mat2.SetVector("_Tint", new Vector4(1f, 1f, 1f, 1f));
            }
            else
            {
                mat2 = uw.gameObject.GetComponent<Renderer>().material;

                uw.gameObject.tag = "tinted";
                mat2.SetVector("_Tint", new Vector4((float)wrapper.ColorToUse.R / 255.0f,
                                                (float)wrapper.ColorToUse.G / 255.0f,
                                                (float)wrapper.ColorToUse.B / 255.0f,
                                                (float)wrapper.ColorToUse.A / 255.0f));
            }

            return uw;
        }



        /// <summary>
        /// Pooled objects already carry a MeshFilter and a MeshRenderer, so both paths return an
        /// object with these two components.
        /// </summary>
        private GameObject getGameObject()
        {
            GameObject go = null;
            if( objectPool.Count > 0 )
            {
                go = objectPool.Dequeue();
                go.SetActive(true);
            }
            else
            {
                go = new GameObject();

                MeshFilter meshFilter = go.AddComponent<MeshFilter>();
                MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
            }
            return go;
        }

        /// <summary>
        /// Oldest pooled objects are destroyed first until 100 remain.
        /// </summary>
        private void cleanPool()
        {
            while( objectPool.Count > 100 ) // MAX_POOL_CACHE
            {
                GameObject go = objectPool.Dequeue();
                destroyGameObject( go );
            }
        }

        /// <summary>
        /// Readies an object for reuse: hides it, takes its mesh away, resets its rotation and
        /// frees a per-object tinted material. The sprite itself is not changed here.
        /// </summary>
        private void returnObjectToPool( GameObject o, SpriteWrapper w )
        {
            MeshFilter f = o.GetComponent<MeshFilter>();
            Mesh m = f.sharedMesh;
            // Meshes named "cached" are left alone; all others go back to MeshFactory's pool.
            if( m != null && m.name != "cached" )
            {
                MeshFactory.ReturnMeshToPool(m);
                f.sharedMesh = null;
            }
            f.sharedMesh = null;
            f.mesh = null;

            o.SetActive(false);
            o.transform.rotation = Quaternion.identity;

            if( o.tag == "tinted" )
            {
                UnityEngine.Object.Destroy( o.GetComponent<Renderer>().material );
            }

            o.name = "Sprite From Pool";

            objectPool.Enqueue( o );
        }

        /// <summary>
        /// Forces drawing on so that EndSprites, seeing an empty render list, frees every sprite.
        /// WipeSprites and cleanPool then run again before the old flag is restored.
        /// </summary>
        public void ClearSprites()
        {
            bool oldvalue = this.drawing;
            this.drawing = true;
            ClearRenderList(); ;
            EndSprites();
            WipeSprites();
            cleanPool();

            this.drawing = oldvalue;
        }

        /// <summary>
        /// Frees the object of every sprite in the scene, drops map points from mapPoints and
        /// clears scene membership. Walking backwards visits each entry once before the list is
        /// cleared.
        /// </summary>
        public void WipeSprites()
        {
            for( int i = sceneList.Count - 1; i >= 0; i-- )
            {
                SpriteWrapper wrapper = sceneList[i];
                if( wrapper.IsInSceneList && wrapper.UnityWrapper != null )
                {
                        if( wrapper.UnityWrapper != null )
                        {
                            if( wrapper.UnityWrapper.gameObject != null )
                            {
                                returnObjectToPool( wrapper.UnityWrapper.gameObject, wrapper );
                            }
                        }

                    // Breaking both links lets the next Draw of that cell store a new point and
                    // wrapper.
                    if( wrapper.IsMapSprite )
                    {
                        mapPoints.Remove( wrapper.MapPoint.GetKey() );
                        wrapper.MapPoint.wrapper = null;
                        wrapper.MapPoint = null;
                    }

                    wrapper.UnityWrapper = null; // setting to null tells wrapper to do create a new unity sprite wrapper
                }

                wrapper.IsInSceneList = false;
            }

            sceneList.Clear();
            cleanPool();
        }

        /// <summary>
        /// Ends a frame. Scene sprites holding an object but not drawn this frame lose their
        /// object, while they stay in sceneList. When nothing was drawn, all scene sprites are
        /// wiped instead. The per-frame flags are always cleared.
        /// </summary>
        public void EndSprites()
        {
            cleanPool();

            removelist.Clear();


            // With drawing off, removelist stays empty, so only the flags are reset.
            if( drawing )
            {
                int p = 0;
                foreach( SpriteWrapper wrapper in sceneList )
                {
                    if( wrapper.UnityWrapper != null )
                    {
                        if( !(wrapper.IsInRenderList) )
                        {
                            removelist.Add(wrapper);
                        }else{
                            p++;
                        }
                    }
                }

                // p counts scene sprites drawn this frame; zero means the whole scene can be wiped
                // at once.
                if( p == 0 )
                {
                    removelist.Clear();
                    if( sceneList.Count > 0 )
                    {
                        WipeSprites();
                    }
                }
            }

            // These wrappers keep IsInSceneList, so a later Draw rebuilds their object through the
            // creation path.
            foreach (SpriteWrapper wrapper in removelist)
            {
                if (wrapper.UnityWrapper != null)
                {
                    if (wrapper.UnityWrapper.gameObject != null)
                    {
                        returnObjectToPool(wrapper.UnityWrapper.gameObject, wrapper);
                    }
                }

                if (wrapper.IsMapSprite)
                {
                    mapPoints.Remove(wrapper.MapPoint.GetKey());
                    wrapper.MapPoint.wrapper = null;
                    wrapper.MapPoint = null;
                }

                wrapper.UnityWrapper = null; // setting to null tells wrapper to do create a new unity sprite wrapper
            }

            // CompleteRefresh lasts for one frame of Draw calls and is cleared here.
            drawing = false;
            CompleteRefresh = false;
            CameraMove = false;
        }

        /// <summary>
        /// A null object is ignored. The mesh goes back to MeshFactory unless named "cached", and a
        /// tinted object's own material copy is destroyed with it.
        /// </summary>
        public void destroyGameObject( GameObject o )
        {
            if( o == null ) { return; }

            if( o.tag == "tinted" )
            {

                Component.Destroy(o.GetComponent<Renderer>().material);

            }

            Mesh m = o.GetComponent<MeshFilter>().sharedMesh;
            if( m != null && m.name != "cached" )
            {
                MeshFactory.ReturnMeshToPool(m);
            }

            UnityEngine.Object.Destroy(o);
        }

        private static UnitySpriteRenderer instance;
        /// <summary>
        /// The first read creates the renderer and, if none was stored yet, records the current
        /// screen width as the initial width.
        /// </summary>
        public static UnitySpriteRenderer Instance
        {
            get
            {
                if( instance == null )
                {
                    instance = new UnitySpriteRenderer();

                    if ( GameState.SCREEN_INITIAL_WIDTH == 0 )
                        GameState.SCREEN_INITIAL_WIDTH = Screen.width;
                }
                return instance;
            }
        }

        /// <summary>
        /// Source of UnitySpriteWrapper ids; wraps to 0 at short.MaxValue.
        /// </summary>
        private short spriteCount;
        private bool drawing = false;


        /// <summary>
        /// Depth for the next sprite; reset by BeginSprites and raised by Draw.
        /// </summary>
        private float currentY = 0;

        /// <summary>
        /// When set, every object touched is rebuilt until EndSprites clears it.
        /// </summary>
        public bool CompleteRefresh = false;
        public bool CameraMove = false;

        /// <summary>
        /// Map sprites by GetKey, holding the persistent wrapper of each map cell and type.
        /// </summary>
        private Dictionary<long, mapSpritePoint> mapPoints;
    }

    /// <summary>
    /// One map cell and sprite type, paired with the wrapper that Draw reuses for it from frame to
    /// frame.
    /// </summary>
    public class mapSpritePoint : IEquatable<mapSpritePoint>
    {
        public int x;
        public int y;
        public SpriteWrapper wrapper;
        public int type = -10;

        public mapSpritePoint(int a, int b, int t)
        {
            x = a;
            y = b;
            type = t;
        }

        /// <summary>
        /// Should never return a 0 value
        /// </summary>
        public long GetKey()
        {
            unchecked
            {
                // This is long arithmetic packing type, y and x in base 32768. For example, x 10,
                // y 3 and type 2 give (2 * 32768 + 3) * 32768 + 10 = 2147581962.
                long key2 = ((long)type * 32768 + y) * 32768 + x;
                // This throws when x, y and type are all 0. Draw catches the exception
                // and drops that sprite for the frame.
                if (key2 == 0) throw new UnityException("a mapSpritePoint value set to 0... will cause key collisions");
                return key2;
            }
        }

        /// <summary>
        /// Objects of a different runtime type, including subclasses, never compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((mapSpritePoint)obj);
        }

        #region IEquatable

        /// <summary>
        /// Two points are equal when x, y and type match; the wrapper is ignored.
        /// </summary>
        public bool Equals(mapSpritePoint other)
        {
            return x == other.x && y == other.y && other.type == type;
        }

        #endregion

        /// <summary>
        /// Every instance hashes to 0, so equal points always share a hash; mapPoints uses GetKey
        /// rather than this hash.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
