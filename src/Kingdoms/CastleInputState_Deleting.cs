namespace Kingdoms {
	/*
	 * State: Deleting. Everything the brush passes over is erased until the finger lifts.
	 */
	class CastleInputState_Deleting : CastleInputState
	{
		public CastleInputState_Deleting() { }

		public override CastleInputState onTouchBegin()
		{
			castle.deleteElementsAt(mapTile);
			return null;
		}

		public override CastleInputState onTouchMove()
		{
			castle.deleteElementsAt(mapTile);
			return null;
		}

		public override CastleInputState onTouchEnd()
		{
			castle.deleteElementsAt(mapTile);
			return new CastleInputState_Normal();
		}

		public override CastleInputState onTouchNoInput() { return new CastleInputState_Normal(); }
	}
}
