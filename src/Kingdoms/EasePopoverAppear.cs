/*
 * Grows a control from zero size to a given end size with a fixed quadratic ease-out. Each step
 * keeps the control centred in the end-size box whose top-left is where the control sat at start.
 */
using System.Drawing;

namespace Kingdoms
{
    public class EasePopoverAppear : EaseController
    {
        private Size m_delta;
        private Size m_endSize;
        private Size m_startSize;
        private Point m_startPosition;

        public EasePopoverAppear(float duration, Size endSize)
        {
            m_equation = EaseEquation.QUAD;
            m_direction = EaseDirection.OUT;
            m_duration = duration;

            m_endSize = endSize;
        }

        protected override void onStart()
        {
            m_startSize = new Size(0, 0);
            m_startPosition = m_control.Position;
            m_delta = m_endSize - m_startSize;
	    }

        protected override void applyEasing()
        {
            int newWidth = (int)Ease(m_elapsed, m_startSize.Width, m_delta.Width, m_duration);
            int newHeight = (int)Ease(m_elapsed, m_startSize.Height, m_delta.Height, m_duration);
            m_control.Size = new Size(newWidth, newHeight);

            // For example, with an end size of 100x60 starting from (50,50), a 40x24 control sits
            // at (80,68), and at the end it fills (50,50) to (150,110).
            m_control.X = m_startPosition.X + m_endSize.Width / 2 - m_control.Width / 2;
            m_control.Y = m_startPosition.Y + m_endSize.Height / 2 - m_control.Height / 2;
        }
    }
}
