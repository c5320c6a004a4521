/*
 * Builds a voting-list tile for one parish member, showing an avatar, shield, rank, highest-title
 * ribbon, counts of titles and villages, a vote progress bar, and a vote button whose label and
 * state follow the eligibility passed in. The constructor asks the world for the member's user
 * data and shows placeholder text. Each unityOverridableUpdate then fetches the stored user info
 * for m_userID, and when that object differs from the one last shown, displayUserInfo fills in the
 * avatar, rank, name and house button. It then calls updateVillagesAndTitles to work out the
 * highest title and the counts. Clicking the avatar calls showUserInfo, which opens the user-info
 * screen for the same m_userID.
 */
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity;
using KingdomsUnity.GameWorld;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.UnityHelpers;
using System.Collections.Generic;
using System.Drawing;


namespace KingdomsUnity.Interface.TouchUIComponents.MenuTiles
{
    class ParishMemberTile : MenuTile
    {
        /// <summary>
        /// Stays -1 until the constructor copies the member's user ID. The update loop and
        /// showUserInfo both look up data by this ID.
        /// </summary>
        int m_userID = -1;
        /// <summary>
        /// The cached object last passed to displayUserInfo. A different reference from the world
        /// triggers a redisplay.
        /// </summary>
        WorldMap.CachedUserInfo m_userInfo;
        /// <summary>
        /// House ID that last got a button. It starts at 0 and only positive IDs add buttons, so
        /// the first real house always gets one.
        /// </summary>
        int m_houseID;

        ParishMember m_parishMember;
        bool m_leader;

        TouchSmallButton houseButton = new TouchSmallButton();
        CSDExtendingPanel avatarMount = new CSDExtendingPanel();
        CSDExtendingPanel playerInfoMount = new CSDExtendingPanel();
        /// <summary>
        /// Controls laid out in a row across playerInfoMount: the shield first, then any house
        /// buttons that displayUserInfo adds.
        /// </summary>
        List<CSDControl> infoButtons = new List<CSDControl>();
        TouchShieldButton shieldButton;
        Ribbon ribbon = new Ribbon();
        CSDLabelWithIcon rank = new CSDLabelWithIcon();
        CSDLabelWithIcon highestTitle = new CSDLabelWithIcon();
        CSDLabel villageCount = CSDLabel.BodyText();

        AvatarImage avatar = new AvatarImage();

