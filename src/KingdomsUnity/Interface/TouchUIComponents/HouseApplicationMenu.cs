/*
 * Shows the pending applications to join the player's house as a row of tiles. A tile appears for
 * each applying faction that the vote data recognises, with a faction summary, its flag, and
 * Approve/Deny radio buttons showing the current vote counts. Selecting a button sends a vote
 * through the house manager; its completion callback rebuilds the menu from fresh vote data, or
 * closes the menu when no applications remain. Tapping a tile's circle page or flag opens that
 * faction's member screen. populateMenu closes the menu instead when the player has no house or
 * the vote data is missing.
 */
using System.Collections.Generic;
using System.Drawing;


using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

using UnityEngine;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
   class HouseApplicationMenu : HorizontalTileMenu
   {
      public HouseApplicationMenu()
      {
         
      }

      /// <summary>
      /// Rebuilds from scratch on each call: the top row and content are cleared before tiles are
      /// laid out, so the rebuild after each vote leaves no stale tiles.
      /// </summary>
      public void populateMenu()
      {
         if (Kingdoms.GameEngine.Instance.World.YourHouse < 1)
         {
            //not in the house anymore, go back
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            return;
         }

         this.clearTopRow();
         this.MenuContent.clearControls();

         FactionData[] hereFactions = Kingdoms.GameEngine.Instance.World.getHouseFactions(Kingdoms.GameEngine.Instance.World.YourHouse);
         HouseVoteData voteData = Kingdoms.GameEngine.Instance.World.HouseVoteInfo;
         if (voteData == null || voteData.applications == null)
         {
             //something went wrong
             Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
             return;
         }

         List<Kingdoms.MenuTile> applicationTiles = new List<Kingdoms.MenuTile>();
         foreach (int app in voteData.applications)
         {
            FactionData faction = Kingdoms.GameEngine.Instance.World.getFaction(app);
            bool hasVoted = false;
            // A tile is made only when getFaction returns a faction and voteData.contains returns
            // true; contains also writes hasVoted through the ref argument.
            if (faction != null && voteData.contains(faction.factionID, ref hasVoted))
            {
               int yesVotes = 0;
               int noVotes = 0;
               if (voteData.voteTotals != null)
               {
                  // voteTotals is a two-dimensional array with rows of [factionID, yes, no].
                  // Length counts every element, so dividing by three gives the row count; two
                  // rows give Length 6 and indices 0 and 1. A faction with no matching row keeps
                  // zero for both counts.
                  for (int index = 0; index < voteData.voteTotals.Length / 3; index++)
                  {
                     if (voteData.voteTotals[index, 0] == faction.factionID)
                     {
                        yesVotes = voteData.voteTotals[index, 1];
                        noVotes = voteData.voteTotals[index, 2];
                        break;
                     }
                  }
               }
               Kingdoms.MenuTile tile = new Kingdoms.MenuTile();
               tile.Data = faction.factionID;
               tile.tileName.Text = faction.factionName;


               CircleFrame frame = tile.addCircleFrame();

               CircleFramePage p1 = new CircleFramePage(null, InterfaceMgr.bigButtonSize);
               frame.addPage(p1);
               p1.setClickDelegate(openMembers);
               p1.Data = faction.factionID;
               
               frame.Y += InterfaceMgr.padding * 2;

               CircleTextOverlay p1Overlay = frame.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
               p1Overlay.Text = CommonTypes.SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + "\n\r" + faction.houseID.ToString();


               TouchResourceCircle circle = frame.addResourceOverlay(InterfaceMgr.Corner.TOPRIGHT, Kingdoms.GameResource.FACTION_MEMBERS);
               circle.ShowCustom("" + faction.numMembers, AssetLoader.styleManager.DarkTextColor());
                
               CircleTextOverlay p2Overlay = frame.addTextOverlay(InterfaceMgr.Corner.BOTTOMLEFT);
               p2Overlay.Text = VillageMap.createShortQuantityString(faction.points) + "\n\r" + CommonTypes.SK.Text("TOOLTIPS_GLORY_POINTS", "Glory");


               CircleTextOverlay p3overlay = frame.addTextOverlay(InterfaceMgr.Corner.BOTTOMRIGHT);
               p3overlay.Text = faction.openForApplications ? CommonTypes.SK.Text("FactionInvites_Membership_open", "Open") : CommonTypes.SK.Text("FactionInvites_Membership_closed", "Closed");

               CSDFactionFlagImage flagImage = new CSDFactionFlagImage();
               flagImage.createFromFlagData(faction.flagData);
               flagImage.Size = new Size(flagImage.Width * InterfaceMgr.UIScale / 2, flagImage.Height * InterfaceMgr.UIScale / 2);
               flagImage.Position = new Point(frame.Width / 2 - flagImage.Width / 2, frame.Height / 2 - flagImage.Height / 2);

               flagImage.setClickDelegate(openMembers);
               flagImage.Data = faction.factionID;

               frame.addControl(flagImage);

               TouchRadioButton approve = new TouchRadioButton();
               // Approve starts selected when hasVoted is true and Deny otherwise. Link ties the
               // two buttons together.
               approve.IsSelected = hasVoted;
               approve.Text = CommonTypes.SK.Text("GENERIC_Approve", "Approve");
               approve.Text += " (" + yesVotes+")";
               approve.Data = app;
               approve.OnSelect = onPositiveVote;
               tile.addControl(approve);
               // Approve sits one button height above Deny, and both sit above the icon band at
               // the bottom of the menu.
               approve.centerHorizontally(this.Height - InterfaceMgr.IconSize.Height - approve.Height * 2);

               TouchRadioButton deny = new TouchRadioButton();
               deny.IsSelected = !hasVoted;
               deny.Text = CommonTypes.SK.Text("GENERIC_Deny", "Deny");
               deny.Text += " (" + noVotes + ")";
               deny.Data = app;
               deny.OnSelect = onNegativeVote;
               tile.addControl(deny);
               deny.centerHorizontally(this.Height - InterfaceMgr.IconSize.Height - approve.Height);

               approve.Link(deny);
               applicationTiles.Add(tile);

            }
         }
         layoutTiles(applicationTiles);
      }

      /// <summary>
      /// Both vote handlers read the application value from the selected button's Data. They differ
      /// only in the yes/no flag passed to houseVote.
      /// </summary>
      void onPositiveVote()
      {
         int factionID = StaticClickedControl.Data;
         Kingdoms.GameEngine.Instance.houseManager.houseVote(factionID, true, true, onVoteComplete);
      }

      void onNegativeVote()
      {
         int factionID = StaticClickedControl.Data;
         Kingdoms.GameEngine.Instance.houseManager.houseVote(factionID, true, false, onVoteComplete);
      }

      /// <summary>
      /// Runs after a vote finishes and checks the refreshed vote data to decide between rebuilding
      /// the tiles and leaving the menu.
      /// </summary>
      void onVoteComplete()
      {
         HouseVoteData voteData = Kingdoms.GameEngine.Instance.World.HouseVoteInfo;
         if (voteData != null && voteData.applications != null && voteData.applications.Length > 0)
            this.populateMenu();
         else
            //no applications, close menu
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
      }

      /// <summary>
      /// Data holds the faction ID that populateMenu set on both the circle page and the flag
      /// image.
      /// </summary>
      void openMembers()
      {
         CSDControl control = StaticClickedControl;
         if (control != null)
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewMembers(control.Data));
      }
   }
}
