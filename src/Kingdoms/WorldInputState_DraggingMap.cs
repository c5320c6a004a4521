/*
 * Pans the world map with a single moving touch. Entering starts a drag at the touch position and
 * marks the camera as moving; exiting stops the drag and clears that mark.
 */
using System.Drawing;

using UnityEngine;

namespace Kingdoms
{
    class WorldInputState_DraggingMap : WorldInputState
    {
        System.Drawing.Point m_lastMousePos;

        public WorldInputState_DraggingMap() { }

        public override WorldInputState handleInput(WorldMap world, TouchInputState input, PinchInputHandler pinch)
        {
            if (input.anyTouches == false)
                return new WorldInputState_Normal();

            // A pinch is checked before movement, so a second finger takes over from the drag in
            // the same frame.
            if (pinch.PinchPhase == PinchPhases.PINCHING)
            {
                return new WorldInputState_Pinching();
            }

            if (input.touchPhase == TouchPhase.Moved)
            {
                // Camera motion is cleared before each drag step, and then the map is dragged to
                // the current touch position.
                world.clearCameraMotion();
                world.dragMap(input.dxMousePos);
            }

            // A touch that ends hands control back to the normal state, which then runs exitState
            // here.
            if (input.touchPhase == TouchPhase.Ended)
                return new WorldInputState_Normal();

            return null;
        }


        public override void enterState(WorldMap world, TouchInputState input)
        {
            world.startDrag(input.dxMousePos);

            CustomSelfDrawPanel.isMovingCamera = true;
        }


        public override void exitState(WorldMap world, TouchInputState input)
        {
            world.stopDrag();

            CustomSelfDrawPanel.isMovingCamera = false;
        }
    }
}
