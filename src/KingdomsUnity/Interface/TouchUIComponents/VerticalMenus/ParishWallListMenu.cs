/*
 * Shows a parish's activity wall and chat channels in a touch side menu as rows with no click
 * action. populateMenu must run first: it resolves the parish from the village, stores both ids
 * and requests the front page, and the reply callback adds one row per wall entry. openGeneral
 * takes a channel id from the clicked control and requests parish chat, passing the newest cached
 * post time. chat_ReceiveParishTextCallback then caches the reply, adjusts checkTextUpdateTime and
 * displays the whole cached channel with flagged rows highlighted. openActivity returns to the
 * wall view by setting currentTab back to -1 and requesting the front page again.
 */
using Kingdoms;
using KingdomsUnity.Interface.Screens;
using CSD = Kingdoms.CustomSelfDrawPanel.CSDControl;
using CommonTypes;
using System;
using System.Collections.Generic;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    class ParishWallListMenu : TouchSideMenu
    {
        /// <summary>
        /// Set by populateMenu. Every later request uses these ids, so openGeneral and openActivity
        /// assume populateMenu has already run.
        /// </summary>
        private int m_parishID;
        private int m_villageID;
        /// <summary>
        /// Set to true by openGeneral when a chat request is sent and back to false as soon as its
        /// callback arrives.
        /// </summary>
        private bool inSend = false;
        private DateTime lastRequestTime = DateTime.MinValue;
        /// <summary>
        /// The chat callback adjusts this interval, in seconds: new text sets it to 10, then every
        /// reply adds 2, up to a cap of 40. Example: 5 becomes 7 after an empty reply, 10 becomes
        /// 12 when text arrives, and repeated empty replies step 12, 14 and so on up to 40.
        /// </summary>
        private int checkTextUpdateTime = 5;//seconds
        /// <summary>
        /// Holds the chat channel shown, from 0 to 5 as named by getChannelTitle, or -1 for the
        /// activity wall. The chat callback also uses it to pick which cached channel to display.
        /// </summary>
        int currentTab = -1;

        public ParishWallListMenu()
        {
        }

        /// <summary>
        /// Stores the parish and village before clearing the content. The wall rows arrive later
        /// through getParishFrontPageCallback, so the list stays empty until the server replies.
        /// </summary>
        public void populateMenu(int villageID)
        {
            m_parishID = GameEngine.Instance.World.getParishFromVillageID(villageID);
            m_villageID = villageID;
            ClearContent();

            SetTitle(SK.Text("TOUCH_Z_ParishActivity", "Parish Activity"));
            int chatHeight = InterfaceMgr.minButtonSize.Height + InterfaceMgr.border + InterfaceMgr.border; 
            
            // The callback is registered before each request so the reply reaches this menu's
            // handler. DateTime.MinValue is passed as the time argument.
            RemoteServices.Instance.set_GetParishFrontPageInfo_UserCallBack(new RemoteServices.GetParishFrontPageInfo_UserCallBack(getParishFrontPageCallback));
            RemoteServices.Instance.GetParishFrontPageInfo(m_villageID, DateTime.MinValue);
        }

        /// <summary>
        /// Maps a channel id to its localized title; ids outside 0 to 5 give an empty title.
        /// </summary>
        string getChannelTitle(int m_id)
        {
            string title = string.Empty;

            switch (m_id)
            {
                case 0:
                    title = SK.Text("ParishWallPanel_General", "General");
                    break;
                case 1:
                    title = SK.Text("ParishWallPanel_War", "War");
                    break;
                case 2:
                    title = SK.Text("ParishWallPanel_inn", "Inn");
                    break;
                case 3:
                    title = SK.Text("ParishWallPanel_Steward", "Steward");
                    break;
                case 4:
                    title = SK.Text("GENERIC_Parish", "Parish");
                    break;
                case 5:
                    title = SK.Text("MENU_Help", "Help");
                    break;
                default:
                    break;
            }
            return title;
        }

        void openGeneral()
        {
            CSD control = CustomSelfDrawPanel.StaticClickedControl; //This represents the item.
            if (null == control) { return; }
            // The clicked control's Data becomes the channel id, which the chat callback later
            // uses to select cached messages.
            currentTab = control.Data;
                                
            ClearContent();
            SetTitle(getChannelTitle(currentTab));
            inSend = true;
            RemoteServices.Instance.set_Chat_ReceiveParishText_UserCallBack(new RemoteServices.Chat_ReceiveParishText_UserCallBack(chat_ReceiveParishTextCallback));
            // The time argument is the newest post time the world cache holds for this parish,
            // looked up with the village's owned date.
            RemoteServices.Instance.Chat_ReceiveParishText(m_parishID, GameEngine.Instance.World.getParishChatNewestPostTime(m_parishID, GameEngine.Instance.Village.m_ownedDate));
        }

        /// <summary>
        /// Resets currentTab to -1, shows a Loading alert and repeats the front page request that
        /// populateMenu makes.
        /// </summary>
        void openActivity()
        {
            currentTab = -1;
            ClearContent();
            SetTitle(SK.Text("WALL_recent_activity", "Recent Activity"));
            InterfaceMgr.Instance.showAlert(SK.Text("Touch_Loading", "Loading") + "...");
            RemoteServices.Instance.set_GetParishFrontPageInfo_UserCallBack(new RemoteServices.GetParishFrontPageInfo_UserCallBack(getParishFrontPageCallback));
            RemoteServices.Instance.GetParishFrontPageInfo(m_villageID, DateTime.MinValue);
        }

        #region DataAccess
        /// <summary>
        /// Adds one row per wall entry in the order received. It does not clear the list itself, so
        /// both callers clear the content before sending the request. On failure, only an alert is
        /// shown.
        /// </summary>
        public void getParishFrontPageCallback(GetParishFrontPageInfo_ReturnType returnData)
        {
            if (returnData.Success)
            {
                foreach (WallInfo wallInfo in returnData.parishWallInfo)
                {
                    addItem(wallInfo);
                }
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Error", "Error") + ": Couldn't fetch wall posts...");
            }
        }

        public void chat_ReceiveParishTextCallback(Chat_ReceiveParishText_ReturnType returnData)
        {
            inSend = false;
            // Censoring runs before the Success check and rewrites each entry's text in place, so
            // the censored text is what gets cached.
            if (RemoteServices.Instance.UserOptions.profanityFilter && returnData.textList != null && returnData.textList.Count > 0)
            {
                foreach (Chat_TextEntry textEntry in returnData.textList)
                {
                    textEntry.text = GameEngine.Instance.censorString(textEntry.text);
                }
            }

            if (returnData.Success)
            {
                if (returnData.textList != null && returnData.textList.Count > 0)
                {
                    UniversalDebugLog.Log("adding results to cache");
                    checkTextUpdateTime = 10;
                    // Only a successful reply with at least one entry is merged into the world
                    // cache.
                    GameEngine.Instance.World.addParishChat(returnData.parishID, returnData.textList);
                }
            }
            // The increment also runs after the reset, so a reply with new text leaves the
            // interval at 12, not 10.
            checkTextUpdateTime += 2;
            if (checkTextUpdateTime >= 40)
                checkTextUpdateTime = 40;
            lastRequestTime = DateTime.Now;
            // The rows come from the whole cache for currentTab, so messages cached before this
            // reply are shown again alongside the new ones.
            List<Chat_TextEntry> textData = GameEngine.Instance.World.getParishChat(m_parishID, currentTab, GameEngine.Instance.Village.m_ownedDate);
            displayMessages(textData, returnData.unreadIDs);
        }

        /// <summary>
        /// Passes the server's unread ids to setReadIDs and compares each entry against the ids it
        /// returns. An entry whose textID appears among them gets false, any other entry gets true,
        /// and that flag becomes the row's highlight. Example: returned ids {5, -1, -1, -1, -1, -1}
        /// leave textID 5 unhighlighted and highlight textID 7.
        /// </summary>
        void displayMessages(List<Chat_TextEntry> textList, Int64[] unreadIDs)
        {
            // Update unread list.
            Int64[] readIDs = new Int64[6] { -1, -1, -1, -1, -1, -1 };

            // A null unread list is replaced by six -1 values, so setReadIDs receives an array
            // even when the server sends none.
            if (unreadIDs == null)
                unreadIDs = readIDs;

            int[] unreadIDs2 = GameEngine.Instance.World.setReadIDs(m_parishID, unreadIDs);

            // A null text list adds no rows.
            if (textList != null)
                foreach (Chat_TextEntry textData in textList)
                {
                    bool unreadChat = true;
                    foreach (long textid in unreadIDs2)
                    {
                        if (textData.textID == textid)
                        {
                            unreadChat = false;
                            break;
                        }
                    }
                    addItem(textData, unreadChat);
                }
        }
        #endregion

        #region List Update
        public void addItem(Chat_TextEntry textEntry, bool read)
        {
            // Chat rows get no click callback, and the flag passed in is set directly on
            // IsHighlighted.
            addMenuItem(GFXLibrary.tab_6_normal, textEntry.text, null).IsHighlighted = read;
        }

        /// <summary>
        /// Builds the row text from entryType. Most types map to a fixed localized phrase. Type 2
        /// appends the building name for data1. Type 51 appends the rank name for data1, with the
        /// second argument true when data2 is 0. Any unlisted entryType leaves the phrase empty.
        /// </summary>
        public void addItem(WallInfo wallInfo)
        {
            string text = string.Empty;
            int textType = -1;
            switch (wallInfo.entryType)
            {
                case 1:
                    text = SK.Text("ParishWallPanel_Donates_Goods", "Donates Goods");
                    textType = 2;
                    break;

                case 2:
                    text = SK.Text("ParishWallPanel_Upgrades", "Upgrades") + " : " + VillageBuildingsData.getBuildingName(wallInfo.data1);
                    break;

                case 10:
                    text = SK.Text("ParishWallPanel_Destroys_Bandit_Camp", "Destroys a Bandit Camp");
                    textType = 3;
                    break;

                case 11:
                    text = SK.Text("ParishWallPanel_Destroys_Wolf_Lair", "Destroys a Wolf Lair");
                    textType = 1;
                    break;

                case 12:
                    text = SK.Text("ParishWallPanel_Defeats_rat", "Defeats the Rat");
                    textType = 12;
                    break;

                case 13:
                    text = SK.Text("ParishWallPanel_Defeats_Snake", "Defeats the Snake");
                    textType = 12;
                    break;

                case 14:
                    text = SK.Text("ParishWallPanel_Defeats_Pig", "Defeats the Pig");
                    textType = 12;
                    break;

                case 15:
                    text = SK.Text("Defeats_Wolf", "Defeats the Wolf");
                    textType = 12;
                    break;

                case 16:
                    text = SK.Text("Defeats_Paladin", "Defeats Paladin's Castle");
                    textType = 14;
                    break;

                case 17:
                    text = SK.Text("Defeats_Paladin", "Defeats Paladin's Castle");
                    textType = 14;
                    break;
                case 18:
                    text = SK.Text("Defeats_Treasure_Castle", "Defeats a Treasure Castle");
                    textType = 15;
                    break;

                case 20:
                    text = SK.Text("ParishWallPanel_Attacks_Bandit_Camp", "Attacks a Bandit Camp");
                    textType = 3;
                    break;

                case 21:
                    text = SK.Text("ParishWallPanel_Attacks_Wolf_Lair", "Attacks a Wolf Lair");
                    textType = 1;
                    break;

                case 22:
                    text = SK.Text("ParishWallPanel_Attacks_Rat", "Attacks the Rat");
                    textType = 12;
                    break;

                case 23:
                    text = SK.Text("ParishWallPanel_Attacks_Snake", "Attacks the Snake");
                    textType = 12;
                    break;

                case 24:
                    text = SK.Text("ParishWallPanel_Attacks_Pig", "Attacks the Pig");
                    textType = 12;
                    break;

                case 25:
                    text = SK.Text("ParishWallPanel_Attacks_Wolf", "Attacks the Wolf");
                    textType = 12;
                    break;

                case 26:
                    text = SK.Text("ParishWallPanel_Attacks_Paladin", "Attacks Paladin's Castle");
                    textType = 14;
                    break;

                case 27:
                    text = SK.Text("ParishWallPanel_Attacks_Paladin", "Attacks Paladin's Castle");
                    textType = 14;
                    break;
                case 28:
                    text = SK.Text("ParishWallPanel__Treasure_Castle", "Attacks a Treasure Castle");
                    textType = 15;
                    break;

                case 30:
                    text = SK.Text("ParishWallPanel_Capture_Flag", "Captures a Flag");
                    textType = 4;
                    break;

                case 31:
                    text = SK.Text("ParishWallPanel_Taken_Flag", "Taken Flag");
                    textType = 5;
                    break;

                case 40:
                    text = SK.Text("ParishWallPanel_Blesses", "Blesses the Parish");
                    textType = 7;
                    break;

                case 42:
                    text = SK.Text("ParishWallPanel_Influences", "Influences Election");
                    textType = 7;
                    break;

                case 43:
                    text = SK.Text("ParishWallPanel_Inquisition", "Inquisitions the Parish");
                    textType = 7;
                    break;
                case 44:
                    text = SK.Text("ParishWallPanel_Heals", "Heals some disease in the parish");
                    textType = 7;
                    break;

                case 50:
                    text = SK.Text("ParishWallPanel_Joins_Parish", "Joins the Parish");
                    textType = 8;
                    break;

                case 52:
                    text = SK.Text("ParishWallPanel_Becomes_Steward", "Becomes Steward");
                    textType = 13;
                    break;

                case 53:
                    text = SK.Text("ParishWallPanel_Becomes_Sheriff", "Becomes Sheriff");
                    textType = 13;
                    break;

                case 54:
                    text = SK.Text("ParishWallPanel_Becomes_Governor", "Becomes Governor");
                    textType = 13;
                    break;

                case 55:
                    text = SK.Text("ParishWallPanel_Becomes_King", "Becomes King");
                    textType = 13;
                    break;
                case 51:
                    text = SK.Text("ParishWallPanel_Promotes_To", "Promotes To") + " : " + Rankings.getRankingName((int)wallInfo.data1, wallInfo.data2 == 0 ? true : false);
                    textType = 0;
                    break;
            }

            // Every wall row uses the same report image, whatever its entry type.
            AssetLoading.BaseImage image = GFXLibrary.mrhp_reports;

            // The username goes in front, followed by one space. Example: username user1 with
            // entry type 50 gives "user1 Joins the Parish", and an unlisted type gives "user1 "
            // alone.
            text = text.Insert(0, wallInfo.username + " ");
            string escapedText = text;
            addMenuItem(image, escapedText, null);
        }
        #endregion
    }
}
