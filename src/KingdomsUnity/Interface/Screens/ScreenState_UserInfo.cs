/*
 * Shows a touch popup with a player's profile and the actions available on them. EnterState starts
 * from an empty placeholder and requests the user's data when none is stored. PerFrameUpdate polls
 * the world's stored info and opens the popup once an entry different from the held one appears.
 * The popup offers View villages for everyone, plus Send Mail and, when canRecruitNewFactionMember
 * allows, Invite To Faction for anyone other than the current user. The invite is sent by user
 * name, and the reply is reported through an alert.
 */
using System;
using UnityEngine;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_UserInfo : ScreenState
    {
        /// <summary>
        /// Holds the name at the moment an invite is sent, for the success message in
        /// factionSendInviteCallback.
        /// </summary>
        private string invitedUserName = String.Empty;
        private int m_userID;
        /// <summary>
        /// Starts as an empty placeholder in EnterState and is replaced by the stored info when the
        /// popup opens; PerFrameUpdate compares against it by reference.
        /// </summary>
        private WorldMap.CachedUserInfo m_userInfo;

        public ScreenState_UserInfo(int userID)
        {
            m_userID = userID;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;

            m_userInfo = new WorldMap.CachedUserInfo();
            // When info is already stored, nothing is requested; the stored object differs from
            // the new placeholder, so the first PerFrameUpdate opens the popup at once.
            WorldMap.CachedUserInfo cachedUserInfo = GameEngine.Instance.World.getStoredUserInfo(m_userID);
            if (cachedUserInfo == null)
            {
                m_userInfo.userID = m_userID;
                WorldMap.VillageRolloverInfo nextVillageResult = null;
                // The result is not read here; PerFrameUpdate polls getStoredUserInfo until an
                // entry appears.
                GameEngine.Instance.World.retrieveUserData(-1, m_userID, ref nextVillageResult, ref m_userInfo, true, true);
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
        }

        private void showPopup(WorldMap.CachedUserInfo userInfo)
        {
            m_userInfo = userInfo;
            UserInfoLayout layout = new UserInfoLayout(userInfo.userID);
            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(layout, true);
            // Mail and invite buttons are added only when viewing another user.
            if (m_userID != RemoteServices.Instance.UserID)
            {
                popup.AddButtonAlt(openMail, SK.Text("MailScreen_Send_Mail", "Send Mail"));

                if (canRecruitNewFactionMember(userInfo))
                {
                    popup.AddButtonAlt(inviteToFaction, SK.Text("UserInfoScreen_InviteToFaction", "Invite To Faction"));
                }
            }
            popup.AddButtonAlt(openVillages, SK.Text("TOUCH_X_ViewVillages", "View villages"));
        }

        /// <summary>
        /// True only when you have a faction, the target is someone else, the member list is loaded
        /// and your faction rank is above zero.
        /// </summary>
        private bool canRecruitNewFactionMember(WorldMap.CachedUserInfo userInfo)
        {
            int factionRank = GameEngine.Instance.World.getYourFactionRank();
            FactionData faction = GameEngine.Instance.World.YourFaction;
            // Can not invite yourself. Not sure how you got here without having a faction but do not invite yourself.
            if (faction != null && userInfo != null && userInfo.userID != RemoteServices.Instance.UserID)
            {
                FactionMemberData[] currentMembers = GameEngine.Instance.World.FactionMembers;
                if (currentMembers != null && factionRank > 0)
                {
                    return true;
                }
            }

            return false;
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            WorldMap.CachedUserInfo userInfo = GameEngine.Instance.World.getStoredUserInfo(m_userID);
            // While the server reply is pending, the stored value is null. That differs from the
            // initial empty object, so the popup waits until stored data arrives.
            if (userInfo != null && m_userInfo != userInfo)
            {
                // showPopup stores userInfo in m_userInfo, so the same object does not reopen the
                // popup on later frames, while a newly stored object would.
                showPopup(userInfo);
            }
        }

        private void openVillages()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_VillageList(m_userID));
        }

        private void openMail()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_DraftMail(m_userInfo.userName));
        }

        public void inviteToFaction()
        {
            invitedUserName = m_userInfo.userName;
            // The reply handler is registered before the invite is sent so the reply reaches
            // factionSendInviteCallback.
            RemoteServices.Instance.set_FactionSendInvite_UserCallBack(new RemoteServices.FactionSendInvite_UserCallBack(this.factionSendInviteCallback));
            RemoteServices.Instance.FactionSendInvite(m_userInfo.userName);
        }

        public void factionSendInviteCallback(FactionSendInvite_ReturnType returnData)
        {
            // A reply carrying a member list replaces the faction members. Each listed error code
            // then gets its own alert, and any other code is reported as a successful invite to
            // invitedUserName. A reply without members shows Invite Failed.
            if (returnData.members != null)
            {
                GameEngine.Instance.World.FactionMembers = returnData.members;
                switch (returnData.m_errorCode)
                {
                    case ErrorCodes.ErrorCode.ALREADY_IN_FACTION:
                        InterfaceMgr.Instance.showAlert(SK.Text("FactionsPanel_Already_In_Faction", "This user is already in this faction."));
                        break;
                    case ErrorCodes.ErrorCode.FACTION_FULL:
                        InterfaceMgr.Instance.showAlert(SK.Text("FactionsPanel_Faction_Full", "The Faction is full."));
                        break;
                    case ErrorCodes.ErrorCode.FACTION_INVITE_ALREADY_SENT:
                        InterfaceMgr.Instance.showAlert(SK.Text("FactionsPanel_Already_Has_Invite", "This User already has an invite."));
                        break;
                    case ErrorCodes.ErrorCode.UNKNOWN_USER_NAME:
                        InterfaceMgr.Instance.showAlert(SK.Text("FactionsPanel_Unknown_User", "Unknown User"));
                        break;
                    case ErrorCodes.ErrorCode.INCORRECT_RANK_FACTION_INVITE:
                        InterfaceMgr.Instance.showAlert(SK.Text("FactionsPanel_Rank_Too_Low", "User's rank too low"));
                        break;
                    default:
                        InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_FactionInviteConfirmation", "Faction Invite successfully sent to ") + invitedUserName + "!");
                        break;
                }
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_InviteFailed", "Invite Failed"));
            }
        }
    }
}
