/*
 * A placement state for the attacking captain. EnterState starts attacker troop placement for the
 * chosen ability and registers onTroopPlaced. When a troop is placed, onTroopPlaced stores the
 * element, records the delay seconds against its element ID and moves to
 * ScreenState_PlaceOffensiveTroops for the same village. ExitState unregisters the callback, stops
 * placement, makes regiments selectable again and calls lassoRegiment.
 */
using UnityEngine;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Castle
{
	class ScreenState_PlaceCaptain : ScreenState
	{

		int m_ability;
		int m_seconds;
		CommonTypes.CastleElement m_placedElement;

		public ScreenState_PlaceCaptain(int ability,int seconds)
			: base()
		{
			m_ability = ability;
			m_seconds = seconds;
		}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			GameEngine.Instance.CastleAttackerSetup.startPlacingAttackerTroops(m_ability);
			GameEngine.Instance.CastleAttackerSetup.OnTroopPlaced = new Kingdoms.CastleMap.OnTroopPlaced_Delegate(onTroopPlaced);
		}

		void onTroopPlaced(CastleElement element)
		{
			m_placedElement = element;

			// The seconds come from the pick-power state; for example, a delay bar value of 3
			// arrives here as 20.
			GameEngine.Instance.CastleAttackerSetup.setCaptainsDetails(element.elementID,m_seconds);

			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceOffensiveTroops(GameEngine.Instance.CastleAttackerSetup.VillageID));

		}
	
		public override void ExitState(TouchInterfacePanel panel)
		{
			GameEngine.Instance.CastleAttackerSetup.OnTroopPlaced = null;
			GameEngine.Instance.CastleAttackerSetup.stopPlaceElement();
			GameEngine.Instance.CastleAttackerSetup.RegimentsSelectable = true;
			GameEngine.Instance.CastleAttackerSetup.lassoRegiment();

		}
	
	}
}
