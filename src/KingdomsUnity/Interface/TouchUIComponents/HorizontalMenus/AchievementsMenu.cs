/*
 * Shows the player's achievements as a horizontal row of tiles, with a loading label while data is
 * pending and a fallback label when there are none. Init empties the content and both lists.
 * ShowLoading and HideLoading toggle one shared label. PopulateMenu merges the raw achievement
 * values into one entry per achievement ID, attaches a progress number to each, sorts them and
 * lays out one tile per entry. Progress comes from the server result stored in m_progressData, or
 * from live world counts for some entries. Call Init before each repopulation, because
 * PopulateMenu only appends to the lists it keeps.
 */
using System;
using System.Collections.Generic;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents.HorizontalMenus
{
    class AchievementsMenu : HorizontalTileMenu
    {
        /// <summary>
        /// Created on the first ShowLoading and reused afterwards; null until then.
        /// </summary>
        private CSDLabel loadingLbl;
        /// <summary>
        /// Created at most once, the first time a population finds no achievements.
        /// </summary>
        private CSDLabel noAchievementsLabel;

        /// <summary>
        /// One entry per achievement ID, kept across PopulateMenu calls until Init clears it.
        /// </summary>
        private List<AchievementHelper> savedAchievements = new List<AchievementHelper>();
        /// <summary>
        /// Tiles built from savedAchievements; PopulateMenu appends and never clears.
        /// </summary>
        private List<MenuTile> tiles = new List<MenuTile>();

        /// <summary>
        /// Progress result from the latest PopulateMenu; may be null, in which case every
        /// server-backed progress lookup yields -1.
        /// </summary>
        private CommonTypes.AchievementProgress_ReturnType m_progressData;

        public AchievementsMenu()
        {

        }

        public void Init()
        {
            // Resets content and both lists so a later PopulateMenu starts from nothing rather
            // than merging into the previous contents.
            MenuContent.clearControls();
            savedAchievements.Clear();
            tiles.Clear();
        }

        public void ShowLoading()
        {
            if (loadingLbl == null)
            {
                // The label is sized to the menu's Size as it is at first creation and is not
                // resized on later calls.
                loadingLbl = CSDLabel.HeaderText();
                loadingLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                loadingLbl.SetColor(AssetLoader.styleManager.LightTextColor()); 
                loadingLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), System.Drawing.FontStyle.Regular);
                loadingLbl.Size = Size;
                loadingLbl.Text = SK.Text("TOUCH_Z_LoadingAchievements", "Loading Achievements") + "...";
                addControl(loadingLbl);
            }
            else
            {
                // Reuses the existing label instead of adding a second control.
                loadingLbl.Visible = true;
            }

        }

        public void HideLoading()
        {
            // Safe to call before ShowLoading; it does nothing when no label exists.
            if (loadingLbl != null)
            {
                loadingLbl.Visible = false;
            }
        }

        public void PopulateMenu(WorldMap.CachedUserInfo userInfo, CommonTypes.AchievementProgress_ReturnType progressData)
        {
            HideLoading();
            // Stored before the loop because getProgressValue reads this field for each new entry.
            m_progressData = progressData;

            if (userInfo.achievements.Count > 0)
            {

                foreach (int achievement in userInfo.achievements)
                {
                    // Each raw value becomes a helper carrying an AchievementID and a Rank, so
                    // several raw values may map to the same ID.
                    AchievementHelper newData = new AchievementHelper(achievement);
                    AchievementHelper saved = savedAchievements.Find(
                        delegate(AchievementHelper data)
                        {
                            return newData.AchievementID == data.AchievementID;
                        }
                    );

                    // Duplicates keep only the highest rank seen. For example, values giving ranks
                    // 1 then 3 for one ID leave that entry at rank 3, while a later rank 2 changes
                    // nothing.
                    if (saved != null)
                    {
                        if (saved.Rank < newData.Rank)
                        {
                            saved.SetRank(newData.Rank);
                        }
                    }
                    else
                    {
                        // Progress is looked up only when an ID is first added, from that first
                        // raw value, and is not refreshed when a higher rank replaces it.
                        newData.SetProgress(getProgressValue(achievement));
                        savedAchievements.Add(newData);
                    }

                }

                // Ordering comes from AchievementHelper's own comparison, which the default
                // List.Sort uses.
                savedAchievements.Sort();

                foreach (AchievementHelper savedData in savedAchievements)
                {
                    tiles.Add(new AchievementTile(savedData));
                }
                // Lays out the whole tiles list, including any tiles left from an earlier call if
                // Init was skipped.
                layoutTiles(tiles);

                
            }
            else if (noAchievementsLabel == null)
            {
                noAchievementsLabel = CSDLabel.HeaderText();
                noAchievementsLabel.SetColor(AssetLoader.styleManager.LightTextColor()); 
                noAchievementsLabel.SetFontStyle(System.Drawing.FontStyle.Regular);
                noAchievementsLabel.Text = SK.Text("TOUCH_Z_NoAchievements", "You have no achievements.");
                noAchievementsLabel.Position = new System.Drawing.Point(InterfaceMgr.padding, InterfaceMgr.padding);
                // Spans the full menu width; the height is taken from the measured text, so the
                // text must be set first.
                noAchievementsLabel.Size = new System.Drawing.Size(Width, noAchievementsLabel.TextSize.Height);
                addControl(noAchievementsLabel);
            }
        }

        /// <summary>
        /// Maps an achievement's raw value to a progress number for its tile; -1 means no progress
        /// figure is available.
        /// </summary>
        private int getProgressValue(int achievement)
        {
            // The value is masked before the switch, so only the retained bits are compared with
            // the AchievementList entries.
            achievement &= 4095;
            achievement &= 268435455;

            switch (achievement)
            {
                case (int)AchievementList.ATTACKING_WOLVES:
                    // Server-backed cases share one pattern: read the matching field of
                    // m_progressData, or -1 when no progress result was given.
                    return m_progressData != null ? m_progressData.ATTACKING_WOLVES_PROTECTOR : -1;

                case (int)AchievementList.ATTACKING_BANDITS:
                    return m_progressData != null ? m_progressData.ATTACKING_BANDITS_LAW_BRINGER : -1;

                case (int)AchievementList.ATTACKING_BANDITCAMPS:
                    return m_progressData != null ? m_progressData.ATTACKING_BANDITCAMPS_WEREGILD : -1;

                case (int)AchievementList.ATTACKING_RAZE:
                    return m_progressData != null ? m_progressData.ATTACKING_RAZE_FIRESTARTER : -1;

                case (int)AchievementList.ATTACKING_CAPTURE:
                    return m_progressData != null ? m_progressData.ATTACKING_CAPTURE_CONQUEROR : -1;

                case (int)AchievementList.ATTACKING_PILLAGE:
                    return m_progressData != null ? m_progressData.ATTACKING_PILLAGE_VIKING : -1;

                case (int)AchievementList.ATTACKING_RANSACK:
                    return m_progressData != null ? m_progressData.ATTACKING_RANSACK_VANDAL : -1;

                case (int)AchievementList.ATTACKING_FOOD_REAVER:
                    // Some achievements have no progress source here and always report -1.
                    return -1;

                case (int)AchievementList.DEFENDING_KILLATTACKS:
                    return m_progressData != null ? m_progressData.DEFENDING_KILLATTACKS_VANQUISHER : -1;

                case (int)AchievementList.SCOUTING_PACKETSRETREIVED:
                    return m_progressData != null ? m_progressData.SCOUTING_PACKETSRETREIVED_MASTER_FORAGER : -1;

                case (int)AchievementList.RESEARCH_COMPLETED:
                    return m_progressData != null ? m_progressData.RESEARCH_COMPLETED_LEARNED_SCHOLAR : -1;

                case (int)AchievementList.MARKET_MAKEGOLD:
                    return m_progressData != null ? m_progressData.MARKET_MAKEGOLD_STOCKBROKER : -1;

                case (int)AchievementList.DEFENDING_KILL_ANIMALS:
                    return -1;


                case (int)AchievementList.ATTACKING_WOLFLAIRS:
                    return m_progressData != null ? m_progressData.ATTACKING_WOLFLAIRS_WOLF_HUNTER : -1;

                case (int)AchievementList.ATTACKING_RATSCASTLE:
                    return m_progressData != null ? m_progressData.ATTACKING_RATSCASTLE_RATTY_LOST_AGAIN : -1;

                case (int)AchievementList.ATTACKING_SNAKESCASTLE:
                    return m_progressData != null ? m_progressData.ATTACKING_SNAKESCASTLE_SNAKES_DOWNFALL : -1;

                case (int)AchievementList.ATTACKING_PIGSCASTLE:
                    return m_progressData != null ? m_progressData.ATTACKING_PIGSCASTLE_SQUEALPIGGY : -1;

                case (int)AchievementList.ATTACKING_WOLFSCASTLE:
                    return m_progressData != null ? m_progressData.ATTACKING_WOLFSCASTLE_WOLFBANE : -1;

                case (int)AchievementList.ATTACKING_PALADINCASTLE:
                    return m_progressData != null ? m_progressData.ATTACKING_PALADINCASTLE_EVILLORD : -1;

                case (int)AchievementList.ATTACKING_TREASURESCASTLE:
                    return m_progressData != null ? m_progressData.ATTACKING_TREASURESCASTLE_TREASUREHUNTER : -1;


                case (int)AchievementList.ATTACKING_FLAGS:
                    return m_progressData != null ? m_progressData.ATTACKING_FLAGS_FLAG_RAIDER : -1;

                case (int)AchievementList.ATTACKING_TROOPS:
                    return m_progressData != null ? m_progressData.ATTACKING_TROOPS_WARRIOR : -1;


                case (int)AchievementList.CASTLE_FIREBALLISTAS:
                    return m_progressData != null ? m_progressData.CASTLE_FIREBALLISTAS_BALLISTA_CRAZY : -1;

                case (int)AchievementList.CASTLE_POUROIL:
                    return m_progressData != null ? m_progressData.CASTLE_POUROIL_FEEL_THE_HEAT : -1;

                case (int)AchievementList.CASTLE_STAKE_TRAPS:
                    return m_progressData != null ? m_progressData.CASTLE_STAKE_TRAPS_DEATHTRAP : -1;


                case (int)AchievementList.MONKS_CUREDISEASE:
                    return m_progressData != null ? m_progressData.MONKS_CUREDISEASE_HEALER : -1;

                case (int)AchievementList.MONKS_INFLUENCE:
                    return m_progressData != null ? m_progressData.MONKS_INFLUENCE_DIPLOMAT : -1;

                case (int)AchievementList.MONKS_INTERDICT:
                    return m_progressData != null ? m_progressData.MONKS_INTERDICT_PEACEBRINGER : -1;


                case (int)AchievementList.BANQUETING_HONOUR_BANQUET:
                    return m_progressData != null ? m_progressData.BANQUETING_HONOUR_BANQUET_KING : -1;


                case (int)AchievementList.SCOUTING_UNCOVERSTASHES:
                    return m_progressData != null ? m_progressData.SCOUTING_UNCOVERSTASHES_LIGHTNING_SPEED : -1;

                case (int)AchievementList.SCOUTING_SCOUTRESOURCES:
                    return m_progressData != null ? m_progressData.SCOUTING_SCOUTRESOURCES_HORSE_MASTER : -1;


                case (int)AchievementList.PARISH_PLACEBUILDINGS:
                    return m_progressData != null ? m_progressData.PARISH_PLACEBUILDINGS_SKILLED_RULER : -1;

                case (int)AchievementList.PARISH_DONATEPACKETS:
                    return m_progressData != null ? m_progressData.PARISH_DONATEPACKETS_TEAM_PLAYER : -1;


                case (int)AchievementList.VILLAGE_SENDGOODS:
                    return m_progressData != null ? m_progressData.VILLAGE_SENDGOODS_CHARITY : -1;


                case (int)AchievementList.APEX_ACCUMULATED_GOLD:
                    // APEX cases read live world state and do not depend on m_progressData. The
                    // current gold is cast to int for the tile.
                    return (int)GameEngine.Instance.World.getCurrentGold();

                case (int)AchievementList.APEX_COUNTRYWINS:
                    return GameEngine.Instance.World.numUserCountries();

                case (int)AchievementList.APEX_COUNTYWINS:
                    return GameEngine.Instance.World.numUserCounties();

                case (int)AchievementList.APEX_PROVINCEWINS:
                    return GameEngine.Instance.World.numUserProvinces();

                case (int)AchievementList.APEX_PARISHWINS:
                    return GameEngine.Instance.World.numUserParishes();


                case (int)AchievementList.APEX_USE_HORSES:
                    return -1;

                case (int)AchievementList.APEX_PAYTAXES:
                    return -1;

                case (int)AchievementList.APEX_TIMESATWAR:
                    // Uses the current faction duration as the progress figure for times at war.
                    return GameEngine.Instance.World.getCurrentFactionDuration();

                case (int)AchievementList.APEX_LEADERBOARDCOUNT:
                    return -1;
            }

            // Any value not matched above, including unknown achievements, also gets -1.
            return -1;
        }
    }


}
