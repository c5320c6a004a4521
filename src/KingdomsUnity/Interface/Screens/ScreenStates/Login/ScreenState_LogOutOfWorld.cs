/*
 * Logs the player out of the current world and returns to the world picker. EnterState shows a
 * "Logging out of World" notice and starts doLogout. doLogout clears the map selections, logs out
 * of chat and then sends the game logout. The server's logout reply reaches LogoutCallBackUnity,
 * which ends the local session and requests the world list. Once that list arrives, the state
 * switches to ScreenState_PickWorld.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Login
{
    public class ScreenState_LogOutOfWorld : ScreenState
    {
        public ScreenState_LogOutOfWorld() { }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.selectedVillageOverlay.ResetName(SK.Text("TOUCH_X_LoggingOutOfWorld", "Logging out of World"), SK.Text("TOUCH_X_PleaseWait", "Please wait"));
            panel.selectedVillageOverlay.Visible = true;

            doLogout();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.selectedVillageOverlay.Visible = false;
        }

        private void doLogout()
        {
            // Setting -1 clears the selected village, army, reinforcement, person and trader, so
            // none of them carries over from the old world.
            InterfaceMgr.Instance.SelectedVillage = -1;
            InterfaceMgr.Instance.MapSelectedArmy = -1;
            InterfaceMgr.Instance.MapSelectedReinforcement = -1;
            InterfaceMgr.Instance.MapSelectedPerson = -1;
            InterfaceMgr.Instance.MapSelectedTrader = -1;

            GameEngine.Instance.World.downloadingCounter = 0;
            Sound.stopVillageEnvironmental();

            // The callback must be set before LogOut is called so the reply reaches this state;
            // the chat logout runs with no callback.
            RemoteServices.Instance.set_LogOut_UserCallBack(LogoutCallBackUnity);
            RemoteServices.Instance.set_Chat_Logout_UserCallBack(null);
            RemoteServices.Instance.Chat_Logout();

            CardData data = GameEngine.Instance.cardsManager.UserCardData;
            // Stored auto-options are sent only for premium-card holders while the world is still
            // running; everyone else sends the fixed values in the else branch.
            if (!GameEngine.Instance.World.WorldEnded && data.premiumCard != 0)
            {
                // Premium user
                GameOptionsData option = RemoteServices.Instance.UserOptions;
                RemoteServices.Instance.LogOut(true, option.autoScout, option.autoTrade, option.autoAttack, option.autoAttackWolf, option.autoAttackBandit, option.autoAttackAI, option.autoTradeResource, option.autoTradePercent,
                                               option.autoRecruit, option.autoRecruitPeasants, option.autoRecruitArchers, option.autoRecruitPikemen, option.autoRecruitSwordsmen, option.autoRecruitCatapults,
                                               option.autoRecruitPeasants_Caps, option.autoRecruitArchers_Caps, option.autoRecruitPikemen_Caps, option.autoRecruitSwordsmen_Caps, option.autoRecruitCatapults_Caps);
            }
            else
            {
                // Standard user
                RemoteServices.Instance.LogOut(true, false, false, false, false, false, false, 6, 0,
                                               false, false, false, false, false, false, 500, 500, 500, 500, 250);
            }

            // Cleared right after the logout request is issued, without waiting for the reply.
            RemoteServices.Instance.SessionID = 0;
        }
        private void LogoutCallBackUnity(LogOut_ReturnType returnData)
        {
            // The local session is torn down first; the world list request then uses the user and
            // session GUIDs still held by RemoteServices.
            GameEngine.Instance.sessionExpired(-1);
            GameEngine.Instance.windowClosing();

            WorldListProvider.beginGetWorldListOnline(RemoteServices.Instance.UserGuid.ToString(),
                                                      RemoteServices.Instance.SessionGuid.ToString(),
                                                      onWorldListResponse);
        }

        private void onWorldListResponse()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PickWorld());
        }
    }
}
