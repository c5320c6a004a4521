/*
 * Builds the house overview menu. Houses are copied from the world, sorted, and turned into 21
 * tiles. Each tile shows colour, icon, faction and member counts, glory and stars, a status ribbon
 * and, when allowed, a join or apply button. Tile pages and buttons keep the house ID in Data, and
 * the click handlers read it back through CSDControl.StaticClickedControl. These handlers open
 * faction views or send a self-join request, whose reply goes to joinHouseCallback. Extra buttons
 * for your own house, the glory race and the faction list are added after the tiles are revealed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.UnityHelpers;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents
{
  internal class GloryHousesTileMenu : HorizontalTileMenu
	{
    /// <summary>
    /// Sets the order of the tiles. House 0 goes last, eliminated houses come after the rest, and
    /// the others are ranked by points from high to low. For example, A with 50 points, B with 80
    /// points but eliminated, and house 0 sort as A, B, 0.
    /// </summary>
    public class HouseComparer : IComparer<HouseData>
    {
      public int Compare(HouseData left, HouseData right)
      {
        if (left.houseID == 0)
          return 1;
        else if (right.houseID == 0)
          return -1;
        else if (left.loser && !right.loser)
          return 1;
        else if (right.loser && !left.loser)
          return -1;
        else if (left.points > right.points)
          return -1;
        else if (right.points == left.points)
          return 0;
        else
          return 1;
      }
    }

    HouseComparer houseComparer = new HouseComparer();

    public GloryHousesTileMenu()
    {
    }

    public void populateMenu()
    {
      MenuContent.clearControls();
      clearTopRow();
      List<MenuTile> tilesToReveal = new List<MenuTile>();

      List<HouseData> houseList = new List<HouseData>();
      houseList.AddRange(GameEngine.Instance.World.HouseInfo);
      houseList.Sort(houseComparer);

      // Only a rank of 1 can lead to a Join or Apply button further down.
      int user_rank = GameEngine.Instance.World.getYourFactionRank();

      FactionData factionData = GameEngine.Instance.World.YourFaction;
      // This stays 0 when the player has no faction, and that case is treated the same as having a
      // faction outside any house.
      int factionHouse = 0;
      if (factionData != null)
        factionHouse = factionData.houseID;

      int appliedHouse = 0;
      if (GameEngine.Instance.World.HouseVoteInfo != null &&
          GameEngine.Instance.World.HouseVoteInfo.appliedToHouseID > 0)
        appliedHouse = GameEngine.Instance.World.HouseVoteInfo.appliedToHouseID;

      // Counts the houses still in the race; house 0 is excluded. The elimination ribbons below
      // are placed from this count.
      int undefeatedHouses = 0;
      foreach (HouseData x_house in houseList)
      {
        if (x_house.loser == false && x_house.houseID != 0)
        {
          ++undefeatedHouses;
        }
      }

      // The loop runs 21 times whatever the list length. An index past the end throws inside the
      // try, and the catch builds a blank HouseData, so a tile is still made.
      for (int houseIndex = 0; houseIndex <= 20; houseIndex++)
      {
        int curLeaderID;

        HouseData curHouseData;
        try
        {
          curHouseData = houseList[houseIndex];
          curLeaderID = curHouseData.leadingFactionID;
        }
        catch (Exception)
        {
          curHouseData = new HouseData();
          curLeaderID = -1;
        }

        MenuTile factionTile = new MenuTile();
        factionTile.tileName.Text = CommonTypes.SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + " " + curHouseData.houseID;

        CircleFrame frame = factionTile.addCircleFrame();

        BaseImage fillImage = new BaseImage(ColorTransforms.SysDrawToUnityColor(WorldMap.getVillageColor(curHouseData.houseID)));

        CircleFramePage page = new CircleFramePage(fillImage, InterfaceMgr.bigButtonSize);
        page.setClickDelegate(openFactions);
        // The house ID kept here is read back by openFactions when the page is tapped.
        page.Data = curHouseData.houseID;

        CSDImage icon = new CSDImage();
        if (curHouseData.houseID == 0 || curHouseData.houseID == 9)
          icon.Colorise = AssetLoader.styleManager.DarkTextColor();
        icon.Alpha = 0.75f;
        icon.Image = GFXLibrary.TouchHouseIcon(curHouseData.houseID);
        page.addControl(icon);
        icon.Size = InterfaceMgr.minButtonSize;
        icon.Position = new Point

((page.Width - icon.Width) / 2, (page.Height - icon.Height) / 2);

        frame.addPage(page);

        CircleTextOverlay factionCountLabel = frame.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
        factionCountLabel.Text = GameEngine.Instance.World.countHouseFactions(curHouseData.houseID) + "\n\r" +
          CommonTypes.SK.Text("GENERIC_Factions", "Factions");

        int num_house_members = GameEngine.Instance.World.countHouseMembers(curHouseData.houseID);

        TouchResourceCircle memberCountLabel = frame.addResourceOverlay(InterfaceMgr.Corner.TOPRIGHT, GameResource.FACTION_MEMBERS);
        memberCountLabel.ShowCustom(num_house_members.ToString(), AssetLoader.styleManager.DarkTextColor());

        // Glory and star overlays go only on real houses; HouseGloryPoints is indexed by house ID.
        if (curHouseData.houseID > 0)
        {
          CircleTextOverlay gloryLabel = frame.addTextOverlay(InterfaceMgr.Corner.BOTTOMLEFT);
          gloryLabel.Text = VillageMap.createShortQuantityString(GameEngine.Instance.World.HouseGloryPoints[curHouseData.houseID]) + "\n\r" +
          CommonTypes.SK.Text("TOOLTIPS_GLORY_POINTS", "Glory");
          CircleTextOverlay starsLabel = frame.addTextOverlay(InterfaceMgr.Corner.BOTTOMRIGHT);
          starsLabel.Text = curHouseData.numVictories.ToString() + "\n\r" + CommonTypes.SK.Text("Touch_Stars", "stars");
        }

        // The branches are checked in order and the first match wins. Unaligned factions never get
        // a ribbon, and the top-sorted house gets "Winning" before the loser test is reached.
        if (curHouseData.houseID == 0)
        {
          factionTile.tileName.Text = CommonTypes.SK.Text("TOUCH_Y_UnalignedFactions", "Unaligned Factions");
        }
        else if (houseIndex == 0)
        {
          factionTile.addTileStatusRibbon(GFXLibrary.TouchRewardStar, CommonTypes.SK.Text("Touch_WinningHouse", "Winning this round"), true);
        }
        else if (curHouseData.loser)
        {
          factionTile.addTileStatusRibbon(GFXLibrary.TouchCross, CommonTypes.SK.Text("Touch_EliminatedHouse", "Eliminated"), false);
        }
        else if (undefeatedHouses > 6 &&
          houseIndex >= undefeatedHouses - 2)
        {
          factionTile.addTileStatusRibbon(GFXLibrary.TouchDisease, CommonTypes.SK.Text("Touch_LosingHouse", "Facing elimination"), false);
        }
        else if (undefeatedHouses <= 6 &&
          houseIndex == undefeatedHouses - 1)
        {
          factionTile.addTileStatusRibbon(GFXLibrary.TouchDisease, CommonTypes.SK.Text("Touch_LosingHouse", "Facing elimination"), false);
        }
        else
        {
          factionTile.addTileStatusRibbon(GFXLibrary.TouchRewardStar, CommonTypes.SK.Text("Touch_CompetingHouse", "Still in the race"), true);
        }

        factionTile.setBorderColour(WorldMap.getVillageColor(curHouseData.houseID));

        string joinText = string.Empty;
        bool joinEnabled = false;

        // Player is free to join/apply to a house
        if (factionHouse == 0)
        {
          // If an application is already pending, only the applied house's tile gets the "Applied"
          // text. joinEnabled stays false, so that button appears disabled.
          if (appliedHouse > 0)
          {
            if (curHouseData.houseID == appliedHouse)
              joinText = CommonTypes.SK.Text("HouseInfoLine_Applied", "Applied");
          }
          else
          {
            if (curHouseData.numFactions < GameEngine.Instance.LocalWorldData.Houses_MaxFactions &&
                factionHouse == 0 &&
                user_rank == 1 &&
                curHouseData.houseID != 0)
            {
              // For example, with a maximum of 10 and a self-join limit of 5: a house with 3
              // factions offers Join, one with 7 offers Apply, and one with 10 offers no button.
              if (curHouseData.numFactions >= GameEngine.Instance.LocalWorldData.Houses_SelfJoinLimit)
              {
                joinText = CommonTypes.SK.Text("HouseInfoLine_Apply", "Apply");
                joinEnabled = true;
              }
              else
              {
                joinText = CommonTypes.SK.Text("HouseInfoLine_Join", "Join");
                joinEnabled = true;
              }
            }
          }
        }

        string membershipStatus;
        // House 10 on an AI world is shown as closed, and any button on its tile is disabled.
        if ((curHouseData.houseID == 10) && GameEngine.Instance.LocalWorldData.AIWorld)
        {
          membershipStatus = CommonTypes.SK.Text("FactionInvites_Membership_closed", "Closed");
          joinEnabled = false;
        }
        else if (curHouseData.numFactions < GameEngine.Instance.LocalWorldData.Houses_MaxFactions)
          membershipStatus = CommonTypes.SK.Text("FactionInvites_Membership_open", "Open");
        else
          membershipStatus = CommonTypes.SK.Text("FactionInvites_Membership_closed", "Closed");

        // A button is added only when some text was chosen, and its Data carries the house ID to
        // applyToHouse.
        if (curHouseData.houseID != 0 && joinText != string.Empty)
        {
          CSDButton joinButton = factionTile.addGenericButton(joinText, applyToHouse);
          joinButton.Data = curHouseData.houseID;
          joinButton.Enabled = joinEnabled;
        }

        tilesToReveal.Add(factionTile);
      }
      // Layout and reveal run once, after all 21 tiles are built.
      layoutTiles(tilesToReveal);
      revealTiles(tilesToReveal, true);

      // "My House" appears only when the player belongs to a house, and "Glory Race" only while
      // the world has not ended.
      if (GameEngine.Instance.World.YourHouse != 0)
      {
        CSDButton yourHouse = new CSDButton();
        yourHouse.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.GetHouseIcon(GameEngine.Instance.World.YourHouse));
        yourHouse.Text.Text = CommonTypes.SK.Text("Touch_My_House", "My House");
        yourHouse.setClickDelegate(openYourHouse);
        addResource(yourHouse);
      }

      if (!GameEngine.Instance.World.WorldEnded)
      {
        CSDButton house_race = new CSDButton();
        house_race.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.TouchGlory);
        house_race.Text.Text = CommonTypes.SK.Text("TOUCH_Y_GloryRace", "Glory Race");
        house_race.setClickDelegate(showGloryRace);
        addResource(house_race);
      }

      addOption(new TouchSmallButton(GFXLibrary.TouchDiplomacy,
        showFactionList, CommonTypes.SK.Text("GENERIC_Factions", "Factions")));
    }

    private void showFactionList()
    {
      InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(
        new ScreenState_FactionInvites());
    }

    private void showGloryRace()
    {
      InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(
        new ScreenState_GloryRace());
    }

    private void applyToHouse()
    {
      // The clicked button's Data holds the house ID set when the tile was built. Join and Apply
      // both send the same self-join request, and the pending alert is shown before any reply
      // arrives.
      CSDControl c = CSDControl.StaticClickedControl;
      if (c != null)
      {
        InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("FactionInvites_Application Pending", "Application Pending"));
        GameEngine.Instance.houseManager.selfJoinHouse(joinHouseCallback, c.Data);
      }
    }

    private void joinHouseCallback(SelfJoinHouse_ReturnType returnData)
    {
      // Only failures with one of the two house-selection-count codes raise an alert; successes
      // and other failures show nothing here. The low-count code under alternate ruleset 1 gets
      // its own message, and every other case gets the generic join error followed by the code's
      // text.
      if (returnData.Success == false)
      {
        if (returnData.m_errorCode == ErrorCodes.ErrorCode.ERROR_FACTION_HOUSE_SELECTION_COUNT ||
            returnData.m_errorCode == ErrorCodes.ErrorCode.ERROR_FACTION_HOUSE_SELECTION_COUNT_LOW)
        {
          if (returnData.m_errorCode == ErrorCodes.ErrorCode.ERROR_FACTION_HOUSE_SELECTION_COUNT_LOW &&
            GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
          {
            InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("ERRORCODE_HOUSE_FACTION_NEEDS_10_MEMBERS", "Your faction needs 10 members to join a house."));
          }
          else
          {
            InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("FactionsPanel_House_Join_Error", "House Join Error") +
            ": " + ErrorCodes.getErrorString(returnData.m_errorCode));
          }
        }
      }
    }

    public void populateFaction(int factionID)
    {
      MenuContent.clearControls();

      List<MenuTile> tilesToReveal = new List<MenuTile>();


      layoutTiles(tilesToReveal);
      revealTiles(tilesToReveal, true);
    }

    private void openFactions()
    {
      // The page's Data is the house ID, so the faction view opens for the house whose tile was
      // tapped.
      CSDControl c = CSDControl.StaticClickedControl;
      if (c != null)
      {
        InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(
          new ScreenState_ViewFactions(c.Data));
      }
    }

    private void openYourHouse()
    {
      InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(
        new ScreenState_ViewFactions(GameEngine.Instance.World.YourHouse));
    }

    CSDLabel placeholderText;

  }
}
