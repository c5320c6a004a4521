/*
 * Wraps one drawable sprite in a 2D scene. It holds the texture and frame choice, position, size,
 * scaling, rotation, tint, up to two attached text labels and a tree of child sprites. Initialize
 * and reInitialize take frame rectangles and corner offsets from SpriteMaterialHelper, and image
 * sizes from a GraphicsMgr kept in a static field that every instance shares. Each frame, Update
 * advances time-based animation and facing, adds the sprite's offset to the parent's DrawPos to
 * get its own drawPos, and then recurses into the children. AddToRenderList queues sprites by
 * layer, and Draw culls against the viewport, fills RenderPosition and RotationCenter, and passes
 * the sprite to the Unity renderers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using Kingdoms.Unity.Game;
using Kingdoms.Unity.Helper;

namespace DXGraphics {
    /// <summary>
    /// Copy and Clone assign fields by reference, so a clone shares its source's children list,
    /// anim array, shield image, parent and attached text objects. Changing a label or adding a
    /// child through either one shows up in the other.
    /// </summary>
    public class SpriteWrapper {
        /// <summary>
        /// Values for Draw's calledfrom argument. Draw only tests for DRAW_ORIGIN_FAKE, which still
        /// computes RenderPosition and RotationCenter but skips the renderers; every other value
        /// draws normally.
        /// </summary>
        public const int DRAW_ORIGIN_FAKE = 0;
        public const int DRAW_ORIGIN_CLEAR = 1;
        public const int DRAW_ORIGIN_CLEAR_NOCENTRE = 2;
        public const int DRAW_ORIGIN_CHILDREN = 4;

        public int TroopType;
        public bool GreenTroop;
        public bool isStatic;
        public int previousSortRank;
        public float LastDrawnWidth;
        public float LastDrawnHeight;
        /// <summary>
        /// Nothing in this class sets these two flags. IsDirty reads them, and Copy does not carry
        /// them over, so a fresh clone always reports dirty.
        /// </summary>
        public bool IsInRenderList;
        public bool IsInSceneList;
        public bool isBackground;
        public bool isLoaded;
        public bool isDead;
        public mapSpritePoint MapPoint;
        public UnitySpriteWrapper UnityWrapper;
        public bool isShield;
        public float shieldScale;
        public ShieldImage ShieldImg;
        public bool OverrideRotation;
        public float RotationOverrideDelta;
        /// <summary>
        /// Update sets this to drawPos. Draw then overwrites it with the culled, centred top-left
        /// corner, or with drawPos while usedrawpos is set, before handing the sprite to a
        /// renderer.
        /// </summary>
        public PointF RenderPosition;
        /// <summary>
        /// Pivot for rotation relative to the sprite's corner, already multiplied by Scale. Draw
        /// resets it to zero whenever rotationAngle is zero.
        /// </summary>
        public PointF RotationCenter;
        /// <summary>
        /// Update sets this once a later frame differs from the one already stored (frameset guards
        /// the very first frame). Nothing in this class clears it, so the consumer must reset it.
        /// </summary>
        public bool framechanged;
        public bool frameset;
        public bool specialSourceRect;
        public bool IsMapSprite;
        /// <summary>
        /// Compared against the MAP_SPRITE_TYPE_* values. Terrain and both tree types make the
        /// Width getter scale by MAGIC_TILE_SCALE.
        /// </summary>
        public int mapSpriteType;
        public int mapX;
        public int mapY;
        public bool isShieldGlow;
        public bool isShieldDupe;
        public SpriteWrapper shieldGlow;

        private int tagID;
        /// <summary>
        /// Static, so every sprite uses whichever GraphicsMgr was passed to the most recent
        /// Initialize call. keepVisible, keepBounded, Draw and the re-initializers all depend on it
        /// being set.
        /// </summary>
        private static GraphicsMgr gfx;
        private SpriteWrapper parent;
        /// <summary>
        /// Stays null until the first AddChild. Every loop over it checks for null first.
        /// </summary>
        protected List<SpriteWrapper> children;
        /// <summary>
        /// When true, AddToRenderList skips the children and Draw draws them straight after the
        /// parent. drawChildrenTogetherAlways stops Initialize from resetting this flag to false.
        /// </summary>
        private bool drawChildrenTogether;
        private bool drawChildrenTogetherAlways;
        private bool bVisible;
        private bool bUseTransparency;
        /// <summary>
        /// Unscaled size of the current frame. AdjustScaling and Update derive the visible size
        /// from it according to scaleMode.
        /// </summary>
        private SizeF defaultSize;
        /// <summary>
        /// Frame size reported by SpriteMaterialHelper. Draw uses it for auto-centring and for the
        /// rotation pivot, and scaling never changes it.
        /// </summary>
        private SizeF originalSize;
        /// <summary>
        /// Per-frame offset supplied by SpriteMaterialHelper. Draw adds it, multiplied by Scale, to
        /// the render position.
        /// </summary>
        public PointF cornerOffset;
        private SizeF size;
        /// <summary>
        /// pos2d is the offset from the parent's draw position, or the screen position when there
        /// is no parent. drawPos is the absolute result Update computes from it.
        /// </summary>
        private PointF pos2d;
        private PointF drawPos;
        /// <summary>
        /// baseCenter is the unscaled centre that callers set. center is the copy AdjustScaling
        /// derives from it, scaled in mode 2 or for map sprites under retina scaling.
        /// </summary>
        private PointF baseCenter;
        public PointF center;
        private bool autoCentre;
        private float rotationAngle;
        /// <summary>
        /// Built on first use by the UVArea getter, and rebuilt by loadUVArea or
        /// initSpecialSourceRect.
        /// </summary>
        private UVArea uv_area;
        private bool m_animated;
        private int m_baseFrame;
        /// <summary>
        /// When not null, Update maps the loop index through this table to a frame offset instead
        /// of multiplying it by m_frameAdvance.
        /// </summary>
        private short[] m_animArray;
        private int m_currentFrameID;
        private int m_upDirectionOffset;
        private int m_currentFacing;
        /// <summary>
        /// Time stamp, from DXTimer.GetCurrentMillisecondsDec, at which the current animation loop
        /// started. Elapsed frames are measured from here.
        /// </summary>
        private decimal m_lastTime;
        private bool m_antiClockwiseDirections;
        private bool pixelAligned;
        private int scaleMode;
        private int layer;
        /// <summary>
        /// Marks a child added with AddChildAsLast. AddChild inserts new children before a keepLast
        /// child that sits at the end of the list.
        /// </summary>
        private bool keepLast;
        private Color clColor;
        /// <summary>
        /// Set to true by every ColorToUse assignment, including the one in the constructor. This
        /// class never clears it.
        /// </summary>
        private bool colorChanged;
        private Rectangle sourceRect;
        private SpriteText attachedText1;
        private SpriteText attachedText2;
        private const float MAGIC_TILE_SCALE = 1.421875f;
        private bool polySprite;
        /// <summary>
        /// Pixels taken off the width of every frame rectangle loaded by SpriteNo, Initialize and
        /// loadUVArea.
        /// </summary>
        private int fakeWidthShrink;
        /// <summary>
        /// 180/π, used by getFacing to turn Math.Atan radians into degrees.
        /// </summary>
        private const double RAD2DEG = 57.2957795;
        private const double DEG2RAD = 0.0174533;

        public bool IsNew = true;
        /// <summary>
        /// -1 means no texture. Draw skips any negative ID, and Initialize returns after storing
        /// gfx when the ID is -1.
        /// </summary>
        private int textureID = -1;
        private Vector3DX pos = new Vector3DX();
        private int m_numAnimFrames = 1;
        private int m_frameAdvance = 1;
        private int m_frameRate = 25;
        private int m_numDirections = 1;
        private float m_scaleX = 1f;
        private float m_scaleY = 1f;
        /// <summary>
        /// -2 cannot match any texture or sprite number passed in, including -1, so the first
        /// Initialize or reInitializeSpecial call is never skipped.
        /// </summary>
        private int lastTextureID = -2;
        private int lastSpriteID = -2;
        public string DebugString = string.Empty;
        /// <summary>
        /// Scratch values reused by each Draw call instead of being allocated each time.
        /// </summary>
        private PointF renderPos = PointF.Empty;
        private PointF rotCentre = PointF.Empty;

        /// <summary>
        /// Values that mapSpriteType and the Width getter compare against.
        /// </summary>
        public static int MAP_SPRITE_TYPE_NONE = 0;
        public static int MAP_SPRITE_TYPE_TERRAIN = 1;
        public static int MAP_SPRITE_TYPE_TREE = 2;
        public static int MAP_SPRITE_TYPE_MAPVILLAGE = 4;
        public static int MAP_SPRITE_TYPE_MAPGLOW = 5;
        public static int MAP_SPRITE_TYPE_MAPPLAGUE = 6;
        public static int MAP_SPRITE_TYPE_MAPFLAGS = 7;
        public static int MAP_SPRITE_TYPE_TREE2 = 8;
        public static int MAP_SPRITE_TYPE_ARMY0 = 9;
        public static int MAP_SPRITE_TYPE_ARMY1 = 10;
        public static int MAP_SPRITE_TYPE_ARMY2 = 11;
        public static int MAP_SPRITE_TYPE_ARMY3 = 12;
        public static int MAP_SPRITE_TYPE_ARMY4 = 13;
        public static int MAP_SPRITE_TYPE_ARMY5 = 14;
        public static int MAP_SPRITE_TYPE_PERSON0 = 15;
        public static int MAP_SPRITE_TYPE_PERSON1 = 16;
        public static int MAP_SPRITE_TYPE_PERSON2 = 17;
        public static int MAP_SPRITE_TYPE_PERSON3 = 18;
        public static int MAP_SPRITE_TYPE_PERSON4 = 19;
        public static int MAP_SPRITE_TYPE_PERSON5 = 20;
        public static int MAP_SPRITE_TYPE_TRADER0 = 21;
        public static int MAP_SPRITE_TYPE_TRADER1 = 22;
        public static int MAP_SPRITE_TYPE_TRADER2 = 23;
        public static int MAP_SPRITE_TYPE_SHIELD0 = 24;
        public static int MAP_SPRITE_TYPE_SHIELD1 = 25;
        public static int MAP_SPRITE_TYPE_CASTLEPIECE = 26;
        public static int MAP_SPRITE_TYPE_CASTLETROOP = 27;
        /// <summary>
        /// When true, keepBounded lets the sprite's edge sit up to 150 pixels inside the viewport.
        /// </summary>
        public static bool borderVisible = false;
        private static Random commonRand = new Random();
        /// <summary>
        /// When true, Draw sends the plain drawPos as RenderPosition, without corner offset or
        /// centring.
        /// </summary>
        public static bool usedrawpos = false;

        /// <summary>
        /// Assigning ColorToUse sets colorChanged, so every new sprite starts with HasColourChanged
        /// true and a white tint.
        /// </summary>
        public SpriteWrapper() {
            bVisible = true;
            bUseTransparency = true;
            ColorToUse = ARGBColors.White;
        }

        /// <summary>
        /// True only when a shield image exists, has a Unity texture, and reports that its texture
        /// changed.
        /// </summary>
        public bool IsDrawableShield {
            get {
                return ShieldImg != null && ShieldImg.UnityTexture2D != null && ShieldImg.TextureChanged;
            }
        }

        public string getAnimationDebug() {
            return "Frameskip: " + m_frameAdvance.ToString() + "  Directions: " + m_numDirections.ToString();
        }

        /// <summary>
        /// Also forces the sprite visible. mapX and mapY are stored here but not read anywhere else
        /// in this class.
        /// </summary>
        public void SetMapSprite(int type, int x, int y) {
            Visible = true;
            IsMapSprite = true;
            mapSpriteType = type;
            mapX = x;
            mapY = y;
        }

        /// <summary>
        /// Shallow copy of nearly all state, without Initialize: reference fields are shared, not
        /// duplicated. The render-list flags, UnityWrapper and DebugString are left as they are on
        /// the target.
        /// </summary>
        public static void Copy(SpriteWrapper source, SpriteWrapper target) {
            target.isDead = source.isDead;
            target.previousSortRank = source.previousSortRank;
            target.GreenTroop = source.GreenTroop;
            target.TroopType = source.TroopType;
            target.drawChildrenTogetherAlways = source.drawChildrenTogetherAlways;
            target.isShieldDupe = source.isShieldDupe;
            target.shieldGlow = source.shieldGlow;
            target.isShieldGlow = source.isShieldGlow;
            target.LastDrawnWidth = source.LastDrawnWidth;
            target.LastDrawnHeight = source.LastDrawnHeight;
            target.isStatic = source.isStatic;
            target.isLoaded = source.isLoaded;
            target.MapPoint = source.MapPoint;
            target.mapSpriteType = source.mapSpriteType;
            target.isShield = source.isShield;
            target.shieldScale = source.shieldScale;
            target.ShieldImg = source.ShieldImg;
            target.autoCentre = source.autoCentre;
            target.BaseCenter = source.BaseCenter;
            target.bUseTransparency = source.bUseTransparency;
            target.bVisible = source.bVisible;
            target.center = source.center;
            target.children = source.children;
            target.clColor = source.clColor;
            target.colorChanged = source.colorChanged;
            target.cornerOffset = source.cornerOffset;
            target.defaultSize = source.defaultSize;
            target.drawChildrenTogether = source.drawChildrenTogether;
            target.drawPos = source.drawPos;
            target.RenderPosition = source.RenderPosition;
            target.fakeWidthShrink = source.fakeWidthShrink;
            target.IsMapSprite = source.IsMapSprite;
            target.keepLast = source.keepLast;
            target.layer = source.layer;
            target.m_animArray = source.m_animArray;
            target.m_animated = source.m_animated;
            target.m_antiClockwiseDirections = source.m_antiClockwiseDirections;
            target.attachedText1 = source.attachedText1;
            target.attachedText2 = source.attachedText2;
            target.m_baseFrame = source.m_baseFrame;
            target.m_currentFacing = source.m_currentFacing;
            target.m_currentFrameID = source.m_currentFrameID;
            target.m_frameAdvance = source.m_frameAdvance;
            target.m_frameRate = source.m_frameRate;
            target.m_lastTime = source.m_lastTime;
            target.m_numAnimFrames = source.m_numAnimFrames;
            target.m_numDirections = source.m_numDirections;
            target.m_scaleX = source.m_scaleX;
            target.m_scaleY = source.m_scaleY;
            target.m_upDirectionOffset = source.m_upDirectionOffset;
            target.originalSize = source.originalSize;
            target.parent = source.parent;
            target.pixelAligned = source.pixelAligned;
            target.polySprite = source.polySprite;
            target.pos = source.pos;
            target.pos2d = source.pos2d;
            target.rotationAngle = source.rotationAngle;
            target.scaleMode = source.scaleMode;
            target.size = source.size;
            target.sourceRect = source.sourceRect;
            target.tagID = source.tagID;
            target.textureID = source.textureID;
            target.mapSpriteType = source.mapSpriteType;
            target.mapX = source.mapX;
            target.mapY = source.mapY;
            target.uv_area = source.uv_area;
            target.RotationCenter = source.RotationCenter;
        }

        /// <summary>
        /// A sprite counts as clean only when it is static, loaded, not dead and present in both
        /// the scene list and the render list. Any one failing condition makes it dirty.
        /// </summary>
        public bool IsDirty() {
            return isDead || !isStatic || !isLoaded || !IsInSceneList || !IsInRenderList;
        }

        /// <summary>
        /// Used by UnityDraw to give the direct renderer a snapshot of a map sprite's state at draw
        /// time.
        /// </summary>
        public SpriteWrapper Clone() {
            SpriteWrapper copy = new SpriteWrapper();
            Copy(this, copy);
            return copy;
        }

        public SpriteWrapper Parent {
            get { return parent; }
        }

        public float CornerOffsetX {
            get { return cornerOffset.X; }
        }

        public float CornerOffsetY {
            get { return cornerOffset.Y; }
        }

        /// <summary>
        /// Adds the tag offset that SpriteMaterialHelper gives for this texture and tag to the base
        /// frame. For example, base 3 with offset 100 gives 103.
        /// </summary>
        public int BaseFrameID {
            get { return m_baseFrame + SpriteMaterialHelper.Instance.getTagID(textureID, tagID); }
        }

        /// <summary>
        /// Animated sprites report the frame Update last chose. Static sprites report the base
        /// frame.
        /// </summary>
        public int ActualCurrentFrameID {
            get {
                if (isAnimated)
                    return CurrentFramID;
                return BaseFrameID;
            }
        }

        public int CurrentFramID {
            get { return m_currentFrameID + SpriteMaterialHelper.Instance.getTagID(textureID, tagID); }
        }

        public int Layer {
            get { return layer; }
            set { layer = value; }
        }

        /// <summary>
        /// Setting this marks the rectangle as special, so loadUVArea builds UVs from it instead of
        /// from frame data.
        /// </summary>
        public Rectangle SourceRectangle {
            get { return sourceRect; }
            set {
                specialSourceRect = true;
                sourceRect = value;
                AdjustScaling();
            }
        }

        /// <summary>
        /// Setting an explicit size switches to scaleMode 1. Further scale changes then leave size
        /// alone unless retina map scaling applies.
        /// </summary>
        public SizeF Size {
            get { return size; }
            set {
                size = value;
                scaleMode = 1;
                AdjustScaling();
            }
        }

        public bool isAnimated {
            get { return m_animated; }
        }

        public int AnimCount {
            get {
                if (m_animArray != null)
                    return m_animArray.Length;
                return 0;
            }
        }

        /// <summary>
        /// Terrain and tree map sprites report their stored width multiplied by MAGIC_TILE_SCALE,
        /// so a stored 64 reads back as 91. The setter stores the raw value.
        /// </summary>
        public float Width {
            get {
                if (mapSpriteType == MAP_SPRITE_TYPE_TERRAIN || mapSpriteType == MAP_SPRITE_TYPE_TREE || mapSpriteType == MAP_SPRITE_TYPE_TREE2)
                    return size.Width * MAGIC_TILE_SCALE;
                return size.Width;
            }
            set {
                size.Width = value;
                scaleMode = 1;
                AdjustScaling();
            }
        }

        public float Height {
            get {
                if (mapSpriteType == MAP_SPRITE_TYPE_TERRAIN || mapSpriteType == MAP_SPRITE_TYPE_TREE || mapSpriteType == MAP_SPRITE_TYPE_TREE2)
                    return size.Width * MAGIC_TILE_SCALE;
                return size.Height;
            }
            set {
                size.Height = value;
                scaleMode = 1;
                AdjustScaling();
            }
        }

        /// <summary>
        /// pos and pos2d are kept in step. Code that changes only pos2d, such as keepVisible or
        /// keepBounded, needs fixup2DPos afterwards.
        /// </summary>
        public float PosX {
            get { return pos.X; }
            set {
                pos.X = value;
                pos2d.X = value;
            }
        }

        public float PosY {
            get { return pos.Y; }
            set {
                pos.Y = value;
                pos2d.Y = value;
            }
        }

        /// <summary>
        /// Shifts the 3D and 2D positions by the same whole-pixel amount.
        /// </summary>
        public void move(int dx, int dy) {
            pos.X += dx;
            pos.Y += dy;
            pos2d.X += dx;
            pos2d.Y += dy;
        }

        /// <summary>
        /// Copies pos2d back into pos through the setters, after methods that only adjust pos2d.
        /// </summary>
        public void fixup2DPos() {
            PosY = pos2d.Y;
            PosX = pos2d.X;
        }

        public PointF DrawPos {
            get { return drawPos; }
        }

        /// <summary>
        /// The getter returns the unscaled BaseCenter, not the scaled center. The setter turns
        /// auto-centring off and re-derives center.
        /// </summary>
        public PointF Center {
            get { return BaseCenter; }
            set {
                autoCentre = false;
                BaseCenter = value;
                AdjustScaling();
            }
        }

        public bool AutoCentre {
            get { return autoCentre; }
            set { autoCentre = value; }
        }

        public float RotationAngle {
            get { return rotationAngle; }
            set { rotationAngle = value; }
        }

        public bool Visible {
            get { return bVisible; }
            set { bVisible = value; }
        }

        public bool UseTransparency {
            get { return bUseTransparency; }
            set { bUseTransparency = value; }
        }

        /// <summary>
        /// Moving from a valid ID to a negative one throws. Setting the same ID does nothing. Any
        /// other change re-initializes with the current base frame and keeps the position and
        /// centres.
        /// </summary>
        public int TextureID {
            get { return textureID; }
            set {
                if (value < 0 && textureID >= 0)
                    throw new ArgumentException("Something tried to set a sprite's texture ID from " + textureID + "to -1");
                if (textureID != value) {
                    textureID = value;
                    reInitialize(textureID, m_baseFrame);
                }
            }
        }

        public void loadUVArea() {
            loadUVArea(-1);
        }

        /// <summary>
        /// Converts the source rectangle's pixel edges to texture coordinates by dividing by 2048.
        /// For example, a left edge of 512 gives TU1 0.25.
        /// </summary>
        public void initSpecialSourceRect() {
            uv_area = new UVArea();
            uv_area.height = (short)size.Height;
            uv_area.width = (short)size.Width;
            uv_area.TU1 = sourceRect.Left / 2048f;
            uv_area.TV1 = sourceRect.Top / 2048f;
            uv_area.TU2 = sourceRect.Right / 2048f;
            uv_area.TV2 = sourceRect.Bottom / 2048f;
        }

        /// <summary>
        /// Only the sign of frame matters: a negative value looks up BaseFrameID, and any other
        /// value looks up CurrentFramID.
        /// </summary>
        public void loadUVArea(int frame) {
            if (specialSourceRect) {
                initSpecialSourceRect();
                return;
            }
            UVArea area;
            if (frame < 0)
                area = SpriteMaterialHelper.Instance.getUVAreaForSpriteFrame(textureID, BaseFrameID);
            else
                area = SpriteMaterialHelper.Instance.getUVAreaForSpriteFrame(textureID, CurrentFramID);
            // Found frame data replaces the source rectangle, size and default size, applies the
            // width shrink, and re-runs scaling.
            if (area != null) {
                sourceRect = new Rectangle((int)area.xCorner, (int)area.yCorner, (int)area.width, (int)area.height);
                sourceRect.Width -= fakeWidthShrink;
                size.Width = area.width - fakeWidthShrink;
                size.Height = area.height;
                defaultSize = size;
                AdjustScaling();
                uv_area = area;
            } else {
                uv_area = new UVArea();
                uv_area.height = (short)size.Height;
                uv_area.width = (short)size.Width;
                uv_area.TU1 = 0f;
                uv_area.TV1 = 0f;
                uv_area.TU2 = 1f;
                uv_area.TV2 = 1f;
                // These limits equal 1600/2048 and 1200/2048, the same divisor that
                // initSpecialSourceRect uses.
                if (size.Width == 1600f && size.Height == 1200f) {
                    uv_area.TU2 = 0.78125f;
                    uv_area.TV2 = 0.5859375f;
                }
                // A 1600 by 800 sprite with no frame data is collapsed to zero size.
                if (size.Width == 1600f && size.Height == 800f)
                    size = new SizeF(0f, 0f);
            }
        }

        /// <summary>
        /// Loads UVs for the base frame on first access.
        /// </summary>
        public UVArea UVArea {
            get {
                if (uv_area == null)
                    loadUVArea();
                return uv_area;
            }
        }

        /// <summary>
        /// Reloads rectangle, offset and sizes for the new frame if SpriteMaterialHelper has data
        /// for it, and always stops animation.
        /// </summary>
        public int SpriteNo {
            get { return m_baseFrame; }
            set {
                m_baseFrame = value;
                if (SpriteMaterialHelper.Instance.GetSpriteXYdata(textureID, tagID, m_baseFrame, out sourceRect, out cornerOffset, out originalSize)) {
                    sourceRect.Width -= fakeWidthShrink;
                    size.Width = sourceRect.Width;
                    size.Height = sourceRect.Height;
                    defaultSize = size;
                    AdjustScaling();
                }
                m_animated = false;
            }
        }

        public bool PixelAlign {
            get { return pixelAligned; }
            set { pixelAligned = value; }
        }

        public bool HasColourChanged {
            get { return colorChanged; }
        }

        /// <summary>
        /// Every assignment sets colorChanged, even if the colour is unchanged.
        /// </summary>
        public Color ColorToUse {
            get { return clColor; }
            set {
                colorChanged = true;
                clColor = value;
            }
        }

        public int Facing {
            get { return m_currentFacing; }
            set { m_currentFacing = value; }
        }

        /// <summary>
        /// For map sprites under retina scaling, all three getters multiply by RetinaScaleFactor.
        /// Setters store the raw factor, so reading back can differ from what was written.
        /// </summary>
        public float Scale {
            get {
                if (GameState.USE_RETINA_SCALE && IsMapSprite)
                    return m_scaleX * GameState.getInstance().RetinaScaleFactor;
                return m_scaleX;
            }
            set {
                m_scaleX = value;
                m_scaleY = value;
                scaleMode = 2;
                AdjustScaling();
            }
        }

        public float ScaleX {
            get {
                if (GameState.USE_RETINA_SCALE && IsMapSprite)
                    return m_scaleX * GameState.getInstance().RetinaScaleFactor;
                return m_scaleX;
            }
            set {
                m_scaleX = value;
                scaleMode = 2;
                AdjustScaling();
            }
        }

        public float ScaleY {
            get {
                if (GameState.USE_RETINA_SCALE && IsMapSprite)
                    return m_scaleY * GameState.getInstance().RetinaScaleFactor;
                return m_scaleY;
            }
            set {
                m_scaleY = value;
                scaleMode = 2;
                AdjustScaling();
            }
        }

        public bool DrawChildrenWithParent {
            get { return drawChildrenTogether; }
            set { drawChildrenTogether = value; }
        }

        /// <summary>
        /// The getter is the same as DrawChildrenWithParent. Any assignment, even false, also sets
        /// the always flag, which stops Initialize from resetting the value.
        /// </summary>
        public bool ForceDrawChildrenWithParent {
            get { return drawChildrenTogether; }
            set {
                drawChildrenTogether = value;
                drawChildrenTogetherAlways = true;
            }
        }

        /// <summary>
        /// Mode 0 restores the frame's own size and base centre. For map sprites under retina
        /// scaling, those are multiplied by the scale.
        /// </summary>
        public void defaultScaling() {
            scaleMode = 0;
            AdjustScaling();
        }

        public void clearText() {
            attachedText1 = null;
        }

        /// <summary>
        /// Adds value to the alpha and clamps the result to 0 to 255, keeping RGB. Alpha 250 with
        /// value 20 gives 255.
        /// </summary>
        public void changeAlpha(int value) {
            int alpha = Math.Max(Math.Min(ColorToUse.A + value, 255), 0);
            ColorToUse = Color.FromArgb(alpha, ColorToUse.R, ColorToUse.G, ColorToUse.B);
        }

        public string getText() {
            if (attachedText1 != null)
                return attachedText1.m_attachedText;
            return string.Empty;
        }

        public string getSecondText() {
            if (attachedText2 != null)
                return attachedText2.m_attachedText;
            return string.Empty;
        }

        public void changeText(string text) {
            if (attachedText1 != null)
                attachedText1.m_attachedText = text;
        }

        /// <summary>
        /// A label counts only if it has non-empty text and a non-zero alpha. Draw uses this check
        /// to decide whether to restart sprite batching.
        /// </summary>
        public bool checkTextExists() {
            if (attachedText1 != null)
                return attachedText1.m_attachedText.Length > 0 && attachedText1.m_attachedTextColor.A > 0;
            return false;
        }

        /// <summary>
        /// Reuses an existing first label if there is one, overwriting all of its settings. This
        /// overload copies the integer offset into the float offset.
        /// </summary>
        public void attachText(string text, Point offset, Color col, bool centered, bool keepVisible) {
            if (attachedText1 == null)
                attachedText1 = new SpriteText();
            attachedText1.m_attachedText = text;
            attachedText1.m_attachedTextOffset.X = offset.X;
            attachedText1.m_attachedTextOffset.Y = offset.Y;
            attachedText1.m_attachedTextColor = col;
            attachedText1.m_attachedTextCentered = centered;
            attachedText1.m_attackedTextKeepVisible = keepVisible;
        }

        public void attachText(string text, PointF offset, Color col, bool centered, bool keepVisible) {
            if (attachedText1 == null)
                attachedText1 = new SpriteText();
            attachedText1.m_attachedText = text;
            attachedText1.m_attachedTextOffset = offset;
            attachedText1.m_attachedTextColor = col;
            attachedText1.m_attachedTextCentered = centered;
            attachedText1.m_attackedTextKeepVisible = keepVisible;
        }

        /// <summary>
        /// Does nothing when no first label is attached. The second-label methods below follow the
        /// same rules on attachedText2.
        /// </summary>
        public void moveText(int dX, int dY) {
            if (attachedText1 != null) {
                attachedText1.m_attachedTextOffset.X += dX;
                attachedText1.m_attachedTextOffset.Y += dY;
            }
        }

        public void moveText(float dX, float dY) {
            if (attachedText1 != null) {
                attachedText1.m_attachedTextOffset.X += dX;
                attachedText1.m_attachedTextOffset.Y += dY;
            }
        }

        public void changeTextAlpha(int value) {
            if (attachedText1 != null) {
                int alpha = Math.Max(Math.Min(attachedText1.m_attachedTextColor.A + value, 255), 0);
                attachedText1.m_attachedTextColor = Color.FromArgb(alpha, attachedText1.m_attachedTextColor.R, attachedText1.m_attachedTextColor.G, attachedText1.m_attachedTextColor.B);
            }
        }

        public void clearSecondText() {
            attachedText2 = null;
        }

        public void changeSecondText(string text) {
            if (attachedText2 != null)
                attachedText2.m_attachedText = text;
        }

        public void attachSecondText(string text, PointF offset, Color col, bool centered, bool keepVisible) {
            if (attachedText2 == null)
                attachedText2 = new SpriteText();
            attachedText2.m_attachedText = text;
            attachedText2.m_attachedTextOffset = offset;
            attachedText2.m_attachedTextColor = col;
            attachedText2.m_attachedTextCentered = centered;
            attachedText2.m_attackedTextKeepVisible = keepVisible;
        }

        public void attachSecondText(string text, Point offset, Color col, bool centered, bool keepVisible) {
            if (attachedText2 == null)
                attachedText2 = new SpriteText();
            attachedText2.m_attachedText = text;
            attachedText2.m_attachedTextOffset.X = offset.X;
            attachedText2.m_attachedTextOffset.Y = offset.Y;
            attachedText2.m_attachedTextColor = col;
            attachedText2.m_attachedTextCentered = centered;
            attachedText2.m_attackedTextKeepVisible = keepVisible;
        }

        public void moveSecondText(int dX, int dY) {
            if (attachedText2 != null) {
                attachedText2.m_attachedTextOffset.X += dX;
                attachedText2.m_attachedTextOffset.Y += dY;
            }
        }

        public void moveSecondText(float dX, float dY) {
            if (attachedText2 != null) {
                attachedText2.m_attachedTextOffset.X += dX;
                attachedText2.m_attachedTextOffset.Y += dY;
            }
        }

        public void changeSecondTextAlpha(int value) {
            if (attachedText2 != null) {
                int alpha = Math.Max(Math.Min(attachedText2.m_attachedTextColor.A + value, 255), 0);
                attachedText2.m_attachedTextColor = Color.FromArgb(alpha, attachedText2.m_attachedTextColor.R, attachedText2.m_attachedTextColor.G, attachedText2.m_attachedTextColor.B);
            }
        }

        public bool checkSecondTextExists() {
            if (attachedText2 != null)
                return attachedText2.m_attachedText.Length > 0 && attachedText2.m_attachedTextColor.A > 0;
            return false;
        }

        public bool PolySprite {
            get { return polySprite; }
            set { polySprite = value; }
        }

        public int FakeWidthShrink {
            get { return fakeWidthShrink; }
            set { fakeWidthShrink = value; }
        }

        public PointF BaseCenter {
            get { return baseCenter; }
            set { baseCenter = value; }
        }

        /// <summary>
        /// scaleMode 0 is default size, 1 is an explicit size and 2 is scale factors. Modes 0 and 1
        /// scale only for map sprites under retina scaling. Mode 2 multiplies defaultSize and
        /// BaseCenter by ScaleX and ScaleY, so a 64-wide frame at scale 2 becomes 128.
        /// </summary>
        private void AdjustScaling() {
            switch (scaleMode) {
                case 0:
                    if (GameState.USE_RETINA_SCALE && IsMapSprite) {
                        size.Width = defaultSize.Width * ScaleX;
                        size.Height = defaultSize.Height * ScaleY;
                        center.X = BaseCenter.X * ScaleX;
                        center.Y = BaseCenter.Y * ScaleY;
                    } else {
                        size = defaultSize;
                        center = BaseCenter;
                    }
                    break;
                // An explicit size keeps the size the caller set and only resets the centre,
                // unless retina map scaling applies.
                case 1:
                    center = BaseCenter;
                    if (GameState.USE_RETINA_SCALE && IsMapSprite) {
                        size.Width = defaultSize.Width * ScaleX;
                        size.Height = defaultSize.Height * ScaleY;
                        center.X = BaseCenter.X * ScaleX;
                        center.Y = BaseCenter.Y * ScaleY;
                    }
                    break;
                case 2:
                    size.Width = defaultSize.Width * ScaleX;
                    size.Height = defaultSize.Height * ScaleY;
                    center.X = BaseCenter.X * ScaleX;
                    center.Y = BaseCenter.Y * ScaleY;
                    break;
                // Any other mode is logged and changes nothing.
                default:
                    LogHelper.Log(LogHelper.LogLevel.ERROR, "Adjust scaling defaulting " + scaleMode.ToString(), null, true);
                    break;
            }
        }

        /// <summary>
        /// Trims 4 pixels from every side of the source rectangle on each call. A 100 by 100
        /// rectangle at (0,0) becomes 92 by 92 at (4,4).
        /// </summary>
        public void specialWorldMap() {
            sourceRect = new Rectangle(sourceRect.X + 4, sourceRect.Y + 4, sourceRect.Width - 8, sourceRect.Height - 8);
        }

        /// <summary>
        /// Switches to explicit-size mode without calling AdjustScaling. Under 18 pixels, the size
        /// grows by 5% and 2 pixels are trimmed per side; under 24 pixels, it grows 5% with 1
        /// trimmed. For example, 16 becomes 16.8 with a rectangle 4 pixels narrower.
        /// </summary>
        public void specialTileScaleAdjust(float xSize, float ySize) {
            scaleMode = 1;
            if (xSize < 18f) {
                size.Width = xSize * 1.05f;
                size.Height = ySize * 1.05f;
                sourceRect = new Rectangle(sourceRect.X + 2, sourceRect.Y + 2, sourceRect.Width - 4, sourceRect.Height - 4);
            } else if (xSize < 24f) {
                size.Width = xSize * 1.05f;
                size.Height = ySize * 1.05f;
                sourceRect = new Rectangle(sourceRect.X + 1, sourceRect.Y + 1, sourceRect.Width - 2, sourceRect.Height - 2);
            } else {
                size.Width = xSize;
                size.Height = ySize;
            }
        }

        /// <summary>
        /// Root sprites only. Clamps pos2d so at least one pixel stays on screen. With an 800-wide
        /// screen and a 100-wide sprite, X 900 becomes 799 and X -150 becomes -99.
        /// </summary>
        public void keepVisible() {
            if (parent == null) {
                int screenWidth = gfx.Width;
                int screenHeight = gfx.Height;
                if (pos2d.X >= screenWidth)
                    pos2d.X = screenWidth - 1;
                else if (pos2d.X + size.Width < 0f)
                    pos2d.X = -size.Width + 1f;
                if (pos2d.Y >= screenHeight)
                    pos2d.Y = screenHeight - 1;
                else if (pos2d.Y + size.Height < 0f)
                    pos2d.Y = -size.Height + 1f;
            }
        }

        public void keepBounded() {
            keepBounded(1f);
        }

        /// <summary>
        /// Root sprites only. viewRect is the visible area expressed in sprite coordinates. A
        /// sprite that fits the scaled viewport is centred; a larger one is pushed back so no gap
        /// wider than the border opens at either edge.
        /// </summary>
        public void keepBounded(float scalingFactor) {
            if (parent == null) {
                int viewWidth = (int)(gfx.ViewportWidth / scalingFactor);
                int viewHeight = (int)(gfx.ViewportHeight / scalingFactor);
                float offsetY = 0f;
                float offsetX = 0f;
                // With a non-unit factor, the viewport is measured from its middle, so half the
                // scaled view is added as an offset.
                if (scalingFactor != 1f) {
                    offsetY = viewHeight / 2;
                    offsetX = viewWidth / 2;
                }
                UnityEngine.Rect viewRect = new UnityEngine.Rect(-pos2d.X + offsetX, -pos2d.Y + offsetY, viewWidth, viewHeight);
                int border = 0;
                if (borderVisible)
                    border = 150;
                SizeF spareSize = new SizeF(viewWidth - size.Width, viewHeight - size.Height);
                PointF centredPos = new PointF(spareSize.Width / 2f, spareSize.Height / 2f);
                // Example at factor 1 with no border, an 800 view and a 1200 sprite: X 50 becomes
                // 0 because the left edge would show a gap, and X -500 becomes -400 because the
                // right edge would.
                if (viewRect.width >= size.Width * scalingFactor) {
                    pos2d.X = centredPos.X;
                } else {
                    if (viewRect.xMin < -border)
                        pos2d.X = border + offsetX;
                    if (viewRect.xMax > size.Width + border)
                        pos2d.X = spareSize.Width - border + offsetX;
                }
                if (viewRect.height >= size.Height * scalingFactor) {
                    pos2d.Y = centredPos.Y;
                } else {
                    if (viewRect.yMin < -border)
                        pos2d.Y = border + offsetY;
                    if (viewRect.yMax > size.Height + border)
                        pos2d.Y = spareSize.Height - border + offsetY;
                }
            }
        }

        public void centreSmallerSprite() {
            centreSmallerSprite(1f);
        }

        /// <summary>
        /// Tests against the viewport divided by scalingFactor but centres using the full viewport.
        /// With an 800 viewport and a 600 sprite, X becomes 100.
        /// </summary>
        public void centreSmallerSprite(float scalingFactor) {
            if (parent == null) {
                int viewWidth = (int)(gfx.ViewportWidth / scalingFactor);
                int viewHeight = (int)(gfx.ViewportHeight / scalingFactor);
                if (size.Width < viewWidth)
                    pos2d.X = (gfx.ViewportWidth - size.Width) / 2f;
                if (size.Height < viewHeight)
                    pos2d.Y = (gfx.ViewportHeight - size.Height) / 2f;
            }
        }

        /// <summary>
        /// Initialize resets position and centres to zero, so this method saves and restores them
        /// around the call.
        /// </summary>
        public void reInitialize(int texID, int spriteNo) {
            m_baseFrame = spriteNo;
            textureID = texID;
            Vector3DX savedPos = pos;
            PointF savedPos2d = pos2d;
            PointF savedCenter = center;
            PointF savedBaseCenter = BaseCenter;
            Initialize(gfx);
            pos = savedPos;
            pos2d = savedPos2d;
            BaseCenter = savedBaseCenter;
            center = savedCenter;
        }

        /// <summary>
        /// Same as reInitialize but also keeps the tint, and returns early if this texture and
        /// sprite pair was the last one initialized.
        /// </summary>
        public void reInitializeSpecial(int texID, int SpriteNo) {
            if (lastTextureID == texID && lastSpriteID == SpriteNo)
                return;
            m_baseFrame = SpriteNo;
            textureID = texID;
            Vector3DX savedPos = pos;
            PointF savedPos2d = pos2d;
            PointF savedCenter = center;
            PointF savedBaseCenter = BaseCenter;
            Color savedColor = ColorToUse;
            Initialize(gfx);
            pos = savedPos;
            pos2d = savedPos2d;
            BaseCenter = savedBaseCenter;
            center = savedCenter;
            ColorToUse = savedColor;
        }

        /// <summary>
        /// Updates only the stored sizes. size and center stay as they are until AdjustScaling or
        /// Update runs.
        /// </summary>
        public void resetDefaultSize(SizeF s) {
            defaultSize = s;
            originalSize = s;
        }

        /// <summary>
        /// A negative ID is logged but still processed. Repeating the last texture and sprite pair
        /// returns without resetting animation.
        /// </summary>
        public void Initialize(GraphicsMgr newGFX, int texID, int SpriteNo) {
            if (texID < 0)
                LogHelper.Log(LogHelper.LogLevel.ERROR, "Trying to init sprite " + SpriteNo.ToString() + " with invalid texID " + texID.ToString(), null, true);
            if (lastTextureID == texID && lastSpriteID == SpriteNo)
                return;
            m_animated = false;
            m_baseFrame = SpriteNo;
            textureID = texID;
            Initialize(newGFX);
        }

        /// <summary>
        /// Records the pair first, so later duplicate calls are skipped even when this call returns
        /// early or fails.
        /// </summary>
        public void Initialize(GraphicsMgr newGFX) {
            lastSpriteID = m_baseFrame;
            lastTextureID = textureID;
            try {
                if (newGFX == null)
                    return;
                // Replaces the static GraphicsMgr for every sprite, not only this one.
                gfx = newGFX;
                if (textureID == -1)
                    return;
                gfx.getSpriteLoader(textureID, ref tagID);
                pos = new Vector3DX(0f, 0f, 0f);
                pos2d = new PointF(0f, 0f);
                center = new PointF(0f, 0f);
                BaseCenter = center;
                KingdomsUnity.UnityHelpers.DXClasses.ImageInformation imageInfo = gfx.getImageInfo(textureID);
                if (imageInfo == null)
                    throw new Exception("getImageInfo returned null");
                // Starts from the whole image size. Per-frame data below overrides it when
                // SpriteMaterialHelper has an entry for the base frame.
                sourceRect = new Rectangle(0, 0, imageInfo.Width, imageInfo.Height);
                size = new SizeF(imageInfo.Width, imageInfo.Height);
                defaultSize = size;
                // Unless forced, children stop drawing with the parent after each initialize.
                if (!drawChildrenTogetherAlways)
                    DrawChildrenWithParent = false;
                if (SpriteMaterialHelper.Instance.GetSpriteXYdata(textureID, tagID, m_baseFrame, out sourceRect, out cornerOffset, out originalSize)) {
                    sourceRect.Width -= fakeWidthShrink;
                    size.Width = sourceRect.Width;
                    size.Height = sourceRect.Height;
                    defaultSize = size;
                }
            } catch (Exception ex) {
                UnityEngine.Debug.LogError("SpriteWrapper problem in init because of: " + ex.Message + "textureID : " + textureID.ToString() + " tagID : " + tagID.ToString());
            }
        }

        /// <summary>
        /// Frame i of the loop shows sprite baseFrameID + i × frameSkip (plus direction). A facing
        /// outside frameSkip is reset to 0, because directions are added within each step.
        /// </summary>
        public void initAnim(int baseFrameID, int numFrames, int frameSkip, int frameTime) {
            m_baseFrame = baseFrameID;
            m_numAnimFrames = numFrames;
            m_frameAdvance = frameSkip;
            m_frameRate = frameTime;
            m_lastTime = DXTimer.GetCurrentMillisecondsDec();
            m_animated = true;
            m_animArray = null;
            if (m_currentFacing >= frameSkip)
                m_currentFacing = 0;
        }

        /// <summary>
        /// Plays the table entries as frame offsets from base 0, one step per entry, and resets the
        /// facing.
        /// </summary>
        public void initAnim(short[] animArray, int frameTime) {
            m_baseFrame = 0;
            m_frameAdvance = 1;
            m_frameRate = frameTime;
            m_lastTime = DXTimer.GetCurrentMillisecondsDec();
            m_animated = true;
            m_animArray = animArray;
            m_numAnimFrames = animArray.Length;
            m_currentFacing = 0;
        }

        /// <summary>
        /// Same as the table form above, but the offsets are added to baseFrame.
        /// </summary>
        public void initAnim(int baseFrame, short[] animArray, int frameTime) {
            m_baseFrame = baseFrame;
            m_frameAdvance = 1;
            m_frameRate = frameTime;
            m_lastTime = DXTimer.GetCurrentMillisecondsDec();
            m_animated = true;
            m_animArray = animArray;
            m_numAnimFrames = animArray.Length;
            m_currentFacing = 0;
        }

        /// <summary>
        /// Moves the loop start back by 0 to 999 time units, so sprites started together play out
        /// of phase.
        /// </summary>
        public void randomizeAnimStart() {
            m_lastTime -= commonRand.Next(1000);
        }

        public void changeBaseFrame(int baseFrame) {
            m_baseFrame = baseFrame;
        }

        /// <summary>
        /// True once a full pass of m_numAnimFrames frames has elapsed since the loop start. Update
        /// itself keeps looping.
        /// </summary>
        public bool isAnimFinished() {
            decimal currentTime = DXTimer.GetCurrentMillisecondsDec();
            decimal elapsedFrames = (currentTime - m_lastTime) / m_frameRate;
            return elapsedFrames >= m_numAnimFrames;
        }

        public void restartAnim() {
            if (m_animated)
                m_lastTime = DXTimer.GetCurrentMillisecondsDec();
        }

        /// <summary>
        /// Each call resets the facing. This overload numbers directions clockwise.
        /// </summary>
        public void initDirectionality(int numDirections, int upDirectionOffet) {
            m_upDirectionOffset = upDirectionOffet;
            m_numDirections = numDirections;
            m_currentFacing = 0;
            m_antiClockwiseDirections = false;
        }

        public void initDirectionality(int numDirections, int upDirectionOffet, bool antiClockwise) {
            m_upDirectionOffset = upDirectionOffet;
            m_numDirections = numDirections;
            m_currentFacing = 0;
            m_antiClockwiseDirections = antiClockwise;
        }

        /// <summary>
        /// Leaves the anticlockwise flag as it was, but it has no effect with a single direction.
        /// </summary>
        public void clearDirectionality() {
            m_numDirections = 1;
            m_currentFacing = 0;
            m_upDirectionOffset = 0;
        }

        public void setFacing(Point start, Point end) {
            PointF startF = new PointF(start.X, start.Y);
            PointF endF = new PointF(end.X, end.Y);
            setFacing(startF, endF);
        }

        /// <summary>
        /// Clamps the computed sector to the valid range 0 to m_numDirections - 1.
        /// </summary>
        public void setFacing(PointF start, PointF end) {
            m_currentFacing = getFacing(start, end, m_numDirections);
            if (m_currentFacing < 0)
                m_currentFacing = 0;
            else if (m_currentFacing >= m_numDirections)
                m_currentFacing = m_numDirections - 1;
        }

        /// <summary>
        /// Returns a sector index counted clockwise from straight up. With fewer than two
        /// directions, or identical points, it returns 0.
        /// </summary>
        public static int getFacing(PointF start, PointF end, int numDirections) {
            if (numDirections < 2)
                return 0;
            // Screen Y grows downward, so it is negated to make up positive.
            double dy = -(end.Y - start.Y);
            double dx = end.X - start.X;
            if (dx == 0d && dy == 0d)
                return 0;
            // A zero dx gives an infinite quotient, which Math.Atan turns into plus or minus 90
            // degrees. Adding 180 for negative dx covers the left half-plane.
            double angle = Math.Atan(dy / dx) * RAD2DEG;
            if (dx < 0d)
                angle += 180d;
            // Converts the mathematical angle into degrees clockwise from up. Right becomes 90 and
            // up becomes 0.
            angle = 90d - angle;
            // Shifts by half a sector using integer division, so 8 directions add 22, not 22.5.
            angle += 360 / numDirections / 2;
            while (angle < 0d)
                angle += 360d;
            while (angle >= 360d)
                angle -= 360d;
            // Example with 8 directions: pointing right gives 90 + 22 = 112, and 112 / 45 = 2.
            // Pointing up gives 22 / 45 = 0.
            return (int)(angle / (360 / numDirections));
        }

        /// <summary>
        /// Same compass angle as above, returned in degrees from 0 up to but not including 360,
        /// without sector rounding.
        /// </summary>
        public static float getFacing(PointF start, PointF end) {
            double dy = -(end.Y - start.Y);
            double dx = end.X - start.X;
            if (dx == 0d && dy == 0d)
                return 0f;
            double angle = Math.Atan(dy / dx) * RAD2DEG;
            if (dx < 0d)
                angle += 180d;
            angle = 90d - angle;
            while (angle < 0d)
                angle += 360d;
            while (angle >= 360d)
                angle -= 360d;
            return (float)angle;
        }

        /// <summary>
        /// Must run before Draw each frame. Parents must update before their children, because a
        /// child reads parent.DrawPos; the recursion at the end keeps that order.
        /// </summary>
        public void Update() {
            if (m_animated && bVisible) {
                decimal currentTime = DXTimer.GetCurrentMillisecondsDec();
                decimal elapsedFrames = (currentTime - m_lastTime) / m_frameRate;
                // Example: 130 elapsed units at rate 25 give 5.2, truncated to 5. With 4 frames, 5
                // % 4 gives loop index 1.
                int frame = (int)elapsedFrames % m_numAnimFrames;
                if (m_currentFrameID != frame && frameset)
                    framechanged = true;
                frameset = true;
                m_currentFrameID = frame;
                // Continuing the example: an advance of 8 gives 8, and base 100 gives sprite 108.
                frame *= m_frameAdvance;
                if (frame < 0)
                    frame = 0;
                // An index past the table end falls back to the first entry.
                if (m_animArray != null) {
                    if (frame >= 0 && frame < m_animArray.Length)
                        frame = m_animArray[frame] + m_baseFrame;
                    else
                        frame = m_animArray[0] + m_baseFrame;
                } else {
                    frame += m_baseFrame;
                }
                // Adds the facing sector. Clockwise, 8 directions at facing 2 with offset 0 add 2.
                // Anticlockwise, facing 1 maps to (8 - 1 + 0) % 8 = 7.
                if (m_numDirections > 1) {
                    int direction;
                    if (!m_antiClockwiseDirections)
                        direction = (m_currentFacing + m_upDirectionOffset) % m_numDirections;
                    else
                        direction = (m_numDirections - m_currentFacing + m_upDirectionOffset) % m_numDirections;
                    frame += direction;
                }
                // A frame beyond the texture's sprite count wraps to 0.
                if (frame >= SpriteMaterialHelper.Instance.GetNumSprites(textureID))
                    frame = 0;
                // Reloads geometry for the chosen frame every update, then rebuilds size by
                // scaleMode. An explicit size (mode 1) is left untouched.
                SpriteMaterialHelper.Instance.GetSpriteXYdata(textureID, tagID, frame, out sourceRect, out cornerOffset, out originalSize);
                defaultSize.Width = sourceRect.Width;
                defaultSize.Height = sourceRect.Height;
                switch (scaleMode) {
                    case 0:
                        size = defaultSize;
                        break;
                    case 1:
                        break;
                    case 2:
                        size.Width = defaultSize.Width * ScaleX;
                        size.Height = defaultSize.Height * ScaleY;
                        break;
                }
                // After this point m_currentFrameID holds the absolute sprite frame, not the loop
                // index stored above.
                if (m_currentFrameID != frame && frameset)
                    framechanged = true;
                frameset = true;
                m_currentFrameID = frame;
            }
            // Root sprites draw at pos2d. Children add pos2d to the parent's already resolved
            // absolute position.
            if (parent == null) {
                drawPos = pos2d;
            } else {
                drawPos = parent.DrawPos;
                drawPos.X += pos2d.X;
                drawPos.Y += pos2d.Y;
            }
            RenderPosition = drawPos;
            if (children != null) {
                foreach (SpriteWrapper child in children)
                    child.Update();
            }
        }

        /// <summary>
        /// Hidden sprites, and so their whole subtree, are never queued. Children that draw with
        /// their parent are also skipped here, because Draw draws them.
        /// </summary>
        public void AddToRenderList() {
            if (bVisible && gfx != null) {
                gfx.RenderList.addToLayer(this, layer);
                if (!drawChildrenTogether && children != null) {
                    foreach (SpriteWrapper child in children)
                        child.AddToRenderList();
                }
            }
        }

        /// <summary>
        /// Sorts each child list with the render list's comparer, depth first. Lists with one entry
        /// are not sorted.
        /// </summary>
        public void preYSortChildren() {
            if (children != null && children.Count > 0) {
                if (children.Count > 1)
                    children.Sort(gfx.RenderList.ySortComparerFunc2);
                foreach (SpriteWrapper child in children) {
                    if (child.children != null && child.children.Count > 0)
                        child.preYSortChildren();
                }
            }
        }

        /// <summary>
        /// Runs the layout pass without drawing, then resets scale to 1, centre to zero with
        /// auto-centring on, rotation to zero and tint to white. The two methods below do the same
        /// after a real draw.
        /// </summary>
        public void FakeDrawAndClear() {
            Draw(false, DRAW_ORIGIN_FAKE);
            Scale = 1f;
            Center = new PointF(0f, 0f);
            autoCentre = true;
            rotationAngle = 0f;
            ColorToUse = ARGBColors.White;
        }

        public void DrawAndClear() {
            Draw(false, DRAW_ORIGIN_CLEAR);
            Scale = 1f;
            Center = PointF.Empty;
            autoCentre = true;
            rotationAngle = 0f;
            ColorToUse = ARGBColors.White;
        }

        public void DrawAndClear_NoCenter() {
            Draw(false, DRAW_ORIGIN_CLEAR_NOCENTRE);
            Scale = 1f;
            Center = PointF.Empty;
            autoCentre = true;
            rotationAngle = 0f;
            ColorToUse = ARGBColors.White;
        }

        public void Draw() {
            Draw(false);
        }

        public void Draw(bool drawChildren) {
            Draw(drawChildren, DRAW_ORIGIN_CHILDREN);
        }

        private bool trackTexture(int texid) {
            int[] trackedTextures = new int[] { 230005, 240001, 26, 25 };
            for (int index = 0; index < trackedTextures.Length; index++) {
                if (texid == trackedTextures[index])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Culling, centring and positioning apply to this sprite only. A culled sprite returns
        /// before its children, so they are skipped too.
        /// </summary>
        public void Draw(bool drawChildren, int calledfrom) {
            bool fakeDraw = calledfrom == DRAW_ORIGIN_FAKE;
            if (!bVisible || textureID < 0)
                return;
            renderPos.X = drawPos.X;
            renderPos.Y = drawPos.Y;
            // The corner offset is scaled with the sprite. Scale includes the retina factor for
            // map sprites.
            if (cornerOffset.X != 0f || cornerOffset.Y != 0f) {
                renderPos.X += cornerOffset.X * Scale;
                renderPos.Y += cornerOffset.Y * Scale;
            }
            if (!autoCentre) {
                renderPos.X -= center.X;
                renderPos.Y -= center.Y;
            } else {
                // Auto-centring uses half the original size, rounded up. A width of 33 gives 17,
                // which moves the sprite 34 pixels left at scale 2.
                int halfWidth = ((int)originalSize.Width + 1) / 2;
                int halfHeight = ((int)originalSize.Height + 1) / 2;
                renderPos.X -= halfWidth * Scale;
                renderPos.Y -= halfHeight * Scale;
            }
            // The right and bottom edges allow a 50-pixel margin. The left and top tests use the
            // unscaled source rectangle size.
            if (renderPos.X > gfx.ViewportWidth + 50f)
                return;
            if (renderPos.Y > gfx.ViewportHeight + 50f)
                return;
            if (renderPos.X + sourceRect.Width < 0f)
                return;
            if (renderPos.Y + sourceRect.Height < 0f)
                return;
            // The pivot is the custom centre, or the middle of the original frame. The corner
            // offset is subtracted so the pivot is relative to the drawn corner, then the result
            // is scaled.
            if (rotationAngle != 0f) {
                rotCentre = PointF.Empty;
                if (!autoCentre) {
                    rotCentre.X = Center.X;
                    rotCentre.Y = Center.Y;
                } else {
                    rotCentre.X = originalSize.Width / 2f;
                    rotCentre.Y = originalSize.Height / 2f;
                }
                rotCentre.X -= cornerOffset.X;
                rotCentre.Y -= cornerOffset.Y;
                if (usedrawpos)
                    RenderPosition = drawPos;
                else
                    RenderPosition = renderPos;
                RotationCenter.X = rotCentre.X * Scale;
                RotationCenter.Y = rotCentre.Y * Scale;
                if (!fakeDraw)
                    UnityDraw(this);
            } else {
                // Rounding happens only at scale 1 and without rotation.
                if (pixelAligned && Scale == 1f) {
                    renderPos.X = (float)Math.Round(renderPos.X);
                    renderPos.Y = (float)Math.Round(renderPos.Y);
                }
                if (!polySprite) {
                    if (usedrawpos)
                        RenderPosition = drawPos;
                    else
                        RenderPosition = renderPos;
                    RotationCenter = new PointF(0f, 0f);
                    if (!fakeDraw)
                        UnityDraw(this);
                } else {
                    if (usedrawpos)
                        RenderPosition = drawPos;
                    else
                        RenderPosition = renderPos;
                    RotationCenter = new PointF(0f, 0f);
                    if (isShield)
                        LogHelper.Log(LogHelper.LogLevel.INFO, "Draw called on shield sprite 4 EXIT " + textureID.ToString(), null, true);
                    if (!fakeDraw)
                        UnityDraw(this);
                }
            }
            // Children drawn here get drawChildren true, so their own descendants are drawn with
            // them.
            if (drawChildrenTogether || drawChildren) {
                if (children != null) {
                    foreach (SpriteWrapper child in children)
                        child.Draw(true);
                }
            }
            // If either label is showing, the sprite batch on gfx is ended and then begun again.
            if (checkTextExists() || checkSecondTextExists())
                gfx.endSprites();
            if (checkTextExists() || checkSecondTextExists())
                gfx.beginSprites();
        }

        public void Dispose() {
        }

        /// <summary>
        /// Map sprites go to both renderers: the direct renderer gets a shallow clone made now, and
        /// the sprite renderer gets the live instance.
        /// </summary>
        private void UnityDraw(SpriteWrapper wrapper) {
            if (wrapper.IsMapSprite)
                UnityDirectRenderer.Instance.Draw(wrapper.Clone());
            UnitySpriteRenderer.Instance.Draw(wrapper);
        }

        public void AddChild(SpriteWrapper child) {
            AddChild(child, 1);
        }

        /// <summary>
        /// The child's layer is fixed from the parent's layer at the time of the call; later parent
        /// layer changes do not reach it. If the last child is marked keepLast, the new child goes
        /// just before it.
        /// </summary>
        public void AddChild(SpriteWrapper child, int layerDiff) {
            child.layer = layer + layerDiff;
            if (children == null)
                children = new List<SpriteWrapper>();
            if (children.Count > 0 && children[children.Count - 1].keepLast)
                children.Insert(children.Count - 1, child);
            else
                children.Add(child);
            child.SetParent(this);
        }

        public void AddChildAsLast(SpriteWrapper child) {
            AddChildAsLast(child, 1);
        }

        /// <summary>
        /// Always appends and marks the child keepLast. Only the final keepLast child is protected
        /// by AddChild's insertion.
        /// </summary>
        public void AddChildAsLast(SpriteWrapper child, int layerDiff) {
            if (children == null)
                children = new List<SpriteWrapper>();
            child.keepLast = true;
            child.layer = layer + layerDiff;
            children.Add(child);
            child.SetParent(this);
        }

        public void SetParent(SpriteWrapper newparent) {
            parent = newparent;
        }

        /// <summary>
        /// Clears the child's parent even if it was not in this list.
        /// </summary>
        public void RemoveChild(SpriteWrapper child) {
            child.SetParent(null);
            if (children != null)
                children.Remove(child);
        }

        /// <summary>
        /// Detaches every descendant depth first, clearing each parent link. Each pass removes
        /// children[0], so the loop ends when the list is empty.
        /// </summary>
        public void RemoveAllChildren() {
            if (children != null) {
                while (children.Count > 0) {
                    SpriteWrapper child = children[0];
                    child.RemoveAllChildren();
                    RemoveChild(child);
                }
            }
        }

        /// <summary>
        /// Only children that have children of their own get their parent cleared and are recursed
        /// into. Leaf children keep their parent reference when the list is cleared.
        /// </summary>
        public void RemoveAllChildrenFast() {
            if (children != null) {
                foreach (SpriteWrapper child in children) {
                    if (child != null && child.children != null && child.children.Count > 0) {
                        child.SetParent(null);
                        child.RemoveAllChildrenFast();
                    }
                }
                children.Clear();
            }
        }

        /// <summary>
        /// Does nothing for a root sprite.
        /// </summary>
        public void RemoveSelfFromParent() {
            if (parent != null)
                parent.RemoveChild(this);
        }
    }
}
