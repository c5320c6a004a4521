/*
 * Places a countdown chip over each village building that is still being built or is being
 * demolished. ShowBuildTimes rebuilds everything from scratch on each call. It drops the previous
 * chips, then turns each building's remaining server time into a chip. The chip sits at the
 * building's tile, converted from map to screen space and adjusted for zoom.
 */
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using System;
using System.Collections.Generic;   // List<T>
using System.Linq;                  // LINQ queries

namespace KingdomsUnity.Interface.TouchUIComponents.InGameOverlays
{
    class VillageBuildTimeOverlay : Kingdoms.CustomSelfDrawPanel.CSDControl
    {
        /// <summary>
        /// Chips made by the latest ShowBuildTimes call; they are also child controls, so
        /// clearControls and timers.Clear empty both together.
        /// </summary>
        private List<InfoChip> timers = new List<InfoChip>();

        //************************************************
        //  Constructor
        //************************************************
        public VillageBuildTimeOverlay() : base() { }

        //************************************************
        //  API
        //************************************************

        /// <summary>
        /// Updates the build and destroy times from a given list of buildings.
        /// </summary>
        public void ShowBuildTimes(List<VillageMapBuilding> buildings)
        {            
            clearControls();

            timers.Clear();

            foreach (VillageMapBuilding building in buildings)
            {
                TimeSpan timeleft = building.completionTime - VillageMap.getCurrentServerTime();
                // Three seconds are added, so a building finishing 20 seconds from now shows 23,
                // and the chip stays until three seconds after completion.
                double seconds = timeleft.TotalSeconds + 3d;
                InfoChip t = null;

                // Only a remaining time from zero up to just under ten million seconds counts as a
                // build in progress; anything else falls through to the deletion check.
                if ((seconds >= 0) && (seconds < 10000000f))
                {
                    t = new InfoChip(GFXLibrary.TimeIcon);
                    t.setText(VillageMap.createBuildTimeString((int)seconds));
                }
                // Deletion time
                else if (building.serverDeleting)
                {
                    timeleft = building.deletionTime - VillageMap.getCurrentServerTime();
                    seconds = timeleft.TotalSeconds + 3d;

                    t = new InfoChip(GFXLibrary.TimeIcon);
                    t.setText(VillageMap.createBuildTimeString((int)seconds));
                }

                if (t != null)
                {
                    addControl(t);
                    this.timers.Add(t);

                    System.Drawing.Point pointtile = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(building.buildingLocation);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref pointtile);
                    t.Position = pointtile;
                    // Centres the chip on the tile point, then shifts it right by 15 scaled units:
                    // with width 40 and UIScale 2, X ends at the tile X minus 20 plus 30.
                    t.X -= t.Width / 2;
                    t.X += (int)(15f * (InterfaceMgr.UIScale));
                    t.Y -= t.Height / 2;
                }
            }
        }
    }
}
