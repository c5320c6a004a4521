/*
 * Eases a control's colour, channel by channel, from whatever colour it has when the ease starts
 * to a fixed end colour, using the equation and direction given to the constructor.
 */
using System.Drawing;

namespace Kingdoms
{
    public class EaseColorTo : EaseController
    {
        private Color m_endColor;
        private Color m_startColor;
        private int[] m_deltaColor;

        private int r;
        private int g;
        private int b;
        private int a;

        public EaseColorTo(EaseEquation equation, EaseDirection direction, EaseLoop loop, float duration, Color endColor)
        {
            m_loop = loop;
            m_equation = equation;
            m_direction = direction;
            m_duration = duration;

            m_endColor = endColor;
        }

        protected override void onStart()
        {
            // The start colour is read at start rather than at construction, so a colour set in
            // between is the one faded from. Deltas may be negative; for example, alpha going from
            // 255 to 0 gives -255.
            m_startColor = m_control.GetColor();
            m_deltaColor = new int[] { m_endColor.R - m_startColor.R, m_endColor.G - m_startColor.G, m_endColor.B - m_startColor.B, m_endColor.A - m_startColor.A };
        }

        protected override void applyEasing()
        {
            // Each channel is eased separately and truncated to an int before the four are
            // recombined.
            r = (int)Ease(m_elapsed, m_startColor.R, m_deltaColor[0], m_duration);
            g = (int)Ease(m_elapsed, m_startColor.G, m_deltaColor[1], m_duration);
            b = (int)Ease(m_elapsed, m_startColor.B, m_deltaColor[2], m_duration);
            a = (int)Ease(m_elapsed, m_startColor.A, m_deltaColor[3], m_duration);

            m_control.SetColor(Color.FromArgb(a, r, g, b));
        }
    }
}
