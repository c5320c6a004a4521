/*
 * Holds the world map's zoom, pan, world-state, faction and leaderboard fields, and the small
 * helpers built on them. Setting WorldZoom clamps the zoom and derives m_worldScale, the pixels
 * per map unit. The drag methods turn pointer pixel moves into map-unit moves with that scale,
 * record the last step as momentum, and re-clamp the centre through centreMap. The pointer hit
 * tests convert between screen pixels and map units with the same centre, scale and half-screen
 * offset. Faction lookups read m_factionData and hide inactive entries, and YourFaction ties that
 * store to RemoteServices.Instance.UserFactionID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CommonTypes;
using DXGraphics;
using Stronghold.ShieldClient;
using UnityEngine;
using Color = System.Drawing.Color;

namespace Kingdoms
{
	/// <summary>
	/// The world map's fields and small members that the other pieces use but do not declare.
	/// </summary>
	public partial class WorldMap
	{
		#region Zoom

		/// <summary>
		/// Zoom runs from 0 (whole world) to ZOOM_MAX_VAL (closest). m_worldZoomInverted is its
		/// distance from ZOOM_MAX_VAL, and m_worldScale, the pixels per map unit, grows
		/// exponentially from the whole-world fit at zoom 0 to WORLD_SCALE_MAX.
		/// </summary>
		public double WorldZoom
		{
			// Reads back the clamped zoom that the setter stored as an inverse. The inverse is
			// held as a float, so the value returned can differ from the one set by float
			// rounding.
			get { return ZOOM_MAX_VAL - m_worldZoomInverted; }
			set
			{
				// Clamps the request into [ZOOM_MIN_VAL_NORMAL, ZOOM_MAX_VAL] before deriving
				// anything from it.
				double zoom = Math.Max(ZOOM_MIN_VAL_NORMAL, Math.Min(ZOOM_MAX_VAL, value));
				m_worldZoomInverted = (float)(ZOOM_MAX_VAL - zoom);
				// Fallback used while the map width or screen width is still zero or below, so the
				// scale never comes from a division by zero.
				double minScale = WORLD_SCALE_MAX / 32.0;
				if (worldMapWidth > 0 && m_screenWidth > 0)
				{
					// Scale at which the whole map width fits the screen, capped at
					// WORLD_SCALE_MAX so the low end never exceeds the high end. For example, a
					// 1280 px screen over a 640-unit map gives 2 px per unit.
					minScale = Math.Min(WORLD_SCALE_MAX, (double)m_screenWidth / worldMapWidth);
				}
				// Geometric interpolation: zoom 0 gives minScale and ZOOM_MAX_VAL gives
				// WORLD_SCALE_MAX, and equal zoom steps multiply the scale by equal factors. With
				// minScale 2 and a maximum of 32, half of ZOOM_MAX_VAL gives 2 × 16^0.5 = 8.
				m_worldScale = minScale * Math.Pow(WORLD_SCALE_MAX / minScale, zoom / ZOOM_MAX_VAL);
				// Stores the zoom in thousandths, the same unit as zoomMin and zoomMax, so a zoom
				// of 2.5 becomes 2500.
				zoomCurrent = (int)(zoom * 1000.0);
			}
		}

		/// <summary>
		/// Read-only here. Assign WorldZoom to change the scale, since the setter is what
		/// recomputes it.
		/// </summary>
		public double WorldScale
		{
			get { return m_worldScale; }
		}

		/// <summary>
		/// Matches the setter's fallback, so the scale is usable before the first WorldZoom
		/// assignment.
		/// </summary>
		double m_worldScale = WORLD_SCALE_MAX / 32.0;
		int zoomCurrent = 0;
		/// <summary>
		/// Zoom bounds in thousandths, comparable with zoomCurrent.
		/// </summary>
		int zoomMin = (int)(ZOOM_MIN_VAL_NORMAL * 1000);
		int zoomMax = ZOOM_MAX_VAL * 1000;
		int m_zoomStage = -1;
		float dampen = 5.0f;
		float zoomDampen = 5.0f;

		/// <summary>
		/// The map fills the screen.
		/// </summary>
		public WorldMap()
		{
			// The default zoom callback writes straight through WorldZoom, so a zoom change goes
			// through the same clamping and scale derivation.
			worldZoomCallback = applyWorldZoom;
			// The screen size is read once, at construction. WorldZoom's fit scale, centreMap and
			// the pointer conversions all use these stored values.
			m_screenWidth = Program.mySettings.ScreenWidth;
			m_screenHeight = Program.mySettings.ScreenHeight;
			resetLeaderboards();
		}

		/// <summary>
		/// Applies a zoom that changeZoom has clamped, while no one else has registered a callback.
		/// </summary>
		void applyWorldZoom(double newWorldZoom, bool redraw)
		{
			// The redraw flag is not used here. The setter clamps the zoom and recomputes the
			// scale on its own.
			WorldZoom = newWorldZoom;
		}

		public bool DrawingArmyArrows;
		public bool GeographicalMap = false;
		public bool PoliticalMap = true;
		bool bLinelessMap = false;

		#endregion

		#region Dragging

		/// <summary>
		/// Pointer position of the previous drag step. Each dragMap call measures only the movement
		/// since this point.
		/// </summary>
		System.Drawing.Point m_dragLastPos;

		public void startDrag(System.Drawing.Point mousePos)
		{
			// Sets the baseline to the press point and clears glide left over from an earlier
			// drag, so the first step moves only by the new pointer movement.
			m_dragLastPos = mousePos;
			clearMomentum();
		}

		/// <summary>
		/// Moves the map with the pointer: the map point under the pointer stays under it.
		/// </summary>
		public void dragMap(System.Drawing.Point mousePos)
		{
			// Moves first, then updates the baseline, so the next step measures only new movement.
			dragMapRelative(m_dragLastPos, mousePos);
			m_dragLastPos = mousePos;
		}

		public void dragMapRelative(System.Drawing.Point from, System.Drawing.Point to)
		{
			// Without a positive scale the pixel-to-unit division is meaningless, so the map stays
			// put.
			if (m_worldScale <= 0)
			{
				return;
			}
			// Pixel deltas become map units with the sign reversed. A pointer moving 40 px right
			// at scale 8 gives dx = -5, so the centre moves 5 units left and the map content
			// follows the pointer.
			double dx = (from.X - to.X) / m_worldScale;
			double dy = (from.Y - to.Y) / m_worldScale;
			// Momentum keeps only the latest step's map-unit delta, overwriting earlier steps.
			momentum = new Vector2((float)dx, (float)dy);
			moveMap(dx, dy);
		}

		/// <summary>
		/// Leaves momentum as the last dragMapRelative step set it.
		/// </summary>
		public void stopDrag()
		{
		}

		public void moveMap(double dx, double dy)
		{
			// The centre is kept in map units, not pixels.
			m_screenCentreX += dx;
			m_screenCentreY += dy;
			// Clamping would pull a running camera motion off its target.
			if (CamMotion == null)
			{
				// Keeps a half screen of map inside the view on every side where the map is large
				// enough.
				centreMap(false);
			}
		}

		public void clearMomentum()
		{
			// Stops both the pan glide and the zoom glide.
			momentum = Vector2.zero;
			zoomMomentum = 0.0f;
		}

		/// <summary>
		/// Keeps the screen centre on the map. With allowOutside the centre may sit anywhere on the
		/// map; otherwise it is kept half a screen in from the edges where the map is that large.
		/// </summary>
		public void centreMap(bool allowOutside)
		{
			// Until the map size and scale are known there is nothing to clamp against, so the
			// centre is left unchanged.
			if (worldMapWidth <= 0 || worldMapHeight <= 0 || m_worldScale <= 0)
			{
				return;
			}
			// Half the screen in map units. 1280 px at scale 4 gives 160 units; with allowOutside
			// the margin is 0.
			double halfW = allowOutside ? 0 : m_screenWidth / 2.0 / m_worldScale;
			double halfH = allowOutside ? 0 : m_screenHeight / 2.0 / m_worldScale;
			// When the view is at least as wide as the map, the map is centred. For example, halfW
			// 160 on a 300-unit map gives 320 ≥ 300, so the centre is set to 150.
			if (halfW * 2 >= worldMapWidth)
			{
				m_screenCentreX = worldMapWidth / 2.0;
			}
			else
			{
				// Otherwise the centre is clamped into [halfW, width − halfW]. With allowOutside
				// that range is the whole map, [0, width].
				m_screenCentreX = Math.Max(halfW, Math.Min(worldMapWidth - halfW, m_screenCentreX));
			}
			if (halfH * 2 >= worldMapHeight)
			{
				m_screenCentreY = worldMapHeight / 2.0;
			}
			else
			{
				m_screenCentreY = Math.Max(halfH, Math.Min(worldMapHeight - halfH, m_screenCentreY));
			}
		}

		#endregion

		#region World state

		public int LastClickedVillage = -1;
		int m_globalWorldID = -1;
		string mapDataFilename = "";
		bool m_downloadedDataSafely = false;
		int threadDelaySize = 10;
		/// <summary>
		/// DateTime.MinValue marks a time not yet set. Any comparison with server time treats it as
		/// long past.
		/// </summary>
		public DateTime m_worldStartDate = DateTime.MinValue;
		public string lastAttacker = "";
		public DateTime lastAttackerLastUpdate = DateTime.MinValue;
		public DateTime LastUpdatedCrowns = DateTime.MinValue;
		public long tutorialArmyID = -1;
		public int aiWorldGloryWinLevel = 0;
		public List<int> aiWorldSpecialVillages = new List<int>();
		public List<int> pendingPrizes = new List<int>();
		bool inviteSystemNotImplemented = false;
		int numVacationsAvailable = 0;
		DateTime KillStreakTimer = DateTime.MinValue;
		DateTime wolfsRevengeEnd = DateTime.MinValue;
		DateTime nextRatsCalc = DateTime.MinValue;
		DateTime nextSnakesCalc = DateTime.MinValue;
		DateTime nextPigsCalc = DateTime.MinValue;
		DateTime nextWolfsCalc = DateTime.MinValue;
		int seaConditionsDay = -1;
		int seaConditionsEarly = 0;
		int seaConditionsLate = 0;
		DateTime m_lastTreasureCastleAttackTime = DateTime.MinValue;
		List<UserRelationship> userRelations = new List<UserRelationship>();
		List<CounterSpyInfo> counterSpyInfo;
		FreeCardsData freeCardInfo;

		public bool FirstAgeWorld
		{
			// The six later-age flags are set independently, so several can be true at once. This
			// is true only when all six are false.
			get { return !secondAgeWorld && !thirdAgeWorld && !fourthAgeWorld && !fifthAgeWorld && !sixthAgeWorld && !seventhAgeWorld; }
		}
		public bool SecondAgeWorld { get { return secondAgeWorld; } set { secondAgeWorld = value; } }
		public bool ThirdAgeWorld { get { return thirdAgeWorld; } set { thirdAgeWorld = value; } }
		public bool FourthAgeWorld { get { return fourthAgeWorld; } set { fourthAgeWorld = value; } }
		public bool FifthAgeWorld { get { return fifthAgeWorld; } set { fifthAgeWorld = value; } }
		public bool SixthAgeWorld { get { return sixthAgeWorld; } set { sixthAgeWorld = value; } }
		public bool SeventhAgeWorld { get { return seventhAgeWorld; } set { seventhAgeWorld = value; } }

		public bool isAccountPremium()
		{
			// Card data can be missing. It then counts as not premium rather than throwing.
			CardData cards = GameEngine.Instance.cardsManager.UserCardData;
			// Needs a positive premiumCard and an expiry strictly after the current server time,
			// so an expiry equal to now counts as lapsed.
			return cards != null && cards.premiumCard > 0 && cards.premiumCardExpiry > VillageMap.getCurrentServerTime();
		}

		public bool isAccount730Premium()
		{
			// A 7 or 30 day token is the only premium a player can hold in play.
			return isAccountPremium();
		}

		public bool isInWolfsRevenge()
		{
			// Strict comparison. With the MinValue default this is false until an end time is
			// stored.
			return wolfsRevengeEnd > VillageMap.getCurrentServerTime();
		}

		/// <summary>
		/// Lists the people counts for a tracker: at home of the total, then the time until the
		/// next one returns when any is away.
		/// </summary>
		public static string getPeopleStatusString(int atHome, int total, double[] times)
		{
			// Base text such as "3/5".
			string text = atHome.ToString() + "/" + total.ToString();
			// A return time is only looked for when someone is away and there are times to check.
			if (times != null && times.Length > 0 && atHome < total)
			{
				// Keeps the earliest time in the list: the next person back.
				double next = double.MaxValue;
				foreach (double t in times)
				{
					next = Math.Min(next, t);
				}
				// Times are in seconds on the DXTimer clock, and the remainder is truncated. For
				// example, next 1000.0 at 940,500 ms gives 59.5, shown as 59 seconds.
				int secs = (int)(next - DXTimer.GetCurrentMilliseconds() / 1000.0);
				// Times already past, or under a second away, add no countdown.
				if (secs > 0)
				{
					text += " " + VillageMap.createBuildTimeString(secs);
				}
			}
			return text;
		}

		#endregion

		#region Download positions

		/// <summary>
		/// Every stored position starts at -1 before a position is recorded.
		/// </summary>
		long storedVillageNamePos = -1;
		long storedVillageFactionsPos = -1;
		long storedRegionFactionsPos = -1;
		long storedCountyFactionsPos = -1;
		long storedProvinceFactionsPos = -1;
		long storedCountryFactionsPos = -1;
		long storedFactionChangesPos = -1;
		long storedParishFlagsPos = -1;
		long storedCountyFlagsPos = -1;
		long storedProvinceFlagsPos = -1;
		long storedCountryFlagsPos = -1;

		public long CurrentVillageFactionsPos
		{
			get { return storedVillageFactionsPos; }
		}

		DateTime lastPersonTime = DateTime.MinValue;
		DateTime lastTraderTime = DateTime.MinValue;
		DateTime lastTestAchievements = DateTime.MinValue;
		DateTime lastBuyPointClick = DateTime.MinValue;
		DateTime lastDoResearchClick = DateTime.MinValue;
		DateTime m_lastResearchCompleteRequestTime = DateTime.MinValue;
		DateTime m_lastResearchCompleteTimeMatch = DateTime.MinValue;
		int lastRetieveUserID = -1;
		DateTime lastRetieveUserTime = DateTime.MinValue;
		int lastRetieveVillageID = -1;
		DateTime lastRetieveVillageTime = DateTime.MinValue;
		int cached_retrieveUserID = -1;
		int cached_retrieveVillageID = -1;
		DateTime cached_retrieveVillageUserInfoDate = DateTime.MinValue;
		int lastSpecialRequestSent = -1;
		int lastActualSpecialRequestSent = -1;
		DateTime lastActualSpecialRequestTime = DateTime.MinValue;
		int m_userInfoShieldRolloverUserID = -1;

		#endregion

		#region Stored objects

		/// <summary>
		/// Sparse collections indexed by ID. An ID with no entry reads as null.
		/// </summary>
		SparseArray armyArray = new SparseArray();
		SparseArray reinforcementArray = new SparseArray();
		SparseArray traderArray = new SparseArray();
		SparseArray personArray = new SparseArray();
		SparseArray cachedUserInfo = new SparseArray();
		SparseArray specialVillageCache = new SparseArray();
		SparseArray m_factionData = new SparseArray();
		SparseArray m_parishChatLog = new SparseArray();
		SparseArray m_parishWallDonateDetails = new SparseArray();
		SparseArray QuestObjectivesSent = new SparseArray();
		/// <summary>
		/// Static, so the shields in this dictionary outlive any single WorldMap instance and are
		/// shared by all of them.
		/// </summary>
		static Dictionary<int, ShieldFactory> worldShields = new Dictionary<int, ShieldFactory>();
		int activeShieldsWorldID = -1;
		List<long> thisVillageArmies = new List<long>();
		List<long> rememberedExistingArmies = new List<long>();
		public List<ArmyRetrieveData> requestedReturnedArmyIDs = new List<ArmyRetrieveData>();
		long highestArmySeen = -1;
		long highestDownloadedArmy = -1;
		List<int> tradingVillageList = new List<int>();
		List<int> marketTradingVillageList = new List<int>();
		List<UserVillageData> m_userRelatedVillages = new List<UserVillageData>();
		VillageNameComparer villageNameComparer = new VillageNameComparer();
		ParishChatComparer parishChatComparer = new ParishChatComparer();
		List<int> tutorialQuestsObjectivesComplete = new List<int>();
		CommonTypes.QuestsAndTutorialInfo m_tutorialInfo = new CommonTypes.QuestsAndTutorialInfo();
		/// <summary>
		/// Starts as an empty array rather than null, so loops over it need no null check.
		/// </summary>
		ExclusionArea[] m_ExcludedAreas = new ExclusionArea[0];
		List<int> regionsToDraw = new List<int>();
		int visibleRegionListCurrentID = 0;
		int p_perFrame = 10;
		int t_perFrame = 10;
		public WorldMapFilter worldMapFilter = new WorldMapFilter();
		FactionData inactiveFaction = new FactionData();

		/// <summary>
		/// Returns the live collection itself, so callers see later changes and can change the
		/// stored armies.
		/// </summary>
		public SparseArray getArmyArray()
		{
			return armyArray;
		}

		public SparseArray getReinforcementsArray()
		{
			return reinforcementArray;
		}

		public LocalArmyData getReinforcement(long reinforcementID)
		{
			return GetReinformcementArmyByID(reinforcementID);
		}

		bool isArmyReallyReturning(long armyID)
		{
			// The indexer gives null for an unknown ID, and the cast lets that null through to the
			// check below.
			LocalArmyData army = (LocalArmyData)armyArray[armyID];
			// Counts as returning only when the army is alive and its home and target villages are
			// the same.
			return army != null && !army.dead && army.homeVillageID == army.targetVillageID;
		}

		public double[] getScoutTimes()
		{
			List<double> times = new List<double>();
			foreach (LocalArmyData army in armyArray)
			{
				// Keeps only the current user's living armies that carry scouts, in the order the
				// array enumerates them.
				if (army.numScouts > 0 && army.userID == RemoteServices.Instance.UserID && !army.dead)
				{
					times.Add(army.localEndTime);
				}
			}
			return times.ToArray();
		}

		public int countYourArmyScouts(int villageID)
		{
			int count = 0;
			foreach (LocalArmyData army in armyArray)
			{
				// Adds the scouts of every living army of the user that is based at this village.
				// Armies without scouts add 0.
				if (army.homeVillageID == villageID && army.userID == RemoteServices.Instance.UserID && !army.dead)
				{
					count += army.numScouts;
				}
			}
			return count;
		}

		/// <summary>
		/// Adds up the troops away from a village: those in its own armies, then those sent out
		/// from it as reinforcements.
		/// </summary>
		public void getTotalTroopsOutOfVillage(int villageID, out int peasants, out int archers, out int pikemen, out int swordsmen, out int catapults, out int captains,
			out int reinfPeasants, out int reinfArchers, out int reinfPikemen, out int reinfSwordsmen, out int reinfCatapults, out int reinfCaptains)
		{
			// Every out value is zeroed first, so all of them are assigned even when no army
			// matches.
			peasants = archers = pikemen = swordsmen = catapults = captains = 0;
			reinfPeasants = reinfArchers = reinfPikemen = reinfSwordsmen = reinfCatapults = reinfCaptains = 0;
			foreach (LocalArmyData army in armyArray)
			{
				if (army.homeVillageID == villageID && !army.dead && army.userID == RemoteServices.Instance.UserID)
				{
					peasants += army.numPeasants;
					archers += army.numArchers;
					pikemen += army.numPikemen;
					swordsmen += army.numSwordsmen;
					catapults += army.numCatapults;
					captains += army.numCaptains;
				}
			}
			// This pass does not filter by user: every living reinforcement from the village is
			// counted.
			foreach (LocalArmyData army in reinforcementArray)
			{
				if (army.homeVillageID == villageID && !army.dead)
				{
					reinfPeasants += army.numPeasants;
					reinfArchers += army.numArchers;
					reinfPikemen += army.numPikemen;
					reinfSwordsmen += army.numSwordsmen;
					reinfCatapults += army.numCatapults;
					reinfCaptains += army.numCaptains;
				}
			}
		}

		/// <summary>
		/// Picks the army icon nearest the pointer, within the same 1.5-unit radius as people and
		/// traders.
		/// </summary>
		long findNearestArmyFromScreenPos(System.Drawing.Point mousePos, ref double bestDist)
		{
			return findNearestArmyFromScreenPos(armyArray, mousePos, ref bestDist);
		}

		long findNearestReinforcementFromScreenPos(System.Drawing.Point mousePos, ref double bestDist)
		{
			return findNearestArmyFromScreenPos(reinforcementArray, mousePos, ref bestDist);
		}

		long findNearestArmyFromScreenPos(SparseArray armies, System.Drawing.Point mousePos, ref double bestDist)
		{
			// Inverse of the map-to-screen step at 452. A pointer 100 px right of the screen
			// centre at scale 4 lands 25 units right of m_screenCentreX.
			double mapX = (mousePos.X - m_screenWidth / 2.0) / m_worldScale + m_screenCentreX;
			double mapY = (mousePos.Y - m_screenHeight / 2.0) / m_worldScale + m_screenCentreY;
			long best = -1;
			// 2.25 is 1.5 squared, so the search radius is 1.5 map units. Squared distances are
			// compared, which avoids a square root.
			double bestDistSq = 2.25;
			foreach (LocalArmyData army in armies)
			{
				// Dead or hidden armies cannot be picked.
				if (army.dead || !army.visible)
				{
					continue;
				}
				double distSq = (army.displayX - mapX) * (army.displayX - mapX) + (army.displayY - mapY) * (army.displayY - mapY);
				// Strict comparison, so on a tie the army enumerated first wins.
				if (distSq < bestDistSq)
				{
					bestDistSq = distSq;
					best = army.armyID;
				}
			}
			// Reports the squared distance. The incoming bestDist is not read, and when nothing is
			// in range it comes back as 2.25 with -1 returned.
			bestDist = bestDistSq;
			return best;
		}

		/// <summary>
		/// True when the pointer is on the village's shield icon, drawn above and to the right of
		/// the village; withName also counts the name plate under the village.
		/// </summary>
		bool isOverVillageShield(int villageID, System.Drawing.Point mousePos, bool withName)
		{
			// An ID outside the loaded list, or with no entry, cannot be under the pointer.
			if (villageID < 0 || villageList == null || villageID >= villageList.Length || villageList[villageID] == null)
			{
				return false;
			}
			// Village position in screen pixels, relative to the screen centre.
			double sx = (villageList[villageID].x - m_screenCentreX) * m_worldScale + m_screenWidth / 2.0;
			double sy = (villageList[villageID].y - m_screenCentreY) * m_worldScale + m_screenHeight / 2.0;
			// The icon is one map unit across, so its pixel size grows with the zoom.
			double size = m_worldScale;
			// Box from the village point to size px right and size px up. At scale 8, a pointer 5
			// px right and 3 px up is inside it.
			if (mousePos.X >= sx && mousePos.X <= sx + size && mousePos.Y >= sy - size && mousePos.Y <= sy)
			{
				return true;
			}
			// Name plate: within 2×size px either side of the village point, and from the point
			// down to half a size below it.
			return withName && Math.Abs(mousePos.X - sx) <= size * 2 && mousePos.Y >= sy && mousePos.Y <= sy + size / 2;
		}

		bool isOnlyOverVillageShield(int villageID, System.Drawing.Point mousePos)
		{
			return isOverVillageShield(villageID, mousePos, false);
		}

		#endregion

		#region Factions and houses

		public FactionMemberData[] FactionMembers
		{
			get { return m_factionMembers; }
			set { m_factionMembers = value; }
		}

		Dictionary<int, FactionMemberData[]> m_factionMemberCache = new Dictionary<int, FactionMemberData[]>();

		/// <summary>
		/// Setting it (after a faction reply) makes that faction the player's own; null leaves none.
		/// </summary>
		public FactionData YourFaction
		{
			// getFaction returns null for a negative or inactive ID, so this is null when the
			// player has no faction.
			get { return getFaction(RemoteServices.Instance.UserFactionID); }
			set
			{
				// Stores the data before switching the ID. A null value sets the ID to -1 but
				// leaves any earlier entry in m_factionData.
				setFactionData(value);
				RemoteServices.Instance.UserFactionID = value == null ? -1 : value.factionID;
			}
		}

		public int YourHouse
		{
			get
			{
				FactionData faction = YourFaction;
				// House 0 stands for no faction.
				return faction == null ? 0 : faction.houseID;
			}
		}

		/// <summary>
		/// The faction member the player voted for as leader, or -1 before a vote.
		/// </summary>
		public int YourFactionVote = -1;

		public HouseData[] HouseInfo { get { return m_houseData; } set { m_houseData = value; } }
		public HouseVoteData HouseVoteInfo { get { return m_houseVoteData; } set { m_houseVoteData = value; } }
		public FactionInviteData[] FactionInvites { get { return m_factionInvites; } set { m_factionInvites = value; } }
		public List<FactionInviteData> FactionApplications { get { return m_factionApplications; } set { m_factionApplications = value; } }
		public int[] FactionAllies { get { return m_factionAllies; } set { m_factionAllies = value; } }
		public int[] FactionEnemies { get { return m_factionEnemies; } set { m_factionEnemies = value; } }
		public int[] HouseAllies { get { return m_houseAllies; } set { m_houseAllies = value; } }
		public int[] HouseEnemies { get { return m_houseEnemies; } set { m_houseEnemies = value; } }
		public int[] HouseGloryPoints { get { return m_gloryPoints; } set { m_gloryPoints = value; } }
		public GloryRoundData HouseGloryRoundData { get { return m_gloryRoundData; } set { m_gloryRoundData = value; } }

		public FactionData getFaction(int factionID)
		{
			// Negative IDs return null without a lookup.
			if (factionID < 0)
			{
				return null;
			}
			FactionData faction = (FactionData)m_factionData[factionID];
			// Inactive factions stay stored but are reported as absent.
			if (faction == null || !faction.active)
			{
				return null;
			}
			return faction;
		}

		public string getFactionName(int factionID)
		{
			FactionData faction = getFaction(factionID);
			// Unknown or inactive factions give an empty name, never null.
			return faction == null ? "" : faction.factionName;
		}

		public SparseArray getAllFactions()
		{
			// Builds a new collection on each call. The FactionData objects in it are the stored
			// ones, not copies.
			SparseArray factions = new SparseArray();
			foreach (FactionData faction in m_factionData)
			{
				if (faction.active)
				{
					factions[faction.factionID] = faction;
				}
			}
			return factions;
		}

		public void setFactionData(FactionData faction)
		{
			if (faction != null)
			{
				// Replaces any earlier entry with the same factionID. A null argument is ignored.
				m_factionData[faction.factionID] = faction;
			}
		}

		public FactionData[] getHouseFactions(int houseID)
		{
			// Order follows the enumeration order of m_factionData.
			List<FactionData> factions = new List<FactionData>();
			foreach (FactionData faction in m_factionData)
			{
				if (faction.active && faction.houseID == houseID)
				{
					factions.Add(faction);
				}
			}
			return factions.ToArray();
		}

		public int countHouseFactions(int houseID)
		{
			return getHouseFactions(houseID).Length;
		}

		public int countHouseMembers(int houseID)
		{
			int members = 0;
			foreach (FactionData faction in getHouseFactions(houseID))
			{
				// Sums each active house faction's own numMembers value.
				members += faction.numMembers;
			}
			return members;
		}

		/// <summary>
		/// The faction leading a house is the one its house rank puts first (houseRank 1).
		/// </summary>
		public FactionData getFactionLeadingHouse(int houseID)
		{
			foreach (FactionData faction in getHouseFactions(houseID))
			{
				// Returns the first faction with rank 1, or null when none has it.
				if (faction.houseRank == 1)
				{
					return faction;
				}
			}
			return null;
		}

		public FactionMemberData[] getFactionMemberData(int factionID, out bool isInCache)
		{
			FactionMemberData[] members;
			// isInCache tells a missing ID apart from a cached null. A missing ID returns null.
			isInCache = m_factionMemberCache.TryGetValue(factionID, out members);
			return members;
		}

		public void setFactionMemberData(int factionID, FactionMemberData[] members)
		{
			m_factionMemberCache[factionID] = members;
			// The player's own faction also refreshes m_factionMembers, which getYourFactionRank
			// reads.
			if (factionID == RemoteServices.Instance.UserFactionID)
			{
				m_factionMembers = members;
			}
		}

		/// <summary>
		/// The player's status in their own faction (FactionMemberData.STATUS_*), or -1.
		/// </summary>
		public int getYourFactionRank()
		{
			// Before the player's member list is loaded, or when the player is not in it, the rank
			// is -1.
			if (m_factionMembers != null)
			{
				foreach (FactionMemberData member in m_factionMembers)
				{
					if (member.userID == RemoteServices.Instance.UserID)
					{
						return member.status;
					}
				}
			}
			return -1;
		}

		public int getYourHouseRank()
		{
			FactionData faction = YourFaction;
			// -1 without a faction, unlike YourHouse, which gives 0.
			return faction == null ? -1 : faction.houseRank;
		}

		public void clearGloryHistory()
		{
			m_gloryRoundData = null;
		}

		#endregion

		#region Leaderboards

		/// <summary>
		/// Main boards use negative IDs and the sub-boards use 0 to 18, so the two sets never share
		/// an ID.
		/// </summary>
		const int LB_MAIN = -1;
		const int LB_FACTIONS = -2;
		const int LB_HOUSES = -3;
		const int LB_PARISHFLAGS = -4;
		const int LB_MAIN_RANK = -5;
		const int LB_MAIN_VILLAGES = -6;
		const int LB_SUB_PILLAGER = 0;
		const int LB_SUB_DEFENDER = 1;
		const int LB_SUB_RANSACK = 2;
		const int LB_SUB_WOLFSBANE = 3;
		const int LB_SUB_BANDITKILLER = 4;
		const int LB_SUB_AIKILLER = 5;
		const int LB_SUB_TRADER = 6;
		const int LB_SUB_FORAGER = 7;
		const int LB_SUB_STOCKPILER = 8;
		const int LB_SUB_FARMER = 9;
		const int LB_SUB_BREWER = 10;
		const int LB_SUB_WEAPONSMITH = 11;
		const int LB_SUB_BANQUETTER = 12;
		const int LB_SUB_ACHIEVER = 13;
		const int LB_SUB_DONATER = 14;
		const int LB_SUB_CAPTURE = 15;
		const int LB_SUB_RAZE = 16;
		const int LB_SUB_GLORY = 17;
		const int LB_SUB_KILLSTREAK = 18;

		SparseArray leaderboard_Main, leaderboard_Factions, leaderboard_Houses, leaderboard_ParishFlags, leaderboard_MainRank, leaderboard_MainVillages,
			leaderboard_Sub_Pillager, leaderboard_Sub_Defender, leaderboard_Sub_Ransack, leaderboard_Sub_Wolfsbane, leaderboard_Sub_Banditkiller,
			leaderboard_Sub_AIKiller, leaderboard_Sub_Trader, leaderboard_Sub_Forager, leaderboard_Sub_Stockpiler, leaderboard_Sub_Farmer,
			leaderboard_Sub_Brewer, leaderboard_Sub_Weaponsmith, leaderboard_Sub_banquetter, leaderboard_Sub_Achiever, leaderboard_Sub_Donater,
			leaderboard_Sub_Capture, leaderboard_Sub_Raze, leaderboard_Sub_Glory, leaderboard_Sub_KillStreak;
		/// <summary>
		/// -1 until a maximum is recorded.
		/// </summary>
		int max_leaderboard_Main = -1, max_leaderboard_Factions = -1, max_leaderboard_Houses = -1, max_leaderboard_ParishFlags = -1,
			max_leaderboard_MainRank = -1, max_leaderboard_MainVillages = -1, max_leaderboard_Sub_Pillager = -1, max_leaderboard_Sub_Defender = -1,
			max_leaderboard_Sub_Ransack = -1, max_leaderboard_Sub_Wolfsbane = -1, max_leaderboard_Sub_Banditkiller = -1, max_leaderboard_Sub_AIKiller = -1,
			max_leaderboard_Sub_Trader = -1, max_leaderboard_Sub_Forager = -1, max_leaderboard_Sub_Stockpiler = -1, max_leaderboard_Sub_Farmer = -1,
			max_leaderboard_Sub_Brewer = -1, max_leaderboard_Sub_Weaponsmith = -1, max_leaderboard_Sub_banquetter = -1, max_leaderboard_Sub_Achiever = -1,
			max_leaderboard_Sub_Donater = -1, max_leaderboard_Sub_Capture = -1, max_leaderboard_Sub_Raze = -1, max_leaderboard_Sub_Glory = -1,
			max_leaderboard_Sub_KillStreak = -1;
		/// <summary>
		/// Unassigned DateTime fields hold DateTime.MinValue.
		/// </summary>
		DateTime lastZeroDownload_leaderboard_Main, lastZeroDownload_leaderboard_Factions, lastZeroDownload_leaderboard_Houses,
			lastZeroDownload_leaderboard_ParishFlags, lastZeroDownload_leaderboard_MainRank, lastZeroDownload_leaderboard_MainVillages,
			lastZeroDownload_leaderboard_Sub_Pillager, lastZeroDownload_leaderboard_Sub_Defender, lastZeroDownload_leaderboard_Sub_Ransack,
			lastZeroDownload_leaderboard_Sub_Wolfsbane, lastZeroDownload_leaderboard_Sub_Banditkiller, lastZeroDownload_leaderboard_Sub_AIKiller,
			lastZeroDownload_leaderboard_Sub_Trader, lastZeroDownload_leaderboard_Sub_Forager, lastZeroDownload_leaderboard_Sub_Stockpiler,
			lastZeroDownload_leaderboard_Sub_Farmer, lastZeroDownload_leaderboard_Sub_Brewer, lastZeroDownload_leaderboard_Sub_Weaponsmith,
			lastZeroDownload_leaderboard_Sub_banquetter, lastZeroDownload_leaderboard_Sub_Achiever, lastZeroDownload_leaderboard_Sub_Donater,
			lastZeroDownload_leaderboard_Sub_Capture, lastZeroDownload_leaderboard_Sub_Raze, lastZeroDownload_leaderboard_Sub_Glory,
			lastZeroDownload_leaderboard_Sub_KillStreak;
		DateTime leaderboardLastUpdateTime = DateTime.MinValue;
		List<LeaderBoardSearchResults> leaderboardSearchResults = new List<LeaderBoardSearchResults>();
		List<LeaderBoardSelfRankings> leaderboardSelfRankings = new List<LeaderBoardSelfRankings>();
		LeaderboardSelfStaticComparer leaderboardSelfStaticComparer = new LeaderboardSelfStaticComparer();

		#endregion

		#region Drawing

		SpriteWrapper worldTileSprite = new SpriteWrapper();
		SpriteWrapper worldTreeSprite = new SpriteWrapper();
		SpriteWrapper overlaySprite = new SpriteWrapper();
		SpriteWrapper ticketsSprite = new SpriteWrapper();
		SpriteWrapper ticketsSprite2 = new SpriteWrapper();
		/// <summary>
		/// Opaque colour: alpha 255.
		/// </summary>
		Color islandLineColor = Color.FromArgb(255, 40, 60, 90);

		/// <summary>
		/// No map ships a per-area colour table, so experimentalStuff leaves every area's variant
		/// as it is.
		/// </summary>
		static int[] experimentalColourRemapping = new int[] { 0, 1, 2, 3 };
		/// <summary>
		/// Null until assigned.
		/// </summary>
		static int[] ukCountyColour, ukProvinceColour, ukCountryColour, deCountyColour, deProvinceColour, deCountryColour,
			frCountyColour, frProvinceColour, frCountryColour, ruCountyColour, ruProvinceColour, ruCountryColour,
			esCountyColour, esProvinceColour, esCountryColour, itCountyColour, itProvinceColour, itCountryColour,
			plCountyColour, plProvinceColour, plCountryColour, trCountyColour, trProvinceColour, trCountryColour,
			euCountyColour, euProvinceColour, euCountryColour, saCountyColour, saProvinceColour, saCountryColour,
			uk2CountyColour, uk2ProvinceColour, uk2CountryColour, usCountyColour, usProvinceColour, usCountryColour,
			gcCountyColour, gcProvinceColour, gcCountryColour, phCountyColour, phProvinceColour, phCountryColour;

		#endregion

		#region Playback

		bool playbackPaused = false;
		double playbackFrameMS = 500.0;

		#endregion
	}
}
