using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// A castle on its 118x118 tile grid, built on CommonTypes' CastleLayout and CastlesCommon.
	/// GameEngine holds three: the player's own castle (designed here: pieces and defenders are
	/// placed as pending elements, with client ids below -2, until commitCastle sends them), the
	/// target castle an attack is set up on, and a battle replayed through CastleCombat.
	/// </summary>
	public class CastleMap
	{
		public enum BrushSize { BRUSH_1X1, BRUSH_3X3, BRUSH_5X5 }
		public enum Gesture { NONE, DRAGGING, RESIZING_NORTHEAST, RESIZING_NORTHWEST, RESIZING_SOUTHEAST, RESIZING_SOUTHWEST }
		public enum DeleteType { ALL, WALLS, BUILDINGS }

		public delegate void onBattleFinishDelegate(bool attackerVictory, BattleTroopNumbers startingTroops, BattleTroopNumbers endingTroops, int villageID, GetReport_ReturnType reportReturnData);
		public delegate void OnTroopPlaced_Delegate(CastleElement element);

		private const int WIDTH = Constants.CASTLE_WIDTH;
		private static readonly Point KEEP_POSITION = new Point(58, 59);

		/// <summary>
		/// Whether walls and towers are shown lowered; kept in the settings between runs.
		/// </summary>
		public static bool displayCollapsed;

		public onBattleFinishDelegate OnBattleFinish;
		public OnTroopPlaced_Delegate OnTroopPlaced;
		public CastleCombat castleCombat;
		public CastleLayout castleLayout;
		public List<CastleElement> elements = new List<CastleElement>();
		public BattleHonourData m_battleHonourData;
		public double CapitalAttackRate;

		public int placementType;
		public BrushSize CurrentBrushSize = BrushSize.BRUSH_3X3;
		public DeleteType deleteType = DeleteType.ALL;
		public bool RegimentsSelectable;
		public bool PlacingReinforcement;
		public int LastPlacedBuilding;

		private int m_villageID;
		private MapCamera m_camera = new MapCamera(new Size(16, 16), WIDTH, WIDTH);
		private long m_nextClientID = -3;
		private int m_landType;
		private int m_defencesLevel = -1;

		// placing a piece: the tiles it covers
		private Gesture m_gesture = Gesture.NONE;
		private Rectangle m_placement;
		private bool m_placementMoved;
		private List<List<CastleElement>> m_placedBatches = new List<List<CastleElement>>();

		// deleting
		private bool m_deleting;
		private List<List<CastleElement>> m_deletedBatches = new List<List<CastleElement>>();
		private List<long> m_deletedPieces = new List<long>();
		private List<long> m_deletedTroops = new List<long>();
		private Dictionary<long, MoveElementData> m_movedTroops = new Dictionary<long, MoveElementData>();

		// troops
		private List<TroopRegiment> m_regiments = new List<TroopRegiment>();
		private TroopRegiment m_currentRegiment;
		private int m_selectedRegiment = -1;
		private Dictionary<long, Point> m_aims = new Dictionary<long, Point>();

		// attack set up on this castle
		private PreAttackSetup_ReturnType m_preAttack;
		private int m_attackType;
		private int m_pillagePercent;
		private int m_captainsCommand;
		private int m_captainSeconds;

		// battle replay
		private GetReport_ReturnType m_report;
		private BattleTroopNumbers m_startingTroops;
		private bool m_battleFinished;
		private bool m_fastPlayback;
		private int m_frameSkip = 1;

		public CastleMap(int villageID)
		{
			m_villageID = villageID;
			recalcCastleLayout();
		}

		public int VillageID
		{
			get { return m_villageID; }
		}

		public MapCamera Camera
		{
			get { return m_camera; }
		}

		public Gesture gesture
		{
			get { return m_gesture; }
		}

		public bool PlacementMoved
		{
			get { return m_placementMoved; }
		}

		public static DateTime getCurrentServerTime()
		{
			return VillageMap.getCurrentServerTime();
		}

		#region Loading

		/// <summary>
		/// The player's own castle as the server keeps it.
		/// </summary>
		public void importCastle(GetCastle_ReturnType returnData)
		{
			VillageMap.setServerTime(returnData.currentTime);
			setElements(returnData.elements);
		}

		/// <summary>
		/// A castle as a report or an attack saw it: the compressed map of pieces and of
		/// defenders, with the keep of the given level in the middle.
		/// </summary>
		public void importSnapshot(byte[] castleMapSnapshot, byte[] castleTroopsSnapshot, int keepLevel, int defencesLevel, int landType)
		{
			m_landType = landType;
			m_defencesLevel = defencesLevel;
			List<CastleElement> snapshot = new List<CastleElement>();
			CastleElement keep = new CastleElement();
			keep.elementType = (byte)Math.Max(1, Math.Min(keepLevel, 10));
			keep.xPos = (byte)KEEP_POSITION.X;
			keep.yPos = (byte)KEEP_POSITION.Y;
			keep.completionTime = DateTime.MinValue;
			snapshot.Add(keep);
			addSnapshotLayer(snapshot, castleMapSnapshot, 0);
			addSnapshotLayer(snapshot, castleTroopsSnapshot, WIDTH * WIDTH);
			setElements(snapshot);
		}

		private void addSnapshotLayer(List<CastleElement> snapshot, byte[] compressed, int idBase)
		{
			if (compressed == null)
				return;
			byte[] layer = CastlesCommon.decompressCastleData(compressed);
			for (int idx = 0; idx < layer.Length; idx++)
			{
				// keep tiles (1 to 10) are the keep element added above
				if (layer[idx] > 10)
				{
					CastleElement element = new CastleElement();
					element.elementID = idBase + idx + 1;
					element.elementType = layer[idx];
					element.xPos = (byte)(idx % WIDTH);
					element.yPos = (byte)(idx / WIDTH);
					element.completionTime = DateTime.MinValue;
					snapshot.Add(element);
				}
			}
		}

		/// <summary>
		/// The target castle of an attack the server has agreed to; the attacking army is placed
		/// around it.
		/// </summary>
		public void importPreAttackSetup(PreAttackSetup_ReturnType returnData)
		{
			m_preAttack = returnData;
			m_battleHonourData = returnData.battleHonourData;
			CapitalAttackRate = returnData.capitalAttackRate;
			importSnapshot(returnData.castleMapSnapshot, returnData.castleTroopsSnapshot, returnData.keepLevel, -1, returnData.landType);
		}

		/// <summary>
		/// Sets up the replay of a reported battle: the attacker's choices come from the report,
		/// the castle and both armies from the battle data.
		/// </summary>
		public void importBattle(GetReport_ReturnType reportData, ViewBattle_ReturnType battleData)
		{
			m_report = reportData;
			m_landType = battleData.landType;
			int attackType = reportData.genericData30;
			int pillage = CastlesCommon.isPillage(attackType) ? reportData.genericData31 : 0;
			int ransack = attackType == CastlesCommon.CASTLE_ATTACK_TYPE_RANSACK ? reportData.genericData31 : 0;
			int raid = attackType == CastlesCommon.CASTLE_ATTACK_TYPE_RAID ? reportData.genericData31 : 0;
			castleCombat = new CastleCombat();
			castleLayout = castleCombat.startBattle(GameEngine.Instance.LocalWorldData, battleData.castleMapSnapshot, battleData.damageMapSnapshot,
				battleData.castleTroopsSnapshot, battleData.attackMapSnapshot,
				reportData.genericData13, reportData.genericData12, reportData.genericData14, reportData.genericData15,
				battleData.keepLevel, null, getCurrentServerTime(),
				battleData.defenderResearchData ?? new CastleResearchData(), battleData.attackerResearchData ?? new CastleResearchData(),
				pillage, ransack, raid, battleData.landType, false);
			elements = castleCombat.getElementList();
			m_startingTroops = castleCombat.getBattleTroopNumbers();
			m_battleFinished = false;
		}

		private void setElements(List<CastleElement> newElements)
		{
			elements = newElements ?? new List<CastleElement>();
			m_regiments.Clear();
			m_currentRegiment = null;
			m_selectedRegiment = -1;
			m_deletedPieces.Clear();
			m_deletedTroops.Clear();
			m_movedTroops.Clear();
			m_placedBatches.Clear();
			m_deletedBatches.Clear();
			recalcCastleLayout();
		}

		public void recalcCastleLayout()
		{
			CastlesCommon.buildCastleLayoutClient(elements, ref castleLayout);
		}

		/// <summary>
		/// The land around the castle is drawn from the world map; this view draws nothing of its
		/// own.
		/// </summary>
		public void createSurroundSprites()
		{
		}

		public void moveMap(int dx, int dy)
		{
			m_camera.Drag(new Point(-dx, -dy));
		}

		/// <summary>
		/// Raises or lowers the walls and towers of the view; every castle view shows the same.
		/// </summary>
		public void toggleHeight(bool high, bool unused)
		{
			displayCollapsed = !high;
		}

		/// <summary>
		/// Runs a battle replay on, once a frame (twice when fast, and for the frames the device
		/// skipped), and reports its end.
		/// </summary>
		public void update()
		{
			if (castleCombat == null || m_battleFinished)
				return;
			int ticks = m_frameSkip * (m_fastPlayback ? 2 : 1);
			for (int i = 0; i < ticks && !castleCombat.hasBattleFinished(); i++)
				castleCombat.tick();
			if (castleCombat.hasBattleFinished())
				finishBattle();
		}

		private void finishBattle()
		{
			m_battleFinished = true;
			BattleTroopNumbers endingTroops = castleCombat.getBattleTroopNumbers();
			castleCombat.endBattle();
			if (OnBattleFinish != null)
				OnBattleFinish(castleCombat.hasAttackerWon(), m_startingTroops, endingTroops, m_report != null ? m_report.defendingVillage : m_villageID, m_report);
		}

		#endregion

		#region Battle playback

		public void pauseBattle()
		{
			if (castleCombat != null)
				castleCombat.pause(true);
		}

		public void unpauseBattle()
		{
			if (castleCombat != null)
				castleCombat.pause(false);
		}

		public void setFastPlayback(bool fast)
		{
			m_fastPlayback = fast;
		}

		public void setIOSFrameSkip(int frames)
		{
			m_frameSkip = Math.Max(1, frames);
		}

		/// <summary>
		/// The tutorial jumps ahead: a second of battle at once.
		/// </summary>
		public void tutorialFastForward()
		{
			if (castleCombat == null || m_battleFinished)
				return;
			for (int i = 0; i < 60 && !castleCombat.hasBattleFinished(); i++)
				castleCombat.tick();
		}

		#endregion

		#region Counting

		private static bool isDefender(int type)
		{
			return type >= CastlesCommon.CASTLE_UNITS && type < CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT;
		}

		private static bool isAttacker(int type)
		{
			return type >= CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT && type <= CastlesCommon.CASTLE_UNIT_MAX_VALUE;
		}

		private int count(Func<CastleElement, bool> test)
		{
			return elements.Count(test);
		}

		public int countPlacedElements(int[] types)
		{
			return count(element => types.Contains(element.elementType));
		}

		public int countBallistas() { return countPlacedElements(new int[] { CastlesCommon.CASTLE_PIECE_BALLISTA_TOWER }); }
		public int countBombards() { return countPlacedElements(new int[] { CastlesCommon.CASTLE_PIECE_BOMBARD }); }
		public int countTurrets() { return countPlacedElements(new int[] { CastlesCommon.CASTLE_PIECE_TURRET }); }
		public int countGuardHouses() { return countPlacedElements(new int[] { CastlesCommon.CASTLE_PIECE_GUARD_HOUSE }); }
		public int countMoat() { return countPlacedElements(new int[] { CastlesCommon.CASTLE_PIECE_MOAT }); }
		public int countPlacedOilPots() { return countPlacedElements(new int[] { CastlesCommon.CASTLE_UNIT_DEFENDER_OIL }); }

		public int countCompletedSmelters()
		{
			DateTime now = getCurrentServerTime();
			return count(element => element.elementType == CastlesCommon.CASTLE_PIECE_SMELTER && element.completionTime <= now);
		}

		/// <summary>
		/// Defenders in the castle that take guard house room: all but oil pots and scouts.
		/// </summary>
		public int countPlacedTroops()
		{
			return count(element => isDefender(element.elementType) && element.elementType != CastlesCommon.CASTLE_UNIT_DEFENDER_OIL && element.elementType != CastlesCommon.CASTLE_UNIT_SCOUT);
		}

		public int countOwnPlacedTroops()
		{
			return count(element => isDefender(element.elementType) && element.elementType != CastlesCommon.CASTLE_UNIT_DEFENDER_OIL && !element.reinforcement && !element.vassalReinforcements);
		}

		/// <summary>
		/// Troops the guard houses hold: a village gets room for two guard houses free, a capital
		/// five (as CastleItemsHelper counts them), each built one adds its share.
		/// </summary>
		public int getGuardHouseCapacity()
		{
			DateTime now = getCurrentServerTime();
			int free = GameEngine.Instance.World.isCapital(m_villageID) ? 5 : 2;
			int built = count(element => element.elementType == CastlesCommon.CASTLE_PIECE_GUARD_HOUSE && element.completionTime <= now);
			return (free + built) * GameEngine.Instance.LocalWorldData.castle_troopsPerGuardHouse;
		}

		public int getDefenderDefenceResearch()
		{
			if (m_defencesLevel >= 0)
				return m_defencesLevel;
			return GameEngine.Instance.World.UserResearchData.Research_Defences;
		}

		public DateTime completeTime
		{
			get { return elements.Count == 0 ? DateTime.MinValue : elements.Max(element => element.completionTime); }
		}

		public bool castleNeedsRepair()
		{
			return elements.Any(element => element.elementType < CastlesCommon.CASTLE_UNITS && element.damage > 0);
		}

		public bool Enclosed
		{
			get { return castleLayout.isCastleEnclosedGateHouseBlocking(); }
		}

		private static void addToCount(TroopCount troops, int type, int amount)
		{
			switch (type)
			{
				case 70: case 80: case 90: troops.peasants += amount; break;
				case 72: case 92: troops.archers += amount; break;
				case 73: case 82: case 93: troops.pikemen += amount; break;
				case 71: case 81: case 83: case 91: troops.swordsmen += amount; break;
				case 74: case 94: troops.catapults += amount; break;
				default:
					if (isCaptain(type))
						troops.captains += amount;
					break;
			}
		}

		private static bool isCaptain(int type)
		{
			return (type >= CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1 && type <= CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_END)
				|| (type >= CastlesCommon.CASTLE_UNIT_CAPTAIN_DELAY && type <= CastlesCommon.CASTLE_UNIT_CAPTAIN_END);
		}

		/// <summary>
		/// The village's troops (or the reinforcements stationed there) not yet in the castle.
		/// </summary>
		public TroopCount getRemainingPlaceableDefenders()
		{
			TroopCount remaining = new TroopCount();
			VillageMap village = GameEngine.Instance.getVillage(m_villageID);
			if (village == null)
				return remaining;
			if (PlacingReinforcement)
			{
				TroopCount stationed = village.m_reinforcements;
				remaining.peasants = stationed.peasants; remaining.archers = stationed.archers;
				remaining.pikemen = stationed.pikemen; remaining.swordsmen = stationed.swordsmen;
			}
			else
			{
				remaining.peasants = village.m_numPeasants; remaining.archers = village.m_numArchers; remaining.pikemen = village.m_numPikemen;
				remaining.swordsmen = village.m_numSwordsmen; remaining.catapults = village.m_numCatapults; remaining.captains = village.m_numCaptains;
			}
			foreach (CastleElement element in elements)
			{
				if (isDefender(element.elementType) && element.reinforcement == PlacingReinforcement)
					addToCount(remaining, element.elementType, -1);
			}
			return remaining;
		}

		public TroopCount getPlacedAttackers()
		{
			TroopCount placed = new TroopCount();
			foreach (CastleElement element in elements)
			{
				if (isAttacker(element.elementType))
					addToCount(placed, element.elementType, 1);
			}
			return placed;
		}

		public TroopCount getRemainingPlaceableAttackers()
		{
			TroopCount remaining = new TroopCount();
			if (m_preAttack == null)
				return remaining;
			TroopCount placed = getPlacedAttackers();
			remaining.peasants = m_preAttack.numPeasants - placed.peasants;
			remaining.archers = m_preAttack.numArchers - placed.archers;
			remaining.pikemen = m_preAttack.numPikemen - placed.pikemen;
			remaining.swordsmen = m_preAttack.numSwordsmen - placed.swordsmen;
			remaining.catapults = m_preAttack.numCatapults - placed.catapults;
			remaining.captains = m_preAttack.numCaptains - placed.captains;
			return remaining;
		}

		public bool containsCaptain()
		{
			return getPlacedAttackers().captains > 0;
		}

		#endregion

		#region Building requirements

		/// <summary>
		/// What one piece costs to build: wood, stone, gold, pitch (oil), iron and the seconds it
		/// takes; only what it needs is listed.
		/// </summary>
		public static Dictionary<GameResource, double> GetCastleBuildingRequirements(int elementType)
		{
			WorldData worldData = GameEngine.Instance.LocalWorldData;
			int wood = 0, stone = 0, gold = 0, oil = 0, iron = 0;
			CastlesCommon.getConstrCost(worldData, elementType, ref wood, ref stone, ref gold, ref oil, ref iron);
			Dictionary<GameResource, double> requirements = new Dictionary<GameResource, double>();
			if (wood > 0) requirements[GameResource.WOOD] = wood;
			if (stone > 0) requirements[GameResource.STONE] = stone;
			if (gold > 0) requirements[GameResource.GOLD] = gold;
			if (oil > 0) requirements[GameResource.PITCH] = oil;
			if (iron > 0) requirements[GameResource.IRON] = iron;
			VillageMap village = GameEngine.Instance.Village;
			bool capital = village != null && GameEngine.Instance.World.isCapital(village.VillageID);
			requirements[GameResource.TIME] = CastlesCommon.calcConstrTime(worldData, elementType, GameEngine.Instance.World.UserResearchData.getValidResearch(20), capital, GameEngine.Instance.cardsManager.UserCardData);
			return requirements;
		}

		/// <summary>
		/// The research a piece waits on (defences 21 or fortification 23, at the levels
		/// CastleItemsHelper checks), or null when none does, as for the capitals' pieces.
		/// </summary>
		public static Research getCastleBuildingTechRequirement(int elementType)
		{
			switch (elementType)
			{
				case 31: return new Research(21, 1);
				case 36: return new Research(21, 2);
				case 32:
				case 75: return new Research(21, 5);
				case 35: return new Research(21, 7);
				case 33: case 66: case 39: case 40: return new Research(23, 1);
				case 21: return new Research(23, 2);
				case 34: case 65: return new Research(23, 3);
				case 11: return new Research(23, 4);
				case 12: return new Research(23, 5);
				case 37: case 38: return new Research(23, 6);
				case 13: return new Research(23, 7);
				case 14: return new Research(23, 8);
				case 85: return new Research(25, 1);
			}
			return null;
		}

		#endregion

		#region Placing pieces

		private static bool isResizable(int type)
		{
			return type == CastlesCommon.CASTLE_PIECE_WOOD_WALL || type == CastlesCommon.CASTLE_PIECE_STONE_WALL || type == CastlesCommon.CASTLE_PIECE_MOAT
				|| type == CastlesCommon.CASTLE_PIECE_PIT || type == CastlesCommon.CASTLE_PIECE_STONE_WALL_BLOCK || type == CastlesCommon.CASTLE_PIECE_WOOD_WALL_BLOCK;
		}

		public bool isPlacingBuildingOrWall()
		{
			return placementType > 0 && placementType < CastlesCommon.CASTLE_UNITS;
		}

		public bool isPlacingResizableElement()
		{
			return isPlacingBuildingOrWall() && isResizable(placementType);
		}

		/// <summary>
		/// Starts placing a piece in the middle of the screen, at its own size (walls start as one
		/// tile and are stretched).
		/// </summary>
		public void BeginPlacementScreenCenter(int elementType)
		{
			stopPlaceElement();
			placementType = elementType;
			int x = 0, y = 0;
			int size = CastlesCommon.getElementSize(elementType, ref x, ref y);
			Point centre = m_camera.ScreenSpaceToMapTile(new Point(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2));
			m_placement = new Rectangle(centre.X - size / 2, centre.Y - size / 2, size, size);
			clampPlacement();
		}

		/// <summary>
		/// The tutorial's wall piece is a wooden wall.
		/// </summary>
		public void BeginPlacementScreenCenter(MapTileElementType elementType)
		{
			BeginPlacementScreenCenter(elementType == MapTileElementType.TOUCH_CASTLE_WALL ? CastlesCommon.CASTLE_PIECE_WOOD_WALL : (int)elementType);
		}

		private void clampPlacement()
		{
			m_placement.X = Math.Max(0, Math.Min(m_placement.X, WIDTH - m_placement.Width));
			m_placement.Y = Math.Max(0, Math.Min(m_placement.Y, WIDTH - m_placement.Height));
		}

		public void stopPlaceElement()
		{
			placementType = 0;
			m_gesture = Gesture.NONE;
			m_placementMoved = false;
			m_deleting = false;
		}

		public void BeginGesture(Gesture newGesture)
		{
			m_gesture = newGesture;
		}

		public void EndGesture()
		{
			m_gesture = Gesture.NONE;
			m_placementMoved = false;
		}

		public void nudgeElement(int dx, int dy)
		{
			if (!isPlacingBuildingOrWall())
				return;
			m_placement.Offset(dx, dy);
			clampPlacement();
			if (m_gesture == Gesture.DRAGGING && (dx != 0 || dy != 0))
				m_placementMoved = true;
		}

		/// <summary>
		/// Stretches a wall: while a corner is held that corner moves, otherwise the side the
		/// change points to grows.
		/// </summary>
		public void enlargeElement(int dx, int dy)
		{
			if (!isPlacingResizableElement())
				return;
			int left = m_placement.Left, top = m_placement.Top, right = m_placement.Right, bottom = m_placement.Bottom;
			bool westSide = m_gesture == Gesture.RESIZING_NORTHWEST || m_gesture == Gesture.RESIZING_SOUTHWEST || (!isResizing() && dx < 0);
			bool northSide = m_gesture == Gesture.RESIZING_NORTHWEST || m_gesture == Gesture.RESIZING_NORTHEAST || (!isResizing() && dy < 0);
			if (westSide) left += dx; else right += dx;
			if (northSide) top += dy; else bottom += dy;
			left = Math.Max(0, Math.Min(left, right - 1));
			top = Math.Max(0, Math.Min(top, bottom - 1));
			right = Math.Min(WIDTH, Math.Max(right, left + 1));
			bottom = Math.Min(WIDTH, Math.Max(bottom, top + 1));
			m_placement = Rectangle.FromLTRB(left, top, right, bottom);
		}

		private bool isResizing()
		{
			return m_gesture != Gesture.NONE && m_gesture != Gesture.DRAGGING;
		}

		public Rectangle GetCurrentPlacementRect()
		{
			return m_placement;
		}

		public Point GetCenterOfPlacementOnScreen()
		{
			Point topLeft = m_camera.MapTileToScreenSpace(m_placement.Location);
			Point bottomRight = m_camera.MapTileToScreenSpace(new Point(m_placement.Right - 1, m_placement.Bottom - 1));
			return new Point((topLeft.X + bottomRight.X) / 2, (topLeft.Y + bottomRight.Y) / 2);
		}

		public bool isOverPlacementSprite(int x, int y)
		{
			return isPlacingBuildingOrWall() && m_placement.Contains(x, y);
		}

		/// <summary>
		/// Builds what is being placed: one piece, or a wall on every free tile of the stretched
		/// area. The pieces wait, paid for, until the castle is committed. A single piece ends the
		/// placing.
		/// </summary>
		public void pressConstructionConfirm()
		{
			if (!isPlacingBuildingOrWall())
				return;
			DateTime now = getCurrentServerTime();
			double buildTime = constructionSeconds(placementType);
			List<CastleElement> batch = new List<CastleElement>();
			if (isResizable(placementType))
			{
				for (int x = m_placement.Left; x < m_placement.Right; x++)
					for (int y = m_placement.Top; y < m_placement.Bottom; y++)
						tryAddPiece(batch, placementType, x, y, now.AddSeconds(buildTime));
			}
			else
			{
				// the anchor of a piece is where getElementSize shifts from to its top-left tile
				int dx = 0, dy = 0;
				CastlesCommon.getElementSize(placementType, ref dx, ref dy);
				tryAddPiece(batch, placementType, m_placement.X - dx, m_placement.Y - dy, now.AddSeconds(buildTime));
			}
			if (batch.Count == 0)
			{
				InterfaceMgr.Instance.showAlert(SK.Text("CastleMapPanel_Cant_Place", "Can't place that here"));
				return;
			}
			if (!pay(batch, 1))
			{
				foreach (CastleElement element in batch)
					elements.Remove(element);
				recalcCastleLayout();
				InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Not_Enough_Resources", "Not enough resources"));
				return;
			}
			m_placedBatches.Add(batch);
			if (!isResizable(placementType))
				stopPlaceElement();
		}

		private double constructionSeconds(int type)
		{
			bool capital = GameEngine.Instance.World.isCapital(m_villageID);
			return CastlesCommon.calcConstrTime(GameEngine.Instance.LocalWorldData, type, GameEngine.Instance.World.UserResearchData.getValidResearch(20), capital, GameEngine.Instance.cardsManager.UserCardData);
		}

		private void tryAddPiece(List<CastleElement> batch, int type, int x, int y, DateTime completion)
		{
			if (!CastlesCommon.validatePlacement(type, x, y))
				return;
			CastleElement element = newElement(type, x, y, completion);
			if (!castleLayout.testElement(element))
				return;
			elements.Add(element);
			castleLayout.addElement(element);
			batch.Add(element);
		}

		private CastleElement newElement(int type, int x, int y, DateTime completion)
		{
			CastleElement element = new CastleElement();
			element.elementID = m_nextClientID--;
			element.elementType = (byte)type;
			element.xPos = (byte)x;
			element.yPos = (byte)y;
			element.completionTime = completion;
			return element;
		}

		/// <summary>
		/// Takes (sign 1) or gives back (sign -1) what a batch of pieces costs from the village's
		/// stores and the player's gold; false, and nothing taken, if they fall short.
		/// </summary>
		private bool pay(List<CastleElement> batch, int sign)
		{
			VillageMap village = GameEngine.Instance.getVillage(m_villageID);
			if (village == null)
				return sign < 0;
			int wood = 0, stone = 0, gold = 0, oil = 0, iron = 0;
			foreach (CastleElement element in batch)
			{
				int w = 0, s = 0, g = 0, o = 0, i = 0;
				CastlesCommon.getConstrCost(GameEngine.Instance.LocalWorldData, element.elementType, ref w, ref s, ref g, ref o, ref i);
				wood += w; stone += s; gold += g; oil += o; iron += i;
			}
			if (sign > 0 && (village.getResourceLevel(6) < wood || village.getResourceLevel(7) < stone || village.getResourceLevel(9) < oil
				|| village.getResourceLevel(8) < iron || GameEngine.Instance.World.getCurrentGold() < gold))
				return false;
			village.addResources(6, -sign * wood);
			village.addResources(7, -sign * stone);
			village.addResources(9, -sign * oil);
			village.addResources(8, -sign * iron);
			GameEngine.Instance.World.addGold(-sign * gold);
			return true;
		}

		/// <summary>
		/// Takes back the last pieces confirmed (and not yet committed).
		/// </summary>
		public void undoWallPlacement()
		{
			if (m_placedBatches.Count == 0)
				return;
			List<CastleElement> batch = m_placedBatches[m_placedBatches.Count - 1];
			m_placedBatches.RemoveAt(m_placedBatches.Count - 1);
			foreach (CastleElement element in batch)
				elements.Remove(element);
			pay(batch, -1);
			recalcCastleLayout();
		}

		/// <summary>
		/// The tutorial's castle: a ring of wooden wall around the keep with a three-tile gap to
		/// the north, if the castle has no walls yet.
		/// </summary>
		public void tutorialAutoPlace()
		{
			if (elements.Any(element => isResizable(element.elementType)))
				return;
			DateTime now = getCurrentServerTime();
			List<CastleElement> batch = new List<CastleElement>();
			const int low = 50, high = 67;
			for (int i = low; i <= high; i++)
			{
				if (i < 57 || i > 59)
					tryAddPiece(batch, CastlesCommon.CASTLE_PIECE_WOOD_WALL, i, low, now);
				tryAddPiece(batch, CastlesCommon.CASTLE_PIECE_WOOD_WALL, i, high, now);
				if (i > low && i < high)
				{
					tryAddPiece(batch, CastlesCommon.CASTLE_PIECE_WOOD_WALL, low, i, now);
					tryAddPiece(batch, CastlesCommon.CASTLE_PIECE_WOOD_WALL, high, i, now);
				}
			}
			m_placedBatches.Add(batch);
		}

		#endregion

		#region Deleting pieces

		/// <summary>
		/// Turns the touch screen into an eraser: touched pieces (and, with the ALL filter,
		/// troops) are taken off until placing starts again.
		/// </summary>
		public void startDeleting()
		{
			stopPlaceElement();
			m_deleting = true;
		}

		public bool isDeletingTouchscreen()
		{
			return m_deleting;
		}

		public bool isDeletingTroops()
		{
			return m_deleting && deleteType == DeleteType.ALL;
		}

		private bool deletable(CastleElement element)
		{
			int type = element.elementType;
			if (type <= 10 || isAttacker(type) != (m_preAttack != null))
				return false;
			if (type >= CastlesCommon.CASTLE_UNITS)
				return deleteType == DeleteType.ALL || m_preAttack != null;
			if (deleteType == DeleteType.WALLS)
				return isResizable(type);
			if (deleteType == DeleteType.BUILDINGS)
				return !isResizable(type);
			return true;
		}

		/// <summary>
		/// Erases what the brush covers around a tile, as one step undoLastDelete can take back.
		/// </summary>
		public void deleteElementsAt(Point tile)
		{
			int reach = brushReach();
			List<CastleElement> batch = new List<CastleElement>();
			for (int x = tile.X - reach; x <= tile.X + reach; x++)
			{
				for (int y = tile.Y - reach; y <= tile.Y + reach; y++)
				{
					if (x < 0 || y < 0 || x >= WIDTH || y >= WIDTH)
						continue;
					CastleElement element = elementAt(x, y);
					if (element != null && deletable(element) && !batch.Contains(element))
						batch.Add(element);
				}
			}
			if (batch.Count == 0)
				return;
			removeElements(batch);
			m_deletedBatches.Add(batch);
		}

		private CastleElement elementAt(int x, int y)
		{
			long id = castleLayout.elemTroopMap[x, y] != Constants.NO_ELEM ? castleLayout.elemTroopMap[x, y] : castleLayout.elemMap[x, y];
			if (id == Constants.NO_ELEM && castleLayout.elemCatapultTroopMap != null)
				id = castleLayout.elemCatapultTroopMap[x, y];
			if (id == Constants.NO_ELEM)
				return null;
			return elements.FirstOrDefault(element => element.elementID == id);
		}

		private void removeElements(List<CastleElement> batch)
		{
			foreach (CastleElement element in batch)
			{
				elements.Remove(element);
				if (element.elementID >= 0)
					(element.elementType >= CastlesCommon.CASTLE_UNITS ? m_deletedTroops : m_deletedPieces).Add(element.elementID);
				foreach (TroopRegiment regiment in m_regiments)
					regiment.GetTroops().Remove(element);
			}
			m_regiments.RemoveAll(regiment => regiment.GetTroops().Count == 0);
			if (m_selectedRegiment >= m_regiments.Count)
				m_selectedRegiment = -1;
			recalcCastleLayout();
		}

		public void undoLastDelete()
		{
			if (m_deletedBatches.Count == 0)
				return;
			List<CastleElement> batch = m_deletedBatches[m_deletedBatches.Count - 1];
			m_deletedBatches.RemoveAt(m_deletedBatches.Count - 1);
			foreach (CastleElement element in batch)
			{
				elements.Add(element);
				m_deletedPieces.Remove(element.elementID);
				m_deletedTroops.Remove(element.elementID);
			}
			recalcCastleLayout();
		}

		public void deleteTroops(Point screenPos)
		{
			DeleteType filter = deleteType;
			deleteType = DeleteType.ALL;
			Point tile = m_camera.ScreenSpaceToMapTile(screenPos);
			List<CastleElement> batch = new List<CastleElement>();
			int reach = brushReach();
			foreach (CastleElement element in elements)
			{
				if (element.elementType >= CastlesCommon.CASTLE_UNITS && deletable(element) && Math.Abs(element.xPos - tile.X) <= reach && Math.Abs(element.yPos - tile.Y) <= reach)
					batch.Add(element);
			}
			deleteType = filter;
			if (batch.Count > 0)
			{
				removeElements(batch);
				m_deletedBatches.Add(batch);
			}
		}

		public int getElementTypeAtPosition(int x, int y)
		{
			if (x < 0 || y < 0 || x >= WIDTH || y >= WIDTH)
				return 0;
			return castleLayout.troopMap[x, y] != 0 ? castleLayout.troopMap[x, y] : castleLayout.map[x, y];
		}

		/// <summary>
		/// The piece under a tile, which decides what a troop placed there stands on.
		/// </summary>
		public int getElementTypeAtPositionIgnoreNonWalkable(int x, int y)
		{
			if (x < 0 || y < 0 || x >= WIDTH || y >= WIDTH)
				return 0;
			return castleLayout.map[x, y];
		}

		#endregion

		#region Committing

		/// <summary>
		/// Sends the castle's changes to the server: the new pieces and troops as one list (each
		/// row type, x, y), with the troops removed and moved; reinforcements go one by one, and
		/// removed pieces as a delete list.
		/// </summary>
		public void commitCastle()
		{
			List<CastleElement> pending = elements.Where(element => element.elementID < Constants.NO_ELEM).ToList();
			List<CastleElement> own = pending.Where(element => !element.reinforcement).ToList();
			List<long> troopsDeleted = new List<long>(m_deletedTroops);
			List<long> piecesDeleted = new List<long>(m_deletedPieces);
			RemoteServices.Instance.set_AddCastleElement_UserCallBack(addCastleElementCallback);
			RemoteServices.Instance.set_DeleteCastleElement_UserCallBack(deleteCastleElementCallback);
			if (own.Count > 0 || troopsDeleted.Count > 0 || m_movedTroops.Count > 0)
			{
				byte[,] list = new byte[own.Count, 3];
				for (int i = 0; i < own.Count; i++)
				{
					list[i, 0] = own[i].elementType;
					list[i, 1] = own[i].xPos;
					list[i, 2] = own[i].yPos;
				}
				RemoteServices.Instance.AddCastleElementList(m_villageID, list, troopsDeleted.ToArray(), m_movedTroops.Values.ToArray());
			}
			foreach (CastleElement element in pending.Where(element => element.reinforcement))
				RemoteServices.Instance.AddCastleElement(m_villageID, element.elementType, element.xPos, element.yPos, element.elementID, true);
			if (piecesDeleted.Count > 0)
				RemoteServices.Instance.DeleteCastleElement(m_villageID, piecesDeleted);
			m_deletedPieces.Clear();
			m_deletedTroops.Clear();
			m_movedTroops.Clear();
			m_placedBatches.Clear();
			m_deletedBatches.Clear();
		}

		private void addCastleElementCallback(AddCastleElement_ReturnType returnData)
		{
			if (!returnData.Success)
			{
				InterfaceMgr.Instance.showAlert(ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID));
				return;
			}
			if (returnData.elements != null)
				setElements(returnData.elements);
			else if (returnData.element != null)
			{
				elements.RemoveAll(element => element.elementID == returnData.clientElementNumber);
				elements.Add(returnData.element);
				recalcCastleLayout();
			}
			importVillageStats(returnData.villageResourcesAndStats, returnData.currentTime);
			GameEngine.Instance.World.setGoldData(returnData.currentGoldLevel, returnData.currentGoldRate);
		}

		private void deleteCastleElementCallback(DeleteCastleElement_ReturnType returnData)
		{
			if (!returnData.Success)
				return;
			if (returnData.elements != null)
				setElements(returnData.elements);
			importVillageStats(returnData.villageResourcesAndStats, returnData.currentTime);
			GameEngine.Instance.World.setGoldData(returnData.currentGoldLevel, returnData.currentGoldRate);
		}

		private void importVillageStats(VillageResourceAndStatsReturnData stats, DateTime currentTime)
		{
			VillageMap village = GameEngine.Instance.getVillage(m_villageID);
			if (village != null)
				village.importResourcesAndStats(stats, currentTime);
		}

		/// <summary>
		/// Cancels every piece still being built; the server gives back their cost.
		/// </summary>
		public void deleteConstructingElements()
		{
			RemoteServices.Instance.set_DeleteCastleElement_UserCallBack(deleteCastleElementCallback);
			RemoteServices.Instance.DeleteConstructingCastleElements(m_villageID);
		}

		public void autoRepairCastle()
		{
			RemoteServices.Instance.set_AutoRepairCastle_UserCallBack(autoRepairCastleCallback);
			RemoteServices.Instance.AutoRepairCastle(m_villageID);
		}

		private void autoRepairCastleCallback(AutoRepairCastle_ReturnType returnData)
		{
			if (!returnData.Success)
				return;
			if (returnData.elements != null)
				setElements(returnData.elements);
			importVillageStats(returnData.villageResourcesAndStats, returnData.currentTime);
		}

		#endregion

		#region Placing troops

		private int brushReach()
		{
			switch (CurrentBrushSize)
			{
				case BrushSize.BRUSH_3X3: return 1;
				case BrushSize.BRUSH_5X5: return 2;
			}
			return 0;
		}

		public bool isPlacingTroops()
		{
			return placementType >= CastlesCommon.CASTLE_UNITS && !m_deleting;
		}

		public void startPlacingTroops(int troopType, bool reinforcement)
		{
			stopPlaceElement();
			placementType = troopType;
			PlacingReinforcement = reinforcement;
			m_currentRegiment = null;
		}

		public void startPlacingAttackerTroops(int troopType)
		{
			stopPlaceElement();
			placementType = troopType;
			m_currentRegiment = null;
		}

		/// <summary>
		/// How many more of the type being placed may go on the map.
		/// </summary>
		private int remainingOfPlacementType()
		{
			if (placementType == CastlesCommon.CASTLE_UNIT_DEFENDER_OIL)
				return GameEngine.Instance.LocalWorldData.castle_oilPerSmelter * countCompletedSmelters() - countPlacedOilPots();
			if (isAttacker(placementType))
				return getRemainingPlaceableAttackers().byUnitID(placementType);
			if (countPlacedTroops() >= getGuardHouseCapacity())
				return 0;
			return getRemainingPlaceableDefenders().byUnitID(placementType);
		}

		public bool hasFreeTroopToPlace()
		{
			return isPlacingTroops() && remainingOfPlacementType() > 0;
		}

		public bool hasAnyFreeTroopsToPlace()
		{
			return hasFreeTroopToPlace();
		}

		private bool canPlaceTroop(int type, int x, int y)
		{
			if (x < 0 || y < 0 || x >= WIDTH || y >= WIDTH)
				return false;
			if (isAttacker(type))
				return castleLayout.canPlaceAttackerHere(type, x, y, m_landType == 9);
			return castleLayout.troopMap[x, y] == 0 && castleLayout.canPlaceDefenderHere(type, x, y);
		}

		/// <summary>
		/// Places one troop of the type chosen on each free tile the brush covers around (x,y),
		/// while troops of that type are left, into the regiment being placed.
		/// </summary>
		public void brushPlaceTroops(int x, int y, int overElementType)
		{
			int reach = isCaptain(placementType) ? 0 : brushReach();
			for (int tx = x - reach; tx <= x + reach; tx++)
			{
				for (int ty = y - reach; ty <= y + reach; ty++)
				{
					if (!hasFreeTroopToPlace())
						return;
					if (canPlaceTroop(placementType, tx, ty))
						placeTroop(tx, ty);
				}
			}
		}

		/// <summary>
		/// An archer put on a tower stands on its centre.
		/// </summary>
		public void addTroopToTower(int centreX, int centreY, int x, int y)
		{
			if (hasFreeTroopToPlace() && castleLayout.troopMap[centreX, centreY] == 0)
				placeTroop(centreX, centreY);
		}

		public Point getCenterOfTowerAtPosition(int x, int y)
		{
			CastleElement tower = castleLayout.getCastleElement(x, y);
			if (tower == null)
				return new Point(x, y);
			return new Point(tower.xPos, tower.yPos);
		}

		private void placeTroop(int x, int y)
		{
			CastleElement troop = newElement(placementType, x, y, DateTime.MinValue);
			troop.reinforcement = PlacingReinforcement && isDefender(placementType);
			elements.Add(troop);
			castleLayout.addElement(troop);
			if (m_currentRegiment == null)
			{
				m_currentRegiment = new TroopRegiment();
				m_regiments.Add(m_currentRegiment);
			}
			m_currentRegiment.GetTroops().Add(troop);
			if (troop.elementType == CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT)
				m_aims[troop.elementID] = KEEP_POSITION;
			if (OnTroopPlaced != null)
				OnTroopPlaced(troop);
		}

		/// <summary>
		/// The stroke is over: the next troops placed make a new regiment.
		/// </summary>
		public void finishPlacingRegiment()
		{
			m_currentRegiment = null;
		}

		/// <summary>
		/// Which regiment has a troop under (or next to) the screen point.
		/// </summary>
		public bool isMouseOverRegiment(Point screenPos, out int regimentID)
		{
			Point tile = m_camera.ScreenSpaceToMapTile(screenPos);
			for (regimentID = 0; regimentID < m_regiments.Count; regimentID++)
			{
				if (m_regiments[regimentID].GetTroops().Any(troop => Math.Abs(troop.xPos - tile.X) <= 1 && Math.Abs(troop.yPos - tile.Y) <= 1))
					return true;
			}
			regimentID = -1;
			return false;
		}

		public void startDragRegiment(int regimentID)
		{
			m_selectedRegiment = regimentID >= 0 && regimentID < m_regiments.Count ? regimentID : -1;
		}

		public TroopRegiment SelectedRegiment()
		{
			return m_selectedRegiment >= 0 ? m_regiments[m_selectedRegiment] : null;
		}

		public void DeselectRegiment()
		{
			m_selectedRegiment = -1;
		}

		/// <summary>
		/// Moves the selected regiment by whole tiles, if every troop of it can stand where it
		/// lands; troops already in the castle are moved on the server at the commit.
		/// </summary>
		public void moveSelectedRegiment(int dx, int dy)
		{
			TroopRegiment regiment = SelectedRegiment();
			if (regiment == null || (dx == 0 && dy == 0))
				return;
			List<CastleElement> troops = regiment.GetTroops();
			foreach (CastleElement troop in troops)
			{
				int x = troop.xPos + dx, y = troop.yPos + dy;
				if (x < 0 || y < 0 || x >= WIDTH || y >= WIDTH)
					return;
				CastleElement there = elementAt(x, y);
				bool free = isAttacker(troop.elementType) ? castleLayout.attackerMap[x, y] == 0 : castleLayout.troopMap[x, y] == 0 && castleLayout.canPlaceDefenderHere(troop.elementType, x, y);
				if (!free && !troops.Contains(there))
					return;
			}
			foreach (CastleElement troop in troops)
			{
				troop.xPos = (byte)(troop.xPos + dx);
				troop.yPos = (byte)(troop.yPos + dy);
				if (troop.elementID >= 0)
				{
					MoveElementData move = new MoveElementData();
					move.elementID = troop.elementID;
					move.xPos = troop.xPos;
					move.yPos = troop.yPos;
					m_movedTroops[troop.elementID] = move;
				}
			}
			recalcCastleLayout();
		}

		/// <summary>
		/// Removes the selected regiment, or else the one placed last.
		/// </summary>
		public void deleteRegiment()
		{
			TroopRegiment regiment = SelectedRegiment() ?? m_regiments.LastOrDefault();
			if (regiment == null)
				return;
			m_selectedRegiment = -1;
			if (regiment == m_currentRegiment)
				m_currentRegiment = null;
			removeElements(new List<CastleElement>(regiment.GetTroops()));
			m_regiments.Remove(regiment);
		}

		/// <summary>
		/// Keeps the first half of the selected regiment selected; the rest becomes a regiment of
		/// its own.
		/// </summary>
		public void selectFewerTroops()
		{
			TroopRegiment regiment = SelectedRegiment();
			if (regiment == null || regiment.GetTroops().Count < 2)
				return;
			List<CastleElement> troops = regiment.GetTroops();
			int keep = (troops.Count + 1) / 2;
			TroopRegiment rest = new TroopRegiment();
			rest.GetTroops().AddRange(troops.Skip(keep));
			troops.RemoveRange(keep, troops.Count - keep);
			m_regiments.Add(rest);
		}

		/// <summary>
		/// The defenders already in the castle become regiments, one for each kind of troop.
		/// </summary>
		public void createRegimentsFromExistingTroops()
		{
			m_regiments.Clear();
			m_currentRegiment = null;
			m_selectedRegiment = -1;
			foreach (IGrouping<byte, CastleElement> kind in elements.Where(element => isDefender(element.elementType)).GroupBy(element => element.elementType))
			{
				TroopRegiment regiment = new TroopRegiment();
				regiment.GetTroops().AddRange(kind);
				m_regiments.Add(regiment);
			}
		}

		/// <summary>
		/// Attackers placed outside any regiment are gathered into one.
		/// </summary>
		public void lassoRegiment()
		{
			List<CastleElement> loose = elements.Where(element => isAttacker(element.elementType) && !m_regiments.Any(regiment => regiment.GetTroops().Contains(element))).ToList();
			if (loose.Count == 0)
				return;
			TroopRegiment lasso = new TroopRegiment();
			lasso.GetTroops().AddRange(loose);
			m_regiments.Add(lasso);
		}

		/// <summary>
		/// Sets every defender of a kind to charge out (aggressive) or hold its post.
		/// </summary>
		public void setTroopAggressiveMode(int troopType, bool aggressive)
		{
			List<long> ids = new List<long>();
			foreach (CastleElement element in elements.Where(element => element.elementType == troopType))
			{
				element.aggressiveDefender = aggressive;
				if (element.elementID >= 0)
					ids.Add(element.elementID);
			}
			if (ids.Count > 0)
				RemoteServices.Instance.ChangeCastleElementAggressiveDefender(m_villageID, ids.ToArray(), aggressive);
		}

		/// <summary>
		/// Whether a tile is on (or next to) the target of a selected catapult.
		/// </summary>
		public bool isOverCatapultTarget(int x, int y)
		{
			TroopRegiment regiment = SelectedRegiment();
			if (regiment == null)
				return false;
			foreach (CastleElement troop in regiment.GetTroops())
			{
				Point aim;
				if (m_aims.TryGetValue(troop.elementID, out aim) && Math.Abs(aim.X - x) <= 1 && Math.Abs(aim.Y - y) <= 1)
					return true;
			}
			return false;
		}

		public void moveCatapultTarget(Point tile)
		{
			TroopRegiment regiment = SelectedRegiment();
			if (regiment == null)
				return;
			foreach (CastleElement troop in regiment.GetTroops())
			{
				if (m_aims.ContainsKey(troop.elementID))
					m_aims[troop.elementID] = tile;
			}
		}

		/// <summary>
		/// A catapult's aim goes back to the keep.
		/// </summary>
		public void clearElementAim(CastleElement element)
		{
			if (m_aims.ContainsKey(element.elementID))
				m_aims[element.elementID] = KEEP_POSITION;
		}

		#endregion

		#region Presets

		/// <summary>
		/// What a preset keeps of the castle, as rows "type,x,y,reinforcement" joined by ';': the
		/// pieces but the keep, the defenders, or the attackers set up around it.
		/// </summary>
		public string getPresetData(PresetType type)
		{
			IEnumerable<string> rows;
			if (type == PresetType.CASTLE_LAYOUT)
				rows = castleLayout.createCastleCampArray_MemoriseInfrastructure().Select(element => element.elementType + "," + element.xPos + "," + element.yPos + ",0");
			else if (type == PresetType.TROOP_DEFEND)
				rows = castleLayout.createCastleCampArray_MemoriseTroops().Select(element => element.elementType + "," + element.xPos + "," + element.yPos + "," + (element.reinforcement ? 1 : 0));
			else
				rows = castleLayout.createCastleCampArray_MemoriseAttackSetupTroops().Select(element => element.elementType + "," + element.xPos + "," + element.yPos + ",0");
			return string.Join(";", rows.ToArray());
		}

		/// <summary>
		/// Puts a preset on the castle as changes still to be committed. A layout adds each piece
		/// that fits and can be paid for, as one step undoWallPlacement takes back; troops replace
		/// those placed, as far as troops of each kind are left to place.
		/// </summary>
		public void applyPreset(PresetType type, string data)
		{
			stopPlaceElement();
			if (type != PresetType.CASTLE_LAYOUT)
				removeElements(elements.Where(element => type == PresetType.TROOP_ATTACK ? isAttacker(element.elementType) : isDefender(element.elementType) && !element.vassalReinforcements).ToList());
			m_currentRegiment = null;
			DateTime now = getCurrentServerTime();
			List<CastleElement> batch = new List<CastleElement>();
			List<CastleElement> unpaid = new List<CastleElement>();
			foreach (string row in data.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] values = row.Split(',');
				int elementType = int.Parse(values[0]), x = int.Parse(values[1]), y = int.Parse(values[2]);
				if (type == PresetType.CASTLE_LAYOUT)
				{
					List<CastleElement> piece = new List<CastleElement>();
					tryAddPiece(piece, elementType, x, y, now.AddSeconds(constructionSeconds(elementType)));
					(pay(piece, 1) ? batch : unpaid).AddRange(piece);
					continue;
				}
				// a change of troop kind starts a new regiment
				if (elementType != placementType)
					finishPlacingRegiment();
				placementType = elementType;
				PlacingReinforcement = values[3] == "1";
				if (hasFreeTroopToPlace() && canPlaceTroop(elementType, x, y))
					placeTroop(x, y);
			}
			if (batch.Count > 0)
				m_placedBatches.Add(batch);
			if (unpaid.Count > 0)
				removeElements(unpaid);
			stopPlaceElement();
			finishPlacingRegiment();
			PlacingReinforcement = false;
		}

		#endregion

		#region Attack

		public void setCaptainsDetails(long elementID, int seconds)
		{
			CastleElement captain = elements.FirstOrDefault(element => element.elementID == elementID);
			if (captain != null)
				m_captainsCommand = captain.elementType;
			m_captainSeconds = seconds;
		}

		public void setupLaunchArmy(int attackType, int pillagePercent, int captainsCommand)
		{
			m_attackType = attackType;
			m_pillagePercent = pillagePercent;
			if (captainsCommand > 0)
				m_captainsCommand = captainsCommand;
		}

		/// <summary>
		/// Sends the army placed around this castle to attack it.
		/// </summary>
		public void launchArmy()
		{
			if (m_preAttack == null)
				return;
			TroopCount placed = getPlacedAttackers();
			byte[] troopMap = CastlesCommon.compressCastleData(castleLayout.createAttackerMapArray());
			RemoteServices.Instance.set_LaunchCastleAttack_UserCallBack(launchCastleAttackCallback);
			RemoteServices.Instance.LaunchCastleAttack(m_preAttack.parentAttackingVillage, m_preAttack.attackingVillage, m_preAttack.targetVillage, troopMap,
				placed.peasants, placed.archers, placed.pikemen, placed.swordsmen, placed.catapults, m_attackType, m_pillagePercent,
				placed.captains > 0 ? m_captainsCommand : 0, placed.captains);
		}

		private void launchCastleAttackCallback(LaunchCastleAttack_ReturnType returnData)
		{
			if (!returnData.Success)
			{
				InterfaceMgr.Instance.showAlert(ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID));
				return;
			}
			GameEngine.Instance.World.doGetArmyData(new ArmyReturnData[] { returnData.armyData }, null, false);
			GameEngine.Instance.World.addExistingArmy(returnData.armyData.armyID);
			VillageMap village = GameEngine.Instance.getVillage(returnData.sourceVillage);
			if (village != null)
				village.importResourcesAndStats(returnData.villageResourcesAndStats, returnData.currentTime);
		}

		#endregion
	}
}
