/*
 * Builds one row of a side menu for a house in the glory round. For a house ID above 0, the row
 * shows an icon, the house name, glory points from the world data, a status text and an apply,
 * join or cancel button. For house ID 0, it shows the count of unaligned factions instead. Tapping
 * the row opens that house's factions screen. Join and cancel both send houseManager.selfJoinHouse
 * with a callback, guarded by a static flag that every row shares. A successful callback shows an
 * alert and restarts the current touch state.
 */
using System;
using System.Drawing;
using AssetLoading;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

internal class HouseItem : SideMenuItem
{
    /// <summary>
    /// The creator of the row passes this status in; only getHouseStatusText reads it, to choose
    /// the status label text.
    /// </summary>
    public enum GloryRoundStatus 
    {
        Winning,
        InRace,
        FacingElimination,
        Eliminated
    }

    CommonTypes.HouseData m_houseData;
    GloryRoundStatus m_houseStatus;
    /// <summary>
    /// The flag is static, so it blocks requests from every HouseItem, not just this row. It is set
    /// before each selfJoinHouse call and cleared at the end of both callbacks; until a callback
    /// runs, later taps on any row do nothing.
    /// </summary>
    static bool m_isWaitingForCallback = false;

    CSDLabel m_houseNameLbl;
    /// <summary>
    /// The glory and status labels are created only for house IDs above 0, so they stay null on the
    /// unaligned row. IsHighlighted checks the ID before touching them.
    /// </summary>
    CSDLabel m_gloryPointsLbl;
    CSDLabel m_statusLbl;

