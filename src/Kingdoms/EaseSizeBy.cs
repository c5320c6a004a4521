/*
 * Changes a control's size by a fixed delta from its size at start, repositioning it each step so
 * its centre stays at the starting rectangle's centre.
 */
using System.Drawing;

namespace Kingdoms
{
    public class EaseSizeBy : EaseController
    {
        private Size m_delta;
        private Size m_endSize;
        private Size m_startSize;
        private Point m_startPosition;

        public EaseSizeBy(EaseEquation equation, EaseDirection direction, EaseLoop loop, float duration, Size delta)
        {
            m_equation = equation;
            m_direction = direction;
            m_duration = duration;
            m_delta = delta;
            m_loop = loop;
        }

        protected override void onStart()
        {
            m_startSize = m_control.Size;
            m_startPosition = m_control.Position;
            m_endSize = m_startSize + m_delta;
        }

        protected override void applyEasing()
        {
            int newWidth = (int)Ease(m_elapsed, m_startSize.Width, m_delta.Width, m_duration);
            int newHeight = (int)Ease(m_elapsed, m_startSize.Height, m_delta.Height, m_duration);
            m_control.Size = new Size(newWidth, newHeight);

            // For example, a 200x278 control at (0,0) with delta (0,-278) ends 200x0 at (0,139),
            // collapsing onto its middle line. Integer halving can shift odd sizes by a pixel.
            m_control.X = m_startPosition.X + (m_startSize.Width / 2 - m_control.Width / 2);
            m_control.Y = m_startPosition.Y + (m_startSize.Height / 2 - m_control.Height / 2);
        }
    }
}
