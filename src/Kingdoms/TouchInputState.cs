/*
 * Turns Unity touch input into the shared InputState fields and a pinch reading each frame.
 * getInput takes the first touch as the pointer and flips its y so the origin is at the top left.
 * It keeps that touch's phase, frame time and movement. When two or more fingers are down, it also
 * measures a pinch ratio and the midpoint between the first two. With no touches, touchPhase is
 * Ended, DeltaPosition is zero and pinchDelta is 1.
 */
using System.Windows.Forms;
using System.Drawing;

using UnityEngine;

namespace Kingdoms
{
    public class TouchInputState : InputState
    {
        public System.Drawing.Point dxMousePos;

        public bool overDXWindow, wasOverDXWindow;

        public const float MAX_PINCH_DELTA = 2f;
        public const float MIN_PINCH_DELTA = 0f;
        public const float PINCH_SENSITIVITY = 0.0f;

        public Touch[] touches;

        public Vector2 DeltaPosition = Vector2.zero;
        public bool anyTouches;

        public float pinchDelta;

        public Point PinchCentre;

        public float DeltaTime;

        public TouchPhase touchPhase;

        public TouchInputState()
        {
        }


        public override void getInput()
        {
            touches = Input.touches;
            // This default stays in place when no finger is down.
            this.touchPhase = TouchPhase.Ended;

            this.TouchCount = Input.touches.Length;

            if (touches != null && touches.Length > 0)
            {
                this.anyTouches = true;
                Touch touch = touches[0];

                this.touchPhase = touch.phase;
                DeltaTime = touch.deltaTime;
            }
            else
                this.anyTouches = false;

            
            this.mousePos = new Point(0, 0);     
            

            if (touches.Length > 0)
            {
                this.mousePos = new Point((int)touches[0].position.x, Program.mySettings.ScreenHeight - (int)touches[0].position.y);

                this.leftdown = true;

                DeltaPosition = touches[0].deltaPosition;
            }
            else
            {
                DeltaPosition = Vector2.zero;
            }

            

            // After this assignment, dxMousePos and mousePos hold the same point.
            dxMousePos = this.mousePos = new Point(this.mousePos.X,
                                                          this.mousePos.Y);

            // Code for pinching in touch devices goes here.
            if (Input.touchCount >= 2)
            {
                // Store both touches.
                Vector2 touchZero = Input.GetTouch(0).position;
                Vector2 touchOne = Input.GetTouch(1).position;

                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero - Input.GetTouch(0).deltaPosition * (Time.deltaTime / Input.GetTouch(0).deltaTime);
                Vector2 touchOnePrevPos = touchOne - Input.GetTouch(1).deltaPosition * (Time.deltaTime / Input.GetTouch(1).deltaTime);

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag = Vector2.Distance(touchZeroPrevPos, touchOnePrevPos);
                float touchDeltaMag = Vector2.Distance(touchZero, touchOne);

                // A spurious previous distance can be NaN, treat it as zero.
                if (float.IsNaN(prevTouchDeltaMag))
                    prevTouchDeltaMag = 0f;                

                // Midpoint of the two touches with y flipped against Screen.height: touches at
                // (100,200) and (300,400) on an 800-high screen give (200,500).
                this.PinchCentre = new Point((int)((touchZero.x + touchOne.x) / 2), (int)(( (UnityEngine.Screen.height - touchZero.y) + (UnityEngine.Screen.height - touchOne.y))/2));

                if (prevTouchDeltaMag != 0.0f)
                {
                    // Find the difference in the distances between each frame.
                    pinchDelta = (touchDeltaMag / prevTouchDeltaMag) ;

                    Program.debugInfo["separation"] = (touchDeltaMag.ToString() + "/" + prevTouchDeltaMag.ToString());
                }
                else
                {
                    // There is no usable previous distance, so no zoom is reported.
                    pinchDelta = 1.0f;
                    Program.debugInfo["separation"] = "one-d";
                }
            }
            else
            {
                pinchDelta = 1f;
            }

        }
    }
}
