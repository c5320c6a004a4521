/*
 * Two side menus over the world's leaderboard data. LeaderboardBestRankings lists the user's best
 * ranking per category, and a tap opens that category's leaderboard screen. LeaderboardMenu pages
 * through one category, showing a window of rows around a current top row and moving it with
 * buttons or swipes. Both ask the world to download leaderboard data in PopulateMenu, then poll in
 * unityOverridableUpdate every frame until the data is ready, and redraw once it is. Each row
 * stores a value in Data (a category or an entry ID), which the click handler reads back from the
 * static clicked control.
 */
using System;
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.Screens;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.Other
{
    public class LeaderboardBestRankings : TouchSideMenu
    {

        bool loaded = false;
        int m_leaderboardPosition;
        int m_category;

        public LeaderboardBestRankings()
        {

        }



        public void PopulateMenu()
        {


            this.ClearContent();
            this.ClearOptions();
            this.SetTitle(SK.Text("TOUCH_Y_YourRanking", "Your Rankings"));
            // m_category is set here and passed to the download request for rows 1 to 10, after
            // the rankings already held have been drawn.
            m_category = -5;
            loaded = false;
            displayBestRankings();


            GameEngine.Instance.World.DownloadSectionOfLeaderboard(m_category, 1, 10);

        }



        /// <summary>
        /// While not loaded, each update checks whether a leaderboard download is still running.
        /// Once none is running, it redraws and sets the flag, so the redraw happens only once per
        /// PopulateMenu.
        /// </summary>
        public override void unityOverridableUpdate(Point parentLocation)
        {

            if (!loaded)
            {
                UniversalDebugLog.Log("Not loaded yet");
                if (GameEngine.Instance.World.downloadingLeaderboard() != true)
                {
                    displayBestRankings();
                    
                    loaded = true;
                }
            }



        }


        void displayBestRankings()
        {
            this.ClearContent();
            this.SetTitle(SK.Text("TOUCH_Y_Personal_Ranking", "Your Rankings"));

            int numCats = GameEngine.Instance.LocalWorldData.getNumberOfLeaderboardCategories();
            // There is one attempt per category index from 0 to count − 1. Null rankings, and
            // lookups that throw, are skipped, so the menu can show fewer rows than there are
            // categories.
            for (int i = 0; i < numCats; i++)
            {
                try
                {
                    LeaderBoardSelfRankings brEntry = GameEngine.Instance.World.getLeaderboardBestRanking(i);
                    if (brEntry != null)
                    {
                        this.addLeaderboardEntry(brEntry);
                    }
                }
                catch
                { }
            }
        }


        void clickCategory()
        {
            CSDControl control = CustomSelfDrawPanel.StaticClickedControl;
            if (control != null)
            {
                // Data holds the category stored by addLeaderboardEntry, and the leaderboard
                // screen for it opens nested on top of this one.
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Leaderboard(control.Data));
            }



            
        }
        LeaderboardItem addLeaderboardEntry(LeaderBoardSelfRankings entry)
        {
            LeaderboardItem lbItem = new LeaderboardItem(entry, GameEngine.Instance.LocalWorldData);
            // Each row is the menu's width and one minimum button height tall. Setting Size here
            // triggers the item's layout.
            lbItem.Size = new Size(this.Width, InterfaceMgr.minButtonSize.Height);

            lbItem.Data = entry.category;
            lbItem.setClickDelegate(clickCategory);
            this.addItem(lbItem, false);
            return lbItem;

        }

    }


    public class LeaderboardMenu : TouchSideMenu
    {
        bool loaded = false;
        int m_category;
        int m_currentTopRow;

        public LeaderboardMenu()
        {

        }

        public bool Loaded
        {
            get { return loaded; }
            set 
            {
                loaded = value;
                UniversalDebugLog.Log("Set to "+value);
                
            }
        }



        /// <summary>
        /// The option buttons are added in order: top, up, own position, down, bottom. The top row
        /// starts at the user's own position, and the download starts one page above it. For
        /// example, with pageSize 10 and the user at 50, it requests from row 40 with a third
        /// argument of 30.
        /// </summary>
        public void PopulateMenu(int category)
        {


            this.ClearContent();
            this.ClearOptions();
            this.SetTitle(StatsPanel.getCategoryDescription(category));
            this.addOption(GFXLibrary.TouchArrowTop, goToTop);
            this.addOption(GFXLibrary.TouchArrowUp, goUp);
            this.addOption(GFXLibrary.TouchPlayer, goToPlayerPosition);
            this.addOption(GFXLibrary.TouchArrowDown, goDown);
            this.addOption(GFXLibrary.TouchArrowBottom, goToBottom);
            m_category = category;
            Loaded = false;
            int pageSize = getPageSize(InterfaceMgr.textFieldheight);

            m_currentTopRow = GameEngine.Instance.World.findSelfInLeaderboard(m_category);

            int initialRow = m_currentTopRow - pageSize;
            int endRow = pageSize * 3;
            
            GameEngine.Instance.World.DownloadSectionOfLeaderboard(m_category, initialRow, endRow);
            // Swipe releases page the list; see onRelease.
            releaseDelegate = onRelease;
        }

        /// <summary>
        /// The target top row is the maximum less three pages plus one. For example, with 200
        /// entries and pageSize 10 this gives 171, which displayLeaderboard still accepts, as it is
        /// below its upper clamp of 191.
        /// </summary>
        void goToBottom()
        {
            int maxEntries = GameEngine.Instance.World.getMaxLeaderboardEntries(m_category);
            int pageSize = getPageSize(InterfaceMgr.textFieldheight);
            displayLeaderboard((maxEntries - (pageSize * 3))+1);
        }

        void goToPlayerPosition()
        {
            int pageSize = getPageSize(InterfaceMgr.textFieldheight);

            displayLeaderboard(GameEngine.Instance.World.findSelfInLeaderboard(m_category));
        }

        void goToTop()
        {
            int pageSize = getPageSize(InterfaceMgr.textFieldheight);
            displayLeaderboard(1);
        }
        /// <summary>
        /// Down and up move the top row by three pages, and displayLeaderboard clamps the result
        /// into range.
        /// </summary>
        void goDown()
        {
            int pageSize = getPageSize(InterfaceMgr.textFieldheight);
            displayLeaderboard(m_currentTopRow + (pageSize*3));
        }

        void goUp()
        {
            int pageSize = getPageSize(InterfaceMgr.textFieldheight);
            displayLeaderboard(m_currentTopRow - (pageSize * 3));
        }

        /// <summary>
        /// Until Loaded is set, each update asks whether the category is populated and draws at the
        /// current top row once it is. displayLeaderboard clears Loaded again on a missing row,
        /// which restarts this polling.
        /// </summary>
        public override void unityOverridableUpdate(Point parentLocation)
        {


            if (Loaded != true)
            {
                if (GameEngine.Instance.World.isLeaderboardCategoryPopulated(m_category) == true)
                {
                    Loaded = true;
                    displayLeaderboard(m_currentTopRow);
                }
            }

           

        }

        void displayLeaderboard(int topRow)
        {
            this.ClearContent();
            int pageSize = getPageSize(InterfaceMgr.textFieldheight);
            this.SetTitle(StatsPanel.getCategoryDescription(m_category));
            int maxEntries = GameEngine.Instance.World.getMaxLeaderboardEntries(m_category);
            // The top row is clamped to the range 1 to maxEntries − pageSize + 1, and 1 wins if
            // there are fewer entries than a page. For example, with pageSize 10, 200 entries and
            // a request for 195, the top row becomes 191.
            m_currentTopRow = Math.Max(1, Math.Min(topRow, maxEntries - pageSize+1));
            // The window runs from one page above the top row up to, but not including, two pages
            // below it. For top 191 and pageSize 10, i starts at 181 and endIndex falls from 211
            // to 201, so rows 181 to 200 are shown.
            int i = m_currentTopRow - pageSize;
            int endIndex = m_currentTopRow + pageSize+ pageSize;
            bool startHit = false;
            bool endHit = false;
            if (endIndex > maxEntries + 1)
            {
                endIndex = maxEntries + 1;
                endHit = true;
            }
            if (i < 1)
            {
                startHit = true;
                i = 1;
            }
            UniversalDebugLog.Log(i + " - " + endIndex + "(" + topRow + ")");
            // Without local world data the menu cannot format rows, so it returns to the world
            // screen and shows an alert before building any rows.
            if (GameEngine.Instance.LocalWorldData == null)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
                InterfaceMgr.Instance.showAlert(SK.Text("Touch_WorldLoadError", "Error: World has not finished loading"));
                return;
            }

            for (; i < endIndex; i++)
            {
                // Building stops at the first missing entry and clears Loaded, so polling redraws
                // the window once the category reports populated.
                LeaderBoardEntryData leaderEntry = GameEngine.Instance.World.getLeaderboardEntry(m_category, i ,i-endIndex);
                if(leaderEntry != null)
                {
                    LeaderboardItem lbItem = this.addLeaderboardEntry(leaderEntry);
                    
                }
                else
                {
                    this.Loaded = false;
                    break;
                }
            }


        }


        void clickPlayer()
        {
            CSDControl control = CustomSelfDrawPanel.StaticClickedControl;
            if (control != null)
            {
                // Data holds the entry ID set in addLeaderboardEntry, and that player's info
                // screen opens nested.
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_UserInfo(control.Data));
            }
        }


        void clickCategory()
        {
            CSDControl control = CustomSelfDrawPanel.StaticClickedControl;
            if (control != null)
            {
                // Data holds a category, so the menu is rebuilt for that category.
                PopulateMenu(control.Data);
            }
        }

        LeaderboardItem addLeaderboardEntry(LeaderBoardEntryData entry)
        {
            LeaderboardItem lbItem = new LeaderboardItem(entry, m_category, GameEngine.Instance.LocalWorldData);
            lbItem.Size = new Size(this.Width, InterfaceMgr.minButtonSize.Height);
            lbItem.Data = entry.entryID;
            lbItem.setClickDelegate(clickPlayer);
            this.addItem(lbItem, false);
            return lbItem;
        }


        /// <summary>
        /// An UP swipe pages up, and every other direction pages down.
        /// </summary>
        void onRelease(SwipeDirection direction)
        {

            if (direction == SwipeDirection.UP)
            {
                goUp();
            }
            else
            {
                goDown();
            }
           
        }


    }
}
