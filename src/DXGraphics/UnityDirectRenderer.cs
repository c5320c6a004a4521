/*
 * Draws SpriteWrappers in immediate mode with Graphics.DrawTexture during Unity's GUI repaint,
 * with no game object per sprite. Draw only queues a wrapper. The next Repaint event in OnGUI
 * draws the whole queue in order, picking a material for each sprite, and then clears the queue,
 * so sprites must be queued again every frame. Update counts frames and clears the per-frame flag
 * used to report a second drawing pass in one frame. BeginSprites, EndSprites and ClearSprites are
 * empty.
 */
using System;
using System.Collections.Generic;
using DXGraphics;
using Kingdoms;
using Shader = UnityEngine.Shader;
using Texture2D = UnityEngine.Texture2D;
using Kingdoms.Unity.Game;
using UnityEngine;
using AssetLoading;

namespace DXGraphics
{
    public class UnityDirectRenderer: MonoBehaviour
    {
        public static double LAST_DRAW_DURATION;
        public static double LONGEST_DRAW_DURATION;
        public static double DRAWS_PER_SECOND;
        public static double MOST_DRAWS_PER_SECOND;

        public const double MILLIS_IN_PROFILING_PEROID = 5000;
        private double startOfPeriod=-1;
        private double millisTillEndOfPeriod;
        private double drawsThisPeriod;

        public const bool suppressStrings = true;
        public bool CompleteRefresh;

        private int drawcalls = 0;

        private bool tileTestMode;
        private bool doDrawCallTest;
        private bool doDrawPositionTest;
        private bool doneDrawPositionTest;
        public int oocdrawcalls;

        /// <summary>
        /// These have the same roles as in StaticRenderer, but with a camera reference of 876.5 and
        /// a y step of 0.2.
        /// </summary>
        private static float SCREENHEIGHT_TARGET = 886;
        private static float STANDARD_CAM_POSITION = 876.5f;
        private static float Z_HEIGHT = 1200;
        private static float Y_BASE = 5f;
        private static float Y_INC = 0.2f;
        private static float zoff;

        private Queue<GameObject> objectPool = new Queue<GameObject>();

        /// <summary>
        /// Queue of wrappers for the next repaint; only the Instance property creates it.
        /// </summary>
        private List<SpriteWrapper> drawList;

        private List<String> drawPositions = new List<String>();

        private int spriteCount = 0;
        private bool drawing;

        private float currentY;
        private static UnityDirectRenderer instance;
        /// <summary>
        /// Set by the first repaint that draws anything in a frame, and cleared by Update.
        /// </summary>
        private bool clearFrame;

        protected UnityDirectRenderer()
        {
        }

        private static float zOffset
        {
            get
            {
                // Needs a game object named TheCamera. A camera at z 876.5 gives zoff 0 and a
                // result of 1200.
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
                // A 1080-pixel screen gives (1080 - 886) / 2 = 97.
                return (Screen.height - SCREENHEIGHT_TARGET) / 2;
            }
            else
            {
                return 0;
            }
        }

        public void BeginSprites()
        {
        }

        Matrix4x4 matrixBackup;

        void Start()
        {
            // The starting GUI matrix is kept so it can be restored after each rotated sprite,
            // because RotateAroundPivot changes GUI.matrix.
            matrixBackup = GUI.matrix;
        }

        public Texture2D testTexture;

        private void Update()
        {
            // currentFrame appears in the double-draw log, and resetting clearFrame lets the next
            // repaint draw without that warning.
            currentFrame++;
            clearFrame = false;
        }

        public int currentFrame = 0;
        public int repaints = 0;

