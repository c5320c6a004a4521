/*
 * Keeps the client's copy of server data about villages and players, and drives the display built
 * from it. Server callbacks fill a per-village rollover snapshot, a per-user cache, a
 * special-village cache, the login history and the last-attacker state. Shield images come from
 * ShieldFactory, and one static flag turns shield drawing off for good once rendering throws.
 * Ticket counters, filtered and sorted quest data, and user relationships are held in fields that
 * the getters read back. World history playback builds day-by-id tables in setPlaybackData, which
 * the playback methods then step through one day at a time based on elapsed wall-clock time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonTypes;
using System.Drawing;
using System.Drawing.Imaging;
using Stronghold.ShieldClient;
using AssetLoading;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

namespace Kingdoms
{	
    /// <summary>
    /// Stores the information about the world.  There are about 200,000 villages in a world, so new worlds come with a lot of information that needs
    /// to be downloaded.  This class takes care of downloading and sorting through that world information.  In general, the world data is stored in arrays.
    /// Povinces store cities for certain provinces, and information about which house that province's land belongs to.  Village storage is much more complicated.
    /// On the RI server, there were "chunk" provided that the client would download in background threads as the player moved around the world.
    /// Villages are not being stored this way in Kingdoms.
    /// </summary>
    public partial class WorldMap
    {
        /// <summary>
        /// Is shield rendering still working
        /// </summary>
        private static bool shieldsWorking = true;

        /// <summary>
        /// Handles the reply to a village/user info request and does nothing unless it succeeded.
        /// The village half and the user half are independent: either one runs only when its ID in
        /// the reply is zero or more.
        /// </summary>
        public void villageUserInfoCallback(RetrieveVillageUserInfo_ReturnType returnData)
        {
            if (returnData.Success)
            {
                if (returnData.villageID >= 0)
                {
                    // The rollover snapshot is stamped with local time. getParishPlagueLevel later
                    // reads plagueLevel from it.
                    VillageRolloverInfo info = new VillageRolloverInfo();
                    info.lastUpdateTime = DateTime.Now;
                    info.interdictionTime = returnData.interdictionDate;
                    info.vacationMode = returnData.vacationMode;
                    info.peaceTime = returnData.peaceTime;
                    info.villageID = returnData.villageID;
                    info.plagueLevel = returnData.plagueLevel;

                    villageList[returnData.villageID].rolloverInfo = info;
                    villageList[returnData.villageID].userID = returnData.userID;
                    villageList[returnData.villageID].villageTerrain = (short)returnData.mapType;
                    // villageInfo is a byte, so the building count is capped at 255. For example,
                    // 300 buildings store 255 and 42 buildings store 42.
                    if (returnData.numVillageBuildings >= 255)
                    {
                        villageList[returnData.villageID].villageInfo = (byte)255;
                    }
                    else
                    {
                        villageList[returnData.villageID].villageInfo = (byte)returnData.numVillageBuildings;
                    }

                    // The interdiction, peace and vacation values are also copied onto the village
                    // entry itself, so readers of either place see the same reply.
                    villageList[returnData.villageID].interdictionTime = returnData.interdictionDate;
                    villageList[returnData.villageID].peaceTime = returnData.peaceTime;
                    villageList[returnData.villageID].excommunicationTime = returnData.excommunicationTime;
                    villageList[returnData.villageID].vacationMode = returnData.vacationMode;
                }

                if (returnData.userID >= 0)
                {
                    // Built fresh on every reply and stored at the end under the user ID,
                    // replacing any earlier entry for that user.
                    CachedUserInfo cUserInfo = new CachedUserInfo();
                    cUserInfo.userID = returnData.userID;
                    cUserInfo.userName = returnData.userName;
                    cUserInfo.rank = returnData.userRank;
                    cUserInfo.numVillages = returnData.numVillages;
                    cUserInfo.numQuests = returnData.numQuests;
                    cUserInfo.completedQuests = returnData.completedQuests;
                    cUserInfo.points = returnData.points;
                    cUserInfo.standing = returnData.standing;
                    cUserInfo.factionID = returnData.factionID;
                    cUserInfo.lastUpdateTime = DateTime.Now;
                    if (cUserInfo.avatarData == null)
                    {
                        cUserInfo.avatarData = new AvatarContainer();
                    }
                    cUserInfo.avatarData.ImportFromData(returnData.avatarData);

                    // On an AI world, user IDs 1 to 4 get fixed avatars that override the server
                    // avatar imported just above. getWorldShield maps these same four IDs to
                    // negative AI shield IDs.
                    if (GameEngine.Instance.LocalWorldData.AIWorld)
                    {
                        switch (returnData.userID)
                        {
                            case 1:
                                cUserInfo.avatarData.ImportFromData(Avatar.getRatAvatar());
                                break;
                            case 2:
                                cUserInfo.avatarData.ImportFromData(Avatar.getSnakeAvatar());
                                break;
                            case 3:
                                cUserInfo.avatarData.ImportFromData(Avatar.getPigAvatar());
                                break;
                            case 4:
                                cUserInfo.avatarData.ImportFromData(Avatar.getWolfAvatar());
                                break;
                        }
                    }

                    if (cUserInfo.avatarBitmap != null)
                    {
                        cUserInfo.avatarBitmap.Dispose();
                    }

                    // The village list and the admin, moderator and stuff flags are copied only
                    // when the reply carries a village list. Otherwise they keep the new object's
                    // defaults.
                    if (returnData.villages != null)
                    {
                        cUserInfo.villages = returnData.villages.ToArray();
                        cUserInfo.admin = returnData.admin;
                        cUserInfo.moderator = returnData.moderator;
                        cUserInfo.stuff = returnData.stuff;
                    }

                    if (returnData.achievements != null)
                    {
                        cUserInfo.achievements = returnData.achievements;
                    }

                    // Keyed by user ID. getStoredUserInfo reads the entry back.
                    this.cachedUserInfo[returnData.userID] = cUserInfo;
                }
            }
        }

        /// <summary>
        /// Returns the entry written by villageUserInfoCallback for this user, cast back from the
        /// cache collection.
        /// </summary>
        public CachedUserInfo getStoredUserInfo(int userID)
        {
            return (CachedUserInfo)cachedUserInfo[userID];
        }

        /// <summary>
        /// Returns -1 for an ID outside villageList or for a village whose rollover info has not
        /// yet arrived. Otherwise returns the plague level from the last villageUserInfoCallback
        /// for that village.
        /// </summary>
        public int getParishPlagueLevel(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].rolloverInfo != null)
                {
                    return villageList[villageID].rolloverInfo.plagueLevel;
                }
            }
            return -1;
        }

#region SpecialVillageData

        /// <summary>
        /// Returns whatever is cached for the village, which can be null on the first call, and may
        /// also start a server refresh; callers get newer data by calling again after
        /// specialVillageInfoCallback has run. A negative village ID returns null with no request.
        /// </summary>
        public SpecialVillageCache getSpecialVillageData(int villageID, bool download)
        {
            SpecialVillageCache returnValue = null;

            if (villageID >= 0)
            {

                //see if we need a new request
                bool requestNewInfo = false;
                if (specialVillageCache[villageID] == null)
                {
                    requestNewInfo = true;
                }
                else
                {
                    returnValue = (SpecialVillageCache)specialVillageCache[villageID];

                    // An entry older than one minute still goes back to the caller on this call,
                    // but it also triggers a new request.
                    if ((DateTime.Now - returnValue.lastUpdate).TotalMinutes > 1)
                    {
                        requestNewInfo = true;
                    }

                    // Special values 101 to 199 carry a resource type as special minus 100, so 107
                    // means type 7. If the cached type no longer matches, or the village is
                    // outside that range, the entry is dropped and null is returned.
                    if (villageList[villageID].special > 100 && villageList[villageID].special <= 199)
                    {
                        int specialValue = villageList[villageID].special - 100;
                        if (specialValue != returnValue.resourceType)
                        {
                            specialVillageCache[villageID] = null;
                            returnValue = null;
                        }
                    }
                    else
                    {
                        specialVillageCache[villageID] = null;
                        returnValue = null;
                    }
                }

                // lastSpecialRequestSent holds the village whose reply is still pending, so
                // repeated polling of that village sends nothing until specialVillageInfoCallback
                // resets it to -1.
                if (requestNewInfo && lastSpecialRequestSent != villageID)
                {
                    bool uncheckedRequest = true;
                    // Even after the reply has come back, the same village is not asked for again
                    // within one minute of the last real request. This rate-limits a caller that
                    // keeps polling one village.
                    if (lastActualSpecialRequestSent == villageID)
                    {
                        if ((DateTime.Now - lastActualSpecialRequestTime).TotalMinutes < 1)
                        {
                            uncheckedRequest = false;
                        }
                    }
                    if (uncheckedRequest)
                    {
                        // Only villages whose special value is in the 101 to 199 range are ever
                        // requested.
                        if (villageList[villageID].special > 100 && villageList[villageID].special <= 199)
                        {
                            // request special info
                            RemoteServices.Instance.set_SpecialVillageInfo_UserCallBack(new RemoteServices.SpecialVillageInfo_UserCallBack(this.specialVillageInfoCallback));
                            // The callback is registered right before the request so that the
                            // reply is routed to specialVillageInfoCallback.
                            RemoteServices.Instance.SpecialVillageInfo(villageID);
                            lastSpecialRequestSent = villageID;
                            lastActualSpecialRequestSent = villageID;
                            lastActualSpecialRequestTime = DateTime.Now;
                        }
                    }
                }
            }

            return returnValue;
        }

        public void specialVillageInfoCallback(SpecialVillageInfo_ReturnType returnData)
        {
            // Clears the pending marker whatever the outcome, so a failed reply does not block
            // later requests to other villages.
            lastSpecialRequestSent = -1;
            if (returnData.Success && returnData.villageID >= 0)
            {
                // A successful reply replaces the village's entry with a new cache object holding
                // the resource type and level.
                SpecialVillageCache cache = new SpecialVillageCache();
                cache.resourceType = returnData.resourceType;
                cache.resourceLevel = returnData.resourceLevel;
                specialVillageCache[returnData.villageID] = cache;
            }
        }

#endregion

        /// <summary>
        /// Returns null until getLoginHistoryCallback has stored a list. While it is null, each
        /// call with request set sends another request.
        /// </summary>
        public List<LoginHistoryInfo> getLoginHistory(bool request)
        {
            if (loginHistory == null)
            {
                if (request)
                {
                    RemoteServices.Instance.set_GetLoginHistory_UserCallBack(new RemoteServices.GetLoginHistory_UserCallBack(getLoginHistoryCallback));
                    RemoteServices.Instance.GetLoginHistory();
                }
                return null;
            }

            return loginHistory;
        }

        public void getLoginHistoryCallback(GetLoginHistory_ReturnType returnData)
        {
            // A failed reply leaves loginHistory null, so the next getLoginHistory(true) call asks
            // again.
            if (returnData.Success)
            {
                loginHistory = returnData.history;
            }
        }

        public void registerWorldIdentifier(int worldID)
        {
            if (worldID != m_globalWorldID)
            {
                m_globalWorldID = worldID;
            }
        }

        public int GetGlobalWorldID()
        {
            return m_globalWorldID;
        }

        public void downloadPlayerShield(string md5, object callback)
        {

        }

        public void shieldDownloaded()
        {

        }
        /// <summary>
        /// wrapper over the one requiring bitmap size
        /// </summary>
        public UnityImage getPlayerShieldImage(int width, int height)
        {
            return getPlayerShieldImage(width, height, width, height);
        }

        /// <summary>
        /// for generating player shield textures
        /// </summary>
        /// <param name="bmapWidth">spec. the size sent to overlay in 'getTexture'</param>
        /// <param name="bmapHeight">spec. the size sent to overlay into in 'getTexture'</param>
        public UnityImage getPlayerShieldImage(int width, int height, int bmapWidth, int bmapHeight)
        {
            return null;
        }

        public string getPlayerShieldString()
        {
            return string.Empty;
        }

        /// <summary>
        /// downloads the world (not player) shields if needed.  This sets off an async download so not immediately ready.
        /// </summary>
        public void downloadWorldShields(int worldID)
        {
            // Remembered so that getWorldShield looks up the factory for this world when drawing
            // other players' shields.
            activeShieldsWorldID = worldID;

			ShieldFactory guildShieldFactory = null, worldFactory = null;

			worldFactory = ShieldFactory.GetWorldFactory(worldID);

			if (worldFactory != null)
			{
				guildShieldFactory = worldFactory;
				// The TimeSpan is one hour. If the factory's world shields were fetched within
				// that hour, they are marked available and the image cache is cleared, with no
				// download.
				if (!guildShieldFactory.WorldsRequireRefresh(new TimeSpan(1, 0, 0)))
				{
					worldShieldsAvailable = true;
					clearShieldCache();
					return;
				}
				else
				{
					// Shields older than an hour are cleared from the existing factory and
					// downloaded again below.
					guildShieldFactory.clearWorld();
				}
			}
			else
			{
				// No factory exists yet for this world, so a new one is registered in worldShields
				// under the world ID before downloading.
				guildShieldFactory = new ShieldFactory();
				worldShields[worldID] = guildShieldFactory;
			}

            // Shields are marked unavailable and cached images dropped before the async download
            // starts. worldShieldsDownloaded restores availability when it finishes.
            worldShieldsAvailable = false;
            clearShieldCache();
            guildShieldFactory.downloadWorldShieldsAsync(worldID, new ShieldFactory.AsyncDelegate(this.worldShieldsDownloaded));
		}

        private void worldShieldsDownloaded()
        {
            // Completion callback of the async download. The cache is cleared so images drawn
            // while shields were missing are rendered again.
            worldShieldsAvailable = true;
            clearShieldCache();
        }

		public bool isWorldShieldAvailable(int playerID)
		{
            return false;
		}

        /// <summary>
        /// Get a world shield from its player ID
        /// </summary>
        public AssetLoading.ShieldImage getWorldShieldOrBlank(int playerID, int width, int height)
        {
            return getWorldShieldOrBlank(playerID, width, height, width, height);
        }

        /// <summary>
        /// Never returns null: when shield drawing is off, a lookup throws, or no shield is found,
        /// the blank shield is returned instead.
        /// </summary>
        public AssetLoading.ShieldImage getWorldShieldOrBlank(int playerID, int width, int height, int bmpwidth, int bmpheight)
        {
            //this sections sets a default shield...
            if (blankShield == null)
            {
                // The blank shield is rendered once, at the sizes given on the first call, and
                // that same image is returned for every later size.
                Shield temp = new Shield(Stronghold.ShieldClient.constants.GetEmptyShield());
                blankShield = ShieldImage.GetShieldImage(width, height, -99, temp.Render(width, height, bmpwidth, bmpheight));
            }

			// shieldsWorking is static, so once any rendering failure clears it, every instance
			// returns the blank shield. Nothing in this file sets it back to true.
			if (!shieldsWorking)
			{
				return blankShield;
			}

            // Any exception from getWorldShield turns shield drawing off for all later calls, not
            // just this one.
            try
            {
                ShieldImage si = this.getWorldShield(playerID, width, height, bmpwidth, bmpheight);
                if (si != null)
                {
                    return si;
                }
            }
            catch (Exception)
            {
                UniversalDebugLog.Log("shield drawing doesn't work");
                shieldsWorking = false;
            }
            return blankShield;
        }

        public AssetLoading.ShieldImage getWorldShield(int playerID, int width, int height)
        {
            return getWorldShield(playerID, width, height, width, height);
        }

        /// <summary>
        /// Get a world shield from its player ID, with a specified width and height
        /// </summary>
        public AssetLoading.ShieldImage getWorldShield(int playerID, int width, int height, int bmapWidth, int bmapHeight)
        {
            // Marks which branch was reached, so the error log can show it: 0 before a branch, 1
            // to 3 inside the own-player branch, 5 inside the world-factory branch.
            int testCode = 0;
			if (!shieldsWorking)
			{
				return null;
			}
            try
            {
                // On an AI world, player IDs 1 to 4 are mapped to -1 to -4 so they take the AI
                // shield branch below. For example, player 3 becomes -3.
                if (GameEngine.Instance.LocalWorldData.AIWorld)
                {
                    switch (playerID)
                    {
                        case 1:
                            playerID = -1;
                            break;
                        case 2:
                            playerID = -2;
                            break;
                        case 3:
                            playerID = -3;
                            break;
                        case 4:
                            playerID = -4;
                            break;
                    }
                }

                // Negative IDs are AI players, and their shields come from the factory's fixed AI
                // set rather than any downloaded world.
                if (playerID < 0)
                {
                    Stronghold.ShieldClient.Shield retrieveSettedShield = Stronghold.ShieldClient.ShieldFactory.GetAIShield(playerID);
                    // When the bitmap size differs from the shield size, the shield is rendered
                    // with padding into the larger bitmap. Otherwise it is padded at the shield's
                    // own size.
                    if (width != bmapWidth)
                    {
                        return ShieldImage.GetShieldImage(width, height, playerID, retrieveSettedShield.RenderWithPadding(width, height, bmapWidth, bmapHeight));
                    }

                    return ShieldImage.GetShieldImage(width, height, playerID, retrieveSettedShield.RenderWithPadding(width, height));
                }
                else if (playerID == RemoteServices.Instance.UserID)
                {
                    // The local player's shield comes from ShieldFactory.PlayerShield rather than
                    // the world download.
                    testCode = 1;
                    if (width != bmapWidth)
                    {
                        testCode = 2;
                        return ShieldImage.GetShieldImage(width, height, playerID, ShieldFactory.PlayerShield.RenderWithPadding(width, height, bmapWidth, bmapHeight));
                    }
                    testCode = 3;
                    return ShieldImage.GetShieldImage(width, height, playerID, ShieldFactory.PlayerShield.RenderWithPadding(width, height));
                }
                else
                {
                    testCode = 5;
                    // Uses the world set by downloadWorldShields. Returns null if that factory is
                    // missing, its world is not yet available, or it has no shield for this
                    // player.
                    ShieldFactory guildShieldFactory = ShieldFactory.GetWorldFactory(activeShieldsWorldID);
                    if (guildShieldFactory != null && guildShieldFactory.WorldAvailable)
                    {
                        Stronghold.ShieldClient.Shield retrieveSettedShield = guildShieldFactory.getWorldShield(playerID);

                        if (retrieveSettedShield != null)
                        {
                            if (width != bmapWidth)
                            {
                                return ShieldImage.GetShieldImage(width, height, playerID, retrieveSettedShield.RenderWithPadding(width, height, bmapWidth, bmapHeight));
                            }
                            return ShieldImage.GetShieldImage(width, height, playerID, retrieveSettedShield.RenderWithPadding(width, height));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure logs the branch marker, then turns shield drawing off for every
                // later call and returns null.
                UnityEngine.Debug.LogError("Shield fail at:" + testCode.ToString() + " " + e.Message);
                shieldsWorking = false;
                return null;
            }

            return null;
        }

        private UnityImage shieldOverlay(UnityImage sourceImage, int width, int height, int bmapWidth, int bmapHeight)
        {
            int overlayWidth = width;
            int overlayHeight = height;
            int offsetX = 0;
            int offsetY = 0;

            UnityImage overlay = null;
            if (width == 140 && height == 156)
            {
                overlayWidth = 158;
                overlayHeight = 175;
                offsetX = 8;
                offsetY = 9;
                overlay = GFXLibrary.shieldOverlay_144x160;
            }
            else if (width == 69 && height == 77)
            {
                overlayWidth = 81;
                overlayHeight = 88;
                offsetX = 4;
                offsetY = 5;
                overlay = GFXLibrary.shieldOverlay_70x78;
            }
            else if (width == 47 && height == 54)
            {
                overlayWidth = 55;
                overlayHeight = 61;
                offsetX = 3;
                offsetY = 3;
                overlay = GFXLibrary.shieldOverlay_56x64;

            }
            else if (width == 32 && height == 36)
            {
                overlayWidth = 37;
                overlayHeight = 41;
                offsetX = 2;
                offsetY = 2;
                overlay = GFXLibrary.shieldOverlay_32x36;
            }
            else if (width == 25 && height == 28)
            {
                overlayWidth = 30;
                overlayHeight = 32;
                offsetX = 2;
                offsetY = 2;
                overlay = GFXLibrary.shieldOverlay_25x28;
            }
            return sourceImage;

        }

        public System.Drawing.Image getDummyShield(int width, int height)
        {
            return getDummyShield(width, height, width, height);
        }


        public System.Drawing.Image getDummyShield(int width, int height, int bmapWidth, int bmapHeight)
        {
            return null;
        }


        public int getWorldShieldTexture(int playerID)
        {
            return getWorldShieldTexture(playerID, false);
        }

        public int getWorldShieldTexture(int playerID, bool force)
        {
            return -1;
        }

        /// <summary>
        /// remove the shields from the cache
        /// </summary>
        public void clearShieldCache()
        {
            // Clears the static ShieldImage cache. It is called whenever world shield availability
            // changes, so images rendered from the old state are not handed out again.
            ShieldImage.ClearCache();
        }

        public List<UserRelationship> UserRelations
        {
            get { return userRelations; }
            // A null assignment is ignored, so the list that setUserRelationship and
            // getUserRelationship iterate is never replaced by null through this setter.
            set
            {
                if (value != null)
                {
                    userRelations = value;
                }
            }
        }

        /// <summary>
        /// The sign of relationship decides the outcome: above zero marks friendly, below zero
        /// hostile, and zero removes the user's entry. A known user is updated in place; an unknown
        /// one is appended unless relationship is zero.
        /// </summary>
        public void setUserRelationship(int userID, int relationship, string username)
        {
            foreach (UserRelationship u in userRelations)
            {
                if (u.userID == userID)
                {
                    if (relationship == 0)
                    {
                        // The return right after Remove means the loop does not keep enumerating
                        // the list it has just changed.
                        userRelations.Remove(u);
                    }
                    else
                    {
                        u.friendly = (relationship > 0) ? true : false;
                    }
                    return;
                }
            }

            // Zero for a user with no entry changes nothing.
            if (relationship != 0)
            {
                UserRelationship newUserRelation = new UserRelationship();
                newUserRelation.userID = userID;
                newUserRelation.userName = username;
                newUserRelation.friendly = (relationship > 0) ? true : false;
                userRelations.Add(newUserRelation);
            }
        }

        /// <summary>
        /// Returns 1 for friendly, -1 for hostile, and 0 when the user has no entry. The first
        /// matching entry decides.
        /// </summary>
        public int getUserRelationship(int userID)
        {
            foreach (UserRelationship u in userRelations)
            {
                if (u.userID == userID)
                {
                    return (u.friendly) ? 1 : -1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Set the date of the last treasure castle attack
        /// </summary>
        public void setLastTreasureCastleAttackTime(DateTime lastTime)
        {
            m_lastTreasureCastleAttackTime = lastTime;
        }

        public DateTime getLastTreasureCastleAttackTime()
        {
            return m_lastTreasureCastleAttackTime;
        }

        /// <summary>
        /// set the number of tickets, for the type of treasure castle
        /// </summary>
        public void setTickets(int level, int number)
        {
            // Level -1 selects the quest ticket counter and levels 0 to 4 the five treasure
            // counters. Any other level is ignored.
            switch (level)
            {
                case (-1):
                    m_numQuestTickets = number;
                    break;
                case(0):
                    m_treasure1Tickets = number;
                    break;
                case(1):
                    m_treasure2Tickets = number;
                    break;
                case(2):
                    m_treasure3Tickets = number;
                    break;
                case(3):
                    m_treasure4Tickets = number;
                    break;
                case(4):
                    m_treasure5Tickets = number;
                    break;
                default:
                    break;
            }
        }

        public int getTickets(int level)
        {
            // Any unknown level reads as 0.
            switch (level)
            {
                case (-1):
                    return m_numQuestTickets;
                case (0):
                    return m_treasure1Tickets;
                case(1):
                    return m_treasure2Tickets;
                case(2):
                    return m_treasure3Tickets;
                case(3):
                    return m_treasure4Tickets;
                case(4):
                    return m_treasure5Tickets;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// add a certain amount of treasure of a specific type..
        /// </summary>
        public void addTickets(int level, int numberToUse)
        {
            // Adds without any upper limit. A negative amount lowers the counter.
            switch (level)
            {
                case(-1):
                    {
                        m_numQuestTickets += numberToUse;
                        break;
                    }
                case(0):
                    {
                        m_treasure1Tickets += numberToUse;
                        break;
                    }
                case (1):
                    {
                        m_treasure2Tickets += numberToUse;
                        break;
                    }
                case(2):
                    {
                        m_treasure3Tickets += numberToUse;
                        break;
                    }
                case(3):
                    {
                        m_treasure4Tickets += numberToUse;
                        break;
                    }
                case(4):
                    {
                        m_treasure5Tickets += numberToUse;
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// use up a certain amount of tickets of a specific type
        /// </summary>
        /// <param name="level">the level of treasure we're decreasing the # of</param>
        /// <param name="numberToUse">the amount to remove</param>
        public void useTickets(int level, int numberToUse)
        {
            // Subtracts without a lower bound. A counter at zero or below is no longer counted by
            // numWheelTypesAvailable.
            switch (level)
            {
                case(-1):
                    {
                        m_numQuestTickets -= numberToUse;
                        break;
                    }
                case(0):
                    {
                        m_treasure1Tickets -= numberToUse;
                        break;
                    }
                case (1):
                    {
                        m_treasure2Tickets -= numberToUse;
                        break;
                    }
                case(2):
                    {
                        m_treasure3Tickets -= numberToUse;
                        break;
                    }
                case(3):
                    {
                        m_treasure4Tickets -= numberToUse;
                        break;
                    }
                case(4):
                    {
                        m_treasure5Tickets -= numberToUse;
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// count the number of ticket types that we have any of
        /// tells you how many wheel options there should be
        /// </summary>
        public int numWheelTypesAvailable()
        {
            // Counts only counters above zero. For example, treasure1 at 2, treasure3 at 1 and
            // everything else at 0 gives 2.
            int numAvailable = 0;
            if (m_treasure1Tickets > 0)
                numAvailable++;
            if (m_treasure2Tickets > 0)
                numAvailable++;
            if (m_treasure3Tickets > 0)
                numAvailable++;
            if (m_treasure4Tickets > 0)
                numAvailable++;
            if (m_treasure5Tickets > 0)
                numAvailable++;
            if (m_numQuestTickets > 0)
                numAvailable++;
            return numAvailable;
        }

        /// <summary>
        /// checks the list of available (from the server via service call) vs. the list of completed.
        /// if any of the  available ones are in the completed list, then remove the from the available list....
        /// </summary>
        private List<int> removeDuplicateQuests(List<int> availableQuests)
        {
            // Needs m_newQuestData to be set already, and setNewQuestData assigns it before
            // calling here. Keeps the first occurrence of each ID in the original order and drops
            // completed IDs, repeats and the current quest.
            List<int> completedQuests = new List<int>();
            completedQuests.AddRange(m_newQuestData.completedQuests);

            // For example, available [5,3,5,7] with completed [7] and current quest 3 gives [5].
            List<int> returnList = new List<int>();
            //remove any quests in the available that are in the completed list...
            foreach (int questID in availableQuests)
            {
                //if the completed list doesn't contain the available quest, add to return list
                //if the quest has already been added, skip, if the quest is the current quest, skip
                if (!completedQuests.Contains(questID) && (!returnList.Contains(questID)) &&
                    m_newQuestData.questID != questID)
                    returnList.Add(questID);
            }
            return returnList;
        }

        /// <summary>
        /// this dataset comes with a full list of the available quests that the player can choose from...
        /// </summary>
        public void setNewQuestData(NewQuestsData data)
        {
            try
            {
                // A full replace happens when the new data carries an available list or nothing is
                // stored yet. Otherwise only the progress fields are merged in and the stored
                // available list is kept.
                if (data.availableQuests != null || m_newQuestData == null)
                {
                    m_newQuestData = data;
                    //remove all quests from the available quest that are in the completed list.
                    List<int> uniqueQuests = new List<int>();
                    uniqueQuests.AddRange(m_newQuestData.availableQuests);
                    uniqueQuests = removeDuplicateQuests(uniqueQuests);

                    // Sorts by NewQuests.questSortOrder. If looking up either ID throws, that pair
                    // is compared by raw quest ID instead.
                    uniqueQuests.Sort(
                        delegate(int first, int second)
                        {
                            try
                            {
                                int firstValue = NewQuests.questSortOrder[first];
                                int secondValue = NewQuests.questSortOrder[second];
                                return firstValue.CompareTo(secondValue);
                            }
                            catch (Exception)
                            {
                                return first.CompareTo(second);
                            }
                        });

                    // The filtered, sorted list replaces the one received from the server.
                    m_newQuestData.availableQuests = uniqueQuests.ToArray();   //remove the duplicates
                    //quests like harvester II etc... need their t.o's for more than the default 100 of each resource..
                }
                else
                {
                    m_newQuestData.completionState = data.completionState;
                    m_newQuestData.data = data.data;
                    m_newQuestData.questID = data.questID;
                    m_newQuestData.startingData = data.startingData;
                    m_newQuestData.startTime = data.startTime;
                    m_newQuestData.totalCompleted = data.totalCompleted;
                }
                // For the listed quest IDs, data is forced to 1000 on every update, overriding
                // whatever the server sent.
                switch(m_newQuestData.questID)
                {
                    case(4):// Wood Harvester II
                    case (16)://Ore Harvester II
                    case (34)://Stone Quarry II
                    case (48)://Cotton Farm II
                    case (64)://Thatch production II
                    case (84)://Straw Collection II
                    case (101)://Rain Collection II
                    case (122)://Iron Giant II
                        m_newQuestData.data = 1000;
                        break;
                    default:
                        break;

                }
                // A quest counts as ready to hand in when QuestsHelper reports it complete, or
                // when its ID is negative and nothing has been completed yet.
                QuestsHelper.questReadyToHandIn = QuestsHelper.isQuestComplete(m_newQuestData) || ((m_newQuestData.questID < 0) && (m_newQuestData.totalCompleted == 0));
                // The tab highlight is shown only while the quests screen is not already open.
                bool showHighlight = QuestsHelper.questReadyToHandIn && !(GameEngine.Instance.GameDisplayMode == GameEngine.GameDisplays.DISPLAY_QUESTS);
                InterfaceMgr.Instance.getMainTabBar().newQuestsCompleted(showHighlight);
            }
            catch (Exception)
            {
                // Any exception in the update is logged and swallowed. A full replace may already
                // have stored the new data before the failure.
                UniversalDebugLog.Log("setNewQuestData had an error");
            }
        }

        //gets all the data pertaining to the new quest system.
        public NewQuestsData getNewQuestData() { return m_newQuestData; }

        /// <summary>
        /// gets all the available quest from the dataset
        /// </summary>
        public int[] getNewQuestList()
        {
            // Null until setNewQuestData has stored data.
            if (m_newQuestData != null)
            {
                return m_newQuestData.availableQuests;
            }
            return null;
        }

        /// <summary>
        /// request the last attacker info from the server
        /// </summary>
        public void updateLastAttackerInfo()
        {
            //Prevent this call from running before the last one has complete.
            //This was causing the 3 requests at time issue and only 1 reply bug.
            if (inUpdateLastAttackerInfo)
            {
                // The flag is set before the request and cleared only by getLastAttackerCallback,
                // whether or not the reply succeeded.
                return;
            }
            inUpdateLastAttackerInfo = true;
            RemoteServices.Instance.set_GetLastAttacker_UserCallBack(new RemoteServices.GetLastAttacker_UserCallBack(getLastAttackerCallback));
            RemoteServices.Instance.GetLastAttacker();
        }

        /// <summary>
        /// update the last attacker info, and show the matching screen
        /// </summary>
        public void getLastAttackerCallback(GetLastAttacker_ReturnType returnData)
        {
            if (returnData.Success)
            {
                // On success the attacker info is stored, then the screen changes. A returning
                // player is shown the village-lost screen and a new player the village picker.
                lastAttacker = returnData.lastAttacker;
                newPlayer = returnData.newPlayer;
                lastAttackerLastUpdate = DateTime.Now;

                if (!newPlayer)
                {
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(
                        new ScreenState_VillageLost(0));
                }
                else
                {
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(
                        new ScreenState_PickVillage());
                }
            }
            // Cleared after every reply so updateLastAttackerInfo can send again.
            inUpdateLastAttackerInfo = false;
        }

#region Playback

        /// <summary>
        /// base number of milliseconds per playback day
        /// </summary>
        private const double MAX_PLAYBACK_MS = 500.0;

        /// <summary>
        /// set the house history by county and the total number of playback days for the playback
        /// </summary>
        public void setPlaybackData(List<WorldHouseHistoryItem> items, DateTime startDate)
        {
            // A null list leaves any earlier playback data as it was.
            if (items == null)
            {
                return;
            }

            // Every playback table in this method is indexed first by day (relative to
            // playbackBasedDay) and then by country or province ID.
            playbackItems = items;

            int maxCountryID = 0;
            int maxProvinceID = 0;
            // Days from startDate to the current server time, counting the partial day. For
            // example, 30.6 days elapsed gives 31.
            TimeSpan t = VillageMap.getCurrentServerTime() - startDate;
            int maxDays = (int)t.TotalDays + 1;
            int minDays = 10000000;
            foreach (WorldHouseHistoryItem h in items)
            {
                if (h.countryID > maxCountryID)
                {
                    maxCountryID = h.countryID;
                }
                if (h.provinceID > maxProvinceID)
                {
                    maxProvinceID = h.provinceID;
                }

                // Fractional days are truncated, so an item 12.9 days after startDate falls on day
                // 12.
                int day = (int)(h.date - startDate).TotalDays;
                if (day < minDays)
                {
                    minDays = day;
                }
            }

            // Playback begins 20 days before the earliest item, but never before startDate. For
            // example, earliest day 50 gives base 30, and earliest day 12 gives base 0.
            if (minDays < 20)
            {
                minDays = 0;
            }
            else
            {
                minDays -= 20;
            }

            // With no items minDays would keep its large starting value, so it is reset so the
            // whole range from startDate is used.
            if (items.Count == 0)
            {
                minDays = 0;
            }

            // For example, maxDays 31 with base 0 gives 31 rows, and maxDays 80 with base 30 gives
            // 50.
            playbackTotalDays = maxDays - minDays;

            // A range of zero or fewer days, or more than 100000, clears the items so
            // gotPlaybackData reports false.
            if (playbackTotalDays <= 0 || playbackTotalDays > 100000)
            {
                playbackTotalDays = 0;
                playbackItems = null;
                return;
            }

            // A cell left at 0 means no house was recorded for that id on that day. maxCountryID
            // and maxProvinceID start at 0, so each table has at least one column.
            playbackCountriesData = new int[playbackTotalDays, maxCountryID + 1];
            playbackProvincesData = new int[playbackTotalDays, maxProvinceID + 1];
            playbackBasedDay = minDays;

            foreach (WorldHouseHistoryItem h in items)
            {
                // The row is the item's day minus the base. A later item for the same day and id
                // overwrites an earlier one.
                int day = (int)(h.date - startDate).TotalDays - minDays;
                // A negative country or province ID is left out of that table.
                if (h.countryID >= 0)
                {
                    playbackCountriesData[day, h.countryID] = h.houseID;
                }
                if (h.provinceID >= 0)
                {
                    playbackProvincesData[day, h.provinceID] = h.houseID;
                }
            }

            // Kept as column counts for the bounds checks in the playback lookups.
            playbackMaxCountries = maxCountryID + 1;
            playbackMaxProvinces = maxProvinceID + 1;
        }

        private int getPlaybackCountryHouse(int day, int countryID)
        {
            // Outside the stored days, or for an id beyond the table, 0 is returned, the same as
            // no house.
            if (day >= 0 && day < playbackTotalDays && countryID < playbackMaxCountries)
            {
                return playbackCountriesData[day, countryID];
            }
            return 0;
        }

        private int getPlaybackProvinceHouse(int day, int provinceID)
        {
            if (day >= 0 && day < playbackTotalDays && provinceID < playbackMaxProvinces)
            {
                return playbackProvincesData[day, provinceID];
            }
            return 0;
        }

        public bool gotPlaybackData()
        {
            // Depends only on playbackItems, which setPlaybackData sets and clearPlaybackData or a
            // rejected range clears.
            if (playbackItems == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// toggle between paused playback and playback
        /// </summary>
        public void togglePlaybackPause()
        {
            playbackPaused = !playbackPaused;
            if (!playbackPaused)
            {
                // On resume the last update time is reset, so time spent paused is not counted as
                // playback progress.
                playbackLastUpdateTime = DateTime.Now;
            }
        }

        public void playbackCountries()
        {
            if (gotPlaybackData())
            {
                // Switches to main tab 0, zooms all the way out and shows the playback bar before
                // restarting from day 0.
                InterfaceMgr.Instance.getMainTabBar().changeTab(0);
                GameEngine.Instance.mainTabChange(0);
                GameEngine.Instance.World.zoomOutMax();
                InterfaceMgr.Instance.togglePlaybackBarDXActive(true);

                playingCountries = true;
                playingProvinces = false;
                playbackDay = 0;
                lastSetPlaybackDay = 0;
                playbackStartTime = DateTime.Now;
                playbackBaseTime = DateTime.Now;
                playbackFrameTime = DateTime.Now;
                playbackLastUpdateTime = DateTime.Now;
                playbackFrameFraction = 0;
                playbackPaused = false;

                // 500 ms per day equals MAX_PLAYBACK_MS, which matches a speed modifier of 1.
                playbackFrameMS = 500.0;
            }
        }

        public void playbackProvinces()
        {
            if (gotPlaybackData())
            {
                InterfaceMgr.Instance.getMainTabBar().changeTab(0);
                GameEngine.Instance.mainTabChange(0);
                GameEngine.Instance.World.zoomOutMax();
                InterfaceMgr.Instance.togglePlaybackBarDXActive(true);

                // The two playing flags are set as opposites, so only one kind of playback runs at
                // a time.
                playingCountries = false;
                playingProvinces = true;
                playbackDay = 0;
                lastSetPlaybackDay = 0;
                playbackStartTime = DateTime.Now;
                playbackBaseTime = DateTime.Now;
                playbackFrameTime = DateTime.Now;
                playbackLastUpdateTime = DateTime.Now;
                playbackFrameFraction = 0;
                playbackPaused = false;

                playbackFrameMS = 500.0;
            }
        }

        /// <summary>
        /// The day given here is relative to playbackBasedDay, whereas getPlaybackDay adds the base
        /// back. The fraction is reset, so a full frame must pass before the next step.
        /// </summary>
        public void setPlaybackDay(int day)
        {
            playbackBaseTime = DateTime.Now;
            playbackLastUpdateTime = DateTime.Now;
            lastSetPlaybackDay = day;
            playbackDay = day;
            playbackFrameFraction = 0;
        }

        /// <summary>
        /// Each call moves playback forward by elapsed time divided by the frame length, and
        /// advances at most one day per call.
        /// </summary>
        public void updatePlaybackDay()
        {
            if (playbackPaused)
            {
                return;
            }

            double dif = (DateTime.Now - playbackLastUpdateTime).TotalMilliseconds;

            // A gap longer than 1.9 frames (950 ms at 500 ms per day) is treated as a stall: the
            // clock resets and nothing advances.
            if (dif > playbackFrameMS * 1.9)
            {
                playbackLastUpdateTime = DateTime.Now;
                return;
            }

            // Playback stops advancing on the last stored day, playbackTotalDays minus 1.
            if (playbackDay < playbackTotalDays - 1)
            {
                // At 500 ms per day, two calls 300 ms apart give 0.6 and then 1.2. The second call
                // moves to the next day and keeps 0.2.
                playbackFrameFraction += dif / playbackFrameMS;
                if (playbackFrameFraction > 1.0)
                {
                    playbackFrameFraction -= 1.0;
                    playbackDay++;
                }
            }
            playbackLastUpdateTime = DateTime.Now;
        }

        public void changePlaybackSpeed(double modifier)
        {
            // The frame length shrinks as the modifier grows: modifier 2 gives 250 ms per day.
            // Re-setting the current day restarts timing from now and drops any partial frame.
            playbackFrameMS = MAX_PLAYBACK_MS / modifier;
            setPlaybackDay(playbackDay);
        }

        public double getPlaybackFrameTime()
        {
            return playbackFrameMS;
        }

        public void stopPlayback()
        {
            playingCountries = false;
            playingProvinces = false;
            InterfaceMgr.Instance.togglePlaybackBarDXActive(false);
        }

        public int getPlaybackDay()
        {
            if (playingCountries || playingProvinces)
            {
                // Returns the day counted from startDate rather than from the base. For example,
                // base 30 and playbackDay 5 give 35. Returns -1 when nothing is playing.
                return playbackDay + playbackBasedDay;
            }

            return -1;
        }

        public bool playbackActive()
        {
            return playingCountries || playingProvinces;
        }

        public void clearPlaybackData()
        {
            // Stops playback first, which hides the bar, then drops the items so gotPlaybackData
            // reports false.
            if (playbackActive())
            {
                stopPlayback();
            }
            playbackItems = null;
        }
#endregion

		/// <summary>
		/// Counts visible villages whose special value is 7. The full scan runs at most once every
		/// 30 seconds; calls in between return the stored count.
		/// </summary>
		public int countRatsCastles()
		{
			DateTime tstamp = DateTime.Now;
			if (nextRatsCalc < tstamp)
			{
				int ratsCount = 0;
				foreach (VillageData village in villageList)
				{
					if (village.special == 7 && village.visible)
					{
						ratsCount++;
					}
				}
				lastRatsValue = ratsCount;
				nextRatsCalc = DateTime.Now.AddSeconds(30);
				return ratsCount;
			}
			return lastRatsValue;
		}

		/// <summary>
		/// Same cached 30-second scan as countRatsCastles, for special value 9, with its own timer
		/// and stored value.
		/// </summary>
		public int countSnakesCastles()
		{
			DateTime tstamp = DateTime.Now;
			if (nextSnakesCalc < tstamp)
			{
				int snakesCount = 0;
				foreach (VillageData village in villageList)
				{
					if (village.special == 9 && village.visible)
					{
						snakesCount++;
					}
				}
				lastSnakesValue = snakesCount;
				nextSnakesCalc = DateTime.Now.AddSeconds(30);
				return snakesCount;
			}
			return lastSnakesValue;
		}

		/// <summary>
		/// Same cached 30-second scan, for special value 11, with its own timer.
		/// </summary>
		public int countPigsCastles()
		{
            DateTime tstamp = DateTime.Now;
            if (nextPigsCalc < tstamp)
			{
				int pigsCount = 0;
				foreach (VillageData village in villageList)
				{
					if (village.special == 11 && village.visible)
					{
						pigsCount++;
					}
				}
				lastPigsValue = pigsCount;
				nextPigsCalc = DateTime.Now.AddSeconds(30);
				return pigsCount;
			}
			return lastPigsValue;
		}

		/// <summary>
		/// Same cached 30-second scan, for special value 13, with its own timer.
		/// </summary>
		public int countWolfsCastles()
		{
            DateTime tstamp = DateTime.Now;
            if (nextWolfsCalc < tstamp)
			{
				int wolfsCount = 0;
				foreach (VillageData village in villageList)
				{
					if (village.special == 13 && village.visible)
					{
						wolfsCount++;
					}
				}
				lastWolfsValue = wolfsCount;
				nextWolfsCalc = DateTime.Now.AddSeconds(30);
				return wolfsCount;
			}
			return lastWolfsValue;
		}

        public int KillStreakCount
        {
            get 
            {
                // Once KillStreakTimer is earlier than the current server time, the streak reads
                // as 0. The stored count is left untouched.
                if (KillStreakTimer < VillageMap.getCurrentServerTime())
                {
                    return 0;
                }
                return m_KillStreakCount;
            }
            // Stores the count without changing KillStreakTimer, so a value set after the timer
            // has passed still reads as 0.
            set { m_KillStreakCount = value; }
        }
    }
}