        /// <summary>
        /// eligibility picks the button's label and whether it is enabled. numVotes and votecap
        /// feed the progress bar, and leader adds the title icon above the tile.
        /// </summary>
        public ParishMemberTile(ParishMember parishMember, CSD_ClickDelegate onClick, bool leader, VotingListMenu.Eligibility eligibility, int numVotes, int votecap)
        {
            m_leader = leader;

            changeSize(new Size(TILEWIDTH * InterfaceMgr.UIScale, TILEHEIGHT * InterfaceMgr.UIScale));

            //avatar section
            int AVATAR_BOX_HEIGHT = 214 * InterfaceMgr.UIScale;
            int AVATAR_BOX_WIDTH = 65 * InterfaceMgr.UIScale;

            WorldMap.CachedUserInfo cachedInfo = new WorldMap.CachedUserInfo();

            cachedInfo.userID = parishMember.userID;

            m_userID = cachedInfo.userID;

            WorldMap.VillageRolloverInfo rolloverInfo = null;


            // Both info objects are passed by ref. The constructor does not read them afterwards;
            // the tile's contents come from getStoredUserInfo in unityOverridableUpdate.
            GameEngine.Instance.World.retrieveUserData(-1, cachedInfo.userID, ref rolloverInfo, ref cachedInfo, true, true);

            System.Globalization.NumberFormatInfo NFI = GameEngine.NFI;
            string votesReceived = parishMember.numVotesReceived.ToString("N", NFI);

            m_parishMember = parishMember;

            // Placeholder until displayUserInfo replaces it with the member's name. The height is
            // fitted to the text because avatarMount is positioned from the label's bottom.
            tileName.Text = CommonTypes.SK.Text("LoggingOutPopup_Please_Wait", "Please wait....");
            tileName.Height = tileName.TextSize.Height;


            avatarMount.Size = new Size(AVATAR_BOX_WIDTH, AVATAR_BOX_HEIGHT);
            avatarMount.tint = ColorTransforms.DisabledTint(AssetLoader.styleManager.DarkTextColor());
            avatarMount.CreateRounded();

            // The width leaves room for the avatar box and three paddings: left margin, gap and
            // right margin.
            playerInfoMount.Size = new Size(Width - AVATAR_BOX_WIDTH - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.padding, AVATAR_BOX_HEIGHT);
            playerInfoMount.tint = ColorTransforms.DisabledTint(AssetLoader.styleManager.DarkTextColor());
            playerInfoMount.CreateRounded();

            avatarMount.Position = new Point(InterfaceMgr.padding, tileName.Rectangle.Bottom + InterfaceMgr.border);
            // The info panel sits right of the avatar box with the same top edge.
            playerInfoMount.Position = new Point(avatarMount.Rectangle.Right + InterfaceMgr.padding, avatarMount.Rectangle.Top);


            addControl(avatarMount);
            addControl(playerInfoMount);



            // The shield is not placed here; it is laid out with the other info buttons when
            // displayUserInfo distributes infoButtons across playerInfoMount.
            ShieldImage worldshield = GameEngine.Instance.World.getWorldShieldOrBlank(parishMember.userID, 70 * InterfaceMgr.UIScale, 78 * InterfaceMgr.UIScale);
            shieldButton = new TouchShieldButton(worldshield);
            infoButtons.Add(shieldButton);

            //rank icon
            rank.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            rank.Icon = GFXLibrary.RankIcon;
            rank.Text = CommonTypes.SK.Text("UserInfoScreen_Rank", "Rank");
            // The rank line is placed from the shield's bottom edge, inset by one border on each
            // side.
            rank.Position = new Point(InterfaceMgr.border, shieldButton.Rectangle.Bottom + InterfaceMgr.border);
            rank.Size = new Size(playerInfoMount.Width - InterfaceMgr.border - InterfaceMgr.border, InterfaceMgr.MicroIconSize.Height);



            playerInfoMount.addControl(rank);

            //title holder
            ribbon.Position = new Point(InterfaceMgr.border, rank.Rectangle.Bottom + InterfaceMgr.padding);
            ribbon.Size = new Size(playerInfoMount.Width, InterfaceMgr.textFieldheight);
            playerInfoMount.addControl(ribbon);

            // The sheriff icon and "No Titles" are defaults until updateVillagesAndTitles sets the
            // real title.
            highestTitle.Icon = GFXLibrary.TitleIcon_Sheriff;
            highestTitle.Text = CommonTypes.SK.Text("Touch_NoTitles", "No Titles");
            highestTitle.Size = new Size(playerInfoMount.Width - InterfaceMgr.padding - InterfaceMgr.padding, InterfaceMgr.MicroIconSize.Height);
            // Centres the title vertically inside the ribbon.
            highestTitle.Position = new Point(InterfaceMgr.padding, ribbon.Height / 2 - highestTitle.Height / 2);
            ribbon.addControl(highestTitle);

            //village count
            villageCount.Text = string.Empty;
            villageCount.Color = ARGBColors.White;
            // updateVillagesAndTitles later resets Y to the ribbon's bottom plus padding.
            villageCount.Position = new Point(InterfaceMgr.border, ribbon.Rectangle.Bottom + InterfaceMgr.border);
            villageCount.Size = new Size(playerInfoMount.Width - InterfaceMgr.border - InterfaceMgr.border, InterfaceMgr.MicroIconSize.Height);
            villageCount.Alignment = CSD_Text_Alignment.TOP_CENTER;
            playerInfoMount.addControl(villageCount);

            avatar.ChangeSize(new Size(AVATAR_BOX_WIDTH, AVATAR_BOX_HEIGHT));
            avatar.setClickDelegate(showUserInfo);
            avatarMount.addControl(avatar);
                // The avatar is the same size as its mount, so this centring offset works out to
                // zero.
                avatar.MoveAvatar(new Point( avatarMount.Width/2 - AVATAR_BOX_WIDTH/2, avatarMount.Height/2 - AVATAR_BOX_HEIGHT/2));

                        // The selected menu village decides which post the vote is for. The checks
                        // run region, county, province, then country, and the first match wins. If
                        // none match, reqVoteRank stays 0, the position text stays empty and the
                        // icon stays the steward one.
                        int villageID = InterfaceMgr.Instance.getSelectedMenuVillage();

                        int reqVoteRank = 0;
                        string eligiblePosition = string.Empty;
                        AssetLoading.BaseImage eligibleIcon = GFXLibrary.TitleIcon_Steward;

                        if (GameEngine.Instance.World.isRegionCapital(villageID))
                        {
                            reqVoteRank = GameEngine.Instance.LocalWorldData.MinParishVoteRank;
                            eligiblePosition = CommonTypes.SK.Text("ParishWallPanel_Steward", "Steward");
                        }
                        else if (GameEngine.Instance.World.isCountyCapital(villageID))
                        {
                            reqVoteRank = GameEngine.Instance.LocalWorldData.MinCountyVoteRank;
                            eligiblePosition = CommonTypes.SK.Text("ParishWallPanel_Sheriff", "Sheriff");
                            eligibleIcon = GFXLibrary.TitleIcon_Sheriff;

                        }
                        else if (GameEngine.Instance.World.isProvinceCapital(villageID))
                        {
                            reqVoteRank = GameEngine.Instance.LocalWorldData.MinProvinceVoteRank;
                            eligiblePosition = CommonTypes.SK.Text("ParishWallPanel_Governor", "Governor");
                            eligibleIcon = GFXLibrary.TitleIcon_Governor;
                        }
                        else if(GameEngine.Instance.World.isCountryCapital(villageID))
                        {
                            reqVoteRank = GameEngine.Instance.LocalWorldData.MinCountryVoteRank;
                            eligiblePosition = CommonTypes.SK.Text("ParishWallPanel_King", "King");
                            eligibleIcon = GFXLibrary.TitleIcon_King;
                        }

            CSDButton genericButton;
            // Only ELIGIBLE gives an enabled Vote button carrying the member's user ID as Data.
            // The other two outcomes show explanatory text on a disabled button.
            if (eligibility == VotingListMenu.Eligibility.ELIGIBLE)
            {
                genericButton = addGenericButton(CommonTypes.SK.Text("GENERIC_Vote", "Vote"), onClick);
                genericButton.Data = parishMember.userID;
            }
            else if (eligibility == VotingListMenu.Eligibility.LACKS_LOWER_TITLE)
            {
                genericButton = addGenericButton(CommonTypes.SK.Text("Touch_MustBe", "Must be") +" "+ eligiblePosition, onClick);
                genericButton.Enabled = false;
            }
            else
            {
                // The rank number is shown as is, but the name lookup uses one less. For example,
                // reqVoteRank 5 shows getRankingName(4) followed by "( 5 )".
                genericButton = addGenericButton(CommonTypes.SK.Text("ParishPanel_Rank_Required", "Rank Required")+" : "+ Rankings.getRankingName(reqVoteRank -1) +" ( "+ reqVoteRank.ToString() + " )", onClick);
                genericButton.Enabled = false;
            }

            if (leader)
            {
                CSDImage crown = new CSDImage();
                crown.Image = eligibleIcon;
                crown.Size = InterfaceMgr.IconSize;
                // Centred horizontally, with its vertical midpoint on the tile's top edge so the
                // icon straddles it.
                crown.Position = new Point(this.Width / 2 - crown.Width / 2, -crown.Height / 2);
                addControl(crown);

            }
            // The vote bar sits one border below the avatar box.
            addProgressBar(numVotes, votecap, GFXLibrary.VoteIcon, avatarMount.Rectangle.Bottom + InterfaceMgr.border);
        }


