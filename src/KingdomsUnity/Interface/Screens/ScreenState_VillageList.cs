/*
 * Shows a docked list of village IDs. The list comes from one of three places: it is passed in, it
 * is the current user's own villages, or it is fetched for another user. Filling is deferred to
 * PerFrameUpdate, which polls until IDs are available and then populates the menu once. A tapped
 * village's ID goes either to the requesting state, which is then re-entered, or to a find-on-map
 * state when no requester was given.
 */
using System;
using System.Collections.Generic;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using AssetLoading;
using KingdomsUnity.Interface.Screens.ScreenStates.World;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using KingdomsUnity.Interface.Screens.ScreenStates;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_VillageList : ScreenState
    {
        int m_userID;
        int m_regionID;
        WorldMap.CachedUserInfo userInfo;
        /// <summary>
        /// Village IDs to show. This is null until passed in, read locally, or copied from
        /// userInfo.
        /// </summary>
        List<int> villages;
        /// <summary>
        /// True once the menu is populated, or when the list was passed in ready-made. While false,
        /// PerFrameUpdate keeps polling.
        /// </summary>
        bool loaded;
        /// <summary>
        /// State that receives the tapped village ID. When null, a tap opens find-on-map instead.
        /// </summary>
        ScreenState_IntRequester stateRequestingVillageID;

        public ScreenState_VillageList(int userID)
        {
            this.m_userID = userID;
            // Region passed through to populateMenu. The user-only constructors use -1.
            m_regionID = -1;
        }

        public ScreenState_VillageList(int userID, ScreenState_IntRequester requestedByState)
        {
            this.m_userID = userID;
            m_regionID = -1;
            this.stateRequestingVillageID = requestedByState;
            this.loaded = false;
        }
        public ScreenState_VillageList(int userID, int regionID, ScreenState_IntRequester requestedByState)
        {
            this.m_userID = userID;
            m_regionID = regionID;
            this.stateRequestingVillageID = requestedByState;
            this.loaded = false;
        }

        public ScreenState_VillageList(List<int> villageList)
        {
            this.villages = villageList;
            // Uses the current state as the requester, so that state must be a
            // ScreenState_IntRequester.
            this.stateRequestingVillageID = (ScreenState_IntRequester)InterfaceMgr.Instance.GetTouchInterface().currentState;
            this.loaded = true;
        }

        public ScreenState_VillageList(List<int> villageList, ScreenState_IntRequester requestedByState)
        {
            this.villages = villageList;
            this.stateRequestingVillageID = requestedByState;
            this.loaded = true;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            enableDockedMenu(panel.villageList, true);

            panel.popupBgd.Visible = true;
            
            // A passed-in list is shown at once, with region -1, and always routes taps to the
            // requester.
            if (loaded && villages != null)
            {
                panel.villageList.populateMenu(villages, passVillageIDToNextState, -1);
            }
            else if (m_userID == RemoteServices.Instance.UserID)
            {
                // The own-user list is sorted here, but loaded stays false. PerFrameUpdate
                // populates the menu on the next frame.
                this.villages = GameEngine.Instance.World.getUserVillageIDList();
                this.villages.Sort(UserInfoScreen2.villageComparer);
            }
            else
            {
                // For another user, the data is requested and PerFrameUpdate waits for
                // userInfo.villages to appear.
                loadUserInfo();
            }
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            if (loaded == false)
            {
                if (userInfo != null && userInfo.villages != null)
                {
                    // The list is copied so that sorting does not reorder the list held in
                    // userInfo.
                    villages = new List<int>(userInfo.villages);
                    villages.Sort(UserInfoScreen2.villageComparer);
                }

                if (villages != null)
                {
                    if (stateRequestingVillageID != null)
                    {
                        panel.villageList.populateMenu(villages, passVillageIDToNextState, m_regionID);
                    }
                    else
                    {
                        panel.villageList.populateMenu(villages, findOnMap, m_regionID);
                    }
                    // Set only after a populate, so the menu is filled exactly once.
                    loaded = true;
                }
            }
        }

        void passVillageIDToNextState()
        {
            CSDControl clickedControl = CSDControl.StaticClickedControl;
            if (clickedControl != null)
            {
                // The tapped control's Data carries the village ID, which is handed over before
                // returning to the requester.
                stateRequestingVillageID.ReceiveInt(clickedControl.Data);
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(stateRequestingVillageID);
            }
        }

        void findOnMap()
        {
            CSDControl clickedControl = CSDControl.StaticClickedControl;
            if (clickedControl != null)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FindOnMap(clickedControl.Data));
                
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.villageList.Hide();

            panel.popupBgd.Visible = false;
            InterfaceMgr.Instance.closePopover();
        }

        void loadUserInfo()
        {
            userInfo = new Kingdoms.WorldMap.CachedUserInfo();
            userInfo.userID = m_userID;
            Kingdoms.WorldMap.VillageRolloverInfo rollOver = null;
            // Passes -1 and a null rollover. userInfo is filled by reference, and PerFrameUpdate
            // polls it.
            GameEngine.Instance.World.retrieveUserData(-1, userInfo.userID, ref rollOver, ref userInfo, true, true);
        }
    }
}
