using System.Drawing;

namespace Kingdoms {
	/*
	 * State: DraggingMap. The map follows the finger until it lifts.
	 */
	class CastleInputState_DraggingMap : CastleInputState
	{
		private bool m_started;
		private Point m_lastMousePos;

		public CastleInputState_DraggingMap() { }

		public override CastleInputState onTouchMove()
		{
			// The first move only anchors the drag, so the map never jumps to the finger.
			if (m_started)
			{
				castle.Camera.Drag(new Point(input.dxMousePos.X - m_lastMousePos.X, input.dxMousePos.Y - m_lastMousePos.Y));
			}
			m_started = true;
			m_lastMousePos = input.dxMousePos;
			return null;
		}

		public override CastleInputState onTouchBegin()
		{
			if (pinch.PinchPhase == PinchPhases.PINCHING)
			{
				return new CastleInputState_Pinching();
			}
			return null;
		}

		public override CastleInputState onTouchEnd() { return new CastleInputState_Normal(); }
		public override CastleInputState onTouchNoInput() { return new CastleInputState_Normal(); }
	}
}
