/*
 * Drives the touch popup that sends monks at a target village. The constructor picks the allowed
 * command set from the kind of target and counts the monks available. EnterState fires
 * asynchronous server requests, and only the excommunication reply builds the popup, through
 * showPopup, when the player is not excommunicated. For capitals a second reply fills
 * parishMembers sorted by votes and sets votedUser, which changeTarget then cycles. Handlers that
 * change the command or monk count push state into the layout and re-check the Go button through
 * canSendMonks; sendMonks hands count, command and voted user to monksManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using System.Drawing;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_SendMonk : ScreenState
    {
        private int currentCommand = MonkCommands.POSITIVE_INFLUENCE;
        private ParishMember select;
        /// <summary>
        /// Kept between 0 and maxMonks by increase and decrease; both fields start at the counted
        /// monk total.
        /// </summary>
        private int numToSend;
        private int maxMonks;
        private int from;
        private int to;

        /// <summary>
        /// User ID sent with the monks. It is -1 until a member list reply arrives, then the
        /// top-voted member, then whoever changeTarget moved to.
        /// </summary>
        private int votedUser = -1;
        private int voteCap;
        private bool excommunicated;
        private int targetUserRank;
        private DateTime excommunicationTime;
        private int[] availableCommands;
        /// <summary>
        /// Orders members by votes received, most first, with null entries before all others.
        /// Example: votes 3, 7, 5 sort as 7, 5, 3. Equal counts compare as 0, so List.Sort leaves
        /// their relative order unspecified.
        /// </summary>
        public class ParishMemberComparer : IComparer<ParishMember>
		{
			public ParishMemberComparer(
			) {}

			public int Compare( ParishMember x, ParishMember y )
			{
				if( x == null )
				{
					if( y == null )
					{
						return 0;
					}
					return -1;
				}
				else if( y == null )
				{
					return 1;
				}
				else if( x.numVotesReceived < y.numVotesReceived )
				{
					return 1;
				}
				else if( x.numVotesReceived > y.numVotesReceived )
				{
					return -1;
				}
				return 0;
			}
		}
		private ParishMemberComparer parishMemberComparer = new ParishMemberComparer();
		private List<ParishMember> parishMembers;

		/// <summary>
		/// True only for region and other capitals; it gates the member requests and changeTarget.
		/// </summary>
		private bool isCapital;
		/// <summary>
		/// Set just before the popup is built. The member list replies check it, together with a
		/// null layout, before updating the layout, since they may arrive before or after the
		/// excommunication reply.
		/// </summary>
		private bool loaded;

        private TouchSmallButton positiveInfluenceButton;
        private TouchSmallButton negativeInfluenceButton;
        private TouchSmallButton interdictionButton;
        private TouchSmallButton restorationButton;
        private TouchSmallButton blessingButton;
        private TouchSmallButton inquisitionButton;
        private TouchSmallButton absolutionButton;
        private TouchSmallButton excommunicationButton;

        /// <summary>
        /// The button currently highlighted in the ability grid; onSelectAbility moves the
        /// highlight from it to the tapped button.
        /// </summary>
        private TouchSmallButton selectedAbilityButton;

        private MonkPopupLayout layout;
        private CustomSelfDrawPanel.CSDButton sendButton;

        public ScreenState_SendMonk(int sourceVillageID, int targetVillageID)
        {
            from = sourceVillageID;
            to = targetVillageID;

            // The region capital test runs first, so it wins over the general capital test. A
            // village targeting itself gets the stay-at-home set.
            if (GameEngine.Instance.World.isRegionCapital(to))
            {
                availableCommands = MonkCommands.ParishActions;
                isCapital = true;
            }
            else if (GameEngine.Instance.World.isCapital(to))
            {
                availableCommands = MonkCommands.CapitalActions;
                isCapital = true;
            }
            else if (from == to)
            {
                availableCommands = MonkCommands.StayAtHomeActions;
            }
            else
            {
                availableCommands = MonkCommands.VillageToVillageActions;
            }
            // Requires a non-empty command set, since the first entry is read directly.
            this.currentCommand = this.availableCommands[0];
        
            int numMonks = 0;
            // Monks are counted in the player's selected village rather than looked up by
            // sourceVillageID. Without monk research the count is forced to 0, which keeps the Go
            // button disabled.
            GameEngine.Instance.World.countVillagePeople(InterfaceMgr.Instance.OwnSelectedVillage, TADGame.PERSON_MONK, ref numMonks);
            if (!GameEngine.Instance.World.userResearchData.canCreateMonks())
                numMonks = 0;

            numToSend = numMonks;
            maxMonks = numMonks;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
                        // No popup is built here. getExcommunicationStatusCallback calls showPopup
                        // once the server answers, so until then only the background shows.
                        RemoteServices.Instance.set_GetExcommunicationStatus_UserCallBack(getExcommunicationStatusCallback);
                        RemoteServices.Instance.GetExcommunicationStatus(from, to);

            //get parish members
            if (isCapital)
            {
                // Region capitals load parish members and county capitals load election info; both
                // replies fill the same parishMembers list. Other capitals request nothing, which
                // leaves changeTarget inert.
                if (GameEngine.Instance.World.isRegionCapital(to))// if this is a parish capital.
                {                    
                    RemoteServices.Instance.set_GetParishMembersList_UserCallBack(getParishMembersListCallback);
                    RemoteServices.Instance.GetParishMembersList(to);
                }
                else if (GameEngine.Instance.World.isCountyCapital(to))
                {

                    RemoteServices.Instance.set_GetCountyElectionInfo_UserCallBack(getCountyElectionInfoCallback);
                    RemoteServices.Instance.GetCountyElectionInfo(to);
                }
            }

            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
        }

        /// <summary>
        /// Called only from the excommunication reply. Go is always added, but it is enabled only
        /// when canSendMonks agrees.
        /// </summary>
        private void showPopup()
        {
            layout = new MonkPopupLayout(from, to,
                decrease, increase, changeTarget);

            layout.updateValues(from, to, numToSend, currentCommand, select);

            

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(layout, true);
            this.sendButton = popup.AddButton(this.sendMonks, SK.Text("ScoutPopup_Go", "Go"));
            if (this.availableCommands.Length > 0)
            {
                popup.AddButtonAlt(this.showSelectAbilityMenu, SK.Text("TOUCH_Z_SelectAbility", "Select Ability"));
            }
            popup.AddCardButton(TouchPopup.SHOW_CARD_MONK);
            this.sendButton.Enabled = this.canSendMonks();
        }

        /// <summary>
        /// Finds votedUser in the list and moves to the next member, wrapping to the first. Example
        /// with members A, B, C: a reply sets votedUser to A without setting select, so the first
        /// tap selects B, the next C, then A. If votedUser is not in the list, nothing changes.
        /// </summary>
        private void changeTarget()
        {
            if (isCapital && parishMembers != null && parishMembers.Count > 0)
            {
                for (int i = 0; i < parishMembers.Count; i++)
                {
                    if (parishMembers[i].userID == votedUser)
                    {
                        if (i < parishMembers.Count - 1)
                        {
                            select = parishMembers[i + 1];

                        }
                        else
                        {
                            select = parishMembers[0];
                        }

                        votedUser = select.userID;
                        layout.updateValues(from, to, numToSend, currentCommand, select);

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a 2 by 4 grid with one icon button per monk command. Each button is enabled only
        /// if its command is in availableCommands and highlighted if it is the current command. Its
        /// Data carries the command for onSelectAbility. If no grid button is highlighted,
        /// selectedAbilityButton keeps its previous value.
        /// </summary>
        private void showSelectAbilityMenu()
        {
            const int columns = 2;
            const int rows = 4;
            TouchSmallButton[,] buttonGrid = new TouchSmallButton[columns, rows];

            this.positiveInfluenceButton = new TouchSmallButton(
                    GFXLibrary.monk_ability_influence_positive, onSelectAbility, string.Empty);
            this.positiveInfluenceButton.Enabled = this.availableCommands.Contains(MonkCommands.POSITIVE_INFLUENCE);
            this.positiveInfluenceButton.Highlighted = this.currentCommand == MonkCommands.POSITIVE_INFLUENCE;
            this.positiveInfluenceButton.Data = MonkCommands.POSITIVE_INFLUENCE;
            this.positiveInfluenceButton.SetIconOnly();
            buttonGrid[0, 0] = this.positiveInfluenceButton;

            this.negativeInfluenceButton = new TouchSmallButton(
                    GFXLibrary.monk_ability_influence_negative, onSelectAbility, string.Empty);
            this.negativeInfluenceButton.Enabled = this.availableCommands.Contains(MonkCommands.NEGATIVE_INFLUENCE);
            this.negativeInfluenceButton.Highlighted = this.currentCommand == MonkCommands.NEGATIVE_INFLUENCE;
            this.negativeInfluenceButton.Data = MonkCommands.NEGATIVE_INFLUENCE;
            this.negativeInfluenceButton.SetIconOnly();
            buttonGrid[1, 0] = this.negativeInfluenceButton;

            this.interdictionButton = new TouchSmallButton(
                    GFXLibrary.monk_ability_interdiction, onSelectAbility, string.Empty);
            this.interdictionButton.Enabled = this.availableCommands.Contains(MonkCommands.INTERDICTION);
            this.interdictionButton.Highlighted = this.currentCommand == MonkCommands.INTERDICTION;
            this.interdictionButton.Data = MonkCommands.INTERDICTION;
            this.interdictionButton.SetIconOnly();
            buttonGrid[0, 1] = this.interdictionButton;

            this.restorationButton = new TouchSmallButton(
                    GFXLibrary.monk_ability_restoration, onSelectAbility, string.Empty);
            this.restorationButton.Enabled = this.availableCommands.Contains(MonkCommands.RESTORE);
            this.restorationButton.Highlighted = this.currentCommand == MonkCommands.RESTORE;
            this.restorationButton.Data = MonkCommands.RESTORE;
            this.restorationButton.SetIconOnly();
            buttonGrid[1, 1] = this.restorationButton;


            this.blessingButton = new TouchSmallButton(
                    GFXLibrary.monk_ability_blessing, onSelectAbility, string.Empty);
            this.blessingButton.Enabled = this.availableCommands.Contains(MonkCommands.BLESSING);
            this.blessingButton.Highlighted = this.currentCommand == MonkCommands.BLESSING;
            this.blessingButton.Data = MonkCommands.BLESSING;
            this.blessingButton.SetIconOnly();
            buttonGrid[0, 2] = this.blessingButton;

            this.inquisitionButton = new TouchSmallButton(
                    GFXLibrary.monk_ability_inquisition, onSelectAbility, string.Empty);
            this.inquisitionButton.Enabled = this.availableCommands.Contains(MonkCommands.INQUISITION);
            this.inquisitionButton.Highlighted = this.currentCommand == MonkCommands.INQUISITION;
            this.inquisitionButton.Data = MonkCommands.INQUISITION;
            this.inquisitionButton.SetIconOnly();
            buttonGrid[1, 2] = this.inquisitionButton;

            this.absolutionButton = new TouchSmallButton(
                    GFXLibrary.monk_ability_absolution, onSelectAbility, string.Empty);
            this.absolutionButton.Enabled = this.availableCommands.Contains(MonkCommands.ABSOLUTION);
            this.absolutionButton.Highlighted = this.currentCommand == MonkCommands.ABSOLUTION;
            this.absolutionButton.Data = MonkCommands.ABSOLUTION;
            this.absolutionButton.SetIconOnly();
            buttonGrid[0, 3] = this.absolutionButton;

            this.excommunicationButton = new TouchSmallButton(
                    GFXLibrary.monk_ability_excommunication, onSelectAbility, string.Empty);
            this.excommunicationButton.Enabled = this.availableCommands.Contains(MonkCommands.EXCOMMUNICATE);
            this.excommunicationButton.Highlighted = this.currentCommand == MonkCommands.EXCOMMUNICATE;
            this.excommunicationButton.Data = MonkCommands.EXCOMMUNICATE;
            this.excommunicationButton.SetIconOnly();
            buttonGrid[1, 3] = this.excommunicationButton;



            bool foundSelected = false;
            for (int i = 0; i < columns && !foundSelected; i++)
            {
                for (int j = 0; j < rows; j++)
                {
                    TouchSmallButton button = buttonGrid[i, j];
                    if (button.Highlighted)
                    {
                        this.selectedAbilityButton = button;
                        foundSelected = true;
                        break;
                    }
                }
            }
            
            var selectMenu = new GenericGridPopoverLayout(SK.Text("TOUCH_Z_SelectAbility", "Select Ability"), buttonGrid);
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(new Rectangle(), true);
            popover.AttachLayout(selectMenu);

            this.layout.updateValues(from, to, numToSend, currentCommand, select);
            this.sendButton.Enabled = this.canSendMonks();
        }

        /// <summary>
        /// Takes the command from the tapped control's Data. The layout and Go button are updated
        /// before the popover closes.
        /// </summary>
        private void onSelectAbility()
        {
            this.currentCommand = CustomSelfDrawPanel.StaticClickedControl.Data;

            this.layout.updateValues(from, to, numToSend, currentCommand, select);

            TouchSmallButton button = CustomSelfDrawPanel.StaticClickedControl as TouchSmallButton;
            if (button != null)
            {
                button.Highlighted = true;
                this.selectedAbilityButton.Highlighted = false;
                this.selectedAbilityButton = button;
            }

            this.sendButton.Enabled = this.canSendMonks();

            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();

        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            ignoreDXInput = false;
            panel.popupBgd.Visible = false;
        }

        /// <summary>
        /// The compound assignment increments first, and Math.Min then clamps. Example: with
        /// maxMonks 4 and numToSend 4, the value becomes 5 and is clamped back to 4.
        /// </summary>
        public void increase()
        {
            numToSend = Math.Min(numToSend += 1, maxMonks);
            layout.updateValues(from, to, numToSend, currentCommand, select);
            this.sendButton.Enabled = this.canSendMonks();
        }

        /// <summary>
        /// Same pattern with a floor of 0, so decreasing at 0 leaves 0.
        /// </summary>
        public void decrease()
        {
            numToSend = Math.Max(numToSend -= 1, 0);
            layout.updateValues(from, to, numToSend, currentCommand, select);
            this.sendButton.Enabled = this.canSendMonks();
        }

        /// <summary>
        /// Sending needs at least one monk and a faith cost no higher than the player's faith
        /// points. The layout computes that cost from command, count and selected member. It needs
        /// layout, so it only works after showPopup.
        /// </summary>
        private bool canSendMonks()
        {
            bool faithCostFine = layout.getFaithCost(from, to, this.currentCommand, this.numToSend, this.select) <= GameEngine.Instance.World.getCurrentFaithPoints();
            if (this.numToSend > 0 && faithCostFine)
                return true;
			return false;
        }

        /// <summary>
        /// votedUser is sent as it stands and is -1 when no member list was loaded.
        /// </summary>
        private void sendMonks()
        {
            GameEngine.Instance.monksManager.sendMonks(sendMonkCallback, this.numToSend, this.currentCommand, this.votedUser);
        }

        /// <summary>
        /// Only success closes the menu; on either failure the popup stays open behind the alert.
        /// </summary>
        private void sendMonkCallback(SendPeople_ReturnType returnData)
        {
            if (returnData.Success)
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_MonksDispatched", "Monks dispatched"));
            }
            else if (returnData.m_errorCode == CommonTypes.ErrorCodes.ErrorCode.RANK_NEW_CAPITAL_FULL)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("SendMonksPanel_Rank_Too_High", "The Target Village Rank is too high."));

            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_MonksError", "Error: send monks failed"));
            }
        }

        /// <summary>
        /// Reuses the same list instance, sorts it and defaults votedUser to the top-voted member;
        /// select is left as it was. An empty or null member array leaves votedUser unchanged, and
        /// a failed reply changes nothing.
        /// </summary>
        public void getParishMembersListCallback(GetParishMembersList_ReturnType returnData)
        {
            if (returnData.Success)
			{
				if( this.parishMembers == null ) {
					this.parishMembers = new List<ParishMember>();
				} else {
					this.parishMembers.Clear();
				}
				if( returnData.parishMembers != null ) {
					this.parishMembers.AddRange( returnData.parishMembers );
				}
				this.parishMembers.Sort( this.parishMemberComparer );
				if( this.parishMembers.Count > 0 ) {
					this.votedUser = this.parishMembers[0].userID;
				}
				this.voteCap = returnData.voteCap;

                if (this.loaded && this.layout != null)
				{
                    this.layout.updateValues(from, to, numToSend, currentCommand, select);

                }
            }
        }

        /// <summary>
        /// Mirrors the parish reply but reads countyMembers, writing the same list, voteCap and
        /// votedUser.
        /// </summary>
        public void getCountyElectionInfoCallback(GetCountyElectionInfo_ReturnType returnData)
        {
            if (returnData.Success)
            {
				if( this.parishMembers == null ) {
					this.parishMembers = new List<ParishMember>();
				} else {
					this.parishMembers.Clear();
				}
				if( returnData.countyMembers != null ) {
					this.parishMembers.AddRange( returnData.countyMembers );
				}
				this.parishMembers.Sort( this.parishMemberComparer );
				if( this.parishMembers.Count > 0 ){
					this.votedUser = this.parishMembers[0].userID;
				}
				this.voteCap = returnData.voteCap;

                if (this.loaded && this.layout != null)
				{
                    this.layout.updateValues(from, to, numToSend, currentCommand, select);
                }
            }
		}
        	
        /// <summary>
        /// Controls whether the popup appears. Excommunicated players get an alert and the menu
        /// closes; everyone else gets loaded set and the popup built. If Success is false, neither
        /// branch runs and no popup appears.
        /// </summary>
        public void getExcommunicationStatusCallback(GetExcommunicationStatus_ReturnType returnData)
        {
            if (returnData.Success)
            { 
                this.targetUserRank = returnData.targetUserRank;
                this.excommunicated = returnData.excommunicated;
                this.excommunicationTime = returnData.excommunicationTime;

                if (this.excommunicated)
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("SendMonksPanel_You_Are_Excommunicated", "You are Excommunicated, you cannot issue any commands."));
                    InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                }
                else
                {
                    this.loaded = true;
                    this.showPopup();
                }
            }
        }
    }
}