    public HouseItem(Size size, HouseData houseData, GloryRoundStatus houseStatus)
    {
        m_houseData = houseData;
        m_houseStatus = houseStatus;

        // This is set first because lineHeight and every label width below read Height and Width.
        Size = size;
        Icon = null;
        Text = string.Empty;
        setClickDelegate(openHouse);
        SetColor(WorldMap.getVillageColor(m_houseData.houseID));
        Alpha = 0.5f;
       
        // Two text rows fit inside the top and bottom borders. For example, Height 100 with border
        // 10 gives (100 - 20) / 2 = 40 per row, using integer division.
        int lineHeight = (Height - InterfaceMgr.border * 2) / 2;

        m_houseNameLbl = CSDLabel.HeaderText();
        m_houseNameLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
        m_houseNameLbl.SetColor(AssetLoader.styleManager.LightTextColor());
        // The name label takes the left half minus padding on both sides; the status label mirrors
        // it on the right half.
        m_houseNameLbl.Width = Width / 2 - InterfaceMgr.padding * 2;
        m_houseNameLbl.Height = lineHeight;
        addControl(m_houseNameLbl);

        // House ID 0 stands for unaligned factions, as HouseComparer also treats it; the else
        // branch builds that simpler one-line layout.
        if (m_houseData.houseID > 0)
        {
            CSDImage houseIconImg = new CSDImage();
            houseIconImg.Image = GFXLibrary.TouchHouseIcon(m_houseData.houseID);
            houseIconImg.Size = new Size(lineHeight, lineHeight);
            houseIconImg.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
            addControl(houseIconImg);

            m_houseNameLbl.Text = SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + " " + m_houseData.houseID;
            m_houseNameLbl.FitTextOnRow();
            // The name sits right of the square icon on the first row. The glory label is placed
            // below, on the second row, starting at the left padding.
            m_houseNameLbl.Position = new Point(houseIconImg.Rectangle.Right + InterfaceMgr.padding, houseIconImg.Y);

            m_gloryPointsLbl = CSDLabel.LabelText();
            m_gloryPointsLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            m_gloryPointsLbl.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Regular);
            m_gloryPointsLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            // Glory is read from HouseGloryPoints indexed by this house's ID and formatted with
            // "N" and GameEngine.NFI.
            m_gloryPointsLbl.Text = "<i>" + GameEngine.Instance.World.HouseGloryPoints[m_houseData.houseID].ToString("N", GameEngine.NFI) + " " + SK.Text("TOOLTIPS_GLORY_POINTS", "Glory").ToLower() + "</i>";
            m_gloryPointsLbl.Width = m_houseNameLbl.Width;
            m_gloryPointsLbl.Height = lineHeight;
            m_gloryPointsLbl.FitTextOnRow();
            m_gloryPointsLbl.Position = new Point(InterfaceMgr.padding, houseIconImg.Rectangle.Bottom);
            addControl(m_gloryPointsLbl);

            m_statusLbl = CSDLabel.ButtonText();
            m_statusLbl.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
            m_statusLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_statusLbl.Text = "<i>" + getHouseStatusText() + "</i>";
            m_statusLbl.Width = Width / 2 - InterfaceMgr.padding * 2;
            m_statusLbl.Height = lineHeight;
            // The status label is right-aligned on the first row, flush with the right padding.
            m_statusLbl.Position = new Point(Width - m_statusLbl.Width - InterfaceMgr.padding, InterfaceMgr.border);
            addControl(m_statusLbl);

            //Show buttons depending on if user is in a faction and/or applied to a house
            int yourFactionRank = GameEngine.Instance.World.getYourFactionRank();

            // This stays 0 when the player has no faction, and the checks below treat that like a
            // faction without a house.
            int yourHouseID = 0;
            if (GameEngine.Instance.World.YourFaction != null)
            {
                yourHouseID = GameEngine.Instance.World.YourFaction.houseID;
            }

            // 0 means no pending application; only positive applied IDs count.
            int appliedTo = 0;
            if (GameEngine.Instance.World.HouseVoteInfo != null && GameEngine.Instance.World.HouseVoteInfo.appliedToHouseID > 0)
            {
                appliedTo = GameEngine.Instance.World.HouseVoteInfo.appliedToHouseID;
            }

            // The button always sits on the second row at the right edge. It is added in every
            // case and hidden afterwards where no action applies.
            CSDButton applyButton = CSDButton.StandardButton(InterfaceMgr.minButtonSize.Width * 2, lineHeight);
            applyButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            applyButton.Position = new Point(Width - applyButton.Width - InterfaceMgr.border, m_statusLbl.Rectangle.Bottom);
            addControl(applyButton);

            // The order of the cases matters. A pending application from a houseless faction comes
            // first: it shows Cancel on the applied house for rank 1 only, and hides the button on
            // every other house, even one with room.
            if (yourHouseID == 0 && appliedTo > 0)
            {
                if (m_houseData.houseID == appliedTo && yourFactionRank == 1)
                {
                    applyButton.Text.Text = SK.Text("GENERIC_Cancel", "Cancel");
                    applyButton.Text.FitTextOnRow();
                    applyButton.setClickDelegate(cancelApplication);
                }
                else
                {
                    applyButton.Visible = false;
                }
            }
            else if (m_houseData.numFactions >= GameEngine.Instance.LocalWorldData.Houses_MaxFactions || yourHouseID != 0 || yourFactionRank != 1 || m_houseData.houseID == 0)
            {
                applyButton.Visible = false;
            }
            else if (m_houseData.numFactions >= GameEngine.Instance.LocalWorldData.Houses_SelfJoinLimit)
            {
                applyButton.Text.Text = SK.Text("HouseInfoLine_Apply", "Apply");
                applyButton.Text.FitTextOnRow();
                applyButton.setClickDelegate(() => { applyToHouse(m_houseData); });
            }
            else
            {
                applyButton.Text.Text = SK.Text("HouseInfoLine_Join", "Join");
                applyButton.Text.FitTextOnRow();
                applyButton.setClickDelegate(() => { applyToHouse(m_houseData); });
            }
        }
        else //Unaligned factions
        {
            m_houseNameLbl.Text = SK.Text("TOUCH_Y_UnalignedFactions", "Unaligned Factions");
            m_houseNameLbl.FitTextOnRow();
            // The name is centred vertically because the unaligned row has no second line.
            m_houseNameLbl.Position = new Point(InterfaceMgr.padding, Height / 2 - m_houseNameLbl.Height / 2);

            //Show number of unaligned factions
            CSDLabel factionCountLbl = CSDLabel.ButtonText();
            factionCountLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            factionCountLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            factionCountLbl.Text = m_houseData.numFactions + " " + SK.Text("GENERIC_Factions", "Factions").ToLower();
            factionCountLbl.Height = Height - InterfaceMgr.border * 2;
            // The width is set to the measured text width, so the label hugs its text before being
            // placed against the right padding.
            factionCountLbl.Width = factionCountLbl.TextSize.Width;
            factionCountLbl.FitTextInSize();
            factionCountLbl.Position = new Point(Width - factionCountLbl.Width - InterfaceMgr.padding, Height / 2 - factionCountLbl.Height / 2);
            addControl(factionCountLbl);
        }
    }

    /// <summary>
    /// Highlighted rows use regular fonts and alpha 0.85. Other rows underline all three labels and
    /// drop to 0.5. The unaligned row only changes alpha because its glory and status labels were
    /// never created.
    /// </summary>
    public override bool IsHighlighted 
    {
        get
        { 
            return base.IsHighlighted; 
        }

        set 
        {
            base.IsHighlighted = value;

            if (m_houseData.houseID > 0)
            {
                if (IsHighlighted)
                {
                    m_houseNameLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
                    m_statusLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
                    m_gloryPointsLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
                    Alpha = 0.85f;
                }
                else
                {
                    m_houseNameLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Underline);
                    m_statusLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Underline);
                    m_gloryPointsLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Underline);
                    Alpha = 0.5f;
                }
            }
            else
            {
                Alpha = 0.5f;
            }
        }
    }

    void openHouse()
    {
        // Opens the factions screen nested on the current state; on the unaligned row this passes
        // ID 0.
        InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenStates.General.ScreenState_ViewHouseFactions(m_houseData.houseID));
    }

    string getHouseStatusText()
    {
        // Any enum value not matched below falls through to the empty string.
        switch (m_houseStatus)
        {
            case GloryRoundStatus.Winning:
                return SK.Text("Touch_WinningHouse", "Winning this round");
            case GloryRoundStatus.InRace:
                return SK.Text("Touch_CompetingHouse", "Still in the race");
            case GloryRoundStatus.FacingElimination:
                return SK.Text("Touch_LosingHouse", "Facing elimination");
            case GloryRoundStatus.Eliminated:
                return SK.Text("Touch_EliminatedHouse", "Eliminated");
                
        }

        return string.Empty;
    }

    void applyToHouse(HouseData houseData)
    {
        // Ignores the tap while any row's request is pending. The house ID comes from the
        // parameter, which the button lambdas fill with this row's data.
        if (!m_isWaitingForCallback)
        {
            m_isWaitingForCallback = true;

            GameEngine.Instance.houseManager.selfJoinHouse(joinHouseCallback, houseData.houseID);
        }
    }

    void cancelApplication()
    {
        if (!m_isWaitingForCallback)
        {
            m_isWaitingForCallback = true;

            // Sending -1 as the house ID through the same self-join request is how this code
            // withdraws the pending application.
            GameEngine.Instance.houseManager.selfJoinHouse(cancelApplicationCallback, -1);
        }
    }

    void joinHouseCallback(SelfJoinHouse_ReturnType returnData)
    {
        // Only the two house-membership error codes raise an alert; any other failure shows
        // nothing, though the flag is still cleared below.
        if (!returnData.Success)
        {
            if (returnData.m_errorCode == ErrorCodes.ErrorCode.ERR_FACTION_MUST_BE_IN_HOUSE ||
                returnData.m_errorCode == ErrorCodes.ErrorCode.ERR_HOUSE_FACTION_NEEDS_10_MEMBERS)
            {
                // The 10-member message is shown only when Alternate_Ruleset is 1; otherwise the
                // generic join error text with the error string is used.
                if (returnData.m_errorCode == ErrorCodes.ErrorCode.ERR_HOUSE_FACTION_NEEDS_10_MEMBERS && GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("ERRORCODE_HOUSE_FACTION_NEEDS_10_MEMBERS", "Your faction needs 10 members to join a house."));
                }
                else
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("FactionsPanel_House_Join_Error", "House Join Error") + ": " + ErrorCodes.getErrorString(returnData.m_errorCode));
                }
            }
        }
        else
        {
            // If YourHouse is still 0 after success, the request became an application; otherwise
            // the faction joined directly.
            if (GameEngine.Instance.World.YourHouse == 0)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Application_Sent", "Application Sent"));
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Joined_House", "Joined House"));
            }

            // The state restarts only on success, so a failed attempt leaves the menu as it was.
            InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }

        // Cleared on every path, success or failure, so any row can send again.
        m_isWaitingForCallback = false;
    }

    void cancelApplicationCallback(SelfJoinHouse_ReturnType returnData)
    {
        // Unlike joinHouseCallback, any failure here shows an alert with its error string.
        if (!returnData.Success)
        {
            InterfaceMgr.Instance.showAlert(SK.Text("FactionsPanel_House_Join_Error", "House Join Error") + ": " + ErrorCodes.getErrorString(returnData.m_errorCode));
        }
        else
        {
            InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_HouseApplicationCancelled", "Application Cancelled"));
            InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }

        m_isWaitingForCallback = false;
    }
}
