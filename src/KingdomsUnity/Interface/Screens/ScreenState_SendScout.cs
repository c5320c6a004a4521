/*
 * Lets the player choose how many scouts to send from one village to another, then dispatches
 * them. The constructor seeds both the chosen count and its maximum from the loaded village's
 * scout count. The popup's increase and decrease callbacks move the count between 0 and that
 * maximum, and Go stays enabled only while the count is above 0. Go sends the request, deducts the
 * scouts from the local village at once and disables the button. The callback either keeps the
 * popup up after a peace-time refusal or updates armies, cards and recent targets. Finally it
 * gives back any scouts the server did not take.
 */
using CommonTypes;
using Kingdoms;
using Stronghold.AuthClient;
using System;
using System.Linq;



namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_SendScout : ScreenState
    {
        /// <summary>
        /// The chosen count and its upper bound. Both stay 0 when no village was loaded at
        /// construction.
        /// </summary>
        int numToSend;
        int maxScouts;

        int from;
        int to;
        CustomSelfDrawPanel.CSDButton sendButton;

        KingdomsUnity.Interface.TouchUIComponents.ScoutingPopupLayout layout;
        public ScreenState_SendScout(int sourceVillageID, int targetVillageID) : base()
        {
            from = sourceVillageID;
            to = targetVillageID;

            if (GameEngine.Instance.Village != null)
            {
                numToSend = GameEngine.Instance.Village.m_numScouts;
                maxScouts = GameEngine.Instance.Village.m_numScouts;
            }
        }

        

        #region ScreenState overrides
        public override void EnterState(TouchInterfacePanel panel)
        {
            showPopup();
            panel.popupBgd.Visible = true;
            this.ignoreDXInput = true;
            // The popup is built before this check. With no village, it shows a count of 0 with Go
            // disabled before the state switches to the world view.
            if (GameEngine.Instance.Village == null)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_StillLoadingScouts", "Still loading scouts, please wait..."));
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
            }
        }

        protected void showPopup()
        {
            // decrease and increase are the layout's button callbacks. They read and update
            // layout, which this line assigns.
            layout = new KingdomsUnity.Interface.TouchUIComponents.ScoutingPopupLayout(from, to, decrease, increase);
            layout.updateValues(from, to, numToSend);
            KingdomsUnity.Interface.TouchUIComponents.TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(layout, true);
            sendButton = popup.AddButton(this.sendScouts, SK.Text("ScoutPopup_Go", "Go"));
            popup.AddCardButton(131073);
            // Go starts enabled only when there is at least one scout.
            sendButton.Enabled = numToSend > 0;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            this.ignoreDXInput = false;
            panel.popupBgd.Visible = false;
        }

        #endregion

        #region button handlers

        public void sendScouts()
        {
            // Nothing is sent for a count of zero.
            if (numToSend <= 0)
            {
                return;
            }
            // The callback is registered before the request, so the reply is routed to this
            // screen.
            RemoteServices.Instance.set_SendScouts_UserCallBack(this.sendScoutsCallback);
            // The request uses the interface's selected own and target villages, not the from and
            // to fields.
            RemoteServices.Instance.SendScouts(InterfaceMgr.Instance.OwnSelectedVillage, InterfaceMgr.Instance.SelectedVillage, numToSend);
            AllVillagesPanel.travellersChanged();
            VillageMap info = GameEngine.Instance.Village;	// you're always the the attacker so just take your village
            if (info != null)
            {
                // Deducts the scouts locally right away, through the sixth troop argument. The
                // callback adds back any that the server did not take.
                info.addTroops(0, 0, 0, 0, 0, -numToSend);
            }
            // Go stays disabled until the reply arrives. Only a peace-time refusal enables it
            // again.
            sendButton.Enabled = false;
        }

        private void sendScoutsCallback(CommonTypes.SendScouts_ReturnType returnData)
        {            
            // A peace-time refusal shows its own message without leaving the menu, so the popup
            // stays up with Go enabled again.
            if (!returnData.Success && returnData.m_errorCode == CommonTypes.ErrorCodes.ErrorCode.RECIPIENT_NOT_TAKING_ATTACKS)
            {
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("GameEngine_Currently_Peacetime", "You are currently Peace Time protected"));
                sendButton.Enabled = numToSend > 0;
            }
            else if (returnData.Success)
            {
                GameEngine.Instance.FTUEAdvisors.OnScoutsSent(to);
                // The returned army is merged into the world data and registered as an existing
                // army.
                GameEngine.Instance.World.doGetArmyData(new CommonTypes.ArmyReturnData[] { returnData.armyData }, null, false);
                GameEngine.Instance.World.addExistingArmy(returnData.armyData.armyID);
                
                if (returnData.cardData != null)
                {
                    // Card data is replaced only when the reply carries it.
                    GameEngine.Instance.cardsManager.UserCardData = returnData.cardData;
                }
                AttackTargetsPanel.addRecent(returnData.targetVillage);
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_ScoutsDispatched", "Scouts dispatched"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
            else 
            {
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_SendScoutFailed", "Send scout failed") + " " + returnData.m_errorCode);
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }

            // Runs whichever branch was taken. It gives back scouts that sendScouts deducted but
            // that were not dispatched. For example, if 5 were sent and 2 were not taken, 2 are
            // restored to the source village.
            if (returnData.numScoutsNotTaken > 0)
            {
                VillageMap info = GameEngine.Instance.getVillage(returnData.sourceVillage);
                if (info != null)
                {
                    info.addTroops(0, 0, 0, 0, 0, returnData.numScoutsNotTaken);
                }
            }
        }

        #endregion

        public void increase()
        {
            // The compound assignment inside Math.Min updates the field before the clamp. With
            // maxScouts 4 and a count of 4, the count becomes 5 and is set back to 4.
            numToSend = Math.Min(numToSend += 1, maxScouts);
            layout.updateValues(from, to, numToSend);
            sendButton.Enabled = numToSend > 0;
        }

        public void decrease()
        {
            // Floors at 0. From 0 the count goes to -1 and is set back to 0, which keeps Go
            // disabled.
            numToSend = Math.Max(numToSend -= 1, 0);
            layout.updateValues(from, to, numToSend);
            sendButton.Enabled = numToSend > 0;
        }
    }
}
