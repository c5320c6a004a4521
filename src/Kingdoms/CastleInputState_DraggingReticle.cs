namespace Kingdoms {
	/*
	 * State: DraggingReticle. The target of the selected catapults follows the finger.
	 */
	class CastleInputState_DraggingReticle : CastleInputState
	{
		public CastleInputState_DraggingReticle() { }

		public override CastleInputState onTouchMove()
		{
			castle.moveCatapultTarget(mapTile);
			return null;
		}

		public override CastleInputState onTouchEnd() { return new CastleInputState_Normal(); }
		public override CastleInputState onTouchNoInput() { return new CastleInputState_Normal(); }
	}
}
