/*
 * Renders one frame of the world map and answers queries about its data, inside a partial WorldMap
 * class. drawVillageTreeUnity is the per-frame entry point. It derives the visible world rectangle
 * from screen size, zoom scale and view centre, chooses geographic (terrain) or political (vector
 * polygon) presentation, and then draws borders, villages, moving units and text in that order.
 * Before each border or polygon layer it calls incGlobalY, which advances a global Y on the Unity
 * map and copies it into the graphics manager, so each layer gets a later value than the one
 * before. freeCardTooltip maps a mouse position onto fixed screen hot-spots to raise or clear
 * tooltips.
 */
using System;
using DXGraphics;
using System.Drawing;
using System.Windows.Forms;
using CommonTypes;
using KingdomsUnity.GameWorld;
using Kingdoms.Unity.Game;
using Kingdoms.Unity.Helper;

namespace Kingdoms
{
    public partial class WorldMap
    {
        /// <summary>
        /// Drops any camera motion in progress by nulling CamMotion.
        /// </summary>
        public void clearCameraMotion()
        {
            CamMotion = null;
        }

        /// <summary>
        /// True only while bLinelessMap is set and overrideLinelessMap is not. The override is
        /// raised whenever WorldZoom exceeds 9.5 in updatePolyLayerVisibility or a DYNAMIC, STATIC
        /// or MIXED frame draw, so lines return when zoomed far in.
        /// </summary>
        public bool LinelessMaps
        {
            get
            {
                return bLinelessMap && !overrideLinelessMap;
            }
        }

        /// <summary>
        /// World-space Y of the view centre; drawVillageTreeUnity centres the visible rectangle on
        /// this value and ScreenCentreX.
        /// </summary>
        public double ScreenCentreY {
            get {
                return m_screenCentreY;
            }
            set {
                m_screenCentreY = value;
            }
        }

        public double ScreenCentreX {
            get {
                return m_screenCentreX;
            }
            set {
                m_screenCentreX = value;
            }
        }

        /// <summary>
        /// Chosen from the palette setting on every read: 1, 2 and 3 each pick their own colour,
        /// and any other value, including 0, falls to the default.
        /// </summary>
        public static Color SEACOLOR
        {
            get
            {

                switch (Program.mySettings.palette)
                {
                    case 1: // ALTERNATIVE
                        return Color.FromArgb(116, 185, 152);
                    case 2: // VIVID
                        return Color.FromArgb(113, 159, 186);
                    case 3: // Darker
                        return Color.FromArgb(142, 178, 193);
                    default:
                        return Color.FromArgb(140, 182, 206);

                }
            }
        }

        /// <summary>
        /// Zoom at or above which region borders are drawn; it yields 30 whether or not
        /// RetinaDisplay is set.
        /// </summary>
        public double REGION_BORDER_DRAW_ZOOM_LEVEL
        {
            get
            {
                if (PlatformSettings.RetinaDisplay == true)
                {
                    return 30;
                }
                return 30;
            }
        }

        public bool DrawDebugNames
        {
            get {
                return drawDebugNames;
            }
            set {
                drawDebugNames = value;
            }
        }

        public bool DrawDebugVillageNames
        {
            get {
                return drawDebugVillageNames;
            }
            set {
                drawDebugVillageNames = value;
            }
        }

        /// <summary>
        /// Only a false-to-true change clears pinchPositionSet, so repeated true writes during one
        /// pinch keep the position already captured.
        /// </summary>
        public bool Pinching
        {
            get
            {
                return pinching;
            }
            set
            {
                //position vector should be set at the first real pinch.
                if (!pinching && value==true)
                {
                    pinchPositionSet = false;
                }
                pinching = value;
            }
        }

        /// <summary>
        /// Picks one of four static palettes with the same switch as SEACOLOR. The array itself is
        /// returned, so writing into it changes the palette for every caller.
        /// </summary>
        public static Color[] areaColorList
        {
            get
            {
                switch (Program.mySettings.palette)
                {
                    case 1: // ALTERNATIVE
                        return m_paletteAlternative;
                    case 2: // VIVID
                        return m_paletteVivid;
                    case 3:
                        return m_paletteMuted;
                    default:
                        return m_paletteOriginal;

                }
            }
        }

        /// <summary>
        /// Out-of-range ids fall back to entry 0 rather than throwing. With 8 colours, ids -3 and 8
        /// both give villageColorList[0], while 7 gives the last entry.
        /// </summary>
        public static Color getVillageColor(int colourid)
        {
            if (colourid < 0)
            {
                colourid = 0;
            }
            if (colourid >= villageColorList.Length)
            {
                colourid = 0;
            }
            return villageColorList[colourid];
        }

        /// <summary>
        /// These getters return the map's own arrays rather than copies, so callers see, and can
        /// change, the live point, region and village data.
        /// </summary>
        public WorldPoint[] getAllPoints()
        {
            return pointList;
        }

        public WorldPointList[] getParishList()
        {
            return regionList;
        }

        public WorldPointList[] getCountyList()
        {
            return countyList;
        }

        public WorldPointList[] getProvinceList()
        {
            return provincesList;
        }

        public WorldPointList[] getCountryList()
        {
            return countryList;
        }

        public VillageData[] getVillageList()
        {
            return villageList;
        }