        void OnGUI()
        {
            if (Event.current.type.Equals(EventType.Layout))
            {
                // repaints counts the Repaint events since the last Layout event.
                repaints=0;
            }

            if (Event.current.type.Equals(EventType.Repaint))
            {
                repaints++;
                // oocdrawcalls shows the queue size at each repaint, including repaints with an
                // empty queue.
                oocdrawcalls = drawList.Count;

                if (drawList.Count == 0)
                {
                    return;
                }

                if (clearFrame)
                {
                    // A second non-empty repaint in the same frame is logged but still drawn.
                    Debug.LogError("drew twice frame "+currentFrame);
                }
                clearFrame = true;

                // Each sprite gets a GUI.depth equal to its position in the queue.
                int order = 0;

                foreach (SpriteWrapper wrapper in drawList)
                {
                    float scale = 0;

                    float renderX = wrapper.RenderPosition.X;

                    float renderY = wrapper.RenderPosition.Y ;

                    // When the retina adjustment is not 1, the screen position is converted back
                    // by the inverse adjustment, while the size below is multiplied by the
                    // adjustment.
                    if (OrthoZoomHelper.RetinaZoomAdjustment != 1f)
                    {
                        OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref renderX, ref renderY);
                    }

                    Rect uvRect;

                    Material mat;

                    if (wrapper.isShield)
                    {
                        // Shields use the size-matched shield material, or a newly created
                        // material when none is found, with their texture over the full 0..1 rect.
                        // A missing texture leaves the material's current one in place and is
                        // logged only in the editor.
                        mat = Stronghold.ShieldClient.Shield.getMaterial(wrapper.ShieldImg.type.Width, wrapper.ShieldImg.type.Height);
                        if (mat == null)
                        {
                            mat = new Material("WelneVan/ShieldBlend");

                        }

                        if (wrapper.ShieldImg.UnityTexture2D != null)
                        {
                            mat.mainTexture = wrapper.ShieldImg.UnityTexture2D;
                        }
                        else
                        {
                            if (Application.isEditor)
                            {
                                Debug.LogError("tried to set shield main texture but the shieldimg didn't have one");
                            }
                        }

                        uvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
                    }
                    else
                    {
                        // Non-shield sprites load the UV area of their current frame, or -1 when
                        // they are not animated.
                        if (wrapper.isAnimated)
                        {
                            wrapper.loadUVArea(wrapper.CurrentFramID);
                        }
                        else
                        {
                            wrapper.loadUVArea(-1);
                        }

                        uvRect = wrapper.UVArea;
                        // Some TroopType values get dedicated materials. GreenTroop chooses
                        // between green and blue where both exist, and for the archer types a
                        // texture equal to Archer2AnimTexID chooses the dig variant. All other
                        // values use the per-texture material.
                        if (wrapper.TroopType == 72)
                        {

                            if (wrapper.TextureID == GFXLibrary.Instance.Archer2AnimTexID)
                            {
                                mat = wrapper.GreenTroop ? SpriteMaterialHelper.Instance.ArcherDigGreenMaterial : SpriteMaterialHelper.Instance.ArcherDigBlueMaterial;

                            }
                            else
                            {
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
                            mat = SpriteMaterialHelper.Instance.getMaterial(wrapper.TextureID);
                        }

                    }

                    // A sprite without a usable material or texture is skipped, and since the
                    // queue is cleared afterwards it is not retried.
                    if (mat == null || mat.mainTexture == null)
                    {
                        continue;
                    }

                    Color tint = UnityImage.ColourUnityConverter(wrapper.ColorToUse);

                    Rect r = new Rect();
                    float w = wrapper.Width * OrthoZoomHelper.RetinaZoomAdjustment;
                    float h = wrapper.Height * OrthoZoomHelper.RetinaZoomAdjustment;
                    r.x = renderX;
                    r.y = renderY + scale;
                    r.width = w;
                    r.height = h;

                    // The tint is set on the material, which can be shared with other sprites, and
                    // is also passed to DrawTexture.
                    mat.SetColor("_Tint", tint);

                    if (wrapper.RotationAngle != 0)
                    {
                        // Any non-zero angle rotates the GUI matrix about the pivot, with
                        // RotationCenter x scaled by UIScale and y by the retina adjustment; the
                        // matrix is restored right after this sprite.
                        GUIUtility.RotateAroundPivot(wrapper.RotationAngle, new Vector2(r.x + wrapper.RotationCenter.X*InterfaceMgr.UIScale, r.y + wrapper.RotationCenter.Y*OrthoZoomHelper.RetinaZoomAdjustment));
                    }

                    GUI.depth = order++;

                    // The rect is floored to whole pixels, so x 10.7 becomes 10.
                    r.x = Mathf.FloorToInt(r.x);
                    r.y = Mathf.FloorToInt(r.y);
                    r.width = Mathf.FloorToInt(r.width);
                    r.height = Mathf.FloorToInt(r.height);

                    Graphics.DrawTexture(r, mat.mainTexture, uvRect, 0, 0, 0, 0, tint, mat);

                    if (wrapper.RotationAngle != 0)
                    {
                        GUI.matrix = matrixBackup;
                    }
                }

                // Clearing here makes each queued wrapper last exactly one repaint.
                drawList.Clear();
            }
        }

        public void Draw(SpriteWrapper wrapper)
        {
            // Rejects non-shield wrappers with a negative TextureID.
            if (wrapper.TextureID < 0 && !wrapper.isShield)
            {
                throw new ArgumentException("Tried to add an unitialised sprite to the draw list");
            }

            drawList.Add(wrapper);
        }

        /// <summary>
        /// Uses the same world-space mapping as StaticRenderer, but without the shield shift.
        /// </summary>
        private Vector3 getRenderPositionFromSprite(SpriteWrapper w, float y)
        {
            float x = (w.RenderPosition.X);

            float rzOffset = zOffset - w.RenderPosition.Y - w.Height + getScreenheightOffset();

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

        public void ClearSprites()
        {
        }

        public void EndSprites()
        {
        }

        public static UnityDirectRenderer Instance
        {
            get
            {
                if (instance == null)
                {
                    // Creates a game object named UnityDirectRenderer that carries the component,
                    // along with the draw queue; a component added any other way has no queue. The
                    // first access also stores Screen.width if SCREEN_INITIAL_WIDTH is still 0.
                    GameObject g = new GameObject("UnityDirectRenderer");
                    instance = g.AddComponent<UnityDirectRenderer>();
                    instance.drawList = new List<SpriteWrapper>();
					if (GameState.SCREEN_INITIAL_WIDTH == 0){
						GameState.SCREEN_INITIAL_WIDTH = Screen.width;
					}
                }
                return instance;
            }
        }
    }
}
