/*
 * Animates the world map camera towards a target point as a queue of timed steps. The constructor
 * picks a step sequence from the current zoom and the straight-line distance to the target. Update
 * is then called once per frame and advances only the first unfinished step, returning true once
 * every step has run its full duration. Each step reads its start position and zoom from the map
 * on its first frame, so each later step begins where the previous one ended.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonTypes;

namespace KingdomsUnity.GameWorld.WorldMap
{
    class CameraMotion
    {        
        private Kingdoms.WorldMap m_worldMap;
        private List<motionStep> steps = new List<motionStep>();
        public bool Complete;
        public CameraMotion(Kingdoms.WorldMap worldMap, double targetZoom, double xPos, double yPos)
        {
            m_worldMap = worldMap;
            double distX = Math.Abs(xPos - m_worldMap.ScreenCentreX);
            double distY = Math.Abs(yPos - m_worldMap.ScreenCentreY);

            double distance = distX * distX + distY * distY;
            double zoomDelta = targetZoom - m_worldMap.WorldZoom;
            distance = Math.Sqrt(distance);

            // Above zoom 10 and more than 250 units away (for example a 300-unit jump), the camera
            // zooms out to 3, pans, then zooms to 27, taking two seconds in all. Otherwise it pans
            // and then zooms to 27, taking one second.
            if (m_worldMap.WorldZoom > 10)
            {
                //Moving a long way zoom out to no zoom move, zoom in
                if (distance > 250)
                {
                    steps.Add(createZoomStep(3, 0.5));
                    steps.Add(createMoveStep(xPos, yPos, 0.5));
                    steps.Add(createZoomStep(27, 1));
                }
                else
                {
                    steps.Add(createMoveStep(xPos, yPos, 0.5));
                    steps.Add(createZoomStep(27, 0.5));
                }
            }
            else
            {
                steps.Add(createMoveStep(xPos, yPos, 0.5));
                steps.Add(createZoomStep(27, 0.5));
            }
        }

        public bool Update()
        {
            foreach (var step in steps)
            {
                // Elapsed is zero only before a step's first frame, so Init runs once and captures
                // the map state left by the previous step.
                if (step.Elapsed == 0)
                {
                    step.Init(m_worldMap);
                }
                if (step.Elapsed < step.Duration)
                {
                    step.Update(m_worldMap, Time.deltaTime);
                    // Returning here means only one step moves per frame; finished steps are
                    // skipped on later frames.
                    return false;
                }
            }
            return true;
        }
        private motionStep createZoomStep(double targetZoom, double duration)
        {
            return new motionStep
            {
                TargetZoom = targetZoom,
                Duration = duration
            };
        }

        private motionStep createMoveStep(double targetX, double targetY, double duration)
        {
            return new motionStep
            {
                TargetX = targetX,
                TargetY = targetY,
                Duration = duration
            };
        }

        /// <summary>
        /// One timed segment of the motion. A target left at 0 counts as unset and is replaced in
        /// Init by the start value, so a move step keeps the zoom and a zoom step keeps the
        /// position.
        /// </summary>
        private class motionStep
        {
            public double StartZoom { get; set; }
            public double TargetZoom { get; set; }
            public double TargetX { get; set; }
            public double TargetY { get; set; }
            public double StartX { get; set; }
            public double StartY { get; set; }


            public double Duration { get; set; }
            public double Elapsed { get; set; }
            public motionStep()
            {
            }
            public void Init(Kingdoms.WorldMap m_worldMap)
            {
                StartX = m_worldMap.ScreenCentreX;
                StartY = m_worldMap.ScreenCentreY;

                if (TargetX == 0)
                {
                    TargetX = StartX;
                }
                if (TargetY == 0)
                {
                    TargetY = StartY;
                }

                StartZoom = m_worldMap.WorldZoom;

                if (TargetZoom == 0)
                {
                    TargetZoom = StartZoom;
                }
            }
            public void Update(Kingdoms.WorldMap m_worldMap, float deltaTime)
            {
                if (Elapsed < Duration)
                {
                    // Clamping to Duration makes the final frame land exactly on the target values
                    // and ends the step.
                    Elapsed = Math.Min(Elapsed + deltaTime, Duration);
                    // Zooming out uses a circular ease-out and zooming in a circular ease-in. Both
                    // take the elapsed time, the start value, the total change and the duration.
                    if (TargetZoom < StartZoom)
                    {
                        m_worldMap.WorldZoom = Kingdoms.EasingFunctions.CircEaseOut(Elapsed, StartZoom, TargetZoom - StartZoom, Duration);
                    }
                    else
                    {
                        m_worldMap.WorldZoom = Kingdoms.EasingFunctions.CircEaseIn(Elapsed, StartZoom, TargetZoom - StartZoom, Duration);
                    }
                    // For a zoom step the start equals the target, so the change is 0 and the
                    // centre stays where it is.
                    m_worldMap.ScreenCentreX = Kingdoms.EasingFunctions.QuadEaseInOut(Elapsed, StartX, TargetX - StartX, Duration);
                    m_worldMap.ScreenCentreY = Kingdoms.EasingFunctions.QuadEaseInOut(Elapsed, StartY, TargetY - StartY, Duration);
                }
            }
        }
    }
}
