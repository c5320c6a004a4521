/*
 * A tutorial step that waits until at least one building of the given type exists and no
 * construction is in progress, then alerts the player and switches to the state passed in.
 * EnterState closes the advisor stage tied to the building type, isolates input to a new control
 * and shows the build-time overlay. PerFrameUpdate refreshes the overlay and polls the village
 * each frame. ExitState hides the overlay, the placement highlight and the placement menu.
 */
using System;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_FTUEWaitForConstruction : ScreenState
	{
		private int m_buildingType;
		private ScreenState nextState;
		public ScreenState_FTUEWaitForConstruction(int buildingType, ScreenState onCompleteState):base()
		{
			// Both a positive building type and a next state are required; if either is missing,
			// the constructor throws before any field is set.
			if (buildingType <= 0 || onCompleteState == null)
			{
				throw new ArgumentException("ERROR: ScreenState_FTUEPlaceVillageBuilding got invalid params");
			}

			m_buildingType = buildingType;
			nextState = onCompleteState;
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			
			// Only three building types end an advisor stage; any other type goes straight to the
			// overlay setup.
			switch (m_buildingType)
			{
				case 13:
					GameEngine.Instance.FTUEAdvisors.EndFTUEStage(1);
				break;

				case 6:
					GameEngine.Instance.FTUEAdvisors.EndFTUEStage(2);
				break;


				case 7:
					GameEngine.Instance.FTUEAdvisors.EndFTUEStage(3);
				break;
			}

			// A new control with no other use becomes the isolated control; PerFrameUpdate sets it
			// back to null once construction is finished.
			CustomSelfDrawPanel.IsolatedControl = new CustomSelfDrawPanel.CSDControl();
			panel.buildTimeOverlay.Visible = true;
			panel.buildTimeOverlay.ShowBuildTimes(GameEngine.Instance.Village.Buildings);
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.buildTimeOverlay.Visible = false;
			panel.villagePlacementHighlight.Visible = false;
			panel.placementMenu.Hide();
		}

		public override void PerFrameUpdate(TouchInterfacePanel panel)
		{

			// While the village is null nothing is checked, so the state just keeps waiting.
			if (GameEngine.Instance.Village != null)
			{
				panel.buildTimeOverlay.ShowBuildTimes(GameEngine.Instance.Village.Buildings);

				int howManyBuildingsOfThisTypeAlreadyExist = GameEngine.Instance.Village.numBuildingsOfType(m_buildingType);

				int buildingsNotFinished = GameEngine.Instance.Village.countNumBuildingsConstructing();

				// The construction count covers buildings of every type. With counts of 1 and 1
				// the state keeps waiting; it moves on only at 1 and 0.
				if (howManyBuildingsOfThisTypeAlreadyExist > 0 && buildingsNotFinished == 0)
				{
					CustomSelfDrawPanel.IsolatedControl = null;
					// building done > show a message and go to the next screen state.
					InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ConstructionComplete", "Construction complete"));
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextState);

				}
			}

		}

	}
}