        /// <summary>
        /// Does nothing when no Unity world map exists. Otherwise it bumps the map's global Y and
        /// copies the new value into gfx, so whatever is drawn next uses it.
        /// </summary>
        public void incGlobalY()
        {
            if (GameState.getInstance().UnityWorldMap != null)
            {
                GameState.getInstance().UnityWorldMap.IncGlobalY();
                gfx.setLocalCopyGlobalY(GameState.getInstance().UnityWorldMap.GetGlobalY());
            }
        }

        /// <summary>
        /// In tile mode 1 it emits one terrain sprite per visible tile, followed by two tree
        /// overlays. In other modes it hands the top-left visible tile and its pixel offset to the
        /// Unity terrain. drawVillageTreeUnity calls it between gfx.beginSprites and
        /// gfx.endSprites.
        /// </summary>
        private void updateTileMap(RectangleF screenRect)
        {
            // Bounds are in tile units, where one tile spans 64 / WORLD_SCALE_OLD_MAX world units.
            // screenRect.Width / m_screenWidth is world units per pixel, so left and top start a
            // 64-pixel margin before the view. For example, 1024 px showing 100 units moves left
            // back by 6.25 units. right and bottom reduce to screenRect.Right and Bottom.
            int left = (int)(((-64f * screenRect.Width / (float)m_screenWidth) + screenRect.Left) * WorldMap.WORLD_SCALE_OLD_MAX / 64f);
            int top = (int)(((-64f * screenRect.Height / (float)m_screenHeight) + screenRect.Top) * WorldMap.WORLD_SCALE_OLD_MAX / 64f);
            int right = (int)(((m_screenWidth * screenRect.Width / (float)m_screenWidth) + screenRect.Left) * WorldMap.WORLD_SCALE_OLD_MAX / 64f);
            int bottom = (int)(((m_screenHeight * screenRect.Height / (float)m_screenHeight) + screenRect.Top) * WorldMap.WORLD_SCALE_OLD_MAX / 64f);
            
            // Each bound is clamped into the grid so indexing mapTileGrid and the tree grids stays
            // in range. A view that lies entirely off one side collapses to the edge row or
            // column.
            if (left < 0)
                left = 0;
            else if (left > TILEMAP_WIDTH - 1)
                left = TILEMAP_WIDTH - 1;

            if (top < 0)
                top = 0;
            else if (top > TILEMAP_HEIGHT - 1)
                top = TILEMAP_HEIGHT - 1;

            if (right < 0)
                right = 0;
            else if (right > TILEMAP_WIDTH - 1)
                right = TILEMAP_WIDTH - 1;

            if (bottom < 0)
                bottom = 0;
            else if (bottom > TILEMAP_HEIGHT - 1)
                bottom = TILEMAP_HEIGHT - 1;

            // Pixels per world unit, the inverse of the factor above; 1024 px over 100 units gives
            // 10.24.
            float screenScaleX = m_screenWidth / screenRect.Width;
            float screenScaleY = m_screenHeight / screenRect.Height;

            int tileCount = 0;

            // Tile mode 1 draws sprite tiles directly; any other mode goes to the else branch.
            if (GameState.getInstance().UnityWorldMap != null && GameState.getInstance().UnityWorldMap.MapTileMode == 1)
            {
                //old tilemap stuff
                for (int y = top; y <= bottom; y++)
                {
                    for (int x = left; x <= right; x++)
                    {
                        // Screen corners of tile (x, y): its world edge minus the view's left or
                        // top, times pixels per unit. x2 - x1 is the tile's on-screen width, which
                        // specialTileScaleAdjust receives so the sprite fills its cell.
                        float x1 = ((float)x * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Left) * screenScaleX;
                        float y1 = ((float)y * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Top) * screenScaleY;

                        float x2 = (((float)x + 1f) * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Left) * screenScaleX;
                        float y2 = (((float)y + 1f) * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Top) * screenScaleY;

                        worldTileSprite.PosX = x1;
                        worldTileSprite.PosY = y1;
                        // mapTileGrid holds the sprite frame number for each tile.
                        worldTileSprite.SpriteNo = mapTileGrid[x, y];
                        worldTileSprite.specialTileScaleAdjust(x2 - x1, y2 - y1);

                        if (worldTileSprite.TextureID != GFXLibrary.Instance.WorldMapTilesTexID)
                        {
                        }

                        // One worldTileSprite is reused for every tile, so position, frame and
                        // size must all be set and Update called before each Draw.
                        worldTileSprite.Update();
                        worldTileSprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_TERRAIN, x, y);
                        worldTileSprite.Draw();
                        tileCount++;
                    }
                }

                // All terrain tiles are flushed before the tree pass, so trees are drawn over
                // them.
                gfx.drawSprites();

                // Second pass over the same tiles with two independent tree layers; a grid value
                // of 0 means no tree, and value n selects frame n - 1.
                for (int y = top; y <= bottom; y++)
                {
                    for (int x = left; x <= right; x++)
                    {
                        if (tree1Grid[x, y] > 0)
                        {
                            float x1 = ((float)x * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Left) * screenScaleX;
                            // Eight units are subtracted from the world Y before dividing by
                            // WORLD_SCALE_OLD_MAX, so the tree is placed higher on screen than its
                            // tile's top edge.
                            float y1 = (((float)y * 64f - 8f) / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Top) * screenScaleY;

                            float x2 = (((float)x + 1f) * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Left) * screenScaleX;
                            float y2 = (((float)y + 1f - 8f) * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Top) * screenScaleY;

                            worldTreeSprite.PosX = x1;
                            worldTreeSprite.PosY = y1;
                            worldTreeSprite.SpriteNo = (int)tree1Grid[x, y]-1; //true sprite no minus 1 because we count from 0

                            // Tree size scales linearly with m_worldScale.
                            worldTreeSprite.Scale = (float)((m_worldScale/23.611));
                        
                            worldTreeSprite.Update();
                            worldTileSprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_TREE, x, y);
                            worldTreeSprite.Draw();
                        }

                        // The second tree layer uses the same placement and is tagged as TREE2.
                        if (tree2Grid[x, y] > 0)
                        {
                            float x1 = ((float)x * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Left) * screenScaleX;
                            float y1 = (((float)y * 64f - 8f) / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Top) * screenScaleY;

                            float x2 = (((float)x + 1f) * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Left) * screenScaleX;
                            float y2 = (((float)y + 1f - 8f) * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Top) * screenScaleY;

                            worldTreeSprite.PosX = x1;
                            worldTreeSprite.PosY = y1;
                            worldTreeSprite.SpriteNo = (int)tree2Grid[x, y]-1; //true sprite no minus 1 because we count from 0

                            worldTreeSprite.Scale = (float)((m_worldScale / 23.611));

                            worldTreeSprite.Update();
                            worldTileSprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_TREE2, x, y);
                            worldTreeSprite.Draw();
                        }
                    }
                }

