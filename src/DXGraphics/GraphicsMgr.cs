/*
 * Collects the game's 2D drawing requests into CPU-side buffers and hands them to Unity-side
 * consumers. Triangles go into a fixed vertex array that getPolyVerts exposes after
 * drawBufferedPolygons. Text is either drawn at once or queued and replayed. Texture IDs are
 * resolved through SpriteMaterialHelper and a local list. Thick polylines are built by
 * startThickLine, setThickLineRadius, addThickLinePoint and drawThickLines, which turn each
 * segment into two triangles plus a fan of joint triangles, all pushed through addTriangle. Screen
 * coordinates arrive y-down and are flipped against viewportHeight; Windows Forms mouse and
 * keyboard handlers latch input into public fields that clearInput resets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using Kingdoms.Unity.Helper;
using static Kingdoms.Unity.Helper.CustomVertex;
using KingdomsUnity.UnityHelpers.DXClasses;

using Kingdoms.Unity.Game;
using UnityEngine;
using AssetLoading;

using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;
using Graphics = System.Drawing.Graphics;

namespace DXGraphics
{
   public class GraphicsMgr : Kingdoms.CustomSelfDrawPanel
   {
      // Number of lines to draw each frame
      const Int32 NUM_LINES = 50000;
      /// <summary>
      /// Capacity of the triangle buffer; the single-colour addTriangle overloads silently drop
      /// triangles once NUM_TRIANGLES * 3 vertices (150000) are filled.
      /// </summary>
      const Int32 NUM_TRIANGLES = 50000;  //3 vertexes per triangle

      // Direct3D objects
      Control renderTarget = null;
      SlimDX.Direct3D9.PresentParameters presentParams = null;
      SlimDX.Direct3D9.Device dev = null; //Device object: use it to talk to your video card

      /// <summary>
      /// Result of TestDeviceStatus for the current frame; any non-zero value makes render return
      /// without drawing.
      /// </summary>
      Int32 bLost = 0;
      Int32 viewportWidth = 0;  //Actual resolution of our rendering target
      Int32 viewportHeight = 0; //

      public Int32 ViewportWidth
      {
         get { return viewportWidth; }
      }
      public Int32 ViewportHeight
      {
         get { return viewportHeight; }
      }

      RenderCallback renderCallback = null;

      SpriteRenderList renderList=new SpriteRenderList();

      /// <summary>
      /// Indexed by the position that getTexture, getImageInfo and getSpriteLoader derive from a
      /// texture ID; loadTexture overwrites an existing slot or appends a new one.
      /// </summary>
      System.Collections.Generic.List<TextureInfo> loadedTextures = new System.Collections.Generic.List<TextureInfo>();

      #region Lines
      Int32 lineNo = 0;
      VertexBuffer m_vbLineBuffer = null; // used to hold vertices for lines
      CustomVertex.PositionColored[] mb_lineVertices = new CustomVertex.PositionColored[NUM_LINES * 2];  // x2 for 2 points per line
      #endregion

      #region Polygons
      Int32 polyNo = 0;
      VertexBuffer m_vbPolyBuffer = null;
      CustomVertex.PositionColored[] mb_polyVertices = new CustomVertex.PositionColored[NUM_TRIANGLES * 3];  // x3 for 3 points per triangle
      /// <summary>
      /// Snapshot returned by getPolyVerts. drawBufferedPolygons points it at mb_polyVertices
      /// itself (array assignment shares the reference, so later addTriangle writes show through),
      /// and checkGamestate swaps in a fresh zeroed array when the main game state changes.
      /// </summary>
      CustomVertex.PositionColored[] lastPolyFrame = new CustomVertex.PositionColored[NUM_TRIANGLES * 3];
      CustomVertex.PositionColored[] lastLineFrame = new CustomVertex.PositionColored[NUM_LINES * 2];
      /// <summary>
      /// Main game state seen on the previous checkGamestate call, compared by value to detect a
      /// state switch.
      /// </summary>
      Kingdoms.Unity.Game.GameState.MainGameState lastMainState;
      #endregion

      #region Sprites
      Int32 spriteNo = 0;
      /// <summary>
      /// Quads per sprite batch: mb_quadVertices holds four vertices per quad and mb_indexvalues
      /// holds six indices per quad.
      /// </summary>
      public const Int32 VBSIZE = 1000;

      VertexBuffer m_vbQuadBuffer = null;
      IndexBuffer m_vbIndexedQuadBuffer = null;

      CustomVertex.PositionTextured[] mb_quadVertices = new CustomVertex.PositionTextured[VBSIZE * 4];
      Int16[] mb_indexvalues = new Int16[VBSIZE * 6];

      #endregion

      Color backgroundColor = ARGBColors.Black;
      Boolean windowActive = true;

      #region Mouse Variables

      public Boolean mousedown;
      public Int32 currentMouseX = 0;
      public Int32 currentMouseY = 0;
      public Boolean leftClick;
      public Boolean rightClick;
      public Boolean middleClick;
      public Boolean mouseInControl = false;
      public Int32 mouseXDirc = 0;
      public Int32 mouseYDirc = 0;
      public Boolean leftmousedown = false;
      public Boolean rightmousedown = false;
      public Boolean middlemousedown = false;
      public Boolean mouseForward = false;
      public Boolean mouseBackward = false;
      #endregion

      #region Keyboard Variables
      public Char currentKey;
      public Int32 keyCode;
      public Boolean keyShifted = false;
      public Boolean keyControlled = false;
      #endregion

      KingdomsUnity.UnityHelpers.DXClasses.Sprite backgroundSprite = null;

      DXFont font = null;  //Used for UI rendering
      DXFont font2 = null; //

      /// <summary>
      /// Frames left before render calls fullDeviceReset; render decrements it once per call.
      /// </summary>
      Int32 pendingResetCount;

      FontDesc m_fontDesc1 = null;
      FontDesc m_fontDesc2 = null;

      public Int32 calcedAAMode = -1;

      public Boolean drawOverLayTexture = true;
      UnityEngine.Texture sourceTex = null;
      UnityEngine.Texture destTex = null;
      Bitmap bmp = null;
      Int32 lockErrors = 0;
      Rectangle overlayRect = new Rectangle();

      IntPtr hDC = new IntPtr();

      public Boolean drawPlaybackTexture = true;
      UnityEngine.Texture pbSourceTex = null;
      UnityEngine.Texture pbDestTex = null;
      Bitmap pbBMP = null;
      Int32 pbLockErrors = 0;
      Rectangle pbOverlayRect = new Rectangle();
      public Point pbLocation = new Point();

      string currentlyLoadingMain = String.Empty;
      string currentlyLoadingLoader = String.Empty;
      /// <summary>
      /// Degrees per radian, used to turn Math.Atan2 results into the degree angles that the corner
      /// code divides by CORNER_SEG_SIZE.
      /// </summary>
      const double RAD2DEG = 57.2957795;
      /// <summary>
      /// Degrees of arc covered by each joint segment of a thick line; a 50-degree turn gives
      /// (int)50 / 15 = 3 segments.
      /// </summary>
      const Int32 CORNER_SEG_SIZE = 15;

      #region thicklines
      FastTriangleColour myThickColor = new FastTriangleColour();
      /// <summary>
      /// Holds half of the width passed to startThickLine, so each edge is offset this far on
      /// either side of the centre line.
      /// </summary>
      float myThickThickness = 0.5f;
      /// <summary>
      /// Distance each segment end is pulled in and the joint point pushed along the next segment;
      /// 0 turns this off, and drawThickLines resets it after every polyline.
      /// </summary>
      float myThickRadius = 0.0f;
      /// <summary>
      /// Points of the polyline under construction; addThickLinePoint merges collinear runs so that
      /// only turning points stay.
      /// </summary>
      List<PointF> myThickPointsList = new List<PointF>();
      #endregion

      #region direct card state backups: variable
      public static Material vectorMaterial = null;
      
      Int32 thickLinePreCullMode;
      #endregion

      /// <summary>
      /// Read by setSpriteSamplerStateNone to decide whether a sprite batch must be restarted.
      /// </summary>
      bool m_inSprites = false;
      int m_lastSpriteTextureID = -1;
      bool m_spriteSamplerState_None = true;

      #region Unified To Unity
      UnityEngine.GUIStyle textStyle = new UnityEngine.GUIStyle();
      /// <summary>
      /// Measured text sizes keyed by text and font size; getTextSize fills it on the first request
      /// for each key and nothing removes entries.
      /// </summary>
      Dictionary<KeyValuePair<string, int>, Vector2> textsizes = new Dictionary<KeyValuePair<string, int>, Vector2>();
      /// <summary>
      /// Text queued by drawText while cachingText is set; replayed by drawCachedText and emptied
      /// only by clearTextCache.
      /// </summary>
      List<CachedTextData> cachedText = new List<CachedTextData>();

      #endregion

      /// <summary>
      /// Depth written into the Z of every vertex addTriangle emits, plus the caller's per-triangle
      /// offset.
      /// </summary>
      float localGlobalY = 0.0f;
      bool cachingText = false;

      /// <summary>
      /// Radians per degree, used by rotatePoint.
      /// </summary>
      const double DEG2RAD = 0.0174533;

      public delegate void RenderCallback();

      /// <summary>
      /// Captures every argument of drawText so a queued call can be replayed unchanged by
      /// drawCachedText.
      /// </summary>
      private class CachedTextData
      {
         public string text = String.Empty;
         public float x = 0;
         public float y = 0;
         public Color col = ARGBColors.White;
         public bool centered = false;
         public bool bordered = false;
         public int font = 0;
         public bool preAdjustedForRetina = false;
      }

      /// <summary>
      /// When GameState's main state differs from the last one seen, replaces both snapshots with
      /// new zeroed arrays, so consumers never get geometry left over from the previous state; the
      /// poly snapshot then stays detached until the next drawBufferedPolygons.
      /// </summary>
      private void checkGamestate()
      {
         if(lastMainState != Kingdoms.Unity.Game.GameState.getInstance().MainState){
            lastMainState = Kingdoms.Unity.Game.GameState.getInstance().MainState;
            lastPolyFrame = new CustomVertex.PositionColored[NUM_TRIANGLES * 3];
            lastLineFrame = new CustomVertex.PositionColored[NUM_LINES * 2];
         }
      }

      /// <summary>
      /// Number of triangles written since the last startPolyUnity; a consumer reads polyNo * 3
      /// vertices from getPolyVerts.
      /// </summary>
      public Int32 getPolyNo()
      {
         return polyNo;
      }

      /// <summary>
      /// Runs the state-change check first, so the returned array is either the live triangle
      /// buffer or an all-zero one after a state switch.
      /// </summary>
      public CustomVertex.PositionColored[] getPolyVerts()
      {
         checkGamestate();
         return lastPolyFrame;
      }
      public CustomVertex.PositionColored[] getLineVerts()
      {
         checkGamestate();
         return lastLineFrame;
      }

      public Color BGColor
      {
         set { backgroundColor = value; }
      }

      public Boolean WindowActive
      {
         set { windowActive = value; }
      }

      public KingdomsUnity.UnityHelpers.DXClasses.Sprite DXSprite
      {
         get { return backgroundSprite; }
      }

      public SpriteRenderList RenderList
      {
         get { return renderList; }
      }

      public Control RenderTarget
      {
         get { return renderTarget; }
      }

      public SlimDX.Direct3D9.Device D3DDevice
      {
         get { return dev; }
      }

      #region Object Setup
      /// <summary>
      /// Uses anti-aliasing mode 0.
      /// </summary>
      public String InitControl(Control RenderTarget)
      {
         return InitControl(RenderTarget, 0);
      }
      /// <summary>
      /// Stores the control used for focus and view size and takes the viewport resolution from the
      /// program settings, which may differ from the control's own Width and Height.
      /// </summary>
      public String InitControl(Control RenderTarget, Int32 AAMode)
      {
         renderTarget = RenderTarget;
         viewportWidth = Kingdoms.Program.mySettings.ScreenWidth;
         viewportHeight = Kingdoms.Program.mySettings.ScreenHeight;

         return null;
      }

      public void resizeWindow()
      {
      }

      public void fullDeviceReset()
      {
      }

      /// <summary>
      /// Zeroes the position of every triangle vertex so unused slots of the buffer sit at the
      /// origin.
      /// </summary>
      public void Initialize()
      {
         for (Int32 i = 0; i < NUM_TRIANGLES * 3; i++)
         {
            mb_polyVertices[i].Position = Vector3DX.Zero;
         }
      }

      void CreateDevice(Control RenderTarget, Int32 AAMode)
      {
         doDeviceReset();
      }

      /// <summary>
      /// Each font description is stored only the first time a non-null one arrives, and each font
      /// is created only while still missing, so calling this again (as doDeviceReset does with two
      /// nulls) rebuilds just the fonts that are absent.
      /// </summary>
      public void initFont(FontDesc fontDesc1, FontDesc fontDesc2)
      {
         if (m_fontDesc1 == null && fontDesc1 != null)
         {
            m_fontDesc1 = fontDesc1;
         }
         if (font == null && m_fontDesc1 != null)
         {
            font = new DXFont();
            font.initFont(dev, m_fontDesc1);
         }

         if (m_fontDesc2 == null && fontDesc2 != null)
         {
            m_fontDesc2 = fontDesc2;
         }
         if (font2 == null && m_fontDesc2 != null)
         {
            font2 = new DXFont();
            font2.initFont(dev, m_fontDesc2);
         }
      }

      public void closeDevice()
      {
      }

      void doDeviceReset()
      {
         initFont(null, null);
      } // end doDeviceReset

      void createBackgroundSprite()
      {
      }
      public void DisposeBackgroundSprite()
      {
      }

      #endregion
      #region Drawing Functions

      #region Texture Functions

      public Int32 loadTexture(String sFilename)
      {
         return loadTexture(sFilename, -1);
      }

      /// <summary>
      /// The ID comes from SpriteMaterialHelper, not from this list: the list entry is a new
      /// TextureInfo that replaces slot replacedTexture when that index exists, or is appended
      /// otherwise (including the default -1).
      /// </summary>
      public Int32 loadTexture(String sFilename, Int32 replacedTexture)
      {
         Int32 textID = SpriteMaterialHelper.Instance.loadTexture(sFilename, replacedTexture);

         TextureInfo ti = new TextureInfo();
         if (replacedTexture >= 0 && replacedTexture < loadedTextures.Count)
         {
            loadedTextures[replacedTexture] = ti;
         }
         else
         {
            loadedTextures.Add(ti);
         }

         return textID;
      }

      public Int32 loadTextureFromBitmap(Bitmap newBitmap)
      {
         return loadTextureFromBitmap(newBitmap, -1);
      }

      public Int32 loadTextureFromBitmap(Bitmap newBitmap, Int32 replacedTexture)
      {
         return 1;
      }

      public System.Drawing.Graphics createDXOverlayTexture(Size sourceSize)
      {
         return null;
      }

      public void renderDXOverlayTexture(Graphics g)
      {

      }

      public System.Drawing.Graphics createDXPlaybackTexture(Size sourceSize, Point pbLoc)
      {
         return null;
      }
      
      public void renderDXPlaybackTexture(Graphics g)
      {

      }

      private void waitLoading(string checkName){
      }

      /// <summary>
      /// Each loading thread has its own marker; the thread named "Loader" clears its own, and any
      /// other thread clears the main one.
      /// </summary>
      private void clearLoading()
      {
         if (Thread.CurrentThread.Name == "Loader")
         {
            currentlyLoadingLoader = String.Empty;
         }
         else
         {
            currentlyLoadingMain = String.Empty;
         }
      }

      /// <summary>
      /// Returns SpriteMaterialHelper's ID unchanged; no entry is added to loadedTextures.
      /// </summary>
      public Int32 loadSprites(String sUVFilename)
      {
         Int32 textID = SpriteMaterialHelper.Instance.loadSprites(sUVFilename);
         return textID;
      }

      public void reloadGFX()
      {
      }

      public void unloadTextures()
      {
      }

      /// <summary>
      /// The stream is rewound to position 0 after decompression so the caller reads from the
      /// start.
      /// </summary>
      MemoryStream readDDSX(String filename)
      {
         MemoryStream outStream = new MemoryStream();
         decompressFile(filename, outStream);
         outStream.Position = 0;
         return outStream;
      }

      void decompressFile(String inFile, MemoryStream outStream)
      {
      }

      /// <summary>
      /// Copies until Read returns 0; the output is flushed but neither stream is closed or
      /// rewound.
      /// </summary>
      public static void CopyStream(Stream input, Stream output)
      {
         byte[] buffer = new byte[100000 + 1];
         int bytesRead;
         // Each pass asks for up to 100001 bytes, the whole buffer, and writes only the count
         // actually read.
         while ((bytesRead = input.Read(buffer, 0, 100000 + 1)) > 0)
            output.Write(buffer, 0, bytesRead);

         output.Flush();
      }


      /// <summary>
      /// IDs above 9999 are composite (index * 10000 + tag), so 30012 maps to list index 3; an
      /// index outside the list yields null.
      /// </summary>
      public UnityEngine.Texture getTexture(int textureID)
      {
         if (textureID > 9999)
         {
            textureID = textureID / 10000;
         }
         if (textureID < loadedTextures.Count && textureID >= 0)
         {
            TextureInfo ti = loadedTextures[textureID];
            return ti.imageTexture;
         }
         return null;
      }

      /// <summary>
      /// Never returns null: a missing slot or a slot without image info yields a new default
      /// ImageInformation.
      /// </summary>
      public KingdomsUnity.UnityHelpers.DXClasses.ImageInformation getImageInfo(Int32 textureID)
      {
         if (textureID > 9999)
         {
            textureID = textureID / 10000;
         }
         if (textureID < loadedTextures.Count && textureID >= 0)
         {
            TextureInfo ti = loadedTextures[textureID];

            if (ti.imageinfo != null)
            {
               return ti.imageinfo;
            }
         }
         ImageInformation image = new ImageInformation();
         return image;
      }

      /// <summary>
      /// Splits a composite ID into tag and index, e.g. 30012 gives TagID 12 and index 3; TagID is
      /// 0 for plain IDs.
      /// </summary>
      public AssetLoading.UVSpriteLoader getSpriteLoader(Int32 textureID, ref Int32 TagID)
      {
         TagID = 0;
         if (textureID > 9999)
         {
            TagID = textureID % 10000;
            textureID = textureID / 10000;
         }
         return null;
      }
      /// <summary>
      /// Takes a plain list index with no composite decoding; out-of-range indices give null.
      /// </summary>
      public AssetLoading.UVSpriteLoader getSpriteLoader(Int32 textureID)
      {
         if (textureID < loadedTextures.Count && textureID >= 0)
         {
            TextureInfo ti = loadedTextures[textureID];

            return ti.spriteLoader;
         }
         return null;
      }

      #endregion
      /// <summary>
      /// The callback runs on each render call with renderContent set, before lines and overlays.
      /// </summary>
      public void initRenderCallback(RenderCallback rcb)
      {
         renderCallback = rcb;
      }


      public void drawLine(Color col, float x_pos1, float y_pos1, float x_pos2, float y_pos2)
      {
      }

      /// <summary>
      /// Draws top, left, bottom and right edges in that order.
      /// </summary>
      public void drawBox(Color col, float x_pos1, float y_pos1, float x_pos2, float y_pos2)
      {
         drawLine(col, x_pos1, y_pos1, x_pos2, y_pos1);
         drawLine(col, x_pos1, y_pos1, x_pos1, y_pos2);
         // The bottom edge runs one unit past x_pos2 so the bottom-right corner pixel is covered.
         drawLine(col, x_pos1, y_pos2, x_pos2 + 1, y_pos2);
         drawLine(col, x_pos2, y_pos1, x_pos2, y_pos2);
      }

      public void testLines()
      {
      }

      #region Thick Lines

      /// <summary>
      /// Radii below 1 are treated as 0, which disables end shortening and the two-triangle joint
      /// fill.
      /// </summary>
      public void setThickLineRadius(float radius)
      {
         if (radius >= ((float)1.0))
         {
            myThickRadius = radius;
         }
         else
         {
            myThickRadius = ((float)0.0);
         }
      }

      public void clearThickLines()
      {
         myThickPointsList.Clear();
      }

      /// <summary>
      /// Starts a new polyline: sets the colour, drops any earlier points and stores half the
      /// thickness; the radius must be set after this, since drawThickLines clears it at the end.
      /// </summary>
      public void startThickLine(Color color, float thickness)
      {
         myThickColor.setColour(color);

         myThickPointsList.Clear();

         myThickThickness = thickness / 2.0f;
         startPoly();
      }

      public void addThickLinePoint(float x1, float y1)
      {
         addThickLinePoint(new PointF(x1, y1));
      }

      /// <summary>
      /// The first two points are always kept. Later, if the last two points and the new one are
      /// collinear, the last point is moved to the new one instead of adding it, e.g. (0,0),(10,0)
      /// plus (20,0) becomes (0,0),(20,0).
      /// </summary>
      public void addThickLinePoint(PointF point)
      {
         int numPoints = myThickPointsList.Count;
         if (numPoints < 2)
         {
            myThickPointsList.Add(point);
         }
         else
         {
            // Collinearity is tested with the previous last point as the middle point.
            if (myCheckPointsInLine(myThickPointsList[numPoints - 2], myThickPointsList[numPoints - 1], point))
            {
               myThickPointsList[numPoints - 1] = point;
            }
            else
            {
               myThickPointsList.Add(point);
            }
         }
      }

      /// <summary>
      /// Returns true when p1 and p3 lie on one line through p2, in the same or the opposite
      /// direction.
      /// </summary>
      private bool myCheckPointsInLine(PointF p1, PointF p2, PointF p3)
      {
         float dx12 = p1.X - p2.X;
         float dy12 = p1.Y - p2.Y;
         float dx23 = p3.X - p2.X;
         float dy23 = p3.Y - p2.Y;
         // Exactly vertical or exactly horizontal pairs are accepted without any division.
         if ((dx12 == ((float)0.0)) && (dx23 == ((float)0.0)))
         {
            return true;
         }
         if ((dy12 == ((float)0.0)) && (dy23 == ((float)0.0)))
         {
            return true;
         }
         // Dividing by length/100 scales each direction to length 100, then the int cast
         // truncates; for p1=(0,0), p2=(10,10), p3=(20,20) both give (-70,-70) and (70,70), which
         // are opposite, so the result is true.
         float dist12 = FastSqrt((dx12 * dx12) + (dy12 * dy12)) / ((float)100.0);
         int norm12_x = (int)(dx12 / dist12);
         int norm12_y = (int)(dy12 / dist12);

         float dist23 = FastSqrt((dx23 * dx23) + (dy23 * dy23)) / ((float)100.0);
         int norm23_x = (int)(dx23 / dist23);
         int norm23_y = (int)(dy23 / dist23);

         int normneg23_x = -norm23_x;
         int normneg23_y = -norm23_y;

         // False only when the truncated directions are neither opposite nor equal.
         if ((norm12_x != normneg23_x) || (norm12_y != normneg23_y))
         {
            if ((norm12_x != norm23_x) || (norm12_y != norm23_y))
            {
               return false;
            }
         }
         return true;
      }

      /// <summary>
      /// Approximate square root: non-positive input gives 0; otherwise x is scaled into 1..100 by
      /// factors of 100 while powten tracks the matching factor of 10, a start value is picked and
      /// three Newton steps refine it.
      /// </summary>
      public float FastSqrt(float x)
      {
         if (x <= ((float)0))
         {
            return ((float)0);
         }

         //Get the power of 10 = (base 100) of f
         float powten = ((float)1);
         // E.g. 0.0004 becomes 4 with powten 0.1, so the final result is about 2 * 0.1 = 0.2.
         while (x < ((float)1))
         {
            x *= ((float)100);
            powten *= ((float)0.1);
         }
         while (x > ((float)100))
         {
            x *= ((float)0.01);
            powten *= ((float)10);
         }

         //start the approximation
         float _init;
         // Values above 10 start from 5.51 and the rest from 1.741; exactly 1 returns at once.
         if (x > ((float)10))
         {
            _init = ((float)5.51);
         }
         else if (x == ((float)1))
         {
            return (x * powten);
         }
         else
         {
            _init = ((float)1.741);
         }

         // Newton step g = (g + x/g)/2; for x = 4 from 1.741 it gives about 2.019, 2.0001, then
         // 2.0000.
         _init = ((float)0.5) * (_init + (x / _init));
         _init = ((float)0.5) * (_init + (x / _init));
         _init = ((float)0.5) * (_init + (x / _init));

         //undo the power of 10
         return (_init * powten);
      }

      /// <summary>
      /// Emits the segment p1-p2 as two triangles, then, if p3 differs from p1, fills the joint at
      /// p2 turning toward p3 with triangles that meet the next segment's start.
      /// </summary>
      private void myAddThickLine(PointF p1, PointF p2, PointF p3)
      {
         // Skips segments whose two ends are both beyond the same edge: 20 units outside left,
         // right or bottom, or 40 above the top.
         if ((p1.X < -20.0) && (p2.X < -20.0))
         {
            return;
         }
         if ((p1.Y < -40.0) && (p2.Y < -40.0))
         {
            return;
         }
         if ((p1.X > (viewportWidth + 20)) && (p2.X > (viewportWidth + 20)))
         {
            return;
         }
         if ((p1.Y > (viewportHeight + 20)) && (p2.Y > (viewportHeight + 20)))
         {
            return;
         }
         //draw the main rectangle
         float radius = myThickRadius;
         PointF mainPoint = p2;
         // Unit vector from p2 back toward p1; secondNormalized is the unit vector from p2 toward
         // p3.
         PointF firstNormalized = new PointF(p1.X - p2.X, p1.Y - p2.Y);
      
         float distance = FastSqrt((firstNormalized.X * firstNormalized.X) + (firstNormalized.Y * firstNormalized.Y));
         firstNormalized.X /= distance;
         firstNormalized.Y /= distance;

         PointF secondNormalized = new PointF(p3.X - mainPoint.X, p3.Y - mainPoint.Y);
         distance = FastSqrt((secondNormalized.X * secondNormalized.X) + (secondNormalized.Y * secondNormalized.Y));
         secondNormalized.X /= distance;
         secondNormalized.Y /= distance;

         //Extend lines if we want to connect them
         if (radius > (float)0.0)
         {
            // With a radius, p1 moves toward p2 and p2 toward p1 by radius, shortening the segment
            // so the joint has room.
            p1.X -= (firstNormalized.X * radius);
            p1.Y -= (firstNormalized.Y * radius);
            p2.X += (firstNormalized.X * radius);
            p2.Y += (firstNormalized.Y * radius);
         }

         // Rotating by -90 in rotatePoint turns (1,0) into (0,1); scaled by half the thickness,
         // this gives the offset to the left edge, and its negation gives the right edge.
         PointF firstPerpendicular = rotatePoint(firstNormalized, (int)(-90.0));
         firstPerpendicular.X *= myThickThickness;
         firstPerpendicular.Y *= myThickThickness;
         
         PointF firstPerpNeg = new PointF(-firstPerpendicular.X, -firstPerpendicular.Y);

         PointF p1Left = new PointF(p1.X + firstPerpendicular.X, p1.Y + firstPerpendicular.Y);
         PointF p1Right = new PointF(p1.X + firstPerpNeg.X, p1.Y + firstPerpNeg.Y);
         PointF p2Left = new PointF(p2.X + firstPerpendicular.X, p2.Y + firstPerpendicular.Y);
         PointF p2Right = new PointF(p2.X + firstPerpNeg.X, p2.Y + firstPerpNeg.Y);

         // These two triangles cover the quad between the left and right edge points at p1 and p2.
         addTriangle(myThickColor, p2Left.X, p2Left.Y, p1Right.X, p1Right.Y, p1Left.X, p1Left.Y);
         addTriangle(myThickColor, p1Right.X, p1Right.Y, p2Left.X, p2Left.Y, p2Right.X, p2Right.Y);

         //the "main rectangle" is done
         if (p1 != p3)
         {
            //draw corner

               if(radius > 0.0f){
                  // The joint's far side starts radius units along the next segment, matching the
                  // shortening applied when that segment is drawn.
                  mainPoint.X += (secondNormalized.X * radius);
                  mainPoint.Y += (secondNormalized.Y * radius);
               }
               PointF secondNormNeg = new PointF(-secondNormalized.X, -secondNormalized.Y);
               // Straight continuation or a full reversal needs no joint, and the exact comparison
               // also keeps findIntersection away from parallel cross-sections.
               if ((firstNormalized != secondNormNeg) && 
                   (firstNormalized != secondNormalized))
               {
                  PointF secondPerp = rotatePoint(secondNormalized, (int)(-90.0));
                  secondPerp.X *= myThickThickness;
                  secondPerp.Y *= myThickThickness;

                  PointF secondPerpNeg = new PointF(-secondPerp.X, -secondPerp.Y);

                  PointF mainLeft = new PointF(mainPoint.X + secondPerp.X, mainPoint.Y + secondPerp.Y);
                  PointF mainRight = new PointF(mainPoint.X + secondPerpNeg.X, mainPoint.Y + secondPerpNeg.Y);
               
                  // Signed turn in degrees between the two segments' edge directions, wrapped into
                  // -180..180 by the loops below.
                  double startAngle = (Math.Atan2(secondPerpNeg.Y, secondPerpNeg.X) - Math.Atan2(firstPerpendicular.Y, firstPerpendicular.X)) * RAD2DEG;
                  while (startAngle < (double)-180)
                  {
                     startAngle = startAngle + (double)360;
                  }
                  while (startAngle > (double)180)
                  {
                     startAngle = startAngle - (double)360;
                  }
                    
                  // Negative turn: the fan starts from p2Right/p2Left and ends at
                  // mainLeft/mainRight; the positive branch mirrors this with the sides swapped.
                  if (startAngle < (double)0)
                  {
                     PointF leftFirstP1 = p2Right;
                     PointF rightFirstP1 = p2Left;
                     // The angle is cast to int before the integer division, e.g. -50 gives 50 /
                     // 15 = 3 segments.
                     int numSegs = (int)(-startAngle) / CORNER_SEG_SIZE;
                     // A gap under 6 units (squared distance below 36) is closed with plain
                     // triangles instead of a fan.
                     if ((((p2Right.X - mainLeft.X) * (p2Right.X - mainLeft.X)) +
                          ((p2Right.Y - mainLeft.Y) * (p2Right.Y - mainLeft.Y))) < (((float)6) * ((float)6)))
                     {
                        numSegs = 0;
                     }
                     if (numSegs > 0)
                     {
                        //draw corner segments
                        PointF cornerCenter = findIntersection(p2Left, p2Right, mainLeft, mainRight);

                        // Step per segment: for -50 and 3 segments, -16.67 - 1 = -17.67, and each
                        // pass rotates by +17.67 degrees.
                        double rotationAmt = startAngle / ((double)numSegs);
                        rotationAmt = rotationAmt - (double)1;

                        // Edge points are taken relative to cornerCenter, where the two
                        // cross-section lines meet, so each rotation swings them around the joint.
                        PointF leftP1Rotate = new PointF(leftFirstP1.X - cornerCenter.X, leftFirstP1.Y - cornerCenter.Y);
                        PointF rightP1Rotate = new PointF(rightFirstP1.X - cornerCenter.X, rightFirstP1.Y - cornerCenter.Y);
                        // Each step bridges the previous edge pair to the rotated pair with two
                        // triangles, then advances the previous pair.
                        for (int i = 0; i < numSegs; i++)
                        {
                           leftP1Rotate = rotatePoint(leftP1Rotate, ((float)-rotationAmt));
                           rightP1Rotate = rotatePoint(rightP1Rotate, ((float)-rotationAmt));

                           PointF newLeft = new PointF(cornerCenter.X + leftP1Rotate.X, cornerCenter.Y + leftP1Rotate.Y);
                           PointF newRight = new PointF(cornerCenter.X + rightP1Rotate.X, cornerCenter.Y + rightP1Rotate.Y);

                           addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, leftFirstP1.X, leftFirstP1.Y, newLeft.X, newLeft.Y);
                           addTriangle(myThickColor, newLeft.X, newLeft.Y, newRight.X, newRight.Y, rightFirstP1.X, rightFirstP1.Y);

                           leftFirstP1 = newLeft;
                           rightFirstP1 = newRight;
                        }
                        // The last two triangles connect the fan's final pair to the next
                        // segment's start.
                        addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, leftFirstP1.X, leftFirstP1.Y, mainLeft.X, mainLeft.Y);
                        addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, mainLeft.X, mainLeft.Y, mainRight.X, mainRight.Y);
                     }
                     else
                     {
                         // Without segments, a zero radius needs one triangle because the edges
                         // already meet; with a radius, a second triangle covers the shortened
                         // gap.
                         if (radius == ((float)0.0))
                         {
                             addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, leftFirstP1.X, leftFirstP1.Y, mainLeft.X, mainLeft.Y);
                         }
                         else
                         {
                             addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, leftFirstP1.X, leftFirstP1.Y, mainLeft.X, mainLeft.Y);
                             addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, mainLeft.X, mainLeft.Y, mainRight.X, mainRight.Y);
                         }
                     }
                  }
                  else
                  {
                     // Positive turn: the same fan as above with left and right roles exchanged.
                     PointF leftFirstP1 = p2Left;
                     PointF rightFirstP1 = p2Right;
                     int numSegs = (int)(startAngle) / CORNER_SEG_SIZE;
                     if ((((p2Left.X - mainRight.X) * (p2Left.X - mainRight.X)) +
                         ((p2Left.Y - mainRight.Y) * (p2Left.Y - mainRight.Y))) < (((float)6) * ((float)6)))
                     {
                        numSegs = 0;
                     }
                     if (numSegs > 0)
                     {
                        PointF cornerCenter = findIntersection(p2Left, p2Right, mainLeft, mainRight);
                        double rotationAmt = startAngle / ((double)numSegs);
                        rotationAmt = rotationAmt - (double)1;
                        PointF leftP1Rotate = new PointF(leftFirstP1.X - cornerCenter.X, leftFirstP1.Y - cornerCenter.Y);
                        PointF rightP1Rotate = new PointF(rightFirstP1.X - cornerCenter.X, rightFirstP1.Y - cornerCenter.Y);
                        for (int i = 0; i < numSegs; i++)
                        {
                           leftP1Rotate = rotatePoint(leftP1Rotate, ((float)-rotationAmt));
                           rightP1Rotate = rotatePoint(rightP1Rotate, ((float)-rotationAmt));

                           PointF newLeft = new PointF(cornerCenter.X + leftP1Rotate.X, cornerCenter.Y + leftP1Rotate.Y);
                           PointF newRight = new PointF(cornerCenter.X + rightP1Rotate.X, cornerCenter.Y + rightP1Rotate.Y);

                           addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, leftFirstP1.X, leftFirstP1.Y, newLeft.X, newLeft.Y);
                           addTriangle(myThickColor, newLeft.X, newLeft.Y, newRight.X, newRight.Y, rightFirstP1.X, rightFirstP1.Y);

                           leftFirstP1 = newLeft;
                           rightFirstP1 = newRight;
                        }
                        addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, leftFirstP1.X, leftFirstP1.Y, mainRight.X, mainRight.Y);
                        addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, mainRight.X, mainRight.Y, mainLeft.X, mainLeft.Y);
                     }
                     else
                     {
                         if (radius == ((float)0.0))
                         {
                             addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, leftFirstP1.X, leftFirstP1.Y, mainRight.X, mainRight.Y);
                         }
                         else
                         {
                             addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, leftFirstP1.X, leftFirstP1.Y, mainRight.X, mainRight.Y);
                             addTriangle(myThickColor, rightFirstP1.X, rightFirstP1.Y, mainRight.X, mainRight.Y, mainLeft.X, mainLeft.Y);
                         }
                     }
                  }
               }
         }
      }

      /// <summary>
      /// Turns the collected points into triangles, then publishes the buffer, clears the points
      /// and resets the radius; with fewer than two points nothing is added, but publishing and
      /// resetting still happen.
      /// </summary>
      public void drawThickLines(bool loop)
      {
         // Two points make one segment; passing p1 again as p3 suppresses the joint.
         if (myThickPointsList.Count < 3)
         {
            if (myThickPointsList.Count == 2)
            {
               myAddThickLine(myThickPointsList[0], myThickPointsList[1], myThickPointsList[0]);
            }
         }
         else
         {
            if (loop)
            {
               // A closing point equal to the first is dropped, since the loop returns to the
               // first point anyway.
               if (myThickPointsList[myThickPointsList.Count - 1] == myThickPointsList[0])
               {
                  myThickPointsList[0] = myThickPointsList[myThickPointsList.Count - 1];
                  myThickPointsList.RemoveAt(myThickPointsList.Count - 1);
               }
               // If the closing run from the last-but-one point through the last point to the
               // first is straight, the last point is redundant.
               if (myCheckPointsInLine(myThickPointsList[myThickPointsList.Count - 2],
                                        myThickPointsList[myThickPointsList.Count - 1], myThickPointsList[0]))
               {
                  myThickPointsList.RemoveAt(myThickPointsList.Count - 1);
               }
               // While the corner at the first point is straight, the last point becomes the new
               // first point and is removed, moving the seam onto a real turn.
               while (myCheckPointsInLine(myThickPointsList[myThickPointsList.Count - 1],
                                           myThickPointsList[0], myThickPointsList[1]))
               {
                  myThickPointsList[0] = myThickPointsList[myThickPointsList.Count - 1];
                  myThickPointsList.RemoveAt(myThickPointsList.Count - 1);
               }
            }
            // Each interior triple draws one segment plus its joint at the middle point.
            for (int i = 0; i < myThickPointsList.Count - 2; i++)
            {
               myAddThickLine(myThickPointsList[i], myThickPointsList[i+1], myThickPointsList[i+2]);
            }
            if (loop)
            {
               // Closing a loop adds the last segment with a joint toward the first point, then
               // the segment back to the first point with a joint toward the second.
               myAddThickLine(myThickPointsList[myThickPointsList.Count - 2],
                  myThickPointsList[myThickPointsList.Count - 1], myThickPointsList[0]);
               myAddThickLine(myThickPointsList[myThickPointsList.Count - 1], myThickPointsList[0], myThickPointsList[1]);
            }
            else
            {
               // For an open line the final segment passes its own start as p3, so no joint is
               // drawn past the end.
               myAddThickLine(myThickPointsList[myThickPointsList.Count - 2],
                  myThickPointsList[myThickPointsList.Count - 1], myThickPointsList[myThickPointsList.Count - 2]);
            }
         }
         // Publishes the triangle buffer to getPolyVerts right after the thick line is added.
         drawBufferedPolygons();

         myThickPointsList.Clear();
         // A radius set for this polyline does not carry over to the next one.
         myThickRadius = ((float)0.0);
      }

      /// <summary>
      /// Intersects line p1-p2 with line p3-p4 using parameter R1 along p1-p2; the result lies on
      /// both lines, not necessarily within either segment.
      /// </summary>
      private PointF findIntersection(PointF p1, PointF p2, PointF p3, PointF p4)
      {
         float A1 = p2.X - p1.X;
         float A2 = p4.X - p3.X;
         float B1 = p2.Y - p1.Y;
         float B2 = p4.Y - p3.Y;
         float C1 = p1.X - p3.X;
         float C2 = p1.Y - p3.Y;

         float R1, R2, denom;

         PointF result;
         result = new PointF();
         // Cross product of the two directions; it is zero only for parallel lines, which the
         // corner code excludes before calling.
         denom = (B2 * A1) - (A2 * B1);

         R1 = ((A2 * C2) - (B2 * C1)) / denom;
         R2 = ((A1 * C2) - (B1 * C1)) / denom;

         result.X = p1.X + (R1 * A1);
         result.Y = p1.Y + (R1 * B1);
         return result;
      }

      #endregion
      #region Rendering
      /// <summary>
      /// Always returns true. Lost devices and pending resets skip drawing; otherwise, with
      /// renderContent set, the callback, lines and enabled overlays are drawn in that order.
      /// </summary>
      public Boolean render(Boolean renderContent)
      {
         bLost = TestDeviceStatus();

         if (bLost != 0 || pendingResetCount > 0)
         {
            // E.g. with 3 pending: the next two calls count down to 2 and 1 and return, and the
            // third reaches 0, resets the device and draws nothing that frame.
            if (pendingResetCount > 0)
            {
               pendingResetCount--;

               if (pendingResetCount > 0)
                  return true;


               fullDeviceReset();
            }

            if (bLost != 0)
               return true;
         }
         else if (renderContent)
         {
            // The callback runs before the overlay textures, so overlays end up on top.
            if (renderCallback != null)
            {
               renderCallback();
            }
            renderLines();

            // An overlay is drawn only when its texture exists and its draw flag is set, and both
            // share one sprite batch.
            Boolean bSourceExists = destTex != null && drawOverLayTexture;
            Boolean bPlaybackExists = pbDestTex != null && drawPlaybackTexture;

            if (bSourceExists || bPlaybackExists)
            {
               beginSprites();
               if (bSourceExists)
               {
                  Draw2D(destTex, overlayRect, new SizeF(overlayRect.Size), new PointF(0, 0), ARGBColors.White);
               }

               if (bPlaybackExists)
               {
                  Draw2D(pbDestTex, pbOverlayRect, new SizeF(pbOverlayRect.Size), new PointF(pbLocation.X, pbLocation.Y), ARGBColors.White);
               }

               endSprites();
            }
         }

         return true;
      } // end render

      public void renderLines()
      {
      } // end renderLines


      #region Polys

      // Fake Functions
      public void beginSprites()
      {
      }

      /// <summary>
      /// Acts only on a real change; inside an open sprite batch the batch is restarted so the new
      /// sampler state applies to later sprites.
      /// </summary>
      public void setSpriteSamplerStateNone(bool none)
      {
         if (m_spriteSamplerState_None != none)
         {
            m_spriteSamplerState_None = none;
            if (m_inSprites)
            {
               endSprites();
               beginSprites();
            }
         }
      
      }

      // Fake Functions
      public void endSprites()
      {
      }

      /// <summary>
      /// Fills six indices per quad as triangles (0,1,2) and (0,2,3) from a base that advances by
      /// 4, e.g. quad 1 gives 4,5,6,4,6,7; the largest value, 3999, fits in Int16.
      /// </summary>
      public void setup_IndexValues()
      {
         Int16 i = 0;
         Int16 temp = 0;
         for (i = 0; i < VBSIZE; i++)
         {
            mb_indexvalues[i * 6] = (Int16)(temp);
            mb_indexvalues[(i * 6) + 1] = (Int16)(1 + temp);
            mb_indexvalues[(i * 6) + 2] = (Int16)(2 + temp);
            mb_indexvalues[(i * 6) + 3] = (Int16)(temp);
            mb_indexvalues[(i * 6) + 4] = (Int16)(2 + temp);
            mb_indexvalues[(i * 6) + 5] = (Int16)(3 + temp);
            temp = (Int16)(temp + 4);
         }
      }

      public void addSprite(Int32 textID, Rectangle sourceRect, SizeF size, PointF dest)
      {
      }

      public void drawSprites()
      {
      }
      #endregion



      public void Draw2D(UnityEngine.Texture tex,
         Rectangle srcRect, SizeF size,
         PointF rotationalCenter, float rotateAngle,
         PointF renderPos, Color color)
      {
      } // end Draw2D

      public void Draw2D(UnityEngine.Texture tex, Rectangle srcRect, SizeF size, PointF renderPos, Color color)
      {
      } // end Draw2D

      #region Polys

      /// <summary>
      /// The only place polyNo is reset; without it, triangles keep accumulating until the buffer
      /// fills.
      /// </summary>
      public void startPolyUnity()
      {
         polyNo = 0;
      }

      public void startPoly()
      {
      }

      /// <summary>
      /// Applies to every triangle added after this call.
      /// </summary>
      public void setLocalCopyGlobalY(float globalY)
      {
         localGlobalY = globalY;
      }

      /// <summary>
      /// Converts 0-255 channels to 0-1 floats, e.g. 128 becomes about 0.502.
      /// </summary>
      void ColorizeUnityVertex(ref PositionColored v, Color c)
      {
         v.a = ((float)c.A) / 255.0f;
         v.r = ((float)c.R) / 255.0f;
         v.g = ((float)c.G) / 255.0f;
         v.b = ((float)c.B) / 255.0f;
      }

      public void addTriangle(Color col, float x1, float y1, float x2, float y2, float x3, float y3)
      {
         addTriangle(col, x1, y1, x2, y2, x3, y3, 0);
      }


      /// <summary>
      /// Writes one triangle at slot polyNo and advances polyNo; Y is flipped against
      /// viewportHeight (y 100 with height 768 becomes 668), and Z is localGlobalY plus yOffset.
      /// </summary>
      public void addTriangle(Color col, float x1, float y1, float x2, float y2, float x3, float y3, int yOffset)
      {
          try
          {
              // Once the buffer is full, further triangles are silently dropped and polyNo stays
              // unchanged.
              if ((polyNo * 3) >= mb_polyVertices.Length)
                  return;

              mb_polyVertices[(polyNo * 3)].Position.X = (x1);
              mb_polyVertices[(polyNo * 3)].Position.Y = (viewportHeight - y1);

              mb_polyVertices[(polyNo * 3) + 1].Position.X = (x2);
              mb_polyVertices[(polyNo * 3) + 1].Position.Y = (viewportHeight - y2);

              mb_polyVertices[(polyNo * 3) + 2].Position.X = (x3);
              mb_polyVertices[(polyNo * 3) + 2].Position.Y = (viewportHeight - y3);

              ColorizeUnityVertex(ref mb_polyVertices[(polyNo * 3)], col);
              ColorizeUnityVertex(ref mb_polyVertices[(polyNo * 3) + 1], col);
              ColorizeUnityVertex(ref mb_polyVertices[(polyNo * 3) + 2], col);

              mb_polyVertices[(polyNo * 3)].Position.Z = localGlobalY + yOffset;
              mb_polyVertices[(polyNo * 3) + 1].Position.Z = localGlobalY + yOffset;
              mb_polyVertices[(polyNo * 3) + 2].Position.Z = localGlobalY + yOffset;

              polyNo++;
          }
          catch (Exception e)
          {
              // Logs the slot indices and the exception message; polyNo is not advanced on
              // failure.
              if (mb_polyVertices[(polyNo * 3)].Position == null)
                  LogHelper.Log(LogHelper.LogLevel.ERROR, "mb_polyVertices[" + (polyNo * 3) + "] is somehow null" + polyNo, null, true);
              if (mb_polyVertices[(polyNo * 3) + 1].Position == null)
                  LogHelper.Log(LogHelper.LogLevel.ERROR, "mb_polyVertices[" + ((polyNo * 3) + 1) + "] is somehow null" + polyNo, null, true);
              if (mb_polyVertices[(polyNo * 3) + 2].Position == null)
                  LogHelper.Log(LogHelper.LogLevel.ERROR, "mb_polyVertices[" + ((polyNo * 3) + 2) + "] is somehow null" + polyNo, null, true);

              LogHelper.Log(LogHelper.LogLevel.ERROR, "POLYDEATH 1 polyno: " + polyNo, null, true);
              LogHelper.Log(LogHelper.LogLevel.ERROR, e.Message, null, true);
          }
      } // end addTriangle

      public void addTriangle(FastTriangleColour col, float x1, float y1, float x2, float y2, float x3, float y3)
      {
         addTriangle(col, x1, y1, x2, y2, x3, y3, 0);
      }

      /// <summary>
      /// Same layout as the Color overload, but copies channel values already held in
      /// FastTriangleColour, and any exception is swallowed without logging.
      /// </summary>
      public void addTriangle(FastTriangleColour col, float x1, float y1, float x2, float y2, float x3, float y3, int yoffset)
      {
          try
          {

              if ((polyNo * 3) >= mb_polyVertices.Length)
                  return;

              mb_polyVertices[(polyNo * 3)].Position.X = (x1);
              mb_polyVertices[(polyNo * 3)].Position.Y = (viewportHeight - y1);

              mb_polyVertices[(polyNo * 3) + 1].Position.X = (x2);
              mb_polyVertices[(polyNo * 3) + 1].Position.Y = (viewportHeight - y2);

              mb_polyVertices[(polyNo * 3) + 2].Position.X = (x3);
              mb_polyVertices[(polyNo * 3) + 2].Position.Y = (viewportHeight - y3);

              mb_polyVertices[(polyNo * 3)].a = mb_polyVertices[(polyNo * 3) + 1].a = mb_polyVertices[(polyNo * 3) + 2].a = col.a;
              mb_polyVertices[(polyNo * 3)].r = mb_polyVertices[(polyNo * 3) + 1].r = mb_polyVertices[(polyNo * 3) + 2].r = col.r;
              mb_polyVertices[(polyNo * 3)].g = mb_polyVertices[(polyNo * 3) + 1].g = mb_polyVertices[(polyNo * 3) + 2].g = col.g;
              mb_polyVertices[(polyNo * 3)].b = mb_polyVertices[(polyNo * 3) + 1].b = mb_polyVertices[(polyNo * 3) + 2].b = col.b;

              mb_polyVertices[(polyNo * 3)].Position.Z = localGlobalY + yoffset;
              mb_polyVertices[(polyNo * 3) + 1].Position.Z = localGlobalY + yoffset;
              mb_polyVertices[(polyNo * 3) + 2].Position.Z = localGlobalY + yoffset;

              polyNo++;

          }
          catch (Exception) { }
      } // end addTriangle

      public void addTriangle(Color col1, Color col2, Color col3, float x1, float y1, float x2, float y2, float x3, float y3)
      {
         addTriangle(col1, col2, col3, x1, y1, x2, y2, x3, y3, 0);
      }

      /// <summary>
      /// Gives each corner its own colour, so the consumer can blend between them.
      /// </summary>
      public void addTriangle(Color col1, Color col2, Color col3, float x1, float y1, float x2, float y2, float x3, float y3, int yoffset)
      {
          try
          {
              // This overload has no capacity check; once polyNo * 3 reaches the array length,
              // this write throws and the catch logs it without advancing polyNo.
              mb_polyVertices[(polyNo * 3)].Position.X = (x1);
              mb_polyVertices[(polyNo * 3)].Position.Y = (viewportHeight - y1);

              mb_polyVertices[(polyNo * 3) + 1].Position.X = (x2);
              mb_polyVertices[(polyNo * 3) + 1].Position.Y = (viewportHeight - y2);

              mb_polyVertices[(polyNo * 3) + 2].Position.X = (x3);
              mb_polyVertices[(polyNo * 3) + 2].Position.Y = (viewportHeight - y3);

              ColorizeUnityVertex(ref mb_polyVertices[(polyNo * 3)], col1);
              ColorizeUnityVertex(ref mb_polyVertices[(polyNo * 3) + 1], col2);
              ColorizeUnityVertex(ref mb_polyVertices[(polyNo * 3) + 2], col3);


              mb_polyVertices[(polyNo * 3)].Position.Z = localGlobalY + yoffset;
              mb_polyVertices[(polyNo * 3) + 1].Position.Z = localGlobalY + yoffset;
              mb_polyVertices[(polyNo * 3) + 2].Position.Z = localGlobalY + yoffset;

              polyNo++;
          }
          catch (Exception e)
          {
              LogHelper.Log(LogHelper.LogLevel.ERROR, "POLYDEATH 2", null, true);
              LogHelper.Log(LogHelper.LogLevel.ERROR, e.Message, null, true);
          }
      } // end addTriangle
      #endregion

      /// <summary>
      /// Created on first access from the named shader and then shared by all instances through the
      /// static field.
      /// </summary>
      static public Material VectorMaterial
      {
         get
         {
            if (vectorMaterial == null)
            {
               vectorMaterial = new Material(Shader.Find("WelneVan/VectorLayer"));
            }
            return vectorMaterial;
         }
      }

         /// <summary>
         /// Shares the live vertex array with getPolyVerts instead of copying it, so triangles
         /// added later are visible through the snapshot too.
         /// </summary>
         public void drawBufferedPolygons()
         {
             lastPolyFrame = mb_polyVertices;
         }

#region Text Rendering

      /// <summary>
      /// Results are cached per text and font size, so CalcSize runs once per distinct pair; width
      /// and height are truncated to int.
      /// </summary>
      public System.Drawing.Rectangle getTextSize(string text, int fontID)
      {
         // The font size scales with fontID: 1 gives 14, 2 gives 28, and 0 gives 0.
         textStyle.fontSize = 14 * fontID;
         KeyValuePair<string, int> k = new KeyValuePair<string, int>(text, textStyle.fontSize);
         Vector2 textsize;
         if (textsizes.ContainsKey(k))
         {
            textsize = textsizes[k];
         }
         else
         {
            textsize = textStyle.CalcSize(new GUIContent(text));
            textsizes.Add(k, textsize);
         }
         
         return new Rectangle(0,0,(int)textsize.x,(int)textsize.y);
      }
      /// <summary>
      /// While caching, the call is only recorded. Otherwise font 0 or 1 is drawn through its
      /// DXFont when one exists, and every call is also buffered with TextManager.
      /// </summary>
      public void drawText(string text, float x, float y, Color col, bool centered, int fontID, bool bordered, bool preAdjustedForRetina)
      {
         if (cachingText)
         {
            CachedTextData d = new CachedTextData();
            d.text = text;
            d.x = x;
            d.y = y;
            d.col = col;
            d.centered = centered;
            d.bordered = bordered;
            d.font = fontID;
            d.preAdjustedForRetina = preAdjustedForRetina;
            cachedText.Add(d);
         }
         else
         {
            if (fontID == 0 && font != null)
            {
               font.drawText(text,x,y,col,centered);
            }
            if (fontID == 1 && font2 != null)
            {
               font2.drawText(text,x,y,col,centered);
            }
            // Colour channels are passed as 0-1 floats, alpha first, and the font ID as a double.
            TextManager.Instance.BufferText(text,x,y,col.A/255.0f, col.R / 255.0f, col.G / 255.0f, col.B / 255.0f,centered,(double)fontID,bordered,preAdjustedForRetina);
         }
      }

      /// <summary>
      /// Must be called separately, since drawCachedText leaves the queue intact.
      /// </summary>
      public void clearTextCache()
      {
         cachedText.Clear();
      }
      public void startTextCaching()
      {
         cachingText = true;
      }
      /// <summary>
      /// Replays the queue in insertion order; calling it again without clearTextCache draws the
      /// same text again.
      /// </summary>
      public void drawCachedText()
      {
         // Caching is switched off first; otherwise each replayed drawText would append to the
         // list being enumerated, and foreach would throw.
         cachingText = false;
         foreach (CachedTextData d in cachedText)
         {
            drawText(d.text, d.x, d.y, d.col, d.centered, d.font, d.bordered, d.preAdjustedForRetina);
         }
      }
      #endregion
      #endregion

      /// <summary>
      /// Reads the control's current size, which can differ from viewportWidth taken from settings.
      /// </summary>
      public int viewWidth()
      {
         return renderTarget.Width;
      }

      public int viewHeight()
      {
         return renderTarget.Height;
      }
      #endregion
      #region Support Functions

      #region other

      int TestDeviceStatus()
      {
         return 0;
      }


      void OnDeviceReset(object sender, EventArgs e)
      {
         doDeviceReset();
      }

      void OnDeviceLost(object sender, EventArgs e)
      {
      }
      #endregion
      #region Clickage

      /// <summary>
      /// Sets both a latched click flag, which clearInput resets, and a held flag, which MouseUp
      /// resets.
      /// </summary>
      public void Viewport3D_MouseDown(object sender, MouseEventArgs e)
      {
         if (e.Button == System.Windows.Forms.MouseButtons.Left)
         {
            leftmousedown = true;
            leftClick = true;
         }
         if (e.Button == System.Windows.Forms.MouseButtons.Right)
         {
            rightClick = true;
            rightmousedown = true;
         }
         if (e.Button == System.Windows.Forms.MouseButtons.Middle)
         {
            middleClick = true;
            middlemousedown = true;
         }

         // The click marks the window active, so focus is always taken on a click.
         windowActive = true;
         mouseInControl = true;
         if (windowActive)
         {
            renderTarget.Focus();
         }
      }

      /// <summary>
      /// Only the wheel direction is latched; the size of the delta is discarded.
      /// </summary>
      public void Viewport3D_MouseWheel(object sender, MouseEventArgs e)
      {
         if (e.Delta > 0)
         {
            mouseForward = true;
         }
         else if (e.Delta < 0)
         {
            mouseBackward = true;
         }
      }

      /// <summary>
      /// Any button release clears all three held flags.
      /// </summary>
      public void Viewport3D_MouseUp(object sender, MouseEventArgs e)
      {
         leftmousedown = false;
         rightmousedown = false;
         middlemousedown = false;
      }

      /// <summary>
      /// Records direction with a 4-pixel dead zone and inverted sign: from x 100, moving to 106
      /// gives -1, to 103 gives 0 and to 95 gives 1; Y works the same way.
      /// </summary>
      public void Viewport3D_MouseMove(object sender, MouseEventArgs e)
      {
         if (e.X > currentMouseX + 4)
         {
            mouseXDirc = -1;
         }
         else if (e.X < currentMouseX - 4)
         {
            mouseXDirc = 1;
         }
         else
         {
            mouseXDirc = 0;
         }
         if (e.Y > currentMouseY + 4)
         {
            mouseYDirc = -1;
         }
         else if (e.Y < currentMouseY - 4)
         {
            mouseYDirc = 1;
         }
         else
         {
            mouseYDirc = 0;
         }
         currentMouseX = e.X;
         currentMouseY = e.Y;
      }

      public void Viewport3D_KeyPress(object sender, KeyPressEventArgs e)
      {
         currentKey = e.KeyChar;
      }

      void Viewport3D_PreviewKeyPress(object sender, PreviewKeyDownEventArgs e)
      {
         keyCode = e.KeyValue;
         keyShifted = e.Shift;
      }

      public void Viewport3D_MouseEnter(object sender, EventArgs e)
      {
         mouseInControl = true;
         if (windowActive)
         {
            renderTarget.Focus();
         }
      }

      public void Viewport3D_MouseLeave(object sender, EventArgs e)
      {
         mouseInControl = false;
      }
      #endregion

      /// <summary>
      /// Clears the one-shot click, wheel and key values; call it after the frame's input has been
      /// read, or the values carry into the next frame.
      /// </summary>
      public void clearInput()
      {
         leftClick = false;
         rightClick = false;
         middleClick = false;
         mouseForward = false;
         mouseBackward = false;
         currentKey = '\0';
         keyCode = 0;
         keyShifted = false;
      }

      /// <summary>
      /// Rotates by -degrees in standard y-up terms; e.g. (1,0) at -90 gives rad 1.5708 and returns
      /// (0,1).
      /// </summary>
      public PointF rotatePoint(PointF point, int degrees)
      {
         double rad = (double)degrees;
         rad = rad * -DEG2RAD;

         // The local named sin holds the cosine and cos holds the sine, and the formulas below use
         // them in that order.
         double sin = Math.Cos(rad);
         double cos = Math.Sin(rad);

         double oldX = (double)point.X;
         double oldY = (double)point.Y;
         double x = (oldX * sin) - (oldY * cos);
         double y = (oldX * cos) + (oldY * sin);
         return new PointF((float)x, (float)y);
      }

      /// <summary>
      /// Same rotation as the int overload, but keeps fractional angles such as the corner fan
      /// steps.
      /// </summary>
      public PointF rotatePoint(PointF point, float degrees)
      {
         double rad = (double)degrees;
         rad = rad * -DEG2RAD;

         double sin = Math.Cos(rad);
         double cos = Math.Sin(rad);

         double oldX = (double)point.X;
         double oldY = (double)point.Y;
         double x = (oldX * sin) - (oldY * cos);
         double y = (oldX * cos) + (oldY * sin);
         return new PointF((float)x, (float)y);
      }

      public void testBlending(bool state)
      {
      }

      #endregion
   }

}