        public override void unityOverridableUpdate(Point parentLocation)
        {
            base.unityOverridableUpdate(parentLocation);

            WorldMap.CachedUserInfo cachedInfo = GameEngine.Instance.World.getStoredUserInfo(m_userID);

            // Reference comparison. The first update with non-null info differs from the initial
            // null and triggers a display; a null result while m_userInfo is still null triggers
            // nothing.
            if (m_userInfo != cachedInfo)
            {
                displayUserInfo(cachedInfo);
            }

        }

        bool setUp;

        /// <summary>
        /// Runs again on each new cached object; a house button is added to infoButtons only when
        /// the house differs from the last one added, before the buttons are redistributed.
        /// </summary>
        private void displayUserInfo(WorldMap.CachedUserInfo cachedInfo )
        {
            setUp = true;
            m_userInfo = cachedInfo;
            if(m_userInfo != null)
            {
                if (m_userInfo.avatarData != null)
                {
                    // The rank name passes the avatar's male flag, so a gendered name is used only
                    // when avatar data exists; without it, the ungendered lookup is used.
                    avatar.SetUp(m_userInfo.avatarData);


                    //avatar section
                    int AVATAR_BOX_HEIGHT = 214 * InterfaceMgr.UIScale;
                    int AVATAR_BOX_WIDTH = 65 * InterfaceMgr.UIScale;
                    avatar.ChangeSize(new Size(AVATAR_BOX_WIDTH, AVATAR_BOX_HEIGHT));


                    rank.Text = Rankings.getRankingName(m_userInfo.rank, m_userInfo.avatarData.male);
                }
                else
                {
                    UniversalDebugLog.Log("no avatar data");
                    rank.Text = Rankings.getRankingName(m_userInfo.rank);
                }
                // Called only with non-null info, because updateVillagesAndTitles reads m_userInfo
                // fields directly.
                updateVillagesAndTitles();
            }
            else
            {
                UniversalDebugLog.Log("no user info");
            }

            System.Globalization.NumberFormatInfo NFI = GameEngine.NFI;
            string votesReceived = m_parishMember.numVotesReceived.ToString("N", NFI);

            // The name comes from the parish member, so it replaces the placeholder even when the
            // user info is null.
            tileName.Text = m_parishMember.userName;

            FactionData fData = GameEngine.Instance.World.getFaction(m_parishMember.factionID);
            int houseID = 0;
            if (fData != null)
            {
                houseID = fData.houseID;

                if (houseID > 0 && houseID != m_houseID)
                {
                    m_houseID = houseID;
                    TouchHouseButton houseButton = new TouchHouseButton(houseID);
                    houseButton.Position = new Point(this.Width / 2 - houseButton.Width / 2, playerInfoMount.Rectangle.Bottom + InterfaceMgr.border);
                    infoButtons.Add(houseButton);
                }

            }

            // Runs on every redisplay, laying out the shield and any house buttons across the info
            // panel at minimum button height.
            LayoutHelper.DistributeButtonsHorizontal(infoButtons, new Size(playerInfoMount.Width, InterfaceMgr.minButtonSize.Height), playerInfoMount);

        }
         /// <summary>
         /// Expects m_userInfo to be non-null. It picks the member's highest title and builds the
         /// ribbon text and the line of title and village counts.
         /// </summary>
         private void updateVillagesAndTitles()
        {
            int allVillages = m_userInfo.numVillages;
            // In AI worlds, user IDs 1 to 4 take their village count from the world's castle
            // counters instead of numVillages.
            if(GameEngine.Instance.LocalWorldData.AIWorld)
            {
                switch(m_userInfo.userID)
                {
                    case 1:
                        allVillages = GameEngine.Instance.World.countRatsCastles();
                        break;
                    case 2:
                        allVillages = GameEngine.Instance.World.countSnakesCastles();
                        break;
                    case 3:
                        allVillages = GameEngine.Instance.World.countPigsCastles();
                        break;
                    case 4:
                        allVillages = GameEngine.Instance.World.countWolfsCastles();
                        break;

                }
            }


            int highestTitleScore = 0;
            int titleVillageID = 0;
            int numTitles = 0;

            // With no village list, the defaults set in the constructor stay, including the ribbon
            // colour.
            if (m_userInfo.villages != null)
            {
                foreach (int villageID in m_userInfo.villages)
                {
                    VillageData vData = GameEngine.Instance.World.getVillageData(villageID);

                    if (vData != null)
                    {
                        if (vData.Capital)
                        {
                            int titleScore = 0;

                            // Later flags overwrite earlier ones, so a village scores its highest
                            // post, but numTitles counts every flag. A village that is both a
                            // region and a county capital scores 2 and adds 2 titles.
                            if (vData.regionCapital)
                            {
                                titleScore = 1;
                                numTitles++;
                            }
                            if (vData.countyCapital)
                            {
                                titleScore = 2;
                                numTitles++;
                            }
                            if (vData.provinceCapital)
                            {
                                titleScore = 3;
                                numTitles++;
                            }
                            if (vData.countryCapital)
                            {
                                titleScore = 4;
                                numTitles++;
                            }

                            // Strict comparison, so among villages with equal top scores the first
                            // one in the list names the title.
                            if (titleScore > highestTitleScore)
                            {
                                highestTitleScore = titleScore;
                                titleVillageID = villageID;
                            }
                        }
                    }
                }

                // Non-leaders get the cancel-tinted ribbon. The default case below overrides this
                // with a desaturated colour when no title is held, whether or not the member is
                // the leader.
                if (!m_leader)
                {
                    ribbon.color = ColorTransforms.DisabledTint(AssetLoader.styleManager.ButtonCancelColor());
                }
                // Each level names a different place from the same village: steward its village,
                // sheriff its county, governor its province and king its country.
                switch(highestTitleScore)
                {
                    case 1://steward
                        highestTitle.Text = CommonTypes.SK.Text("ParishWallPanel_Steward", "Steward") + "\n\r" + GameEngine.Instance.World.getVillageName(titleVillageID);
                        highestTitle.Icon = GFXLibrary.TitleIcon_Steward;
                        break;
                    case 2://sheriff
                        highestTitle.Text = CommonTypes.SK.Text("ParishWallPanel_Sheriff", "Sheriff") + "\n\r" + GameEngine.Instance.World.getCountyName(GameEngine.Instance.World.getCountyFromVillageID(titleVillageID));
                        highestTitle.Icon = GFXLibrary.TitleIcon_Sheriff;
                        break;
                    case 3://governor
                        highestTitle.Text = CommonTypes.SK.Text("ParishWallPanel_Governor", "Governor") + "\n\r" + GameEngine.Instance.World.getProvinceName(GameEngine.Instance.World.getProvinceFromVillageID(titleVillageID));
                        highestTitle.Icon = GFXLibrary.TitleIcon_Governor;
                        break;
                    case 4://king
                        highestTitle.Text = CommonTypes.SK.Text("ParishWallPanel_King", "King") + "\n\r" + GameEngine.Instance.World.getCountryName(GameEngine.Instance.World.getCountryFromVillageID(titleVillageID));
                        highestTitle.Icon = GFXLibrary.TitleIcon_King;
                        break;
                    default:
                        highestTitle.Text = CommonTypes.SK.Text("Touch_NoTitles", "No Titles");
                        highestTitle.Icon = GFXLibrary.TouchCross;
                        ribbon.color = ColorTransforms.Desaturate(AssetLoader.styleManager.ButtonCancelColor());
                        break;
                }
                // More than one title uses the plural word, exactly one the singular, and none
                // leaves the text empty. The village count is then appended, so two titles and
                // five villages read "2 Titles, 5 Villages".
                if (numTitles > 1)
                {
                    villageCount.Text = numTitles + " " + CommonTypes.SK.Text("Touch_Titles", "Titles") + ", ";
                }
                else if (numTitles > 0)
                {
                    villageCount.Text = numTitles + " " + CommonTypes.SK.Text("Touch_Title", "Title") + ", ";
                }
                else
                {
                    villageCount.Text = string.Empty;
                }
                villageCount.Y = ribbon.Rectangle.Bottom + InterfaceMgr.padding;

                villageCount.Text += allVillages + " " + CommonTypes.SK.Text("GENERIC_Villages", "Villages");
            }

        }

        /// <summary>
        /// Opens the user-info screen for this member as a nested state.
        /// </summary>
        private void showUserInfo()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenState_UserInfo(m_userID));
        }
    }
}
