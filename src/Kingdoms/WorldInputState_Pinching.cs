/*
 * Zooms and pans the world map while two or more touches are down. Entering starts a drag at the
 * pinch centre. Each frame then pans by how far that centre moved and scales the zoom by the pinch
 * delta. On exit the drag stops and the last zoom change goes to endPinch as momentum. Lifting
 * every touch returns to the normal state, and a single touch goes back to dragging.
 */
using System.Drawing;

using UnityEngine;

namespace Kingdoms
{
    public class WorldInputState_Pinching : WorldInputState
    {
        System.Drawing.Point m_lastMousePos;
        int prevTouchCount;
        float zoomMomentum;
        System.Drawing.Point lastPinchCenter;

        public WorldInputState_Pinching() { }

        public override WorldInputState handleInput(WorldMap world, TouchInputState input, PinchInputHandler pinch)
        {
            if (!input.anyTouches)
                return new WorldInputState_Normal();

            // Lifting one finger of the pinch carries on as a one-finger drag, so the gesture does
            // not reset.
            if (input.TouchCount < 2)
                return new WorldInputState_DraggingMap();

            if (prevTouchCount != input.TouchCount)
            {
                m_lastMousePos = input.PinchCentre;
                prevTouchCount = input.TouchCount;
            }
            else if (input.touchPhase == TouchPhase.Began || input.touchPhase == TouchPhase.Ended)
            {
                m_lastMousePos = input.PinchCentre;
                prevTouchCount = input.TouchCount;
            }

            float origZoom = (float)world.WorldZoom;

            // The pinch's effect on zoom depends on the current zoom: doubled below 2, unchanged
            // from 2 to under 9, doubled from 9 to under 19, and four times at 19 and above.
            float zoomMult = 2f;
            if (origZoom >= 2) zoomMult = 1f;
            if (origZoom >= 9) zoomMult = 2f;
            if (origZoom >= 19) zoomMult = 4f;

            // A pinchDelta of 1 leaves the zoom unchanged. At zoom 5 a delta of 1.1 gives a change
            // of 0.1, so the new zoom is 5.5. At zoom 1 a delta of 0.9 gives -0.2, so the new zoom
            // is 0.8.
            float zoomChange = (input.pinchDelta - 1f) * zoomMult;

            float newZoom = origZoom * (1f + zoomChange);

            world.clearCameraMotion();

            // The map pans by how far the pinch centre moved since the last frame, then zooms
            // about the current centre. On the first frame, lastPinchCenter is the value set in
            // enterState.
            world.dragMapRelative(lastPinchCenter, input.PinchCentre);
            world.changeZoom(newZoom, input.PinchCentre);

            lastPinchCenter = input.PinchCentre;
            // Only the latest frame's zoom change is kept, and exitState passes it to endPinch.
            zoomMomentum = zoomChange;

            Program.debugInfo["origZoom"] = origZoom.ToString() + " > " + newZoom.ToString();
            Program.debugInfo["pinchdelta"] = input.pinchDelta.ToString();
            Program.debugInfo["zoommomentum"] = zoomMomentum.ToString();
            return null;
        }


        public override void enterState(WorldMap world, TouchInputState input)
        {
            world.startDrag(input.PinchCentre);

            lastPinchCenter = input.PinchCentre;

            CustomSelfDrawPanel.isMovingCamera = true;
        }


        public override void exitState(WorldMap world, TouchInputState input)
        {
            world.stopDrag();

            CustomSelfDrawPanel.isMovingCamera = false;

            // endPinch gets the final zoom change and the last pinch centre, after the drag has
            // been stopped.
            world.endPinch(zoomMomentum, lastPinchCenter);
        }
    }
}
