/*
 * Moves a control by a fixed offset: onStart records its position when Init runs, and each
 * applyEasing sets X and Y to that start plus the eased share of the delta.
 */
using System;
using System.Drawing;

using Kingdoms;

namespace Kingdoms
{
	public class EaseMoveBy : EaseController
	{
		private Point m_delta;
		private Point m_endPosition;
		private Point m_startPosition;		
		
		public EaseMoveBy(EaseEquation equation, EaseDirection direction, EaseLoop loop, float duration, Point delta) : base()
		{
			m_equation = equation;
			m_direction = direction;
			m_duration = duration;
			m_delta = delta;
			m_loop = loop;
		}
		
		protected override void onStart()
		{
			m_startPosition = m_control.Position;
			m_endPosition = m_startPosition + new Size(m_delta);
		}	
		
		protected override void applyEasing()
		{
			// Each axis is eased separately and rounded with Math.Round's default half-to-even
			// rule, so 112.5 becomes 112.
			m_control.X = (int)Math.Round(Ease(m_elapsed, m_startPosition.X, m_delta.X, m_duration));
			m_control.Y = (int)Math.Round(Ease(m_elapsed, m_startPosition.Y, m_delta.Y, m_duration));
		}	

	}
}
