/*
 * Drives the world map camera and keeps the client's table of moving armies in step with the
 * server. setZooming plans an animated zoom and pan as per-frame steps, and Update runs once per
 * frame: it applies drag and pinch momentum, advances any CamMotion, then lets updateZooming apply
 * those steps. The changeZoom overloads and setMouseWheelZoomOut keep zoom as an int in
 * thousandths and report it through worldZoomCallback, which must be registered first. Screen and
 * map coordinates convert through m_screenCentreX/Y, m_worldScale and the screen size, and village
 * picking builds on that conversion. Army data comes back from RemoteServices into getArmyData,
 * which fills armyArray and the quadtrees through addArmyToArray and SetArmy and removes armies
 * the server no longer lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using UnityEngine;
using Kingdoms.Unity.Game;
using Kingdoms.Unity.Helper;

namespace Kingdoms
{
    public partial class WorldMap
    {
        /// <summary>
        /// Turns a target zoom and centre into per-frame increments that updateZooming applies
        /// until each reaches its target. zoomTime is a frame count at a reference frame time of
        /// 0.033 s.
        /// </summary>
        public void setZooming(double targetZoom, double xPos, double yPos, double zoomTime)
        {
            UniversalDebugLog.Log("setZooming 2");
            // Scales the frame count to the real frame rate. At 60 fps deltaTime is about 0.0167,
            // so the multiplier is about 0.5 and zoomTime doubles, which keeps the animation's
            // duration in seconds about the same.
            float timingMultiplier = Time.deltaTime / (0.033f);
            zoomTime = zoomTime / timingMultiplier;


            if (GameEngine.Instance.World.playbackActive())
            {
                // no zooming during playback
                return;
            }

            // While a staged zoom (m_zoomStage 0 to 5) is running, the requested position is used
            // as given and not re-centred. The stage is read here, before it is reset below.
            bool retainPos = false;
            if (m_zoomStage >= 0 && m_zoomStage < 6)
            {
                retainPos = true;
            }

            m_zoomStage = -1;
            m_zooming = true;
            m_targetZoom = targetZoom;
            // Example: from WorldZoom 10 to a target of 20 with zoomTime 10 gives a step of +1 per
            // frame.
            m_zoomDiff = (m_targetZoom - WorldZoom) / zoomTime;
            // In this one case (a target of 27 while m_worldZoomInverted is below 0.001) the zoom
            // step is zero, so only the pan runs.
            if (targetZoom == 27 && m_worldZoomInverted < 0.001)
            {
                m_zoomDiff = 0;
            }

            if (!retainPos)
            {
                // for normal zoom, we want to get the position to zoom to before we change the screen centre.                
                m_zoomXPosTarget = xPos;
                m_zoomYPosTarget = yPos;
                // doing centreMap() inside here will actually make use of the existing m_zoomXpos and m_zoom
                // so wait till after, save the current screenCentres and then restore them after that.                
                double oldxpos = m_screenCentreX;
                // centreMap works on the current screen centre. The requested point is therefore
                // placed there, centreMap adjusts it, the adjusted value is read back as the
                // target, and the real centre is restored so the pan still starts from the current
                // view.
                double oldypos = m_screenCentreY;
                m_screenCentreX = xPos;
                m_screenCentreY = yPos;
                centreMap(true);
                xPos = m_screenCentreX;
                yPos = m_screenCentreY;
                m_screenCentreX = oldxpos;
                m_screenCentreY = oldypos;
            }

            // Sets a minimum step size of 0.07 per frame while keeping the sign. A step of 0.02
            // becomes 0.07 and one of -0.01 becomes -0.07, so small zooms still finish in a few
            // frames.
            if (m_zoomDiff != 0 && Math.Abs(m_zoomDiff) < 0.07)
            {
                if (m_zoomDiff < 0)
                    m_zoomDiff = -0.07;
                else
                    m_zoomDiff = 0.07;
            }



            m_zoomXPosTarget = xPos;
            m_zoomYPosTarget = yPos;
            // The pan steps come from the restored current centre. Example: centre 100, target 150
            // and zoomTime 10 give 5 map units per frame.
            m_zoomXPosDiff = (xPos - m_screenCentreX) / zoomTime;
            m_zoomYPosDiff = (yPos - m_screenCentreY) / zoomTime;
        }
        
        /// <summary>
        /// Converts the screen point to map space and searches only visible villages. Returns -1
        /// when the point is off the map. bestDist is written only when the point falls on the map.
        /// </summary>
        private int findNearestVillageFromScreenPos(Point mousePos, ref double bestDist)
        {
            // Screen to map: the offset from the screen centre, divided by scale, plus the map
            // centre. With width 800, mouse X 500, scale 2 and centre X 100 this gives
            // (500-400)/2+100 = 150.
            double mapX = (mousePos.X - m_screenWidth / 2d) / m_worldScale + m_screenCentreX;			
            double mapY = (mousePos.Y - m_screenHeight / 2d) / m_worldScale + m_screenCentreY;
            if (mapX >= 0 && mapX < worldMapWidth &&
                mapY >= 0 && mapY < worldMapHeight)
            {
                int ret = findNearestVillageFromMapPos(mapX, mapY, ref bestDist);
                return ret;		
            }
            return -1;
        }


        /// <summary>
        /// Same as findNearestVillageFromScreenPos, but it uses the search that ignores village
        /// visibility.
        /// </summary>
        private int findNearestVillageFromScreenPosAnyVis(Point mousePos, ref double bestDist)
        {
            double mapX = (mousePos.X - m_screenWidth / 2d) / m_worldScale + m_screenCentreX;			
            double mapY = (mousePos.Y - m_screenHeight / 2d) / m_worldScale + m_screenCentreY;
            if (mapX >= 0 && mapX < worldMapWidth &&
                mapY >= 0 && mapY < worldMapHeight)
            {
                int ret = findNearestVillageFromMapPosAnyVis(mapX, mapY, ref bestDist);
                return ret;
            }
            return -1;
        }



        /// <summary>
        /// While KILL_SCROLLING is set, the ref outputs keep whatever the caller passed in.
        /// changeZoom passes zeros.
        /// </summary>
        private void getMapCoords(Point mousePos, ref double mapPosX, ref double mapPosY)
        {
            if (KILL_SCROLLING)
                return;

            mapPosX = (mousePos.X - m_screenWidth / 2d) / m_worldScale + m_screenCentreX;			
            mapPosY = (mousePos.Y - m_screenHeight / 2d) / m_worldScale + m_screenCentreY;
        }
        /// <summary>
        /// Inverse of the screen-to-map formula. Map X 150 with centre 100, scale 2 and width 800
        /// gives (150-100)*2+400 = 500. The int cast truncates toward zero.
        /// </summary>
        private Point getScreenPosFromMapCoords(double mapX, double mapY)
        {
            Point ret = new Point();
            ret.X = (int)((mapX - m_screenCentreX) * m_worldScale + m_screenWidth / 2d);
            ret.Y = (int)((mapY - m_screenCentreY) * m_worldScale + m_screenHeight / 2d);
            return ret;
        }

        /// <summary>
        /// Returns the id of the nearest visible village within a squared distance of 64 (8 map
        /// units), or -1. The incoming bestDist is ignored. On return it holds the winning squared
        /// distance, or 64 when nothing was close enough.
        /// </summary>
        public int findNearestVillageFromMapPos(double mapX, double mapY, ref double bestDist)
        {
            int best = -1;
            // This is a squared distance, compared directly against the squared distances below so
            // no square root is needed.
            double bestDistSqrd = (4*4*4) ;

            // IF PICKING COUNTY, THEN IT SHOULD ALWAYS PICK THE COUNTY NEAREST TO THE NEAREST VILLAGE.
            if (PickingStartCounty)
            {
                // In county picking mode the county containing the point decides the result, so
                // visibility and the distance cap do not apply.
                return findNearestCountyCapitalFromMapPos(mapX, mapY, ref bestDist);
            }

            foreach (VillageData v in villageList)
            {
                if (v.visible)
                {
                    if ((!PickingStartCounty) || v.countyCapital)
                    {
                        // Squared Euclidean distance. A village 3 units right and 4 units down
                        // scores 25. Ties keep the first village in list order, because the
                        // comparison is strict.
                        double dist = (v.x - mapX) * (v.x - mapX) + (v.y - mapY) * (v.y - mapY);
                        if (dist < bestDistSqrd)
                        {
                            bestDistSqrd = dist;
                            best = v.id;
                        }
                    }
                }
            }            
            bestDist = bestDistSqrd;

            return best;
        }

        /// <summary>
        /// Returns the capital village of the county containing the point, or -1. bestDist becomes
        /// the squared distance to that county's centre point, or worldMapWidth*worldMapHeight when
        /// no county matches.
        /// </summary>
        public int findNearestCountyCapitalFromMapPos(double mapX, double mapY, ref double bestDist)
        {
            // We need to do this manually, because the list of villages that are visible isn't built until we've
            // already picked a county.  So this explicitly looks for the village closest in any non-empty county.
            
            // first, do the point-within-bounds check. If we get more than 1, clarify it properly.
            WorldPoint mapPoint = new WorldPoint();
            mapPoint.x = (float)mapX;
            mapPoint.y = (float)mapY;
            // More than 1 county to contain a given point is possible when the edge point is on a line between counties.
            List<WorldPointList> nearbyCounties = new List<WorldPointList>();
            // A coarse pass collects every county whose bounds test accepts the point. Only when
            // more than one passes is the finer triangle test run below.
            foreach (WorldPointList wpl in countyList)
            {
                if (wpl.PointWithinBounds(mapPoint))
                {
                    nearbyCounties.Add(wpl);
                }
            }
            // Several candidates: the first county in list order that has a triangle containing
            // the point wins. If no triangle contains it, the result is -1 with the large default
            // bestDist.
            if (nearbyCounties.Count > 1)
            {
                int result = -1;
                bestDist = (worldMapWidth * worldMapHeight);
                foreach (WorldPointList wpl in nearbyCounties)
                {
                    foreach (Triangle t in wpl.triangleList)
                    {
                        if (t.Contains((float)mapX,(float)mapY))
                        {
                            PointF center = wpl.getCentrePoint();
                            double dist = (center.X - mapX) * (center.X - mapX) + (center.Y - mapY) * (center.Y - mapY);
                            bestDist = dist;
                            result = wpl.capitalVillage;
                            // Leaves the triangle loop at the first hit. The check below then
                            // returns without looking at later counties.
                            break;
                        }
                    }
                    if (result > -1)
                    {
                        return result;
                    }
                }
                return result;
            }
            else if (nearbyCounties.Count > 0)
            {
                // A single candidate is accepted without the triangle test.
                PointF center = nearbyCounties[0].getCentrePoint();
                bestDist = (center.X - mapX) * (center.X - mapX) + (center.Y - mapY) * (center.Y - mapY);
                return nearbyCounties[0].capitalVillage;
            }

            bestDist = (worldMapWidth * worldMapHeight);
            return -1;
        }

        /// <summary>
        /// Same nearest-village search with the same limit of 64, but hidden villages are included.
        /// </summary>
        public int findNearestVillageFromMapPosAnyVis(double mapX, double mapY, ref double bestDist)
        {
            int best = -1;
            double bestDistSqrd = (4 * 4 * 4);

            foreach (VillageData v in villageList)
            {
                {
                    double dist = (v.x - mapX) * (v.x - mapX) + (v.y - mapY) * (v.y - mapY);
                    if (dist < bestDistSqrd) 
                    { 
                        bestDistSqrd = dist; 
                        best = v.id; 
                    }
                }
            }
            bestDist = bestDistSqrd;

            return best;
        }


        /// <summary>
        /// Reading reports whether a CamMotion animation is active. Writing sets m_zooming, which
        /// drives updateZooming instead.
        /// </summary>
        public bool Zooming
        {
            get
            {
                return (CamMotion != null);
            }
            set
            {
                m_zooming = value;
            }
        }


        /// <summary>
        /// Cancels both the stepped zoom and any staged sequence. m_zoomStage -1 means no stage.
        /// </summary>
        public void stopZoom()
        {
            m_zooming = false;
            m_zoomStage = -1;
        }
        /// <summary>
        /// Runs once per frame from Update. It applies the increments from setZooming and clamps
        /// each value onto its target when a step would overshoot. When all three are done it calls
        /// nextStageZoom.
        /// </summary>
        private void updateZooming()
        {	
            // Reset each frame, so callers reading it see zero on frames with no zoom.
            m_zoomChangeThisFrame = 0;
            if (m_zooming)
            {
                // The centre is saved before the move so the check further down can tell whether
                // this frame moved the map at all.
                double xPos = m_screenCentreX;
                double yPos = m_screenCentreY;
                double newZoom = WorldZoom + m_zoomDiff;

                m_zoomChangeThisFrame = m_zoomDiff;

                moveMap(m_zoomXPosDiff, m_zoomYPosDiff);
                // The overshoot check depends on the step's sign. A zero step falls into the else
                // branch, so a centre already beyond the target there is snapped onto it.
                if (m_zoomXPosDiff < 0)
                {	// check we haven't gone past our zoom threshold
                    if (m_screenCentreX < m_zoomXPosTarget)
                    {
                        m_screenCentreX = m_zoomXPosTarget;
                        m_zoomXPosDiff = 0; // stop updating it.
                    }
                }
                else
                {
                    if (m_screenCentreX > m_zoomXPosTarget)
                    {
                        m_screenCentreX = m_zoomXPosTarget;
                        m_zoomXPosDiff = 0; // stop updating it.	
                    }
                }

                if (m_zoomYPosDiff < 0)
                {	// check we haven't gone past our zoom threshold
                    if (m_screenCentreY < m_zoomYPosTarget)
                    {
                        m_screenCentreY = m_zoomYPosTarget;
                        m_zoomYPosDiff = 0; // stop updating it.
                    }
                }
                else
                {
                    if (m_screenCentreY > m_zoomYPosTarget)
                    {
                        m_screenCentreY = m_zoomYPosTarget;
                        m_zoomYPosDiff = 0; // stop updating it.	
                    }
                }

                // Within 0.1 map units the pan counts as arrived, which avoids endless tiny steps
                // from floating-point error.
                if (Math.Abs(m_zoomXPosTarget - m_screenCentreX) < 0.1)
                    m_zoomXPosDiff = 0;

                if (Math.Abs(m_zoomYPosTarget - m_screenCentreY) < 0.1)
                    m_zoomYPosDiff = 0;


                // Clamps the last zoom step. Example: WorldZoom 19.5, step +1 and target 20 give
                // newZoom 20.5, so this frame's change becomes 0.5 and WorldZoom becomes exactly
                // 20.
                if (m_zoomDiff > 0)
                {
                    if (newZoom >= m_targetZoom)
                    {
                        m_zoomChangeThisFrame = m_targetZoom - WorldZoom;
                        m_zoomDiff = 0;
                        WorldZoom = m_targetZoom;
                    }
                }
                else if (m_zoomDiff < 0)
                {
                    if (newZoom <= m_targetZoom)
                    {
                        m_zoomChangeThisFrame = m_targetZoom - WorldZoom;
                        m_zoomDiff = 0;
                        WorldZoom = m_targetZoom;
                    }
                }
                // Short of the target the zoom takes this frame's step.
                if (m_zoomDiff != 0)
                {
                    WorldZoom = newZoom;
                }

                // Re-centres only outside staged sequences, and only while zooming out or after
                // the zoom finishes.
                if (m_zoomStage < 0 && m_zoomDiff <= 0)
                {
                    centreMap(false);
                }

                // If the zoom is done and this frame left the centre unchanged, the pan is treated
                // as finished, even if it has not reached its target.
                if (m_zoomDiff == 0 && xPos == m_screenCentreX && yPos == m_screenCentreY)
                {
                    m_zoomXPosDiff = 0;
                    m_zoomYPosDiff = 0;
                }

                // All three parts have stopped, so the animation ends and any staged sequence may
                // move to its next stage.
                if (m_zoomDiff == 0 && m_zoomXPosDiff == 0 && m_zoomYPosDiff == 0)
                {
                    m_zooming = false;
                    nextStageZoom(false);
                }


            }
        }

        /// <summary>
        /// Holds a single callback, and a new registration replaces the old one. Zoom changes call
        /// it without a null check, so it must be registered before any of them run.
        /// </summary>
        public void registerWorldZoomCallback(WorldZoomCallback newWorldZoomCallback)
        {
            worldZoomCallback = newWorldZoomCallback;
        }

        public void capZoomIFace(float cap)
        {
        }

        /// <summary>
        /// Stores the zoom as an int in thousandths. For example, 1.25 becomes 1250.
        /// </summary>
        public void setCurrentZoom(float zoom)
        {
            zoomCurrent = (int)(zoom * 1000f);
        }

        /// <summary>
        /// Keeps the pinch's end speed and centre. Update keeps applying and damping them each
        /// frame.
        /// </summary>
        public void endPinch(float Momentum, Point pinchCenter)
        {
            zoomMomentum = Momentum;
            zoomMomentumCenter = pinchCenter;
        }

        /// <summary>
        /// Sets an absolute zoom (change is the new zoom value, not a delta) and shifts the centre
        /// so the map point under the mouse stays under it.
        /// </summary>
        public void changeZoom(float change, Point mousePos)
        {
            if (GameEngine.Instance.World.playbackActive())
            {
                // lock your zoom in playback mode during pinch events too?
                return;
            }
            // update m_screenCenter depending on zoom so it occurs towards the mousePos
            double xpos = 0;
            double ypos = 0;
            // The map point under the cursor before the zoom is recorded.
            getMapCoords(mousePos, ref xpos, ref ypos);

            // The zoom is stored in thousandths and clamped to [zoomMin, zoomMax]. 0.8 becomes
            // 800.
            int newValue = (int)(change * 1000);
            
            Program.debugInfo["zoomvalinput"] = newValue.ToString();


            if (newValue < zoomMin) newValue = zoomMin;
            if (newValue > zoomMax) newValue = zoomMax;

            zoomCurrent = newValue;

            Program.debugInfo["zoomcurrent"] = newValue.ToString();

            // The callback gets the zoom back as a double, for example 800 becomes 0.8. The second
            // getMapCoords below uses whatever m_worldScale the callback leaves.
            worldZoomCallback(zoomCurrent / 1000d, false);

            // Anchors the cursor. Example: 150 was under the cursor, and with centre 100 the new
            // scale maps the cursor to 140, so the centre becomes 150+(100-140) = 110 and 150 is
            // under the cursor again. This is not done when the zoom is at zoomMax.
            if (newValue < zoomMax)
            {
                double xpos2 = 0;
                double ypos2 = 0;
                getMapCoords(mousePos, ref xpos2, ref ypos2);
                xpos += (m_screenCentreX - xpos2);
                ypos += (m_screenCentreY - ypos2);

                m_screenCentreX = xpos;
                m_screenCentreY = ypos;
            }


            // Re-centres unless a stepped zoom-in is in progress.
            if (m_zoomDiff <= 0)
            {
                centreMap(false);
            }
        }

        /// <summary>
        /// Sets an absolute zoom from the mouse wheel, without anchoring on the cursor, and always
        /// re-centres afterwards.
        /// </summary>
        public void setMouseWheelZoomOut(float change)
        {
            // zoomCurrent is an int, so this holds for any stored zoom of 1 or more thousandths.
            if (zoomCurrent > 0.1f)
            {
                GameEngine.Instance.playInterfaceSound("WorldMap_mousewheel_zoomout");
            }

            int newValue = (int)(change * 1000);
            if (newValue < zoomMin) newValue = zoomMin;
            if (newValue > zoomMax) newValue = zoomMax;

            zoomCurrent = newValue;

            worldZoomCallback(zoomCurrent / 1000d, false);

            centreMap(false);
        }

        // to be used for map size change
        public void changeZoom(float change)
        {
            // Relative change in thousandths: zoomCurrent 1000 with change -0.25 gives 750, then
            // the result is clamped. Unlike the other zoom setters, this one does not re-centre.
            int newValue = zoomCurrent + (int)(change * 1000);
            if (newValue < zoomMin) newValue = zoomMin;
            if (newValue > zoomMax) newValue = zoomMax;

            zoomCurrent = newValue;

            worldZoomCallback(zoomCurrent / 1000d, false);
        }

        public void startGameZoom(int villageID)
        {
            double size = 0;

            if (PlatformSettings.RetinaDisplay)
            {
                size = 0;
            }
        }
               
              
        /// <summary>
        /// Per-frame camera update. Momentum is applied before damping, and CamMotion advances
        /// before updateZooming.
        /// </summary>
        public void Update()
        {

            if (!isDraggingMap)
            {
                // Drag momentum pans the map only while the user is not dragging it.
                moveMap(momentum.x, momentum.y);
                if (zoomMomentum != 0)
                {
                    // Zoom momentum is a fraction of the current zoom. At WorldZoom 2 and momentum
                    // 0.05 the absolute zoom asked for is 2.1, anchored at the pinch centre.
                    float testRetinaZoom = (float)WorldZoom * (1.0f + zoomMomentum);
                    changeZoom(testRetinaZoom, zoomMomentumCenter);
                }            
            }

            if (USE_MOMENTUM)
            {
                // update all the momentums
                float newMultiplier = Mathf.Max(0.0f, 1.0f - dampen * Time.deltaTime);
                momentum = momentum * newMultiplier;
            }


            float newZoomMultiplier = Mathf.Max(0.0f, 1.0f - zoomDampen * Time.deltaTime);
            zoomMomentum = zoomMomentum * newZoomMultiplier;
            
            if (CamMotion != null)
            {
                // The animation is dropped once its Update reports completion, which also makes
                // Zooming read false.
                bool complete = CamMotion.Update();
                if (complete)
                {
                    CamMotion = null;
                }
            }
            
            updateZooming();

            // The momentum has already been used for this frame's pan above, and is cleared only
            // afterwards.
            if (!USE_MOMENTUM)
            {
                clearMomentum();
            }
        }

        public System.Drawing.Color getColorFromFaction(int factionID)
        {
            // IDs above 20 use entry 0, so areaColorList needs entries 0 to 20.
            if (factionID > 20) factionID = 0;
            return areaColorList[factionID];
        }


        
        /// <summary>
        /// Stores the graphics manager and sets up each map sprite with a texture from GFXLibrary.
        /// gfx has to be set before any Initialize call.
        /// </summary>
        public void initSprites(DXGraphics.GraphicsMgr newGFX) 
        {
            gfx = newGFX;
            // villages are actually done as a tilemap now.
            villageSprite = new DXGraphics.SpriteWrapper();
            villageSprite.TextureID = GFXLibrary.Instance.WorldMapTilesTexID;
            villageSprite.SpriteNo = 0;
            villageSprite.Initialize(gfx);
            villageSprite.AutoCentre = true;

            // villages are actually done as a tilemap now.
            villageSprite = new DXGraphics.SpriteWrapper();
            villageSprite.TextureID = GFXLibrary.Instance.WorldMapTilesTexID;
            villageSprite.SpriteNo = 0;
            villageSprite.Initialize(gfx);
            villageSprite.AutoCentre = true;

            // Tiles, trees and the effect overlay are poly sprites. The ticket icons are plain
            // sprites.
            worldTileSprite.TextureID = GFXLibrary.Instance.WorldMapTilesTexID;
            worldTileSprite.SpriteNo = 0;
            worldTileSprite.PolySprite = true;
            worldTileSprite.Initialize(gfx);

            worldTreeSprite.TextureID = GFXLibrary.Instance.MapElementsTexID;
            worldTreeSprite.SpriteNo = 0;
            worldTreeSprite.PolySprite = true;
            worldTreeSprite.Initialize(gfx);

            overlaySprite.TextureID = GFXLibrary.Instance.EffectLayerTexID;
            overlaySprite.SpriteNo = 0;
            overlaySprite.PolySprite = true;
            overlaySprite.Initialize(gfx);

            ticketsSprite.TextureID = GFXLibrary.Instance.FreeCardIconsID;
            ticketsSprite.SpriteNo = 0;
            ticketsSprite.PolySprite = false;
            ticketsSprite.Initialize(gfx);

            ticketsSprite2.TextureID = GFXLibrary.Instance.FreeCardIconsID;
            ticketsSprite2.SpriteNo = 0;
            ticketsSprite2.PolySprite = false;
            ticketsSprite2.Initialize(gfx);

        }
       
        /// <summary>
        /// Copies the current texture IDs from GFXLibrary back onto the sprites, so a texture set
        /// swapped in the library appears on the map.
        /// </summary>
        public void updateSeasonalGFX()
        {
            overlaySprite.TextureID = GFXLibrary.Instance.EffectLayerTexID;

            worldTreeSprite.TextureID = GFXLibrary.Instance.MapElementsTexID;
            // villageSprite only exists once initSprites has created it.
            if (villageSprite != null)
            {
                villageSprite.TextureID = GFXLibrary.Instance.WorldMapTilesTexID;
            }
            worldTileSprite.TextureID = GFXLibrary.Instance.WorldMapTilesTexID;
        }

        public short[,] MapTileGrid
        {
            get { return mapTileGrid; }
        }
        public byte[,] Tree1Grid
        {
            get { return tree1Grid; }
        }
        public byte[,] Tree2Grid
        {
            get { return tree2Grid; }
        }

        /// <summary>
        /// Loads the tile and tree grids from a Resources binary. After the header comes an
        /// RLE-compressed block holding four planes of width*height bytes each, row-major with x
        /// fastest: tile low bytes, tile high bytes, tree layer 1, tree layer 2.
        /// </summary>
        public void initMapTiles(string fileName, int width, int height)
        {
            TILEMAP_WIDTH = width;
            TILEMAP_HEIGHT = height;

            // The grids are allocated before the load, so a failed load leaves zero-filled grids
            // of the new size.
            mapTileGrid = new short[TILEMAP_WIDTH, TILEMAP_HEIGHT];
            tree1Grid = new byte[TILEMAP_WIDTH, TILEMAP_HEIGHT];
            tree2Grid = new byte[TILEMAP_WIDTH, TILEMAP_HEIGHT];

            try
            {
                // Every dot is removed from the name before the Resources lookup. For example,
                // "world.bin" becomes "worldbin".
                fileName = fileName.Replace(".", string.Empty);
                TextAsset binAsset = Resources.Load(fileName) as TextAsset;
                Stream binStream = new MemoryStream(binAsset.bytes);
                BinaryReader reader = new BinaryReader(binStream);

                // The header holds an int32 width, then an int32 size for the compressed block.
                // The loops use the width and height arguments, not this stored width.
                int TILEMAP_WIDTH2 = reader.ReadInt32();

                int compressedSize = reader.ReadInt32();
                byte[] compressedData = new byte[compressedSize];
                for (int i = 0; i < compressedSize; ++i)
                {
                    compressedData[i] = reader.ReadByte();
                }

                reader.Close();
                binStream.Close();

                // The decoded data must hold at least 4*width*height bytes. Shorter data raises an
                // out-of-range exception, which the catch below logs.
                byte[] uncompressedData = CommonTypes.RLECompress.DecodeData(compressedData);

                int pos = 0;
                
                int x = 0;
                int y = 0;

                for (y = 0; y < TILEMAP_HEIGHT; ++y)
                {
                    for (x = 0; x < TILEMAP_WIDTH; ++x)
                    {
                        mapTileGrid[x, y] = (uncompressedData[pos]);
                        pos += 1;
                    }
                }


                for (y = 0; y < TILEMAP_HEIGHT; ++y)
                {
                    for (x = 0; x < TILEMAP_WIDTH; ++x)
                    {
                        // Ors the second plane into bits 8 to 15. A low byte 0x34 and a high byte
                        // 0x12 give tile 0x1234.
                        mapTileGrid[x, y] = (short)(
                            mapTileGrid[x, y] |
                            (uncompressedData[pos] << (short)8)
                            );

                        pos += 1;
                    }
                }


                for (y = 0; y < TILEMAP_HEIGHT; ++y)
                {
                    for (x = 0; x < TILEMAP_WIDTH; ++x)
                    {
                        tree1Grid[x, y] = (uncompressedData[pos]);
                        pos += 1;
                    }
                }


                for (y = 0; y < TILEMAP_HEIGHT; ++y)
                {
                    for (x = 0; x < TILEMAP_WIDTH; ++x)
                    {
                        tree2Grid[x, y] = (uncompressedData[pos]);
                        pos += 1;
                    }
                }

                // Set only after all four planes are read, and the terrain is initialised only
                // then as well.
                haveInitMapTiles = true;

                GameState.getInstance().UnityWorldMap.getCurrentTerrain().init();
                
            }
            catch (Exception e)
            {
                // Any failure (missing asset, short data) is logged as fatal but not rethrown. The
                // DONE log below is written in both cases.
                LogHelper.Log(LogHelper.LogLevel.Fatal, "WORLD MAP INIT TILES failed with: " + e.Message);
            }
            LogHelper.Log(LogHelper.LogLevel.Normal, "################ DONE WITH WORLD MAP INIT TILES");
        }

        /// <summary>
        /// Army diagnostics go to the Unity error log only while LOG_ARMY_ERRORS is set.
        /// </summary>
        public static void LogArmyErrorIfUnity(string s)
        {
            if (WorldMap.LOG_ARMY_ERRORS)
            {
                UnityEngine.Debug.LogError(s);
            }
        }   
        
        /// <summary>
        /// Created on first access. The reinforcement tree below is a separate instance built the
        /// same way.
        /// </summary>
        public WorldMapArmyQuadtree ArmyTree
        {
            get
            {
                if (armyTree == null)
                {
                    armyTree = new WorldMapArmyQuadtree(this);
                }
                return armyTree;
            }
        }

        public WorldMapArmyQuadtree ArmyReinforcementTree
        {
            get
            {
                if(armyReinforcementTree == null)
                {
                    armyReinforcementTree = new WorldMapArmyQuadtree(this);
                }
                return armyReinforcementTree;
            }
        }

        /// <summary>
        /// Returns true when no retrieval request for this army is pending, meaning a new one may
        /// be sent.
        /// </summary>
        public bool checkRecentRetrievalSend(long armyID)
        {
            foreach (ArmyRetrieveData ard in requestedReturnedArmyIDs)
            {
                if (ard.armyID == armyID)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Goes over expired retrieval requests. Those whose army is now returning are removed. The
        /// first one that is not returning is re-sent and dropped, and the loop stops there.
        /// </summary>
        public void updateArmyRetrievalData()
        {
            if (requestedReturnedArmyIDs.Count > 0)
            {
                DateTime timeNow = DateTime.Now;
                List<ArmyRetrieveData> removeUs = new List<ArmyRetrieveData>();
                foreach (ArmyRetrieveData ard in requestedReturnedArmyIDs)
                {
                    if (ard.expiryTime < timeNow)
                    {
                        if (isArmyReallyReturning(ard.armyID))
                        {
                            removeUs.Add(ard);
                        }
                        else
                        {
                            // re-request the retrieval as we might have lost a packet :O
                            RemoteServices.Instance.RetrieveAttackResult(ard.armyID, GameEngine.Instance.World.StoredVillageFactionPos); // reget the village info
                            // The list changed during the foreach, so the break must follow at
                            // once. Expired entries after this one wait for a later call.
                            requestedReturnedArmyIDs.Remove(ard);
                            // make sure to only do one per frame (the for loop will break on the changed collection if we try to remove more)
                            break;
                        }
                    }
                }
                foreach (ArmyRetrieveData r in removeUs)
                {
                    requestedReturnedArmyIDs.Remove(r);
                }
            }
        }

        /// <summary>
        /// Clears the army from the id table, the user's army list and the quadtree. Armies in
        /// reinforcementArray are not touched.
        /// </summary>
        public void RemoveArmy(long id)
        {
            armyArray[id] = null;
   
            if (thisVillageArmies.Contains(id) == true)
            {
                thisVillageArmies.Remove(id);
            }

            ArmyTree.RemoveArmyByID(id);
        }

        /// <summary>
        /// Stores the army and keeps the quadtree in step: an id already in armyArray is updated, a
        /// new one is added. Armies whose home or target village is the user's own or related are
        /// also tracked in thisVillageArmies, with no duplicates.
        /// </summary>
        public void SetArmy(LocalArmyData army)
        {
            if (isUserVillage(army.homeVillageID) ||
                isUserVillage(army.targetVillageID) ||
                isUserRelatedVillage(army.homeVillageID) ||
                isUserRelatedVillage(army.targetVillageID)
                )
            {
                if (thisVillageArmies.Contains(army.armyID) == false)
                {
                    thisVillageArmies.Add(army.armyID);
                }
            }
            if (armyArray.Contains(army.armyID))
            {
                armyArray[army.armyID] = army;
                ArmyTree.UpdateArmy(army);
            }
            else
            {
                armyArray[army.armyID] = army;
                WorldMapArmyQuadtree.setarmy(1);
                ArmyTree.AddArmy(army);
            }
        }

        public LocalArmyData GetArmyByID(long id)
        {
            return (LocalArmyData)armyArray[id];
        }

        /// <summary>
        /// Reinforcements use their own table and quadtree, separate from armyArray and ArmyTree.
        /// </summary>
        public void RemoveReinforcementArmy(long id)
        {
            reinforcementArray[id] = null;
            ArmyReinforcementTree.RemoveArmyByID(id);
        }

        /// <summary>
        /// Always adds to the reinforcement tree, even when the id is already in the table.
        /// </summary>
        public void SetReinforcementArmy(LocalArmyData army)
        {
            reinforcementArray[army.armyID] = army;
            ArmyReinforcementTree.AddArmy(army);
        }

        public LocalArmyData GetReinformcementArmyByID(long id)
        {
            return (LocalArmyData)reinforcementArray[id];
        }

        public long HighestArmyIDSeen
        {
            get
            {
                return highestArmySeen;
            }
            set
            {
                highestArmySeen = value;
            }
        }
        /// <summary>
        /// Starts a full download: the table and the highest downloaded id are reset, both
        /// callbacks are registered, and the data is requested with the value -2. The reply arrives
        /// in getArmyData.
        /// </summary>
        public void retrieveArmies()
        {
            highestDownloadedArmy = -1;

            armyArray.Clear();

            RemoteServices.Instance.set_GetArmyData_UserCallBack(new RemoteServices.GetArmyData_UserCallBack(getArmyData));
            RemoteServices.Instance.set_RetrieveAttackResult_UserCallBack(new RemoteServices.RetrieveAttackResult_UserCallBack(retrieveAttackResultCallback));
            RemoteServices.Instance.GetArmyData(-2);
        }

        /// <summary>
        /// Does nothing until the full download has completed. After that it asks only for data
        /// starting from highestDownloadedArmy.
        /// </summary>
        public void getArmiesIfNewAttacks()
        {
            if (!downloadFullyComplete)
            {
                return;
            }

            RemoteServices.Instance.GetArmyData(highestDownloadedArmy);
        }

        /// <summary>
        /// Extra ids protected from removal in the next getArmyData reply only, because that reply
        /// clears the list.
        /// </summary>
        public void addExistingArmy(long armyID)
        {
            rememberedExistingArmies.Add(armyID);
        }

        /// <summary>
        /// Server reply handler. A full list (armyData) replaces the table, while armyDataNew is
        /// merged into it. After that, armies missing from the server's existing-id list (plus the
        /// remembered ids) are removed, and highestDownloadedArmy is recomputed.
        /// </summary>
        public void getArmyData(CommonTypes.GetArmyData_ReturnType returnData)
        {            
            if (returnData.Success)
            {
                if (returnData.m_newQuestsData != null)
                {
                    setNewQuestData(returnData.m_newQuestsData);
                }

                loadingErrored = false;

                // A missing id reads as null from this table, which is what the membership checks
                // below rely on.
                System.Collections.SparseArray ExistingDict = new System.Collections.SparseArray();                

                if (returnData.existingArmies != null)
                {
                    foreach (long id in returnData.existingArmies)
                    {
                        ExistingDict[id] = id;
                    }
                }

                if (returnData.armyData != null)
                {
                    // With clearArray true, armies from this full list are marked singlyAdded, and
                    // the loop below clears that mark straight away.
                    doGetArmyData(returnData.armyData, returnData.reinforcementData, true);

                    highestArmySeen = returnData.armyHighestSeen;
                    foreach (LocalArmyData lad in armyArray)
                    {
                        lad.singlyAdded = false;
                    }
                    if (returnData.existingArmies != null)
                    {
                        // Ids just received are added to the server's existing list so the removal
                        // pass below keeps them.
                        foreach (CommonTypes.ArmyReturnData ard in returnData.armyData)
                        {
                            if (ExistingDict[ard.armyID] == null)
                            {
                                ExistingDict[ard.armyID] = ard.armyID;
                                returnData.existingArmies.Add(ard.armyID);
                            }
                        }
                    }

                    GameEngine.Instance.setServerDownTime(returnData.serverDowntime);
                }
                                
                // Only these ids can be removed below. The list stays empty unless armyDataNew or
                // an existing list was sent.
                List<long> observedArmyIDs = new List<long>();
                if (returnData.armyDataNew != null)
                {          
                    doGetArmyData(returnData.armyDataNew, returnData.reinforcementData, false);
                    
                    foreach (LocalArmyData lad in armyArray)
                    {
                        observedArmyIDs.Add(lad.armyID);
                        lad.singlyAdded = false;
                    }
                    
                    if (returnData.existingArmies != null)
                    {                        
                        foreach (CommonTypes.ArmyReturnData ard in returnData.armyDataNew)
                        {
                            if (ExistingDict[ard.armyID] == null)
                            {
                                ExistingDict[ard.armyID] = ard.armyID;
                                returnData.existingArmies.Add(ard.armyID);
                            }
                        }
                    }
                }
                else if (returnData.existingArmies != null)
                {
                    foreach (LocalArmyData lad in armyArray)
                    {
                        observedArmyIDs.Add(lad.armyID);
                    }
                }                

                if (returnData.existingArmies != null)
                {
                    List<long> existingArmiesX = returnData.existingArmies;

                    // Remembered ids are merged in and the table is rebuilt, so it now covers the
                    // server list, the received ids and the remembered ones.
                    existingArmiesX.AddRange(rememberedExistingArmies);

                    ExistingDict.Clear();
                    foreach (long id in existingArmiesX)
                    {
                        ExistingDict[id] = id;
                    }



                    LocalArmyData.groupCurrentTime = DXGraphics.DXTimer.GetCurrentMilliseconds();
                    foreach (long localArmyID in observedArmyIDs)
                    {
                        if (ExistingDict[localArmyID] == null)
                        {                            
                            LocalArmyData thisArmy = GetArmyByID(localArmyID);
                            if (thisArmy != null)
                            {
                                // Armies with attackType 13 whose server end time is less than
                                // ARMY_ARROW_ZOOM_THRESHOLD seconds ago are kept, even though the
                                // server no longer lists them.
                                if ( (int)(thisArmy.attackType) == 13)                                                  
                                {
                                    TimeSpan Diff = VillageMap.getCurrentServerTime() - thisArmy.serverEndTime;   
                            
                                    if (Diff.TotalSeconds < ARMY_ARROW_ZOOM_THRESHOLD)
                                    {
                                        continue;
                                    }
                                }

                                // For the user's own loot armies the local end time is moved to
                                // one unit after the start and the position is updated, just
                                // before the army is removed.
                                if (RemoteServices.Instance.UserID == thisArmy.userID)
                                {	// only check if we are controlling the army
                                    if (thisArmy.lootType >= 0)
                                    {   // check if this is a loot army
                                        thisArmy.localEndTime = thisArmy.localStartTime + 1.0; // remove bar
                                        thisArmy.updatePosition();
                                    }
                                }
                            }
                            RemoveArmy(localArmyID);
                        }
                    }
                }

                // The highest id that is not marked singlyAdded. It stays -1 when the table is
                // empty, and later incremental requests start from it.
                long highArmyID = -1;
                foreach (LocalArmyData armyData in armyArray)
                {                    
                    if (armyData.armyID > highArmyID && !armyData.singlyAdded)
                    {
                        highArmyID = armyData.armyID;
                    }
                }
                highestDownloadedArmy = highArmyID;
            }
            else
            {
                loadingErrored = true;
            }

            // The tutorial army is selected whether or not the load succeeded.
            if (doSelectTutorialArmy)
            {
                doSelectTutorialArmy = false;
                InterfaceMgr.Instance.selectTutorialArmy();
            }

            // Remembered ids apply to a single reply.
            rememberedExistingArmies.Clear();

        }

        /// <summary>
        /// Removes every known army whose id is not in the given array, with the same loot-army
        /// handling as getArmyData. Unlike getArmyData, it makes no attackType 13 exception and
        /// adds no remembered ids.
        /// </summary>
        public void updateExistingArmies(long[] existingArmiesX)
        {
            List<long> observedArmyIDs = new List<long>();

            foreach (LocalArmyData lad in armyArray)
            {
                observedArmyIDs.Add(lad.armyID);
            }

            System.Collections.SparseArray ExistingDict = new System.Collections.SparseArray();
            foreach(long id in existingArmiesX)
            {
                ExistingDict[id] = id;
            }

            LocalArmyData.groupCurrentTime = DXGraphics.DXTimer.GetCurrentMilliseconds();
            foreach (long localArmyID in observedArmyIDs)
            {                
                if (ExistingDict[localArmyID] == null)
                {                    
                    LocalArmyData thisArmy = GetArmyByID(localArmyID);
                    if (thisArmy != null)
                    {
                        if (RemoteServices.Instance.UserID == thisArmy.userID)
                        {	// only check if we are controlling the army
                            if (thisArmy.lootType >= 0)
                            {   // check if this is a loot army
                                thisArmy.localEndTime = thisArmy.localStartTime + 1.0; // remove bar
                                thisArmy.updatePosition();
                            }
                        }
                    }
                    RemoveArmy(localArmyID);
                }
            }
        }
        
        /// <summary>
        /// Counts armies aimed at the user's villages, excluding loot armies (lootType &gt;= 0) and
        /// attack types 30 and 31. It returns the count and writes the highest such id, giving 0
        /// and -1 when there are none.
        /// </summary>
        public int countIncomingAttacks(ref long highestAttackingArmy)
        {
            int result = 0;
            highestAttackingArmy = -1;

            foreach (LocalArmyData armyData in armyArray)
            {                
                if (isUserVillage(armyData.targetVillageID) &&
                    armyData.lootType < 0 &&
                    (int)(armyData.attackType) != 30 &&
                    (int)(armyData.attackType) != 31
                    )
                {
                    result++;
                    if (armyData.armyID > highestAttackingArmy)
                        highestAttackingArmy = armyData.armyID;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds LocalArmyData entries from server records. clearArray clears the tables first and
        /// is also passed on as the singlyAdded mark for the main list. Nothing happens while
        /// MapScreenNoUpdate is set.
        /// </summary>
        public void doGetArmyData(IEnumerable<CommonTypes.ArmyReturnData> armyReturnData, IEnumerable<CommonTypes.ArmyReturnData> reinforcementReturnData, bool clearArray)
        {
            if (Program.mySettings.MapScreenNoUpdate)
            {
                // Don't update this screen please.
                return;
            }

            if (armyReturnData != null)
            {
                LogArmyErrorIfUnity("Got some armies");
                // The requestSent flags are copied out before the table is cleared, so entries
                // rebuilt from the new data keep a recall that is already pending.
                System.Collections.SparseArray existingOldRequestsArray = new System.Collections.SparseArray(); // get this so we know if we already have sent a request to recall the army
                foreach (LocalArmyData thisOldArmy in armyArray)
                {
                    existingOldRequestsArray[thisOldArmy.armyID] = (bool)(thisOldArmy.requestSent); // this is a bool
                }

                if (clearArray)
                {
                    if (armyReturnData != null)
                    {
                        armyArray.Clear();
                    }
                    // The reinforcement table is cleared only when reinforcement data came with
                    // the reply.
                    if (reinforcementReturnData != null)
                    {
                        reinforcementArray.Clear();
                    }
                }

                LocalArmyData.groupCurrentTime = DXGraphics.DXTimer.GetCurrentMilliseconds();
                if (armyReturnData != null)
                {
                    LogArmyErrorIfUnity("Going to add armies to array");
                    int armyAdded = 0;
                    foreach (CommonTypes.ArmyReturnData returnDataItem in armyReturnData)
                    {
                        ++armyAdded;
                        addArmyToArray(returnDataItem, ref existingOldRequestsArray, clearArray);
                    }
                    LogArmyErrorIfUnity("Should have added " + armyAdded + " armies");
                }
                if (reinforcementReturnData != null)
                {
                    LogArmyErrorIfUnity("Going to add armies to reinforcement array");
                    foreach (CommonTypes.ArmyReturnData returnDataItem in reinforcementReturnData)
                    {
                        // Each record goes to a table according to its own reinforcements flag,
                        // whichever list it came in.
                        addArmyToArray(returnDataItem, ref existingOldRequestsArray, false);
                    }
                }

                foreach (LocalArmyData lad in armyArray)
                {
                    // Entries with lootType 95 become lootType 1, and the army whose id is lower
                    // by lootLevel is marked dead. For example, id 5003 with lootLevel 3 marks
                    // army 5000.
                    if (lad.lootType == 95)
                    {
                        int level = (int)lad.lootLevel;
                        // this is a current army. Need to make it not.
                        lad.lootType = 1;

                        long oldArmyID = (lad.armyID - (int)lad.lootLevel); // minus the level to get the correct armyID

                        if (GetArmyByID(oldArmyID) != null)
                        {
                            LocalArmyData oldArmy = GetArmyByID(oldArmyID);
                            oldArmy.dead = true;
                        }
                    }
                }                
            }
            else
            {

                LogArmyErrorIfUnity("Failed to load armies");
            }
        }

        public void deleteArmy(long armyID)
        {
            RemoveArmy(armyID);
        }
        
        /// <summary>
        /// With a null flag table, requestSent is never copied for this army.
        /// </summary>
        public void addReinforcementArmy(CommonTypes.ArmyReturnData data)
        {
            LocalArmyData.groupCurrentTime = DXGraphics.DXTimer.GetCurrentMilliseconds();
            System.Collections.SparseArray nulldata = null;
            addArmyToArray(data, ref nulldata, false);
        }

        public void AddFakeArmy(CommonTypes.ArmyReturnData data)
        {
            System.Collections.SparseArray nulldata = new System.Collections.SparseArray(); 
            addArmyToArray(data, ref nulldata, false);
            
        }
            
        /// <summary>
        /// Copies one server record into a new LocalArmyData and stores it with SetArmy, or in
        /// reinforcementArray. When the target village id is in range the journey is built from the
        /// server times, otherwise only serverEndTime is set.
        /// </summary>
        private void addArmyToArray(CommonTypes.ArmyReturnData data, ref System.Collections.SparseArray armyRequestSentFlag, bool singleAdd)
        {
            LocalArmyData tempData = new LocalArmyData();
            tempData.armyID = data.armyID;
            tempData.homeVillageID = data.homeVillageID;
            tempData.travelFromVillageID = data.travelFromVillageID;
            tempData.userID = data.userID;
            tempData.attackType = data.attackType;
            tempData.targetVillageID = data.targetVillageID;
            tempData.numPeasants = data.numPeasants;
            tempData.numArchers = data.numArchers;
            tempData.numPikemen = data.numPikemen;
            tempData.numSwordsmen = data.numSwordsmen;
            tempData.numCatapults = data.numCatapults;
            tempData.numCaptains = data.numCaptains;
            tempData.numScouts = data.numScouts;

            tempData.captainsCommand = data.captainsCommand;
            tempData.carryingFlag = data.carryingFlag;

            tempData.lootLevel = data.lootLevel;
            tempData.lootType = data.lootType;
            tempData.lootData = data.lootData;
            tempData.aiPlayer = data.aiPlayer;
            tempData.seaTravel = isIslandTravel(data.travelFromVillageID, data.targetVillageID);
            tempData.reinforcements = data.reinforcements;

            if (singleAdd)
            {
                tempData.singlyAdded = true;
            }

            try
            {
                if (tempData.targetVillageID >= 0 && tempData.targetVillageID < villageList.Length)
                {
                    tempData.createJourney(data.startTime, data.curTime, data.endTime);
                    tempData.targetDisplayX = villageList[data.targetVillageID].x;
                    tempData.targetDisplayY = villageList[data.targetVillageID].y;
                }
                else
                {
                    tempData.serverEndTime = data.curTime;
                }
                // Only the upper bound is checked here. An out-of-range id leaves the base display
                // position unset.
                if (tempData.travelFromVillageID < villageList.Length)
                {	// the server does strange things sometimes and the travelfromvillage will be something very big, check for this
                    tempData.baseDisplayX = villageList[(data.travelFromVillageID)].x;
                    tempData.baseDisplayY = villageList[(data.travelFromVillageID)].y;
                }
                // A pending recall flag is copied over only for non-reinforcement armies that
                // appear in the snapshot.
                if (!tempData.reinforcements && armyRequestSentFlag != null && armyRequestSentFlag[tempData.armyID] != null)
                {
                    tempData.requestSent = (bool)(armyRequestSentFlag[tempData.armyID]);
                }

                tempData.updatePosition();
                if (!data.reinforcements)
                {
                    SetArmy(tempData);
                }
                else
                {

                    // Reinforcements are stored in the table only and are not added to the
                    // reinforcement quadtree here.
                    reinforcementArray[data.armyID] = tempData;

                }
            }
            catch
            {
            }
        }

        public void armyAttackCallback(CommonTypes.ArmyAttack_ReturnType returnData)
        {            
            
        }
    }
}