                gfx.drawSprites();


            }
            else
            {
                
                // Mode 2 makes sure the Unity terrain is active and counts the activation for the
                // debug text built at the start of the next frame.
                if (GameState.getInstance().UnityWorldMap.MapTileMode == 2)
                {
                    GameState.getInstance().UnityWorldMap.getCurrentTerrain().activate();
                    terrainactive = true;
                    debugActivateCount++;
                }
                
                // Pixel position of the top-left visible tile. Its negation and the ratio
                // WorldScale / WORLD_SCALE_MAX are passed on, so the Unity terrain moves and
                // scales itself instead of receiving per-tile sprites.
                float x1 = ((float)left * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Left) * screenScaleX;
                float y1 = ((float)top * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Top) * screenScaleY;

                GameState.getInstance().UnityWorldMap.moveTerrainToTile(left, top, -x1, -y1, (float)WorldScale / WorldMap.WORLD_SCALE_MAX);
            }
        }

        /// <summary>
        /// Sets poly-layer visibility from WorldZoom alone. Above 2.3, county and sea show, and
        /// parish joins at 5 and above. Above 0.1, province and sea show. Otherwise country and sea
        /// show. For example, WorldZoom 3 shows county and sea and hides parish, province and
        /// country.
        /// </summary>
        public void updatePolyLayerVisibility() {
            // The override is reset before each test, so zooming back to 9.5 or below clears it
            // again.
            overrideLinelessMap = false;
            if (WorldZoom > 9.5) {
                overrideLinelessMap = true;
            }
            if (WorldZoom > 2.3)
            {//we've gone past province; don't show the provinces, show only counties or only parishes 
                MapPolyFacade.Instance.GetLayer(MapPolyType.PROVINCE).Hide();
                MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTRY).Hide();
                MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTY).Show();
                MapPolyFacade.Instance.GetLayer(MapPolyType.SEA).Show();
                if (WorldZoom >= 5)
                {
                    MapPolyFacade.Instance.GetLayer(MapPolyType.PARISH).Show();
                }
                else
                {
                    MapPolyFacade.Instance.GetLayer(MapPolyType.PARISH).Hide();
                }
            }
            else if (WorldZoom > 0.1) { //after country, before province
                MapPolyFacade.Instance.GetLayer(MapPolyType.PARISH).Hide();
                MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTY).Hide();
                MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTRY).Hide();
                MapPolyFacade.Instance.GetLayer(MapPolyType.PROVINCE).Show();
                MapPolyFacade.Instance.GetLayer(MapPolyType.SEA).Show();
            }
            else { //zoomed all the way out to Country level
                MapPolyFacade.Instance.GetLayer(MapPolyType.PARISH).Hide();
                MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTY).Hide();
                MapPolyFacade.Instance.GetLayer(MapPolyType.PROVINCE).Hide();
                MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTRY).Show();
                MapPolyFacade.Instance.GetLayer(MapPolyType.SEA).Show();
            
            }
        
        }

        /// <summary>
        /// Per-frame draw. Order: pulse, visible rectangle, map mode, surround backdrop, playback
        /// or start-county views, terrain or vectors, polygons and borders by zoom band, villages,
        /// moving units, then text. Picking a start county and active playback both return early,
        /// so neither reaches the unit or text passes.
        /// </summary>
        public void drawVillageTreeUnity(GraphicsMgr newGFX)
        {
            LogHelper.BeginProfile("drawVillageTreeUnity--");

            // Reset each frame; after villages are drawn, the value is published as the "mapicons"
            // debug entry.
            mapIconDrawCount = 0;

            // Presents are shown only during the xmas period by server time, and never on AI
            // worlds.
            xmasPresents = HolidayPeriods.xmas(VillageMap.getCurrentServerTime()) && (!GameEngine.Instance.LocalWorldData.AIWorld);

            Point loc1 = new Point(0, InterfaceMgr.minButtonSize.Height+10);

            Point loc2 = new Point(0, InterfaceMgr.minButtonSize.Height*2+20);

            visibleRegionListCurrentID++;

            if (GameState.getInstance().UnityWorldMap != null)
            {
                string stateTerr = terrainactive ? "ACTIVE" : "INACTIVE";

                // Publishes the previous frame's activate and deactivate counts before they are
                // zeroed below.
                GameState.getInstance().UnityWorldMap.debugoutput = "activated " + debugActivateCount.ToString() + " , deactivated " + debugDeactivateCount.ToString();

                // The global Y goes back to its base each frame, so this frame's incGlobalY
                // sequence starts from the same point as the last.
                GameState.getInstance().UnityWorldMap.ResetGlobalY();

                GameState.getInstance().UnityWorldMap.clearlinecallcounts();
            }

            debugActivateCount = 0;
            debugDeactivateCount = 0;

            // Frame-rate-independent pulse: timediff is frame time relative to 0.033 s, so a 0.033
            // s frame adds 8 and a 0.066 s frame adds 16. pulse wraps by subtracting 255.
            float timediff=UnityEngine.Time.deltaTime/0.033f;
            pulse += (int)(timediff*8.0f);
            if (pulse > 255)
                pulse -= 255;

            // Folds pulse into a triangle wave between 127 and 254: 50 gives 177, 127 gives 254,
            // 200 gives 182, and 255 gives 127.
            if (pulse > 127)
                pulseValue = 255 - pulse+127;
            else
                pulseValue = pulse+127;

            // Stored so the helper draws and incGlobalY use this frame's graphics manager.
            gfx = newGFX;

            // Visible world extent is screen pixels divided by pixels per world unit. For example,
            // 1024 px at scale 4 is 256 units, so with centre X 500 the rectangle runs from 372 to
            // 628.
            double screenRectangleWidth = m_screenWidth / m_worldScale;
            double screenRectangleHeight = m_screenHeight / m_worldScale;

            RectangleF screenRect = new RectangleF((float)(m_screenCentreX - (screenRectangleWidth / 2.0)), (float)(m_screenCentreY - (screenRectangleHeight / 2.0)), (float)screenRectangleWidth, (float)screenRectangleHeight);

            // Exactly WORLD_SCALE_MAX is purely geographic, 7 and above shows both views, and
            // below 7 is purely political.
            if (m_worldScale == WORLD_SCALE_MAX)
            {
                GeographicalMap = true;
                PoliticalMap = false;
            }
            else if (m_worldScale >= 7.0)
            {
                // Within 0.1 of the maximum and not mid-zoom, the scale snaps to WORLD_SCALE_MAX,
                // so the next frame takes the purely geographic case; this frame still draws both.
                if (m_worldScale >= (WORLD_SCALE_MAX-0.1f) && !this.Zooming)
                {
                    m_worldScale = WORLD_SCALE_MAX;
                }
                GeographicalMap = true;
                PoliticalMap = true;
            }
            else
            {
                GeographicalMap = false;
                PoliticalMap = true;
            }


            // Called before the backdrop sprites so they receive their own global Y value.
            incGlobalY();
            gfx.beginSprites();

            // Covers the screen with 512-pixel backdrop tiles. A 1024 x 768 screen takes x 0 and
            // 512 by y 0 and 512, four sprites, with the lower row partly off-screen.
            for (int surroundy = 0; surroundy < m_screenHeight; surroundy += 512)
            {
                for (int surroundx = 0; surroundx < m_screenWidth; surroundx += 512)
                {
                    gfx.addSprite(GFXLibrary.Instance.ImageSurroundTexID2, new Rectangle(0,0,512,512), new Size(512,512), new PointF(surroundx, surroundy));
                }

            }
            gfx.drawSprites();
            gfx.endSprites();

            float oX, oY;
            oX = 0;
            oY = 0;

            float mapWidth = worldMapWidth;
            float mapHeight = worldMapHeight;

            // Starts a fresh polygon batch and clears thick lines left from the last frame before
            // any layer is added.
            gfx.startPolyUnity();
            gfx.clearThickLines();
            // Playback draws its own polygons, seas and borders; playbackActive further down then
            // returns before villages, units and text.
            if (playingCountries)
            {
                updatePlaybackDay();
                drawCountryPolyPlayback(screenRect);
                drawSeas(screenRect);
                drawCountryBorders(screenRect);
            }
            if (playingProvinces)
            {
                updatePlaybackDay();
                drawProvincePolyPlayback(screenRect);
                drawSeas(screenRect);
                drawProvinceBorders(screenRect, true, !GeographicalMap);
            }
            // Start-county picking shows only county polygons, county and country borders, and
            // villages, then ends the frame here.
            if (PickingStartCounty)
            {
                drawCountyPoly(screenRect);

                drawCountyBorders(screenRect, true);
                drawCountryBorders(screenRect);

                gfx.beginSprites();
                drawVillages(screenRect);
                gfx.endSprites();
                return;
            }
            else if (GeographicalMap)
            {
                // Geographic mode swaps the vector map out for terrain and counts the activation.
                GameState.getInstance().UnityWorldMap.getCurrentVectorMap().deactivate();
                GameState.getInstance().UnityWorldMap.getCurrentTerrain().activate();
                terrainactive = true;
                debugActivateCount++;
                gfx.beginSprites();
                updateTileMap(screenRect);
                gfx.endSprites();

                // Runs after the terrain pass and before any border pass.
                manageDynamicLines();
                

                // Borders over pure terrain are drawn here only when the political view is off.
                // When both views are on, the political branch further down draws them instead.
                if (!this.PoliticalMap)
                {
                    

                    // Same zoom bands as updatePolyLayerVisibility: above 2.3, above 0.1, and the
                    // rest. Every draw is preceded by incGlobalY, so each layer gets its own Y.
                    if (WorldZoom > 2.3)
                    {
                        // In this band, region borders appear from REGION_BORDER_DRAW_ZOOM_LEVEL
                        // and inter-village lines from zoom 13.
                        if (WorldZoom >= REGION_BORDER_DRAW_ZOOM_LEVEL)
                        {
                            incGlobalY();
                            drawRegionsBorder(screenRect,true);
                        }
                        incGlobalY();
                        drawCountyBorders(screenRect, true);
                        incGlobalY();
                        drawCountryBorders(screenRect);
                        incGlobalY();
                        drawProvinceBorders(screenRect, true, false); //draw thinner sea province borders
                        incGlobalY();
                        drawRangeCircle(screenRect);
                        if (WorldZoom >= 13)
                        {
                            incGlobalY();
                            drawInterVillageLines(screenRect);
                        }
                     }
                    else if (WorldZoom > 0.1) // between zoom .1 and 2.3, we don't do region yet
                    {
                        incGlobalY();
                        drawCountryBorders(screenRect);
                        incGlobalY();
                        drawProvinceBorders(screenRect, true, false); //draw thinner sea province borders
                        incGlobalY();
                        drawRangeCircle(screenRect);
                    }
                    else
                    {//zoomed all the way out to Country level
                        incGlobalY();
                        drawProvinceBorders(screenRect, false, false);
                        incGlobalY();
                        drawCountryBorders(screenRect);
                        incGlobalY();
                        drawRangeCircle(screenRect);
                    }
                     
                }
                
                
                
            }
            else
            {
                // Political-only mode swaps terrain out for the vector map and counts a
                // deactivation.
                GameState.getInstance().UnityWorldMap.getCurrentTerrain().deactivate();
                GameState.getInstance().UnityWorldMap.getCurrentVectorMap().activate();
                debugDeactivateCount++;
                terrainactive = false;
                
                // These are the same clamped tile bounds as in updateTileMap, so the vector map is
                // anchored to the top-left tile and pixel offset the terrain would use.
                int left = (int)(((-64f * screenRect.Width / (float)m_screenWidth) + screenRect.Left) * WorldMap.WORLD_SCALE_OLD_MAX / 64f);
                int top = (int)(((-64f * screenRect.Height / (float)m_screenHeight) + screenRect.Top) * WorldMap.WORLD_SCALE_OLD_MAX / 64f);
                int right = (int)(((m_screenWidth * screenRect.Width / (float)m_screenWidth) + screenRect.Left) * WorldMap.WORLD_SCALE_OLD_MAX / 64f);
                int bottom = (int)(((m_screenHeight * screenRect.Height / (float)m_screenHeight) + screenRect.Top) * WorldMap.WORLD_SCALE_OLD_MAX / 64f);
                
                if (left < 0)
                    left = 0;
                else if (left > TILEMAP_WIDTH - 1)
                    left = TILEMAP_WIDTH - 1;

                if (top < 0)
                    top = 0;
                else if (top > TILEMAP_HEIGHT - 1)
                    top = TILEMAP_HEIGHT - 1;

                if (right < 0)
                    right = 0;
                else if (right > TILEMAP_WIDTH - 1)
                    right = TILEMAP_WIDTH - 1;

                if (bottom < 0)
                    bottom = 0;
                else if (bottom > TILEMAP_HEIGHT - 1)
                    bottom = TILEMAP_HEIGHT - 1;

                float screenScaleX = m_screenWidth / screenRect.Width;
                float screenScaleY = m_screenHeight / screenRect.Height;

                float x1 = ((float)left * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Left) * screenScaleX;
                float y1 = ((float)top * 64f / WorldMap.WORLD_SCALE_OLD_MAX - screenRect.Top) * screenScaleY;

                // The negated pixel offset and scale ratio let the Unity vectors position
                // themselves; no per-tile sprites are drawn in this mode.
                GameState.getInstance().UnityWorldMap.moveVectorsToTile(left, top, -x1, -y1, (float)WorldScale / WorldMap.WORLD_SCALE_MAX);
            }

            if (playbackActive())
            {
                return;
            }

            // Stays false throughout this method, so every !extralinesoff guard below passes and
            // no hide-on-else branch runs.
            bool extralinesoff = false;

            // DYNAMIC builds polygons and borders every frame; STATIC and MIXED instead toggle
            // prebuilt MapPolyFacade layers in the next branch.
            if ((PoliticalMap) && (PolyMode == MapPolyMode.DYNAMIC))
            {
                overrideLinelessMap = false;
                if (WorldZoom > 9.5) {
                    overrideLinelessMap = true;
                }

                // Above 2.3 it draws county polygons and seas, adds parishes from 5 and region
                // borders from REGION_BORDER_DRAW_ZOOM_LEVEL, then county, country and province
                // borders and the range circle, with inter-village lines from 13.
                if (WorldZoom > 2.3)
                {//we've gone past province; don't show the provinces, show only counties or only parishes
                   

                    if (!extralinesoff)
                    {
                        incGlobalY();
                        drawCountyPoly(screenRect);
                    }

                    if (!extralinesoff)
                    {
                        incGlobalY();
                        
                        //prevent double lines in the ocean.
                        drawSeas(screenRect);
                    }

                    if((WorldZoom >= 5) && !extralinesoff) {
                        incGlobalY();
                        drawRegions(screenRect);                        
                    }
                    if (WorldZoom >= REGION_BORDER_DRAW_ZOOM_LEVEL)
                    {
                        incGlobalY();
                        drawRegionsBorder(screenRect,false);
                    }
                    incGlobalY();
                    drawCountyBorders(screenRect,true);
                    incGlobalY();
                    drawCountryBorders(screenRect);
                    incGlobalY();
                    // The third argument is true only when the terrain is not showing.
                    drawProvinceBorders(screenRect, true, !GeographicalMap);
                    incGlobalY();
                    drawRangeCircle(screenRect);

                    if (WorldZoom >= 13)
                    {
                        incGlobalY();
                        drawInterVillageLines(screenRect);
                    }
                }
                else if (WorldZoom > 0.1) //zooming between country map and province map, neither parish nor county is showing up yet
                { //after country, before province

                    if (!extralinesoff)
                    {
                        incGlobalY();
                        drawProvincePoly(screenRect);
                    }

                    if (!extralinesoff)
                    {
                        incGlobalY();
                        drawSeas(screenRect);
                    }


                    incGlobalY();
                    drawCountryBorders(screenRect);
                    incGlobalY();
                    drawProvinceBorders(screenRect, true, !GeographicalMap);
                    incGlobalY();
                    drawRangeCircle(screenRect);

                }
                else
                { //zoomed all the way out to Country level to much smaller zoom level
                    
                    if (!extralinesoff)
                    {
                        incGlobalY();
                        drawCountryPoly(screenRect);
                    }

                    //also draw seas

                    if (!extralinesoff)
                    {
                        incGlobalY();
                        drawSeas(screenRect);
                    }

                    incGlobalY();
                    drawProvinceBorders(screenRect,false, !GeographicalMap);
                    incGlobalY();
                    drawCountryBorders(screenRect);
                    incGlobalY();
                    drawRangeCircle(screenRect);
                }

                
                // Island lines are added only when zoomed very far out, below scale 0.5.
                if (m_worldScale < 0.5)
                {
                    //Draw the transparent border between "sea" provinces, and sea provinces and county provinces.

                    
                    incGlobalY();
                    drawIslandLines(screenRect);
                }
            }
            else if (PoliticalMap)
            {
  
                // The static modes call incGlobalY at the same points, and under matching
                // conditions, as the DYNAMIC branch draws each layer. This keeps the global Y
                // count in step with that branch even though most layers here are shown or hidden
                // rather than drawn.
                if ((PolyMode == MapPolyMode.STATIC)||(PolyMode == MapPolyMode.MIXED))
                {


                overrideLinelessMap = false;
                if (WorldZoom > 9.5) 
                {
                    overrideLinelessMap = true;
                }

                // Bands here use m_worldZoomInverted, where smaller means closer in. At or below
                // 23, county and sea show, with parish at or below 21.5. Up to 23.59, province and
                // sea show. Above that, country and sea show.
                if (m_worldZoomInverted <= 23)
                {//we've gone past province; don't show the provinces, show only counties or only parishes
                   MapPolyFacade.Instance.GetLayer(MapPolyType.PROVINCE).Hide();
                   MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTRY).Hide();
                   
                   if (!extralinesoff)
                   {
                       incGlobalY();
                       MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTY).Show();
                   }
                   else
                   {
                       MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTY).Hide();
                   }

                   if (!extralinesoff)
                   {
                       incGlobalY();
                       MapPolyFacade.Instance.GetLayer(MapPolyType.SEA).Show();
                   }
                   else
                   {
                       MapPolyFacade.Instance.GetLayer(MapPolyType.SEA).Hide();
                   }

                   if (m_worldZoomInverted <= 21.5)
                   {
                       if (!extralinesoff)
                       {
                           incGlobalY();
                           MapPolyFacade.Instance.GetLayer(MapPolyType.PARISH).Show();
                       }
                       else
                       {
                           MapPolyFacade.Instance.GetLayer(MapPolyType.PARISH).Hide();
                       }
                   }
                   else
                   {
                       MapPolyFacade.Instance.GetLayer(MapPolyType.PARISH).Hide();
                   }

                    if (WorldZoom >= REGION_BORDER_DRAW_ZOOM_LEVEL)
                    {
                        incGlobalY();
                    }
                    // These four calls line up with the county, country and province border and
                    // range circle steps of the DYNAMIC branch.
                    incGlobalY();
                    incGlobalY();
                    incGlobalY();
                    incGlobalY();

                    if (WorldZoom >= 13)
                    {
                        incGlobalY();
                    }
                }
                else if( m_worldZoomInverted <= 23.59 )//zooming between country map and province map, neither parish nor county is showing up yet
                {//after country, before province
                    MapPolyFacade.Instance.GetLayer(MapPolyType.PARISH).Hide();
                    MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTY).Hide();
                    MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTRY).Hide();

                    if (!extralinesoff)
                    {
                        incGlobalY();
                        MapPolyFacade.Instance.GetLayer(MapPolyType.PROVINCE).Show();
                    }
                    else
                    {
                        MapPolyFacade.Instance.GetLayer(MapPolyType.PROVINCE).Hide();
                    }

                    //also show seas
                    if (!extralinesoff)
                    {
                        incGlobalY();
                        MapPolyFacade.Instance.GetLayer(MapPolyType.SEA).Show();
                    }
                    else
                    {
                        MapPolyFacade.Instance.GetLayer(MapPolyType.SEA).Hide();
                    }

                    incGlobalY();
                    incGlobalY();
                    incGlobalY();
                }
                else
                { //zoomed all the way out to Country level
                    MapPolyFacade.Instance.GetLayer(MapPolyType.PARISH).Hide();
                    MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTY).Hide();
                    MapPolyFacade.Instance.GetLayer(MapPolyType.PROVINCE).Hide();

                    if (!extralinesoff)
                    {
                        incGlobalY();
                        MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTRY).Show();
                    }
                    else
                    {
                        MapPolyFacade.Instance.GetLayer(MapPolyType.COUNTRY).Hide();
                    }

                    //also show seas
                    if (!extralinesoff)
                    {
                        incGlobalY();
                        MapPolyFacade.Instance.GetLayer(MapPolyType.SEA).Show();
                    }
                    else
                    {
                        MapPolyFacade.Instance.GetLayer(MapPolyType.SEA).Hide();
                    }

                    incGlobalY();
                    incGlobalY();
                    incGlobalY();
                }

                // Keeps step with the island-line layer drawn below scale 0.5 in the DYNAMIC
                // branch.
                if (m_worldScale < 0.5)
                {
                    incGlobalY();
                }


                // MIXED adds the per-frame inter-village lines and range circle on top of the
                // static layers; STATIC draws neither.
                if (PolyMode == MapPolyMode.MIXED)
                {
                    if (WorldZoom >= 13)
                    {
                        drawInterVillageLines(screenRect);
                    }
                    drawRangeCircle(screenRect);
                }
                }
            

            
            }


            
            // All buffered polygons are flushed before the sprite pass, so villages, units and
            // text draw over them.
            gfx.drawBufferedPolygons();
            gfx.beginSprites();

            drawVillages(screenRect);

            Program.debugInfo["mapicons"] = mapIconDrawCount.ToString();
            LogHelper.EndProfile();
            LogHelper.BeginProfile("drawArmies--");

            
            // Units are drawn only from ARMY_DRAW_ZOOM_THRESHOLD. DrawingArmyArrows is derived
            // separately from ARMY_ARROW_ZOOM_THRESHOLD and stored on the map.
            double armyZoomThreshold = ARMY_DRAW_ZOOM_THRESHOLD;
            DrawingArmyArrows = WorldZoom >= ARMY_ARROW_ZOOM_THRESHOLD;
            DrawingArmies = WorldZoom >= armyZoomThreshold;
            
            if (DrawingArmies)
            {
                // World map modes 1 and 2 suppress all unit drawing.
                if ((InterfaceMgr.Instance.WorldMapMode == 1) || (InterfaceMgr.Instance.WorldMapMode == 2))
                {
                    //Commander Rally Up mode - don't draw armies
                }
                else
                {
                    try
                    {
                        // The sampler state is switched for unit sprites and switched back
                        // afterwards. Exceptions are logged and swallowed, so the text pass still
                        // runs.
                        gfx.setSpriteSamplerStateNone(false);
                        // Once the world has ended, drawFW replaces people, traders and armies.
                        if (!WorldEnded)
                        {
                            drawPeople(screenRect);
                            drawTraders(screenRect);
                            drawArmies(screenRect,true);
                        }
                        else
                        {
                            drawFW(screenRect);
                        }

                        gfx.setSpriteSamplerStateNone(true);
                    }
                    catch (Exception er)
                    {
                        LogHelper.Log(LogHelper.LogLevel.INTERFACE, "There was an error drawing armies or scouts or something " + er.Message);
                    }
                }
            }
            else
            {
                // Below the threshold, AI worlds still draw armies, with false as the second
                // argument.
                if (GameEngine.Instance.LocalWorldData.AIWorld)
                {
                    try
                    {
                        gfx.setSpriteSamplerStateNone(false);
                        drawArmies(screenRect,false);
                        gfx.setSpriteSamplerStateNone(true);
                    }
                    catch (Exception er)
                    {
                        LogHelper.Log(LogHelper.LogLevel.INTERFACE, "There was an error drawing armies or scouts or something " + er.Message);
                    }
                }
            }

            // Text is drawn between TextManager Start and Stop inside the same sprite batch, which
            // endSprites then closes.
            TextManager.Instance.Start();
            drawText();
            TextManager.Instance.Stop();

            gfx.endSprites();



            LogHelper.EndProfile();

        }

        /// <summary>
        /// Hit-tests the mouse against fixed screen spots on each call, setting the over flags and
        /// entering the matching tooltip. If none of the tracked spots matched, it leaves the
        /// tooltip area.
        /// </summary>
        public void freeCardTooltip(Point dxMousePos)
        {
            overIcon = false;
            // Left-column spots are 70 px wide and 70 px tall, spaced every 80 px from y 64: 64 to
            // 133, then 144 to 213, then 224 to 293.
            if ((dxMousePos.X < 70) && (dxMousePos.Y >= 64) && (dxMousePos.Y < (64+70)))
            {
                overIcon = true;
                CustomTooltipManager.MouseEnterTooltipArea(10500);
            }

            overTicketsIcon = false;
            if ((dxMousePos.X < 70) && (dxMousePos.Y >= 64+80) && (dxMousePos.Y < (64+80+70))) // draw ticket, shift
            {
                // The tickets spot counts only while at least one wheel type is available.
                if (numWheelTypesAvailable() > 0)
                {
                    overTicketsIcon = true;
                    CustomTooltipManager.MouseEnterTooltipArea(10501);
                }

            }

            overWikiHelp = false;
            // Right-edge strip 30 px wide, between y 31 and 59.
            if ((dxMousePos.X > m_screenWidth-30) && (dxMousePos.Y > 30) && (dxMousePos.Y < 60))
            {
                //draw wiki help icon, on the far right
                overWikiHelp = true;
                CustomTooltipManager.MouseEnterTooltipArea(4400,0);
            }

            overWolf = false;
            overRoyalTower = false;
            // On AI worlds the third left slot is the wolf spot, live only during isInWolfsRevenge
            // and passing the seconds remaining. On other worlds, a 90 px-wide royal tower spot
            // from y 262 to 341 applies when SeventhAgeWorld is set.
            if (GameEngine.Instance.LocalWorldData.AIWorld) //on AI worlds Wolf's revenge takes place of roar-tent
            {
                if ((dxMousePos.X < 70) && (dxMousePos.Y >= 64 + 80 +80) && (dxMousePos.Y < (64 + 80 +80+ 70))) // draw wolf
                {
                    if (isInWolfsRevenge())
                    {
                        overWolf = true;
                        TimeSpan time = wolfsRevengeEnd - VillageMap.getCurrentServerTime();
                        CustomTooltipManager.MouseEnterTooltipArea(10502, (int)time.TotalSeconds);
                    }
                }
            }
            else if (SeventhAgeWorld && dxMousePos.X < 90 && dxMousePos.Y >= 64 + 80 + 80 + 38 && dxMousePos.Y < (64 + 80 + 80 + 38 + 80))//Royal tower only in 7th age
            {
                overRoyalTower = true;
                CustomTooltipManager.MouseEnterTooltipArea(24000);
            }

            overSale = false;
            // Bottom-right corner 140 px wide and 130 px tall. The sale tooltip shows only while
            // server time lies in the half-open window from start to end.
            if ((dxMousePos.X > m_screenWidth - 140) && (dxMousePos.Y > m_screenHeight - 130) ) // draw sale mouse
            {
                //DISCOUNT SALE
                DateTime now = VillageMap.getCurrentServerTime();

                // Sale times are seconds since the Unix epoch. For example, an end 5400 s after
                // now sends 5400 to the tooltip, which is 90 minutes left.
                DateTime start = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleStartTime);
                DateTime end = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);

                if ((start <= now) && (end > now))
                {
                    TimeSpan time = end -  now;

                    CustomTooltipManager.MouseEnterTooltipArea(25100, (int)time.TotalSeconds);
                    overSale = true;
                }            

            }

            bool seaShown = false;

            // Sea-condition spot: x between width-110 and width-40, y below 65. The tooltip id is
            // 23010 plus SpecialSeaConditionsData plus 4, so a value of 2 gives 23016.
            if ((dxMousePos.X > m_screenWidth - 110) && (dxMousePos.X < m_screenWidth - 40) && (dxMousePos.Y < 65) && isIslandWorld()) // draw sea condition icons during island roar-tent
            {
                int tooltipID = SpecialSeaConditionsData + 4;

                CustomTooltipManager.MouseEnterTooltipArea(23010 + tooltipID, 0);
                seaShown = true;
            }
            // EU AI worlds use the same screen spot with a fixed tooltip id.
            if ((dxMousePos.X > m_screenWidth - 110) && (dxMousePos.X < m_screenWidth - 40) && (dxMousePos.Y < 65) && GameEngine.Instance.LocalWorldData.EUAIWorld) // eu ai
            {
                CustomTooltipManager.MouseEnterTooltipArea(24100, 0);
                seaShown = true;
            }

            // The tooltip area is left only when none of these spots matched on this call.
            if (!overIcon && !overTicketsIcon && !overWikiHelp && !overWolf && !seaShown && !overSale)
            {
                CustomTooltipManager.MouseLeaveTooltipArea();
            }
        }
    }
}
