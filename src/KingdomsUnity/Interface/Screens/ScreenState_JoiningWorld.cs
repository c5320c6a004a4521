/*
 * Holding state while a world is joined. It shows a transition, resets the world camera and, on
 * mobile worlds, asks the tutorial manager for the stage and the completed rewards. Two callbacks
 * fill nextStage and gotAdvisorState. PerTickUpdate waits for the village to download, then
 * changes to nextStage once both are set.
 */
using Kingdoms;
using UnityEngine;
using KingdomsUnity.GameWorld.TouchFTUE;
namespace KingdomsUnity.Interface.Screens {
	class ScreenState_JoiningWorld : ScreenState {
		bool downloading = false;
		bool gotAdvisorState = false;
		ScreenState nextStage = null;
        public ScreenState_JoiningWorld() {

        }

        public override void EnterState(TouchInterfacePanel panel) {
            InterfaceMgr.Instance.getTouchOverlay().showTransition();

			if (GameEngine.Instance.World != null) {
				GameEngine.Instance.World.zoomOutMax();

				GameEngine.Instance.World.startDrag(new System.Drawing.Point(0, 0));
				GameEngine.Instance.World.clearCameraMotion();
				GameEngine.Instance.World.dragMap(new System.Drawing.Point(1, 1));
			}

			if (RemoteServices.Instance.MobileWorld)
            {
                GameEngine.Instance.FTUEAdvisors.OnJoinWorld(RemoteServices.Instance.ProfileWorldID);
				TutorialManager.UIStageCallback = GetFTUEStageCallback;

				TutorialManager.UIAdvisorCallback = GetFTUEAdvisorCallback;
				TutorialManager.GetStage();
				TutorialManager.GetCompletedRewards();

            }
			else
			{
				// Non-mobile worlds skip the tutorial requests, so both conditions PerTickUpdate
				// waits on are met at once.
				gotAdvisorState = true;
				nextStage = new ScreenState_WorldNormal();
			}
			
            
        }

		private void GetFTUEAdvisorCallback(CommonTypes.MobileTutorialAdvisor_ReturnType returnData)
		{
			// Set whatever the returned data holds; only the reply's arrival is used.
			gotAdvisorState = true;
		}

		private void GetFTUEStageCallback(CommonTypes.MobileTutorial_ReturnType returnData)
		{
			// A null or failed reply falls back to ScreenState_WorldNormal, so PerTickUpdate still
			// gets a state to move to.
			if (returnData == null || returnData.Success == false)
			{
				nextStage = new ScreenState_WorldNormal();
				return;
			}

			nextStage = FTUEAdvisorManager.LoadFTUEScreenState(returnData.rewardTypeGiven);
		}

        public override void ExitState(TouchInterfacePanel panel) {
            InterfaceMgr.Instance.getTouchOverlay().hideTransition();
			// The callbacks are cleared so that a reply arriving after exit no longer reaches this
			// state.
			TutorialManager.UIStageCallback = null;
			TutorialManager.UIAdvisorCallback = null;
            GameEngine.Instance.flushVillages();
        }

        public override void PerTickUpdate(TouchInterfacePanel panel) {
            // While no villages are owned, last-attacker info is requested on every tick and the
            // state does not change.
            if (GameEngine.Instance.World.numVillagesOwned() == 0) {
                UniversalDebugLog.Log("Checking who razed you");
                GameEngine.Instance.World.updateLastAttackerInfo();
            }
            else if (GameEngine.Instance.Village == null || GameEngine.Instance.Village.VillageID == -1) {
                // The downloading flag keeps the download to a single request, even though this
                // branch runs on every tick until the village arrives.
                if (!downloading) {
                    GameEngine.Instance.downloadCurrentVillage();

                    downloading = true;
                }
            }
			else if (nextStage != null && gotAdvisorState)
			{
                GameEngine.Instance.Village.FixEmptyStockpileBug();

				GameEngine.Instance.World.centerOverVillage(InterfaceMgr.Instance.OwnSelectedVillage);
				InterfaceMgr.Instance.centerOnVillage();
				
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextStage);
			}
        }
    }
}
