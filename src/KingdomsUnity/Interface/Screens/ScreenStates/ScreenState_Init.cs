/*
 * Chooses the first real screen once the build version has been validated, checking on every frame
 * until then. A build that is too old goes to the update screen, and a build in development is
 * only logged. After that, a player who has never logged in and has no guest ID starts as a new
 * player. Every other player logs in automatically with the saved user name and password when both
 * are set, or else sees the login box.
 */
using Kingdoms;
using CommonTypes;
using System.Security.Cryptography;
using KingdomsUnity.Interface.Screens.ScreenStates.Login;

namespace KingdomsUnity.Interface.Screens.ScreenStates {
	class ScreenState_Init : ScreenState {
		public ScreenState_Init() {
		}
		
		public override void EnterState(TouchInterfacePanel panel) {
		}

		public override void ExitState(TouchInterfacePanel panel) {
		}

        public override void PerFrameUpdate(TouchInterfacePanel panel) {
            // PlayerPrefs.GetInt returns 0 for a missing key, so nothing happens until validation
            // has stored a non-zero value.
            if (UnityEngine.PlayerPrefs.GetInt("versionValidated") == 0) {
                return;
            }

            if(BuildVersion.state == BuildVersion.VersionState.TOO_OLD){
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_UpdateRequired());
                return;
            }

            // A version in development (in review) is only logged and takes the normal route.
            if(BuildVersion.state == BuildVersion.VersionState.IN_DEVELOPMENT){
                UniversalDebugLog.Log("In review");
            }
            
            if (Program.mySettings.NeverLoggedIn) {
                // A null or empty guest ID both count as having no guest account.
                if (Program.mySettings.GuestID == null || Program.mySettings.GuestID.Length < 1) {
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_NewPlayer());
                }
                else {
                    // With a guest ID this check is the same as the one used for players who have
                    // logged in before.
                    if (Program.mySettings.Username != string.Empty && Program.mySettings.Password != string.Empty) {
                        InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_ProfileLogin(Program.mySettings.Username, Program.mySettings.Password));
                    }
                    else{
                        InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoginBox());
                    }
                }
            }
            else {
                if (Program.mySettings.Username != string.Empty && Program.mySettings.Password != string.Empty) {
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_ProfileLogin(Program.mySettings.Username, Program.mySettings.Password));
                }
                else{
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoginBox());
                }
            }
        }
    }
}
