namespace Kingdoms {
	
	/*
	 * State: Long-pressed in the defender setup; holding and dragging place troops as in the
	 * attacker setup.
	 */
	class CastleInputState_LongPressDefender : CastleInputState_LongPressAttacker {
		
		public CastleInputState_LongPressDefender( int elementType ) : base( elementType ) 
		{
		}
	}
}
