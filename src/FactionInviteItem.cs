/*
 * Builds one side-menu row for a faction that either invited the player or received the player's
 * application, with a flag, the faction name and either Accept/Decline or Cancel buttons. The
 * constructor places the buttons inward from the right edge, puts the flag at the left, and gives
 * the name label whatever width remains between them. Each button opens a Yes/No popover from
 * getPopoverLayout, and only pressing Yes registers a reply callback and sends the request. The
 * callbacks copy the returned faction lists into the world, restart the current screen, hide the
 * popover and clear m_isWaitingForResponse, which blocks new requests until a reply arrives.
 */
using System;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using AssetLoading;
using System.Drawing;
using Touch=CommonTypes.SK;

class FactionInviteItem : SideMenuItem
{
    /// <summary>
    /// Faction this row refers to; it is used for the name lookup, the members screen and every
    /// request sent from this row.
    /// </summary>
    private int m_factionID;
    /// <summary>
    /// False for an invitation row, which gets Accept and Decline buttons; true for an application
    /// row, which gets a single Cancel button.
    /// </summary>
    private bool m_isApplication;
    /// <summary>
    /// Set just before a request is sent and cleared by the reply callback; while it is true the
    /// button handlers return without opening another popover.
    /// </summary>
    private bool m_isWaitingForResponse;

    public FactionInviteItem(Size size, int factionID, bool isApplication)
    {
        m_factionID = factionID;
        m_isApplication = isApplication;
        m_isWaitingForResponse = false;
        Size = size;
        Icon = null;
        Text = String.Empty;

        // Tapping the row outside its buttons opens the faction's member list.
        setClickDelegate(openFaction);

        int imageBaseWidth;

        // Each button is a fifth of the row wide and three borders shorter than the row; e.g. a
        // 500x60 row with a border of 4 gives 100x48 buttons.
        Size buttonSize = new Size(Size.Width / 5, Size.Height - InterfaceMgr.border * 3);

        if (!isApplication)
        {
            CSDButton declineButton = CSDButton.StandardButton(buttonSize.Width, buttonSize.Height);
            declineButton.setClickDelegate(declineInvitation);
            declineButton.Text.Text = Touch.Text("FactionInviteLine_Decline", "Decline");
            declineButton.Text.FitTextOnRow();
            // Decline sits at the right edge, vertically centred; Accept is placed to its left one
            // border apart, so the on-screen order is Accept then Decline.
            declineButton.Position = new Point(Width - declineButton.Width - InterfaceMgr.padding, Height / 2 - declineButton.Height / 2);
            addControl(declineButton);

            CSDButton acceptButton = CSDButton.StandardButton(buttonSize.Width, buttonSize.Height);
            acceptButton.setClickDelegate(acceptInvitation);
            acceptButton.Text.Text = Touch.Text("FactionInviteLine_Accept", "Accept");
            acceptButton.Text.FitTextOnRow();
            acceptButton.Position = new Point(declineButton.Rectangle.Left - acceptButton.Width - InterfaceMgr.border, Height / 2 - acceptButton.Height / 2);
            addControl(acceptButton);

            // Starts as the x of the leftmost button less two paddings; the flag's width is
            // subtracted further down to get the name label's width.
            imageBaseWidth = acceptButton.Rectangle.Left - InterfaceMgr.padding*2;
        }
        else
        {
            CSDButton cancelButton = CSDButton.StandardButton(buttonSize.Width, buttonSize.Height);
            cancelButton.setClickDelegate(cancelApplication);
            cancelButton.Text.Text = Touch.Text("GENERIC_Cancel", "Cancel");
            cancelButton.Text.FitTextOnRow();
            cancelButton.Position = new Point(Width - cancelButton.Width - InterfaceMgr.padding, Height / 2 - cancelButton.Height / 2);
            addControl(cancelButton);

            // Same as the invitation branch, with the Cancel button as the leftmost control.
            imageBaseWidth = cancelButton.Rectangle.Left - InterfaceMgr.padding*2;
        }

        FactionData factionData = GameEngine.Instance.World.getFaction(factionID);

        CSDFactionFlagImage factionFlagImage = new CSDFactionFlagImage();
        factionFlagImage.createFromFlagData(factionData.flagData);

        // The longer side of the flag is scaled to the row height and the other side keeps its
        // proportion; e.g. a 200x100 flag in a 50-high row scales by 50/200 = 0.25 to 50x25.
        float factionImageScale = Math.Max(factionFlagImage.Width, factionFlagImage.Height);
        float factionImageSideScale = Height / (float)factionImageScale;
        factionFlagImage.Size = new Size((int)(factionFlagImage.Width * factionImageSideScale), (int)(factionFlagImage.Height * factionImageSideScale));
        factionFlagImage.Position = new Point(InterfaceMgr.border, Height / 2 - factionFlagImage.Height / 2);
        addControl(factionFlagImage);

        // Removes the space taken by the flag: with the leftmost button at x=300, padding 10, and
        // the flag ending at x=54 with border 4, the label gets 300 - 20 - 50 = 230 pixels.
        imageBaseWidth -= (factionFlagImage.Rectangle.Right - InterfaceMgr.border);

        CSDLabel factionName = CSDLabel.ButtonText();
        factionName.Alignment = CSD_Text_Alignment.CENTER_LEFT;
        factionName.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
        factionName.SetColor(AssetLoader.styleManager.LightTextColor());
        // The name comes from the world lookup by m_factionID rather than from the FactionData
        // fetched above.
        factionName.Text = GameEngine.Instance.World.getFactionName(m_factionID);
        factionName.Size = new Size(imageBaseWidth, Height - InterfaceMgr.border*2);
        factionName.Position = new Point(factionFlagImage.Rectangle.Right + InterfaceMgr.border, Height / 2 - factionName.Height / 2);
        factionName.FitTextOnRow();
        addControl(factionName);
    }

