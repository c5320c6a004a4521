/*
 * Renders SpriteWrappers as retained Unity game objects, each a quad mesh with a material, and
 * reuses idle objects from a pool. A frame is BeginSprites, then Draw for each sprite, then
 * EndSprites. Draw adds a wrapper to renderList and creates or updates its object through
 * getOrUpdateUnityWrapper, which also registers the wrapper in sceneList. EndSprites then returns
 * to the pool the objects of scene wrappers that were not drawn this frame. Each wrapper drawn for
 * the first time in a frame takes the next world y step, so draw order becomes a distinct y per
 * sprite.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using DXGraphics;
using Kingdoms;
using Kingdoms.Unity.Game;
using Kingdoms.Unity.Helper;
using Stronghold.ShieldClient;
using UnityEngine;

namespace DXGraphics
{
    public class StaticRenderer
    {
        /// <summary>
        /// Given to the game object of a wrapper flagged isBackground; pooled objects are renamed
        /// when returned, so the name lasts only while that object holds the background.
        /// </summary>
        public static String MAP_BACKGROUND_OBJECT_NAME = "MapBackground";


        public static double LAST_DRAW_DURATION;
        public static double LONGEST_DRAW_DURATION;
        public static double DRAWS_PER_SECOND;
        public static double MOST_DRAWS_PER_SECOND;

        public const double MILLIS_IN_PROFILING_PEROID = 5000;

        public const bool suppressStrings = true;
        /// <summary>
        /// Makes getOrUpdateUnityWrapper pool and rebuild the object of every wrapper it updates;
        /// EndSprites resets it, so setting it affects one frame.
        /// </summary>
        public bool CompleteRefresh;
        public bool CameraMove;

        public int oocdrawcalls;


        /// <summary>
        /// SCREENHEIGHT_TARGET is the screen height that needs no vertical correction;
        /// STANDARD_CAM_POSITION and Z_HEIGHT feed zOffset; Y_BASE and Y_INC are the y of the first
        /// sprite and the step between sprites in a frame.
        /// </summary>
        private static float SCREENHEIGHT_TARGET = 886;
        private static float STANDARD_CAM_POSITION = 756.5f;
        private static float Z_HEIGHT = 1200;
        private static float Y_BASE = 5f;
        private static float Y_INC = 0.02f;
        private static float zoff;

        /// <summary>
        /// Idle objects are kept deactivated for reuse; cleanPool trims the queue to 100.
        /// </summary>
        private Queue<GameObject> objectPool = new Queue<GameObject>();

        /// <summary>
        /// renderList holds the wrappers drawn in the current frame, in draw order; sceneList holds
        /// the wrappers registered by getOrUpdateUnityWrapper until WipeSprites; removelist is
        /// scratch space reused by EndSprites.
        /// </summary>
        private List<SpriteWrapper> renderList;
        private List<SpriteWrapper> sceneList;
        private List<SpriteWrapper> removelist;

        private List<String> drawPositions = new List<String>();

        private short spriteCount = 0;
        private bool drawing;

        private float currentY;
        private static StaticRenderer instance;

        /// <summary>
        /// Instances come only from the Instance property; the three lists are created once and
        /// reused across frames.
        /// </summary>
        protected StaticRenderer()
        {
            renderList = new List<SpriteWrapper>();
            sceneList = new List<SpriteWrapper>();
            removelist = new List<SpriteWrapper>();
        }

        private static float zOffset
        {
            get
            {
                // Needs a game object named TheCamera, which is looked up on every read. Example:
                // camera z 756.5 gives zoff 0 and a result of 1200; camera z 700 gives zoff 56.5
                // and a result of 1143.5.
                zoff = STANDARD_CAM_POSITION - (GameObject.Find("TheCamera")).transform.position.z;
                return Z_HEIGHT - zoff;
            }
        }

        /// <summary>
        /// width is designed for use at 1024, if you run at 2048 it will be massively off centre for some reason
        /// this function is to compensate for that
        /// </summary>
        /// <returns></returns>
        public float getScreenheightOffset()
        {
            if (Screen.height != SCREENHEIGHT_TARGET)
            {
                // Half the difference from the target height: a 1080-pixel screen gives (1080 -
                // 886) / 2 = 97 and a 786-pixel screen gives -50.
                return (Screen.height - SCREENHEIGHT_TARGET) / 2;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Opens a frame: clears the IsInRenderList flags of last frame's draws so each wrapper can
        /// be added once again, and resets the depth counter to Y_BASE.
        /// </summary>
        public void BeginSprites()
        {
            drawing = true;
            currentY = Y_BASE;

            foreach (SpriteWrapper wrapper in renderList)
            {
                wrapper.IsInRenderList = false;
            }

            renderList.Clear();
        }

        /// <summary>
        /// Has effect only between BeginSprites and EndSprites. The first call for a wrapper in a
        /// frame builds or updates its object and appends the wrapper to renderList. Later calls in
        /// the same frame refresh the object at the current y without taking a new step. A wrapper
        /// whose object could not be made, or a shield without a texture, is left out of
        /// renderList.
        /// </summary>
        public void Draw(SpriteWrapper wrapper)
        {
            try
            {
                if (drawing)
                {
                    if (!wrapper.IsInRenderList)
                    {
                        // The y step is taken before the object is made, so a wrapper that is then
                        // skipped still uses up a step.
                        currentY += Y_INC;
                        wrapper.UnityWrapper = getOrUpdateUnityWrapper(wrapper);

                        if (wrapper.UnityWrapper == null)
                        {
                            return;
                        }

                        if (wrapper.isShield)
                        {
                            if (wrapper.ShieldImg == null || wrapper.ShieldImg.UnityTexture2D == null)
                            {
                                return;
                            }

                        }

                        renderList.Add(wrapper);
                        wrapper.IsInRenderList = true;
                    }
                    else
                    {
                        UnitySpriteWrapper usw = getOrUpdateUnityWrapper(wrapper);

                        if (usw == null)
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are caught so the frame goes on; only failures on shields are logged.
                if (wrapper.isShield)
                {
                    LogHelper.Log(LogHelper.LogLevel.ERROR, "general draw failure for sprite " + wrapper.TextureID + ", " + wrapper.CurrentFramID + string.Empty + ex.Message);
                }
            }
        }

        /// <summary>
        /// Maps a screen-space RenderPosition to world space. x is kept, the given y is the depth
        /// slot, and z is zOffset minus the screen y and the height plus the screen-height offset.
        /// Example: zOffset 1200, RenderPosition.Y 100, Height 50 and offset 0 give z 1050, so
        /// lower screen positions get a smaller z.
        /// </summary>
        private Vector3 getRenderPositionFromSprite(SpriteWrapper w, float y)
        {
        
            //shield offset for testing
            if (w.isShield)
            {
                // Shields are raised by their height, and the shifted value is written back into
                // the wrapper's RenderPosition.
                w.RenderPosition = new PointF(w.RenderPosition.X, w.RenderPosition.Y - w.Height);
            }

            float x = (w.RenderPosition.X);
            
            float rzOffset=zOffset-w.RenderPosition.Y-w.Height+getScreenheightOffset();

            // NaN coordinates become 0 before they reach the transform.
            if (float.IsNaN(x))
            {
                x = 0;
            }

            if (float.IsNaN(rzOffset))
            {
                rzOffset = 0;
            }

            return new Vector3(x, y, rzOffset);
        }

        /// <summary>
        /// Returns the wrapper's game object, reused or newly created, after syncing its UVs, mesh
        /// size, material, position, rotation and tint; null means no object could be made. It sets
        /// wrapper.UnityWrapper itself and adds the wrapper to sceneList the first time.
        /// </summary>
        private UnitySpriteWrapper getOrUpdateUnityWrapper(SpriteWrapper wrapper)
        {
            float startU = 0;
            float startV = 0;
            float currentU = 0;
            float currentV = 0;
            UnitySpriteWrapper usw = null;

            // The start UV corner is read before and after loadUVArea, so the mesh UVs are
            // rewritten only when the frame moved that corner. Shields use a fixed 0..1 UV range
            // and skip this step.
            if (!wrapper.isShield)
            {
                startU = wrapper.UVArea.TU1;
                startV = wrapper.UVArea.TV1;

                if (wrapper.isAnimated)
                {
                    wrapper.loadUVArea(wrapper.CurrentFramID);
                }
                else
                {
                    wrapper.loadUVArea(-1);
                }

                currentU = wrapper.UVArea.TU1;
                currentV = wrapper.UVArea.TV1;
            }

            if (wrapper.IsInSceneList && wrapper.UnityWrapper != null)
            {
                usw = wrapper.UnityWrapper;

                // The shield texture is reassigned on each call, and the object is shown only once
                // isDelayed reports false after usw.Update().
                if (wrapper.isShield)
                {
                    usw.gameObject.GetComponent<MeshRenderer>().material.mainTexture = wrapper.ShieldImg.UnityTexture2D;
                    usw.Update();

                    if (!usw.isDelayed())
                    {
                        usw.gameObject.SetActive(true);
                    }
                }

                bool checkUVs = false;

                // A different texture or a full refresh drops the object back to the pool and
                // clears UnityWrapper, so the creation block below builds a new object with the
                // right material. The wrapper keeps its sceneList entry.
                if (wrapper.TextureID != usw.TextureID || CompleteRefresh)
                {
                    if (usw.gameObject != null)
                    {


                        returnObjectToPool(usw.gameObject, wrapper);
                    }
                    wrapper.UnityWrapper = null;
                }
                else
                {
                    MeshFilter filter = null;
                    bool uvChanged = !wrapper.isShield && (startU != currentU || startV != currentV || checkUVs);
                    bool scaleChanged = wrapper.LastDrawnWidth != wrapper.Width || wrapper.LastDrawnHeight != wrapper.Height;

                    if (uvChanged)
                    {
                        filter = usw.gameObject.GetComponent<MeshFilter>();
                        // V is flipped into Unity's bottom-up texture space: TV1 0.1 and TV2 0.3
                        // become 0.7 and 0.9.
                        MeshFactory.updateUVs(filter.sharedMesh, wrapper.UVArea.TU1, 1 - wrapper.UVArea.TV2, wrapper.UVArea.TU2, 1 - wrapper.UVArea.TV1);
                    }

                    if (scaleChanged)
                    {
                        if (filter == null)
                        {
                            filter = usw.gameObject.GetComponent<MeshFilter>();
                        }

                        // Non-shield sprites resize the shared mesh; shields resize filter.mesh,
                        // which Unity copies per object on first access.
                        if (!wrapper.isShield)
                        {
                            MeshFactory.updateScale(filter.sharedMesh, wrapper.Width, wrapper.Height);
                        }
                        else
                        {
                            MeshFactory.updateScale(filter.mesh, wrapper.Width, wrapper.Height);
                        }
                    }

                    // Recording the drawn size makes later calls skip the resize unless Width or
                    // Height changed.
                    wrapper.LastDrawnWidth = wrapper.Width;
                    wrapper.LastDrawnHeight = wrapper.Height;
                }
            }

            // Taken for a wrapper new to the scene, for one whose object EndSprites released, or
            // for one whose object was just dropped above.
            if (!wrapper.IsInSceneList || wrapper.UnityWrapper == null)
            {
                // A shield whose texture is not loaded yet gets no object, and Draw then leaves it
                // out of renderList.
                if (wrapper.isShield && (wrapper.ShieldImg == null || wrapper.ShieldImg.UnityTexture2D == null))
                {
                    return null;
                }

                usw = new UnitySpriteWrapper();
                // Ids restart at 0 when the counter reaches short.MaxValue, so they run from 0 to
                // 32766 and then repeat.
                if (spriteCount == short.MaxValue)
                {
                    spriteCount = 0;
                }
                usw.id = spriteCount++;

                GameObject gameObject = getGameObject();
                MeshFilter filter = gameObject.GetComponent<MeshFilter>();
                MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
                mr.castShadows = false;
                mr.receiveShadows = false;
                mr.useLightProbes = false;

                // New shields start inactive with a two-frame delay; the update path above checks
                // that delay before activating them.
                if (wrapper.isShield)
                {
                    gameObject.SetActive(false);
                    usw.DelayRenderingByFrames = 2;

                }

                if (wrapper.isBackground) // drawing background, so we need the name to be a bit more special
                {
                    gameObject.name = MAP_BACKGROUND_OBJECT_NAME;
                }

                // Shields get a full-texture mesh through filter.mesh; other sprites get a mesh
                // over their UV area through sharedMesh.
                if (wrapper.isShield)
                {
                    filter.mesh = MeshFactory.NewSprite(wrapper.Height, wrapper.Width, 0, 0, 1, 1);
                }
                else
                {
                    filter.sharedMesh = MeshFactory.NewSprite(wrapper.Height, wrapper.Width, wrapper.UVArea.TU1, 1 - wrapper.UVArea.TV2, wrapper.UVArea.TU2, 1 - wrapper.UVArea.TV1);
                }
                Texture texture = null;

                if (wrapper.isShield)
                {
                    // The shield material is chosen by the shield type's size, while other sprites
                    // share one material per TextureID; both branches record the texture use with
                    // GFXLibrary.
                    mr.material = Shield.getMaterial(wrapper.ShieldImg.type.Width, wrapper.ShieldImg.type.Height);

                    texture = wrapper.ShieldImg.UnityTexture2D;
                    GFXLibrary.Instance.recordTextureUse(texture.name,texture.width,texture.height);

                }
                else
                {
                    mr.sharedMaterial = SpriteMaterialHelper.Instance.getMaterial(wrapper.TextureID);
                    texture=mr.sharedMaterial.mainTexture;
                    GFXLibrary.Instance.recordTextureUse(texture.name, texture.width, texture.height);

                }

                usw.gameObject = gameObject;
                usw.TextureID = wrapper.TextureID;

                bool scaleChanged = wrapper.LastDrawnWidth != wrapper.Width || wrapper.LastDrawnHeight != wrapper.Height;

                if (scaleChanged)
                {
                    if (!wrapper.isShield)
                    {
                        MeshFactory.updateScale(filter.sharedMesh, wrapper.Width, wrapper.Height);
                    }
                    else
                    {
                        MeshFactory.updateScale(filter.mesh, wrapper.Width, wrapper.Height);
                    }
                }

                wrapper.LastDrawnWidth = wrapper.Width;
                wrapper.LastDrawnHeight = wrapper.Height;

                try
                {
                    // Once linked and registered here, the object can be returned to the pool
                    // later by EndSprites or WipeSprites.
                    wrapper.UnityWrapper = usw;

                    if (!wrapper.IsInSceneList)
                    {
                        sceneList.Add(wrapper);
                        wrapper.IsInSceneList = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            if (usw != null)
            {
                Vector3 v = getRenderPositionFromSprite(wrapper, currentY);
                // The position is set on every call, including repeat draws in the same frame.
                usw.gameObject.transform.position = v;

                // A rotation override, such as one set by SpriteBehaviour, replaces the wrapper's
                // angle before the rotation is applied.
                if (wrapper.OverrideRotation)
                {
                    wrapper.RotationAngle=wrapper.RotationOverrideDelta;
                }

                // The rotation is reset to zero and rebuilt on each call, turning about the world
                // up axis at RotationCenter measured from the sprite's top-left, with screen y
                // mapped to z. An angle of zero or below leaves the current rotation as it is.
                if (wrapper.RotationAngle > 0)
                {
                    usw.gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
                    usw.gameObject.transform.RotateAround(new Vector3(v.x + wrapper.RotationCenter.X, v.y, v.z + wrapper.Height - wrapper.RotationCenter.Y), Vector3.up, wrapper.RotationAngle);
                }
            }

            Material mat;
            // White uses the shared material and resets its tint to opaque white. Any other colour
            // uses a per-object material copy, tagged "tinted" so that pooling and destroying free
            // it. Channels are scaled from bytes, so 128 gives about 0.502.
            if (wrapper.ColorToUse == ARGBColors.White)
            {
                mat = usw.gameObject.GetComponent<Renderer>().sharedMaterial;
                mat.SetVector("_Tint", new Vector4(1F, 1F, 1F, 1F));
            }
            else
            {
                mat = usw.gameObject.GetComponent<Renderer>().material;
                usw.gameObject.tag="tinted";
                mat.SetVector("_Tint", new Vector4(wrapper.ColorToUse.R / 255.0F, wrapper.ColorToUse.G / 255.0F, wrapper.ColorToUse.B / 255.0F, wrapper.ColorToUse.A / 255.0F));
            }

            return usw;
        }

        /// <summary>
        /// Reuses the oldest pooled object, reactivated, or makes a new one with the MeshFilter and
        /// MeshRenderer that the rest of the class expects.
        /// </summary>
        GameObject getGameObject()
        {
            GameObject o;
            if (objectPool.Count > 0)
            {
                o = objectPool.Dequeue();
                o.SetActive(true);
            }
            else
            {
                o = new GameObject();
                MeshFilter filter = o.AddComponent<MeshFilter>();
                MeshRenderer mr = o.AddComponent<MeshRenderer>();
            }
            return o;
        }

        void cleanPool()
        {
            // Destroys the oldest idle objects until at most 100 remain.
            while (objectPool.Count > 100)
            {
                GameObject o = objectPool.Dequeue();
                destroyGameObject(o);
            }
        }

        void returnObjectToPool(GameObject o, SpriteWrapper w)
        {
            // A mesh not named "cached" goes back to MeshFactory's pool, while a cached one is
            // only detached. The object is then deactivated, its rotation reset and any tinted
            // material copy destroyed before it is queued.
            MeshFilter filter = o.GetComponent<MeshFilter>();

            Mesh mesh = filter.sharedMesh;

            if (mesh != null && mesh.name != "cached")
            {
                MeshFactory.ReturnMeshToPool(mesh);
                filter.sharedMesh = null;
            }

            filter.sharedMesh = null;
            filter.mesh = null;
            o.SetActive(false);
            o.transform.rotation = Quaternion.identity;
            if (o.tag == "tinted")
            {
                UnityEngine.Object.Destroy(o.GetComponent<Renderer>().material);
            }
            o.name = "Sprite From Pool";
            objectPool.Enqueue(o);
        }

        /// <summary>
        /// Releases every sprite object. drawing is forced on so EndSprites runs its scan, and
        /// because renderList was emptied nothing counts as drawn, so EndSprites wipes the whole
        /// scene. The caller's drawing state is restored at the end, undoing EndSprites' reset.
        /// </summary>
        public void ClearSprites()
        {
            bool drawing = this.drawing;

            this.drawing = true;

            foreach (SpriteWrapper wrapper in renderList)
            {
                wrapper.IsInRenderList = false;
            }

            renderList.Clear();
            EndSprites();
            WipeSprites();
            cleanPool();

            this.drawing = drawing;
        }

        /// <summary>
        /// Pools every scene object and empties sceneList, so each wrapper is handled as new on its
        /// next Draw.
        /// </summary>
        public void WipeSprites()
        {
            foreach (SpriteWrapper wrapper in sceneList)
            {
                if (wrapper.IsInSceneList && wrapper.UnityWrapper != null)
                {
                    if (wrapper.UnityWrapper != null && wrapper.UnityWrapper.gameObject != null)
                    {
                        returnObjectToPool(wrapper.UnityWrapper.gameObject, wrapper);
                    }
                    wrapper.UnityWrapper = null;
                }
                wrapper.IsInSceneList = false;
            }

            sceneList.Clear();
            cleanPool();
        }

        /// <summary>
        /// Closes a frame. Scene wrappers that have an object but were not drawn go into
        /// removelist, and removecount counts the ones that were drawn. If none were drawn, the
        /// whole scene is wiped; otherwise only the undrawn objects are pooled. Those wrappers keep
        /// their sceneList entry, so their next Draw rebuilds them. Outside a frame, removelist
        /// stays empty.
        /// </summary>
        public void EndSprites()
        {
            cleanPool();
            removelist.Clear();

            if (drawing)
            {
                int removecount = 0;
                foreach (SpriteWrapper wrapper in sceneList)
                {
                    if (wrapper.UnityWrapper != null)
                    {

                        if (!wrapper.IsInRenderList)
                        {
                            removelist.Add(wrapper);
                        }
                        else
                        {
                            removecount++;
                        }
                    }
                }
                if(removecount==0){
                    removelist.Clear();
                    if(sceneList.Count>0){
                        WipeSprites();
                    }
                }

            }

            foreach (SpriteWrapper wrapper in removelist)
            {
                if (wrapper.UnityWrapper != null && wrapper.UnityWrapper.gameObject != null)
                {
                    //return this gameobject to our stock of free game objects, else one was created but never got to be drawn this call
                    returnObjectToPool(wrapper.UnityWrapper.gameObject, wrapper);
                }
                wrapper.UnityWrapper = null;

            }

            // These flags last one frame: a complete refresh must be set again for each frame that
            // needs it.
            drawing = false;
            CompleteRefresh = false;
            CameraMove = false;
        }

        /// <summary>
        /// Destroys the object instead of pooling it, after freeing its tinted material copy and
        /// any mesh not named "cached".
        /// </summary>
        public void destroyGameObject(GameObject o)
        {
            if (o == null)
            {
                return;
            }
            if (o.tag == "tinted")
            {
                UnityEngine.Object.Destroy(o.GetComponent<Renderer>().material);

            }
            Mesh mesh = o.GetComponent<MeshFilter>().sharedMesh;

            if (mesh != null && mesh.name != "cached")
            {
                MeshFactory.ReturnMeshToPool(mesh);
            }

            UnityEngine.Object.Destroy(o);
        }

        /// <summary>
        /// Created on first use; that first access also stores Screen.width in
        /// GameState.SCREEN_INITIAL_WIDTH if it is still 0.
        /// </summary>
        public static StaticRenderer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StaticRenderer();
                    if (GameState.SCREEN_INITIAL_WIDTH == 0)
                    {
                        GameState.SCREEN_INITIAL_WIDTH = Screen.width;
                    }
                }
                return instance;
            }

        }



    }
}
