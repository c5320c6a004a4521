/*
 * Marks a village as the source of an attack on the world map. Entering switches the map filter to
 * mode 9 and shows the village in the selected-village overlay. The deselect button returns to the
 * normal world state with the previously selected village reselected. Leaving resets the filter to
 * 0 and hides both overlay controls, clearing the button's handler.
 */
using CSD = Kingdoms.CustomSelfDrawPanel;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens.ScreenStates.World
{
	internal class ScreenState_AttackingFrom : ScreenState
	{
		private int m_villageID;
		private int m_lastVillageID;
		
		public ScreenState_AttackingFrom(int villageID,int lastVillageID)
		{
			m_villageID = villageID;
			m_lastVillageID = lastVillageID;
		}

		public override void EnterState (TouchInterfacePanel panel)
		{
			GameEngine.Instance.World.worldMapFilter.setFilterMode (9);
			string name = GameEngine.Instance.World.getVillageName (m_villageID);
			string desc = string.Empty;
			// Capitals show their own description, while any other village gets the fixed Attack
			// From Vassal label.
			if (GameEngine.Instance.World.isCapital (m_villageID))
			{
				desc = GameEngine.Instance.World.getVillageDescription (m_villageID);
			}
			else
			{
				desc = CommonTypes.SK.Text("TOUCH_X_AttackFromVassal", "Attack From Vassal");
			}
			panel.selectedVillageOverlay.ResetName (name, desc);
			panel.selectedVillageOverlay.Visible = true;

			panel.deselectVassal.Visible = true;
			panel.deselectVassal.setClickDelegate (new CSD.CSDControl.CSD_ClickDelegate (backToWorld));
		}

		private void backToWorld()
		{
			GameEngine.Instance.World.worldMapFilter.setFilterMode(0);
			InterfaceMgr.Instance.selectUserVillage(m_lastVillageID,false);
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
		}

		public override void ExitState (TouchInterfacePanel panel)
		{
			GameEngine.Instance.World.worldMapFilter.setFilterMode(0);
			panel.selectedVillageOverlay.Visible = false;
			panel.deselectVassal.Visible = false;
			// The delegate is cleared so the shared button cannot call backToWorld after this
			// state has exited.
			panel.deselectVassal.setClickDelegate (null);
		}
	}
}
