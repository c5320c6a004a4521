/*
 * Screen state listing the vassals of one village, with arrows to step to the player's other
 * villages. EnterState docks the shared vassal list and calls loadVassals, which clears the list
 * and asks the vassals manager to load. The manager's callback fills the list and hands it the
 * click handlers below. Each handler reads the control just clicked from
 * CustomSelfDrawPanel.StaticClickedControl instead of taking arguments.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_VassalList : ScreenState
    {
        VassalInfo[] cachedVassalInfo;
        /// <summary>
        /// Set in EnterState. loadVassals and the callback use it, so EnterState must run before
        /// either of them.
        /// </summary>
        VassalList listPanel;
        int m_villageID;
        public ScreenState_VassalList(int villageID)
        {
            m_villageID = villageID;
            UniversalDebugLog.Log("Vassal list: " + villageID);
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            listPanel = panel.vassalList;
            enableDockedMenu(listPanel, true);
            panel.popupBgd.Visible = true;
            loadVassals();
            
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.vassalList.Hide();
            panel.popupBgd.Visible = false;
            Kingdoms.InterfaceMgr.Instance.closePopover();
        }

        public void loadVassals()
        {
            listPanel.Clear();
            // The list stays empty until the manager invokes vassalInfoCallBack.
            Kingdoms.GameEngine.Instance.vassalsManager.LoadVassals(m_villageID,new Kingdoms.VassalsManager.VassalsUpdatedCallback(vassalInfoCallBack));
            
        }

        public void vassalInfoCallBack()
        {
            listPanel.populateMenu(m_villageID, onClick, viewRequestYouSent, viewRequestYouReceived, leftClick, rightClick);
        }

        private void viewRequestYouSent()
        {
            CustomSelfDrawPanel.CSDControl control = CustomSelfDrawPanel.StaticClickedControl;
            // Request rows carry a VassalRequestInfo as dataObject. If it is null, an alert is
            // shown instead of the popup.
            CommonTypes.VassalRequestInfo req = (CommonTypes.VassalRequestInfo)control.dataObject;
            if(req != null)
            {
                // This handler passes true and viewRequestYouReceived passes false; apart from
                // that the two handlers are the same.
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenStates.Popups.ScreenState_VassalInvitePopup(req,true));
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_RequestNotFound", "Request not found"));
            }
        }

        private void viewRequestYouReceived()
        {
            CustomSelfDrawPanel.CSDControl control = CustomSelfDrawPanel.StaticClickedControl;
            CommonTypes.VassalRequestInfo req = (CommonTypes.VassalRequestInfo)control.dataObject;
            if (req != null)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenStates.Popups.ScreenState_VassalInvitePopup(req,false));
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_RequestNotFound", "Request not found"));
            }
        }

        private void onClick()
        {
            CustomSelfDrawPanel.CSDControl control = CustomSelfDrawPanel.StaticClickedControl;
            listPanel.loading();
            // Shows the list as loading, then replaces this state with a map view of the clicked
            // row's Data.
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.World.ScreenState_FindOnMap(control.Data));
        }

        private void rightClick()
        {
            // Direction 1 asks for the user's next village after this one, while leftClick uses
            // -1. Either way the new list is entered through ChangeStateReversible.
            int next = Kingdoms.GameEngine.Instance.World.getNextUserVillage(m_villageID, 1);
            listPanel.loading();
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VassalList(next));
        }

        private void leftClick()
        {
            int next = Kingdoms.GameEngine.Instance.World.getNextUserVillage(m_villageID, -1);
            
            listPanel.loading();
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VassalList(next));
        }
    }
}
