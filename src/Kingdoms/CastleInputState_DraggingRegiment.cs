/*
 * Each move shifts the selected regiment by the tiles the finger crossed since the previous move;
 * lifting the finger or losing input returns to the normal state.
 */
using System.Drawing;

namespace Kingdoms {
	/*
	 * State: DraggingRegiment. The selected regiment follows the finger tile by tile.
	 */
	class CastleInputState_DraggingRegiment : CastleInputState
	{
		private bool m_started;
		private Point m_lastTile;

		public CastleInputState_DraggingRegiment() { }

		public override CastleInputState onTouchMove()
		{
			// The first move only records the start tile.
			if (m_started)
			{
				castle.moveSelectedRegiment(mapTile.X - m_lastTile.X, mapTile.Y - m_lastTile.Y);
			}
			m_started = true;
			m_lastTile = mapTile;
			return null;
		}

		public override CastleInputState onTouchEnd() { return new CastleInputState_Normal(); }
		public override CastleInputState onTouchNoInput() { return new CastleInputState_Normal(); }
	}
}
