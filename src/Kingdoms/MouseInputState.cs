/*
 * Reads Unity mouse, scroll-wheel and axis input each frame into the shared InputState fields and
 * some mouse-specific flags. getInput sets button state, a touch count and the wheel direction. It
 * also sets a pointer position with its origin at the top left, and four scroll flags from the
 * Horizontal and Vertical axes. Last, it records in GameEngine when the pointer last moved.
 * isScrolling reads the flags getInput set, so it reflects the latest call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using UnityEngine;

namespace Kingdoms
{
    public class MouseInputState : InputState
    {
        // Add Unity Specific bool values like scroll wheel or joystick stuff
        public bool mousebackward;
        public bool mouseforward;
        public bool scrollLeft;
        public bool scrollRight;
        public bool scrollUp;
        public bool scrollDown;

        public System.Drawing.Point clientMousePos;
        public System.Drawing.Point dxMousePos;

        public MouseInputState()
        {
        }

        public override void getInput()
        {
            leftdown = Input.GetMouseButton(0);

            // True only on the frame the right button goes down, unlike leftdown, which stays true
            // while the button is held.
            this.rightdown = Input.GetMouseButtonDown(1);

            // Left held alone gives 1, left held plus a right press this frame gives 2, and
            // anything else gives 0.
            this.TouchCount = leftdown ? 1 : 0;

            if (leftdown)
            {
                this.TouchCount += rightdown ? 1 : 0;
            }

            float wheelDelta = Input.GetAxis("Mouse ScrollWheel");
            mouseforward = (wheelDelta > 0);
            mousebackward = (wheelDelta < 0);


            // Get mouse co-ordinates - flip Y axis
            this.mousePos = new System.Drawing.Point(0, 0);
            // Unity measures y from the bottom of the screen, so with ScreenHeight 768 a y of 100
            // becomes 668.
            this.mousePos = new System.Drawing.Point((int)(Input.mousePosition.x), Program.mySettings.ScreenHeight - (int)Input.mousePosition.y);

            int dy =0;

            dxMousePos = new System.Drawing.Point(mousePos.X,
					    	mousePos.Y-dy );

            // Get some keys - simulation mouse event scroll if necessary
            this.scrollLeft = Input.GetAxis("Horizontal") < 0;
            this.scrollRight = Input.GetAxis("Horizontal") > 0;
            this.scrollUp = Input.GetAxis("Vertical") > 0;
            this.scrollDown = Input.GetAxis("Vertical") < 0;


            // The stored position and time change only when the pointer actually moves, so the
            // time marks the last frame with movement.
            if (!mousePos.Equals(GameEngine.Instance.lastMouseMovePosition))
            {
                GameEngine.Instance.lastMouseMovePosition = mousePos;
                GameEngine.Instance.lastMouseMoveTime = System.DateTime.Now;
            }
 
        }

        public bool isScrolling()
        {
            return  this.scrollLeft || this.scrollRight || this.scrollUp || this.scrollDown;
        }
     }

}