    private void openFaction()
    {
        InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewFactionMembers(m_factionID));
    }
    
    private void acceptInvitation()
    {
        // A pending request makes the tap do nothing, so a second reply cannot be sent before the
        // first callback runs.
        if (!m_isWaitingForResponse)
        {
            string popoverTitle = Touch.Text("TOUCH_Z_AcceptInvitation", "Accept Invitation");
            string popoverText = Touch.Text("TOUCH_Z_AcceptInvitationConfirmation", "Are you sure you want to accept the faction invitation?");
            // A player who already belongs to a faction gets an extra line in bold and italic tags
            // saying that accepting leaves the current faction.
            if (GameEngine.Instance.World.YourFaction != null)
            {
                popoverText += "\n\n<b><i>(" + Touch.Text("TOUCH_Z_QuitCurrentFaction", "You will quit your current faction") + ")</i></b>";
            }
            
            var messageLayout = getPopoverLayout(
                popoverTitle,
                popoverText,
                () =>
                {
                    // Runs only when Yes is pressed. The flag is set first so further taps are
                    // ignored, and the callback is registered before the request so the reply is
                    // routed to onFactionInviteReplyCallback.
                    m_isWaitingForResponse = true;
                    RemoteServices.Instance.set_FactionReplyToInvite_UserCallBack(onFactionInviteReplyCallback);
                    // Passing true accepts the invitation; declineInvitation sends the same call
                    // with false.
                    RemoteServices.Instance.FactionReplyToInvite(m_factionID, true);
                });
            var touchOverlay = InterfaceMgr.Instance.getTouchOverlay();
            // The layout is attached to a popover taken from the touch overlay; pressing No hides
            // it without sending anything.
            var popOver = touchOverlay.GetPopOver(new Rectangle(), true);
            popOver.AttachLayout(messageLayout);
        }
    }

    private void declineInvitation()
    {
        if (!m_isWaitingForResponse)
        {
            string popoverTitle = Touch.Text("TOUCH_Z_DeclineInvitation", "Decline Invitation");
            string popoverText = Touch.Text("TOUCH_Z_CancelInviteConfirmation", "Are you sure you want to decline the faction invitation?");
            
            var messageLayout = getPopoverLayout(
                popoverTitle,
                popoverText,
                () =>
                {
                    // Same sequence as accepting, with false as the reply.
                    m_isWaitingForResponse = true;
                    RemoteServices.Instance.set_FactionReplyToInvite_UserCallBack(onFactionInviteReplyCallback);
                    RemoteServices.Instance.FactionReplyToInvite(m_factionID, false);
                });
            var touchOverlay = InterfaceMgr.Instance.getTouchOverlay();
            var popOver = touchOverlay.GetPopOver(new Rectangle(), true);
            popOver.AttachLayout(messageLayout);
        }
    }
    
    private void cancelApplication()
    {
        if (!m_isWaitingForResponse)
        {
            string popoverTitle = Touch.Text("FactionInvite_Cancel_Application", "Cancel Application");
            string popoverText = Touch.Text("TOUCH_Z_CancelApplicationConfirmation", "Are you sure you want to cancel the faction application?");

            var messageLayout = getPopoverLayout(
                popoverTitle,
                popoverText,
                () =>
                {
                    m_isWaitingForResponse = true;
                    // Cancelling an application uses its own callback registration and reply type,
                    // which are handled by onFactionApplicationCancelCallback.
                    RemoteServices.Instance.set_FactionApplication_UserCallBack(onFactionApplicationCancelCallback);
                    RemoteServices.Instance.FactionApplicationCancel(m_factionID);
                });
            var touchOverlay = InterfaceMgr.Instance.getTouchOverlay();
            var popOver = touchOverlay.GetPopOver(new Rectangle(), true);
            popOver.AttachLayout(messageLayout);
        }
    }

    /// <summary>
    /// Handles replies to both accepting and declining. On success it copies the returned members,
    /// faction, invites and applications into the world, then restarts the current screen so it is
    /// drawn from the new data.
    /// </summary>
    private void onFactionInviteReplyCallback(FactionReplyToInvite_ReturnType returnData)
    {
        if (returnData.Success)
        {
            GameEngine.Instance.World.FactionMembers = returnData.members;
            GameEngine.Instance.World.YourFaction = returnData.yourFaction;
            GameEngine.Instance.World.FactionInvites = returnData.invites;
            GameEngine.Instance.World.FactionApplications = returnData.applications;
            // A non-null faction means the player now belongs to one, so village faction ids and
            // the ally and enemy lists are taken from the reply; otherwise the villages get -1 as
            // their faction id.
            if (returnData.yourFaction != null)
            {
                GameEngine.Instance.World.updateYourVillageFactions(returnData.yourFaction.factionID);
                GameEngine.Instance.World.FactionAllies = returnData.yourAllies;
                GameEngine.Instance.World.FactionEnemies = returnData.yourEnemies;

                GameEngine.Instance.World.HouseAllies = returnData.yourHouseAllies;
                GameEngine.Instance.World.HouseEnemies = returnData.yourHouseEnemies;
            }
            else
            {
                GameEngine.Instance.World.updateYourVillageFactions(-1);
            }
            // Sets the crowns timestamp to the earliest DateTime value, which is older than any
            // real update time.
            GameEngine.Instance.World.LastUpdatedCrowns = DateTime.MinValue;
            InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }
        // This check runs whether or not Success is set, so a full faction shows its alert even on
        // a failed reply.
        if (returnData.m_errorCode == ErrorCodes.ErrorCode.Faction_Full)
        {
            InterfaceMgr.Instance.showAlert(Touch.Text("FactionsPanel_Faction_Full", "The Faction is full."));
        }
        // Runs on every reply, successful or not, so the popover closes and the buttons respond
        // again.
        InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        m_isWaitingForResponse = false;
    }
    
    private void onFactionApplicationCancelCallback(FactionApplication_ReturnType returnData)
    {
        // Only the invite and application lists change when an application is cancelled; the
        // player's own faction data is left as it is.
        if (returnData.Success)
        {
            GameEngine.Instance.World.FactionInvites = returnData.invites;
            GameEngine.Instance.World.FactionApplications = returnData.applications;
            InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }
        InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        m_isWaitingForResponse = false;
    }
                    
    /// <summary>
    /// Builds the confirmation panel shared by all three actions: a title, the question, and No and
    /// Yes buttons; confirmDelegate runs only when Yes is pressed.
    /// </summary>
    private CSDControl getPopoverLayout(string popoverTitle, string popoverText, CSDControl.CSD_ClickDelegate confirmDelegate)
    {
        #region Create popover layout
		CSDControl panel = new CSDControl();
		// The base width of 400 is scaled by InterfaceMgr.UIScale, and the title and text are
		// inset two borders on each side.
		panel.Width = 400 * InterfaceMgr.UIScale;

        CSDLabel title = CSDLabel.HeaderText();
        title.Alignment = CSD_Text_Alignment.CENTER_LEFT;
        title.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
        title.Text = popoverTitle;
        title.Width = panel.Width - InterfaceMgr.border*4;
        title.FitTextOnRow();
        title.Height = title.TextSize.Height;
        title.Position = new Point(InterfaceMgr.border*2, InterfaceMgr.border);
        panel.addControl(title);

        CSDLabel mainText = CSDLabel.ButtonText();
        mainText.Alignment = CSD_Text_Alignment.CENTER_LEFT;
        mainText.SetColor(AssetLoader.styleManager.DarkTextColor());
        mainText.Text = popoverText;
        mainText.Width = panel.Width - InterfaceMgr.border*4;
        mainText.Height = mainText.TextSize.Height;
        mainText.Position = new Point(InterfaceMgr.border*2, title.Rectangle.Bottom + InterfaceMgr.padding);
        panel.addControl(mainText);
		
		// The height ends half a minimum button height below the gap under the text, while the
		// buttons placed there are a full minimum button height tall, so the panel's bottom edge
		// falls halfway down the buttons.
		panel.Height = mainText.Rectangle.Bottom + InterfaceMgr.padding + InterfaceMgr.minButtonSize.Height/2;

        CSDButton noButton = CSDButton.StandardButton((int)(InterfaceMgr.minButtonSize.Width * 2f), (int)InterfaceMgr.minButtonSize.Height);
        noButton.SetColor(AssetLoader.styleManager.ButtonCancelColor());
        // No only hides the popover and leaves m_isWaitingForResponse untouched, because nothing
        // has been sent yet.
        noButton.setClickDelegate(InterfaceMgr.Instance.getTouchOverlay().HidePopOver);
        noButton.Text.Text = Touch.Text("GENERIC_No", "No");
        noButton.Position = new Point(panel.Width - noButton.Width, mainText.Rectangle.Bottom + InterfaceMgr.padding);
        panel.addControl(noButton);

        CSDButton yesButton = CSDButton.StandardButton((int)(InterfaceMgr.minButtonSize.Width * 2f), (int)InterfaceMgr.minButtonSize.Height);
        yesButton.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
        yesButton.setClickDelegate(confirmDelegate);
        yesButton.Text.Text = Touch.Text("GENERIC_Yes", "Yes");
        // Yes sits to the left of No, one border apart, on the same row.
        yesButton.Position = new Point(noButton.Rectangle.Left-yesButton.Width-InterfaceMgr.border, noButton.Y);
        panel.addControl(yesButton);

        // Widens the panel when the two buttons plus three paddings need more than the base width;
        // the buttons keep the positions computed from the earlier width.
        panel.Width = Math.Max(noButton.Width+yesButton.Width+InterfaceMgr.padding*3, panel.Width);
		#endregion
		
		return panel;
    }
}
