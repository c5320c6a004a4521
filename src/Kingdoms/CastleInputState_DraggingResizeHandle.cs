/*
 * Each move stretches the wall being placed by the tiles crossed since the previous move, at the
 * held corner; lifting the finger or losing input ends the gesture and returns to normal.
 */
using System.Drawing;

namespace Kingdoms {
	/*
	 * State: DraggingResizeHandle. The held corner of the wall being placed follows the finger.
	 */
	class CastleInputState_DraggingResizeHandle : CastleInputState
	{
		private bool m_started;
		private Point m_lastTile;

		public CastleInputState_DraggingResizeHandle() { }

		public override CastleInputState onTouchMove()
		{
			// The first move only records the start tile.
			if (m_started)
			{
				castle.enlargeElement(mapTile.X - m_lastTile.X, mapTile.Y - m_lastTile.Y);
			}
			m_started = true;
			m_lastTile = mapTile;
			return null;
		}

		public override CastleInputState onTouchEnd()
		{
			castle.EndGesture();
			return new CastleInputState_Normal();
		}

		public override CastleInputState onTouchNoInput()
		{
			castle.EndGesture();
			return new CastleInputState_Normal();
		}
	}
}
