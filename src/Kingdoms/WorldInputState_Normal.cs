/*
 * Idle state for the world map, which decides what a touch over the game view becomes. It records
 * touch details in the debug info and skips touches held on a draggable interface element. A touch
 * over the game view becomes a drag (on a menu tap-out or a large enough move) or a pinch. If it
 * ends before either, it counts as a click.
 */
using UnityEngine;

namespace Kingdoms
{
    public class WorldInputState_Normal : WorldInputState
    {
        public WorldInputState_Normal() { }

        public override WorldInputState handleInput(WorldMap world, TouchInputState input, PinchInputHandler pinch)
        {
            MouseInputState minput = new MouseInputState();
            minput.getInput();

            // With no world map, the state only logs an error and stays put.
            if (world == null)
            {
                Program.debugInfo["touchphase"] = "ERROR";

                UniversalDebugLog.Log("null castle when handling input!");

                return null;
            }

            // The touch debug entries are refreshed every frame, including when nothing is
            // touching the screen.
            if (input.anyTouches == false)
            {
                Program.debugInfo["touchinput"] = false;
                Program.debugInfo["touchphase"] = "none";

                return null;
            }
            else
            {
                Program.debugInfo["touchinput"] = true;
                Program.debugInfo["touchphase"] = input.touchPhase.ToString();
                Program.debugInfo["touchcounter"] = input.TouchCount.ToString();
            }

            // A press that started on a draggable interface element belongs to the interface, so
            // the map ignores it.
            if (InterfaceMgr.mouseDownOnDraggable) return null;

            bool overGameWindowTouch = InterfaceMgr.Instance.isOverDXScreen(input.mousePos);
            Program.debugInfo["overDXWindowTouch"] = overGameWindowTouch;

            if (overGameWindowTouch)
            {
                //Yes, we are over the 3D Game Window...

                if (InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu())
                {
                    return new WorldInputState_DraggingMap();
                }

                if (pinch.PinchPhase == PinchPhases.PINCHING)
                {
                    return new WorldInputState_Pinching();
                }

                // The move threshold grows with the UI scale. With UIScale 1.5 it is 3, so a 2.5
                // move stays here and, if the touch then ends, counts as a click.
                if (input.touchPhase == TouchPhase.Moved && input.DeltaPosition.magnitude > (2f * InterfaceMgr.UIScale))
                {
                    return new WorldInputState_DraggingMap();
                }

                if (input.touchPhase == TouchPhase.Ended)
                {
                    // Ending a touch that never became a drag or pinch is a click on the map: its
                    // boxes (the seventh age's royal towers, ...), else a map icon.
                    world.windowClicked(input.dxMousePos, false);
                }
            }

            return null;
        }

        public override void exitState(WorldMap castle, TouchInputState input) { }
    }
}
