/*
 * Animates a control's position, size and rotation together over a set duration using the
 * inherited Ease function. The constructor stores the changes to apply, onStart records the
 * control's current values as starting points and adjusts the position change, and applyEasing
 * then sets each property from its start value, its change and the elapsed time.
 */
using System.Drawing;

namespace Kingdoms
{
    public class EaseTransform : EaseController
    {
        private Point m_deltaPosition;
        private Point m_startPosition;

        private float m_deltaRotation;
        private float m_startRotation;

        private Size m_deltaSize;
        private Size m_startSize;

        public EaseTransform(EaseEquation equation, EaseDirection direction, EaseLoop loop, float duration, Point deltaPosition, Size deltaSize, float rotation)
        {
            m_equation = equation;
            m_direction = direction;
            m_duration = duration;
            m_deltaPosition = deltaPosition;
            m_deltaSize = deltaSize;
            m_deltaRotation = rotation;
            m_loop = loop;
        }


        protected override void onStart()
        {
            m_startPosition = m_control.Position;
            m_startRotation = m_control.Rotate;
            m_startSize = m_control.Size;

            // Subtracting half the size change keeps the control centred while it grows or
            // shrinks: a delta position of (0,0) with a delta size of (20,10) becomes (-10,-5).
            m_deltaPosition = new Point(m_deltaPosition.X - m_deltaSize.Width / 2, m_deltaPosition.Y - m_deltaSize.Height / 2);
        }

        protected override void applyEasing()
        {
            m_control.Width = (int)Ease(m_elapsed, m_startSize.Width, m_deltaSize.Width, m_duration);
            m_control.Height = (int)Ease(m_elapsed, m_startSize.Height, m_deltaSize.Height, m_duration);
            m_control.X = (int)Ease(m_elapsed, m_startPosition.X, m_deltaPosition.X, m_duration);
            m_control.Y = (int)Ease(m_elapsed, m_startPosition.Y, m_deltaPosition.Y, m_duration);
            m_control.Rotate = (float)Ease(m_elapsed, m_startRotation, m_deltaRotation, m_duration);
        }
    }
}
