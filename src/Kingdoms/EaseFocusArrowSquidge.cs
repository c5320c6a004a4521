/*
 * Animates a control's colour, position and size together over one duration. Colour follows the
 * equation given to the constructor, while position and size always use a quartic ease-in-out.
 * Start values are captured in onStart, and each step sets the colour, then the position, then the
 * size, and finally shifts the position by the size change.
 */
using System.Drawing;

namespace Kingdoms
{
    public class EaseFocusArrowSquidge : EaseController
    {
        private Color m_endColor;
        private Color m_startColor;
        private int[] m_deltaColor;
        private Point m_deltaPosition;
        private Point m_endPosition;
        private Point m_startPosition;
        private Size m_deltaSize;
        private Size m_endSize;
        private Size m_startSize;

        private int r;
        private int g;
        private int b;
        private int a;

        public EaseFocusArrowSquidge(EaseEquation equation, EaseDirection direction, EaseLoop loop, float duration, Color endColor, Point positionDelta, Size sizeDelta)
        {
            m_loop = loop;
            m_equation = equation;
            m_direction = direction;
            m_duration = duration;

            m_endColor = endColor;
            m_deltaPosition = positionDelta;
            m_deltaSize = sizeDelta;
        }

        /// <summary>
        /// Colour, position and size are all snapshotted when the ease starts, so every delta is
        /// relative to the control's state at that moment.
        /// </summary>
        protected override void onStart()
        {
            m_startColor = m_control.GetColor();
            m_deltaColor = new int[] { m_endColor.R - m_startColor.R, m_endColor.G - m_startColor.G, m_endColor.B - m_startColor.B, m_endColor.A - m_startColor.A };

            m_startPosition = m_control.Position;
            m_endPosition = m_startPosition + new Size(m_deltaPosition);

            m_startSize = m_control.Size;
            m_endSize = m_startSize + m_deltaSize;
        }

        protected override void applyEasing()
        {
            r = (int)Ease(m_elapsed, m_startColor.R, m_deltaColor[0], m_duration);
            g = (int)Ease(m_elapsed, m_startColor.G, m_deltaColor[1], m_duration);
            b = (int)Ease(m_elapsed, m_startColor.B, m_deltaColor[2], m_duration);
            a = (int)Ease(m_elapsed, m_startColor.A, m_deltaColor[3], m_duration);

            m_control.SetColor(Color.FromArgb(a, r, g, b));

            // These ignore m_equation and m_direction; only the colour channels use them.
            m_control.X = (int)EasingFunctions.QuartEaseInOut(m_elapsed, m_startPosition.X, m_deltaPosition.X, m_duration);
            m_control.Y = (int)EasingFunctions.QuartEaseInOut(m_elapsed, m_startPosition.Y, m_deltaPosition.Y, m_duration);

            int newWidth = (int)EasingFunctions.QuartEaseInOut(m_elapsed, m_startSize.Width, m_deltaSize.Width, m_duration);
            int newHeight = (int)EasingFunctions.QuartEaseInOut(m_elapsed, m_startSize.Height, m_deltaSize.Height, m_duration);

            m_control.Size = new Size(newWidth, newHeight);

            // After the position is set, the control is moved again by the full size change, so
            // shrinking pulls the top-left up and left. For example, starting at (10,10) and 20x20
            // with position delta 0 and size delta (-4,-4), the control ends 16x16 at (6,6).
            Point sizeDelta = new Point(newWidth - m_startSize.Width, newHeight - m_startSize.Height);
            m_control.Position += new Size(sizeDelta);
        }
    }
}
