/*
 * Shows one tile for each active, non-empty faction of the player's house that appears in the
 * house vote data. Each tile has the faction's flag, member count, glory points, application
 * status and an Approve/Deny radio pair carrying the vote tallies. Every clickable control stores
 * the faction ID in its Data, and the handlers read it back from the statically recorded clicked
 * control. A vote is sent through the house manager with onVoteComplete as callback, which
 * rebuilds the whole menu from the latest vote info, while tapping a flag or circle opens that
 * faction's member list as a nested screen.
 */
using System.Collections.Generic;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using System.Drawing;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class HouseMembershipMenu : HorizontalTileMenu
    {
        public HouseMembershipMenu()
        {

        }

        public void populateMenu()
        {
            // A house ID below 1 means the player belongs to no house; the menu is dismissed
            // before any clearing, so nothing is built.
            if (GameEngine.Instance.World.YourHouse < 1)
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }

            this.clearTopRow();
            this.MenuContent.clearControls();

            CommonTypes.FactionData[] houses = GameEngine.Instance.World.getHouseFactions(GameEngine.Instance.World.YourHouse);
            CommonTypes.HouseVoteData voteData = GameEngine.Instance.World.HouseVoteInfo;

            List<MenuTile> tiles = new List<MenuTile>();

            foreach (CommonTypes.FactionData house in houses)
            {
                if (!house.active) continue;
                if (house.numMembers == 0) continue;

                bool voteData_choice = false;
                // contains decides whether the faction gets a tile at all and, through the ref
                // argument, yields the stored choice; factions missing from the vote data produce
                // no tile.
                if (voteData != null && voteData.contains(house.factionID, ref voteData_choice))
                {
                    int votesFor = 0;
                    int votesAgainst = 0;
                    if (voteData.voteTotals != null)
                    {
                        // voteTotals is a rectangular array with three columns (faction ID, votes
                        // for, votes against), and Length counts every element, so dividing by 3
                        // gives the row count: 4 rows hold 12 elements and loop 4 times. Both
                        // tallies stay 0 when no row matches.
                        for (int i = 0; i < voteData.voteTotals.Length / 3; i++)
                        {
                            if (voteData.voteTotals[i, 0] == house.factionID)
                            {
                                votesFor = voteData.voteTotals[i, 1];
                                votesAgainst = voteData.voteTotals[i, 2];
                                break;
                            }
                        }
                    }

                    MenuTile tile = new MenuTile();
                    tile.Data = house.factionID;

                    tile.tileName.Text = house.factionName;

                    CircleFrame control = tile.addCircleFrame();
                    CircleFramePage page = new CircleFramePage(null, InterfaceMgr.bigButtonSize);
                    control.addPage(page);
                    page.setClickDelegate(openMembers);
                    page.Data = house.factionID;

                    control.Y += InterfaceMgr.padding * 2;

                    CircleTextOverlay nameLabel = control.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
                    nameLabel.Text = CommonTypes.SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + "\n\r" + house.houseID.ToString();

                    control.addResourceOverlay(InterfaceMgr.Corner.TOPRIGHT, Kingdoms.GameResource.FACTION_MEMBERS).ShowCustom(house.numMembers.ToString(), AssetLoading.AssetLoader.styleManager.DarkTextColor());

                    CircleTextOverlay pointsLabel = control.addTextOverlay(InterfaceMgr.Corner.BOTTOMLEFT);
                    pointsLabel.Text = VillageMap.createShortQuantityString(house.points) + "\n\r" + CommonTypes.SK.Text("TOOLTIPS_GLORY_POINTS", "Glory");

                    CircleTextOverlay openLabel = control.addTextOverlay(InterfaceMgr.Corner.BOTTOMRIGHT);
                    openLabel.Text = house.openForApplications ? CommonTypes.SK.Text("FactionInvites_Membership_open", "Open") : CommonTypes.SK.Text("FactionInvites_Membership_closed", "Closed");

                    CustomSelfDrawPanel.CSDFactionFlagImage flag = new CustomSelfDrawPanel.CSDFactionFlagImage();
                    flag.createFromFlagData(house.flagData);
                    // Scales the flag's natural size by UIScale and halves it with integer
                    // division; an 80 by 60 flag at UIScale 3 becomes 120 by 90.
                    flag.Size = new Size((flag.Width * InterfaceMgr.UIScale) / 2, (flag.Height * InterfaceMgr.UIScale) / 2);

                    // Centres the flag inside the circle frame; the flag is clickable too, so
                    // tapping it also opens the members screen.
                    flag.Position = new Point(control.Width / 2 - flag.Width / 2, control.Height / 2 - flag.Height / 2);
                    flag.setClickDelegate(openMembers);
                    flag.Data = house.factionID;
                    control.addControl(flag);

                    OtherWidgets.TouchRadioButton positiveVote = new OtherWidgets.TouchRadioButton();
                    positiveVote.IsSelected = voteData_choice;
                    positiveVote.Text = CommonTypes.SK.Text("GENERIC_Approve", "Approve") + " (" + votesFor + ")";
                    positiveVote.Data = house.factionID;
                    positiveVote.OnSelect = onPositiveVote;
                    tile.addControl(positiveVote);
                    // Approve sits two radio heights above the icon row and Deny one height above
                    // it; Deny's offset reuses positiveVote.Height to keep the two stacked.
                    positiveVote.centerHorizontally(this.Height - InterfaceMgr.IconSize.Height - (positiveVote.Height * 2));

                    OtherWidgets.TouchRadioButton negativeVote = new OtherWidgets.TouchRadioButton();
                    // Deny is selected whenever the stored choice is false, so exactly one of the
                    // pair starts selected.
                    negativeVote.IsSelected = !voteData_choice;
                    negativeVote.Text = CommonTypes.SK.Text("GENERIC_Deny", "Deny") + " (" + votesAgainst + ")";
                    negativeVote.Data = house.factionID;
                    negativeVote.OnSelect = onNegativeVote;
                    tile.addControl(negativeVote);
                    negativeVote.centerHorizontally(this.Height - InterfaceMgr.IconSize.Height - positiveVote.Height);

                    positiveVote.Link(negativeVote);
                    tiles.Add(tile);
                }
            }

            this.layoutTiles(tiles);
        }

        private void onPositiveVote()
        {
            // The clicked radio button's Data is the faction ID written in populateMenu.
            int houseID = CustomSelfDrawPanel.StaticClickedControl.Data;

            // The third argument is true for Approve and false for Deny; onVoteComplete is handed
            // to the house manager as the callback.
            GameEngine.Instance.houseManager.houseVote(houseID, false, true, new Kingdoms.HouseManager.HouseInfoUpdatedCallback(onVoteComplete));
        }

        private void onNegativeVote()
        {
            int houseID = CustomSelfDrawPanel.StaticClickedControl.Data;

            GameEngine.Instance.houseManager.houseVote(houseID, false, false, new Kingdoms.HouseManager.HouseInfoUpdatedCallback(onVoteComplete));
        }

        private void onVoteComplete()
        {
            this.populateMenu();
        }

        private void openMembers()
        {
            CustomSelfDrawPanel.CSDControl control = CustomSelfDrawPanel.StaticClickedControl;
            if (control != null)
            {
                // Opens the members screen nested on the current state, for the faction ID stored
                // in the tapped flag or circle page.
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewMembers(control.Data));
            }
        }
    }
}
