using System.Drawing;

namespace Kingdoms {
	/*
	 * State: Pinching. Two fingers pan the map by their centre; lifting one ends it.
	 */
	class CastleInputState_Pinching : CastleInputState
	{
		private int m_prevTouchCount;
		private Point m_lastCentre;

		public CastleInputState_Pinching() { }

		private CastleInputState pan()
		{
			if (input.TouchCount < 2)
			{
				return new CastleInputState_Normal();
			}
			// A change in the number of fingers moves the centre: re-anchor instead of panning.
			if (m_prevTouchCount == input.TouchCount)
			{
				castle.Camera.Drag(new Point(input.PinchCentre.X - m_lastCentre.X, input.PinchCentre.Y - m_lastCentre.Y));
			}
			m_prevTouchCount = input.TouchCount;
			m_lastCentre = input.PinchCentre;
			return null;
		}

		public override CastleInputState onTouchBegin() { return pan(); }
		public override CastleInputState onTouchMove() { return pan(); }
		public override CastleInputState onTouchStationary() { return pan(); }
		public override CastleInputState onTouchEnd() { return new CastleInputState_Normal(); }
		public override CastleInputState onTouchNoInput() { return new CastleInputState_Normal(); }
	}
}
