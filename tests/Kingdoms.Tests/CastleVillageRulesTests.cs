/*
 * Checks village and castle rules by driving the game's own download and RPC path against an
 * HttpListener on a free loopback port. The listener deserialises each request as an object array
 * of method name and arguments, logs it in calls, and answers with the handler that Answer
 * registered under that name, or with 404 if there is none. Each test first edits stats, castle or
 * buildings, then calls Enter, which rebuilds the engine and downloads village 1. Assertions read
 * the game objects directly, or the logged arguments through Count and Sent. Dispose puts the RPC
 * globals back for the next test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using CommonTypes;
using DXGraphics;
using UnityEngine.Internal;
using Xunit;

namespace Kingdoms.Tests
{
	// Village 1 (not a capital on the uk map) and its castle, loaded as the game loads them, from a
	// server on 127.0.0.1 that answers each call by name and logs it.
	[Collection("EngineLoop")]
	public class CastleVillageRulesTests : IDisposable
	{
		const int ID = 1;
		static string url;
		/// <summary>
		/// A static field initialiser runs before the static constructor body, so this captures the
		/// game's own server URL before any test changes it; Dispose restores it from here.
		/// </summary>
		static readonly string gameServer = RPCGlobals.URL_CURRENT_GAME_WEB_SERVER;
		/// <summary>
		/// Static, so handlers outlive each test instance; Answer for a name already present
		/// replaces the earlier handler, and nothing removes them between tests.
		/// </summary>
		static readonly Dictionary<string, Func<object[], Common_ReturnData>> replies = new Dictionary<string, Func<object[], Common_ReturnData>>();
		/// <summary>
		/// Each entry is the deserialised request: [0] is the method name and [1] is its argument
		/// array. Enter clears the list so that Count and Sent see only the current test's calls.
		/// </summary>
		static readonly List<object[]> calls = new List<object[]>();
		/// <summary>
		/// These instance fields are new for every test. The reply lambdas in Enter read them each
		/// time a request arrives, not when Enter runs.
		/// </summary>
		VillageResourceAndStatsReturnData stats = new VillageResourceAndStatsReturnData();
		/// <summary>
		/// The castle always starts with this piece of type 1 at (58, 59), numbered 58059 by Piece.
		/// </summary>
		List<CastleElement> castle = new List<CastleElement> { Piece(1, 58, 59) };
		List<VillageBuildingReturnData> buildings = new List<VillageBuildingReturnData>();

		static CastleVillageRulesTests()
		{
			GameHarness.Root();
			// Binding to port 0 lets the OS choose a free port. It is read and released so that
			// HttpListener can open a prefix on it.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			new Thread(() =>
			{
				// Runs on a background thread, so it does not keep the test process alive.
				// GetContext blocks until the next request.
				while (true)
				{
					HttpListenerContext context = listener.GetContext();
					object[] call = (object[])new BinaryFormatter().Deserialize(context.Request.InputStream);
					Func<object[], Common_ReturnData> reply;
					// Logging and handler lookup share the lock that Answer and the query helpers
					// take.
					lock (calls)
					{
						calls.Add(call);
						replies.TryGetValue((string)call[0], out reply);
					}
					MemoryStream body = new MemoryStream();
					// Without a handler the body stays empty and the status is 404. The WWW class
					// turns any status outside 200–299 into its error text.
					if (reply != null)
						new BinaryFormatter().Serialize(body, reply((object[])call[1]));
					else
						context.Response.StatusCode = 404;
					context.Response.OutputStream.Write(body.ToArray(), 0, (int)body.Length);
					context.Response.Close();
				}
			}) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Numbers each piece by its tile, for example (42, 40) gives 42040. Ids are therefore
		/// unique per tile and above zero for any x above zero; type and position are truncated to
		/// bytes.
		/// </summary>
		static CastleElement Piece(int type, int x, int y)
		{
			CastleElement e = new CastleElement();
			e.elementType = (byte)type;
			e.xPos = (byte)x;
			e.yPos = (byte)y;
			e.elementID = x * 1000 + y;
			return e;
		}

		/// <summary>
		/// Replies not wrapped in Ok, such as those for PlaceVillageBuildingI and MakeTroop, are
		/// sent without SetAsSucceeded being called.
		/// </summary>
		static T Ok<T>(T reply) where T : Common_ReturnData
		{
			reply.SetAsSucceeded();
			return reply;
		}

		void Answer(string method, Func<object[], Common_ReturnData> reply)
		{
			lock (calls)
				replies[method] = reply;
		}

		static int Count(string method)
		{
			lock (calls)
				return calls.Count(call => (string)call[0] == method);
		}

		static object[] Sent(string method)
		{
			// Last with a predicate throws if the method was never called, so a missing call fails
			// the test here.
			lock (calls)
				return (object[])calls.Last(call => (string)call[0] == method)[1];
		}

		static void RunUntil(Func<bool> done)
		{
			// Runs one engine frame about every 5 ms until the condition holds or 20 seconds pass.
			// The assertion after the loop re-checks the condition, so a timeout fails the test.
			for (DateTime giveUp = DateTime.Now.AddSeconds(20); !done() && DateTime.Now < giveUp; Thread.Sleep(5))
				EngineLoop.RunFrame();
			Assert.True(done());
		}

		// The next start makes its own channel to its own server.
		public void Dispose()
		{
			// Clearing HTTP makes the next Enter's initChannel build a new channel.
			RPCGlobals.HTTP = null;
			RPCGlobals.URL_CURRENT_GAME_WEB_SERVER = gameServer;
		}

		// As Program.Main and the world entry do, then the village is chosen and downloaded.
		VillageMap Enter(double gold)
		{
			// Registers the two download replies before calls are cleared and the engine is
			// rebuilt. The URL is set only after initChannel, then the world, research and gold
			// data are loaded before the village is selected. RunUntil waits for the village map
			// and for a castle whose VillageID is 1.
			Answer("GetVillageBuildingsList", args => Ok(new GetVillageBuildingsList_ReturnType { villageID = ID, fullUpdate = true, currentTime = DateTime.Now, villageBuildings = buildings, villageResourcesAndStats = stats }));
			Answer("GetCastle", args => Ok(new GetCastle_ReturnType { villageID = ID, currentTime = DateTime.Now, elements = castle }));
			lock (calls)
				calls.Clear();
			EngineLoop.Reset();
			new GameEngine().Initialise(new GraphicsMgr());
			RPCGlobals.HTTP = null;
			RemoteServices.Instance.initChannel();
			RemoteServices.Instance.SetVillageLoadedDelegate(null);
			RPCGlobals.URL_CURRENT_GAME_WEB_SERVER = url;
			GameEngine.Instance.World.loadData("uk.wmpData");
			GameEngine.Instance.World.setResearchData(new ResearchData());
			GameEngine.Instance.World.setGoldData(gold, 0);
			InterfaceMgr.Instance.selectUserVillage(ID, false);
			GameEngine.Instance.downloadCurrentVillage();
			RunUntil(() => GameEngine.Instance.Village != null && GameEngine.Instance.Castle.VillageID == ID);
			return GameEngine.Instance.Village;
		}

		// The wall screen: the piece starts mid-screen, is dragged to (x, y), stretched, confirmed.
		static void Build(CastleMap map, int type, int x, int y, int stretch)
		{
			// The piece starts at the screen centre, so it is nudged by the offset to (x, y). For
			// example, a rectangle at (55, 55) and a target of (40, 40) give a nudge of (-15,
			// -15). It is then widened by stretch tiles along x.
			map.BeginPlacementScreenCenter(type);
			Rectangle at = map.GetCurrentPlacementRect();
			map.nudgeElement(x - at.X, y - at.Y);
			map.enlargeElement(stretch, 0);
			map.pressConstructionConfirm();
			map.stopPlaceElement();
		}

		[Fact]
		public void CastlePiecesArePaidForWhereTheLayoutTakesThemAndUndoGivesTheCostBack()
		{
			// Trace: wood starts at 10 and a wall tile already stands at (42, 40). The five-tile
			// wall from x=40 to x=44 is charged only for its four new tiles, so wood falls to 6
			// and there are 6 elements: the first piece, the old tile and four new ones. The
			// twelve-tile wall and the guard house at (10, 40) leave both counts unchanged. The
			// guard house at (70, 70) adds one element and costs 1, while the one at (71, 71) is
			// not added. Undo gives that 1 back.
			stats.woodLevel = 10;
			castle.Add(Piece(CastlesCommon.CASTLE_PIECE_WOOD_WALL, 42, 40));
			VillageMap village = Enter(0);
			CastleMap map = GameEngine.Instance.Castle;
			Build(map, CastlesCommon.CASTLE_PIECE_WOOD_WALL, 40, 40, 4);
			Assert.Equal(6, village.getResourceLevel(6));
			Assert.Equal(6, map.elements.Count);
			Build(map, CastlesCommon.CASTLE_PIECE_WOOD_WALL, 40, 50, 11);
			Build(map, CastlesCommon.CASTLE_PIECE_GUARD_HOUSE, 10, 40, 0);
			Assert.Equal(6, map.elements.Count);
			Assert.Equal(6, village.getResourceLevel(6));
			Build(map, CastlesCommon.CASTLE_PIECE_GUARD_HOUSE, 70, 70, 0);
			Build(map, CastlesCommon.CASTLE_PIECE_GUARD_HOUSE, 71, 71, 0);
			Assert.Equal(7, map.elements.Count);
			Assert.Equal(5, village.getResourceLevel(6));
			map.undoWallPlacement();
			Assert.Equal(6, village.getResourceLevel(6));
			map.commitCastle();
			RunUntil(() => Count("AddCastleElement") > 0);
			// The committed rows hold only the four new wall tiles, with x in column 1; 42 is
			// absent because that tile was already in the castle.
			byte[,] rows = (byte[,])Sent("AddCastleElement").First(arg => arg is byte[,]);
			Assert.Equal(4, rows.GetLength(0));
			Assert.Equal(new int[] { 40, 41, 43, 44 }, Enumerable.Range(0, 4).Select(i => (int)rows[i, 1]).OrderBy(x => x));
		}

		[Fact]
		public void DefendersStopAtTheGuardHouseRoomAndAtTheTroopsAtHome()
		{
			// Three archers and 30 peasants are at home. No oil defenders are, so
			// hasFreeTroopToPlace is false for oil. The 5x5 brush places only the three archers.
			// Two more 5x5 strokes of peasants bring the placed total only to 20, with none left
			// to place, although 30 peasants are at home.
			stats.numTroops_Peasants = 30;
			stats.numTroops_Archers = 3;
			Enter(0);
			CastleMap map = GameEngine.Instance.Castle;
			map.CurrentBrushSize = CastleMap.BrushSize.BRUSH_5X5;
			map.startPlacingTroops(CastlesCommon.CASTLE_UNIT_DEFENDER_OIL, false);
			Assert.False(map.hasFreeTroopToPlace());
			map.startPlacingTroops((int)CastleElementType.defender_archer, false);
			map.brushPlaceTroops(40, 70, 0);
			Assert.Equal(3, map.countPlacedTroops());
			map.startPlacingTroops((int)CastleElementType.defender_peasant, false);
			map.brushPlaceTroops(50, 70, 0);
			map.brushPlaceTroops(70, 40, 0);
			Assert.Equal(20, map.countPlacedTroops());
			Assert.False(map.hasFreeTroopToPlace());
		}

		[Fact]
		public void ABuildingGoesOnlyOnFreeTilesOfTheMap()
		{
			// Building 7 sits at tile (10, 10), so a placement at (11, 11) is invalid. The single
			// logged call shows that placing there sends nothing. The move to (200, -5) is pulled
			// back inside the map: corner [3] becomes (MAP_WIDTH - 1, 1), and argument [4] of the
			// call is MAP_WIDTH - 2.
			buildings.Add(new VillageBuildingReturnData { buildingID = 7, buildingType = 6, buildingLocation = new Point(10, 10) });
			Answer("PlaceVillageBuildingI", args => new PlaceVillageBuilding_ReturnType());
			VillageMap village = Enter(0);
			village.startPlaceBuilding(7, false);
			village.movePlacementBuildingToTile(new Point(11, 11));
			Assert.False(village.isPlacementValid);
			village.placeBuildingWhereItIs();
			village.movePlacementBuildingToTile(new Point(200, -5));
			Assert.True(village.isPlacementValid);
			Assert.Equal(new Point(VillageMap.MAP_WIDTH - 1, 1), village.GetCurrentPlacementRect()[3]);
			village.placeBuildingWhereItIs();
			RunUntil(() => !RPCGlobals.HTTP.Processing);
			Assert.Equal(1, Count("PlaceVillageBuildingI"));
			Assert.Equal(VillageMap.MAP_WIDTH - 2, Sent("PlaceVillageBuildingI")[4]);
			village.startMoveBuildings(village.getBuildingFromID(7));
			village.nudgeBuilding(1, 0);
			Assert.True(village.isPlacementValid);
		}

		[Fact]
		public void TaxRationsAndAleStepWithinTheirLevelsAndTheReplyIsShown()
		{
			stats.taxLevel = 13;
			stats.rationsLevel = 6;
			VillageMap village = Enter(0);
			bool shown = false;
			// The reply echoes the tax, rations and ale arguments (indices 3 to 5) as the new
			// stats.
			Answer("VillageBuildingChangeRates", args => Ok(new VillageBuildingChangeRates_ReturnType { currentTime = DateTime.Now,
				villageResourcesAndStats = new VillageResourceAndStatsReturnData { taxLevel = (int)args[3], rationsLevel = (int)args[4], aleRationsLevel = (int)args[5] } }));
			village.ImportCallback = () => shown = true;
			// Starting from tax 13, rations 6 and ale 0, a step of +1, +1, -1 sends 13, 6, 0
			// unchanged, so each value is already at the end of its range. The reverse step then
			// reads 12, 5, 1 locally.
			village.changeStats(1, 1, -1);
			RunUntil(() => shown);
			Assert.Equal(new object[] { 13, 6, 0 }, Sent("VillageBuildingChangeRates").Skip(3).Take(3));
			village.changeStats(-1, -1, 1);
			Assert.Equal(new object[] { 12, 5, 1 }, new object[] { village.m_taxLevel, village.m_rationsLevel, village.m_aleRationsLevel });
		}

		[Fact]
		public void RecruitingIsBoundByWeaponsIdleVillagersAndArmySpace()
		{
			// With 8 spare people, 7 bows and 50 gold, the maximum recruitable troops are 8
			// peasants, 7 archers and 0 swordsmen. The peasant maximum drops to 6 while the
			// locally made troops are pending, and returns to 8 once the reply clears them.
			stats.numTroops_Peasants = 90;
			stats.bowsLevel = 7;
			stats.sparePeople = 8;
			Answer("MakeTroop", args => new MakeTroop_ReturnType());
			VillageMap village = Enter(50);
			TroopCount max = VillageMap.GetMaxRecruitableTroops();
			Assert.Equal(new int[] { 8, 7, 0 }, new int[] { max.peasants, max.archers, max.swordsmen });
			village.makeTroops(70, 4, false);
			Assert.Equal(6, VillageMap.GetMaxRecruitableTroops().peasants);
			RunUntil(() => village.LocallyMade_Peasants == 0);
			Assert.Equal(70, Sent("MakeTroop")[3]);
			Assert.Equal(8, VillageMap.GetMaxRecruitableTroops().peasants);
		}

		[Fact]
		public void DisbandingReloadsTheVillageBeforeTheScreenCloses()
		{
			stats.numTroops_Peasants = 30;
			VillageMap village = Enter(0);
			Answer("DisbandTroops", args => Ok(new DisbandTroops_ReturnType { currentTime = DateTime.Now }));
			// The stats are changed after Enter, so only a download made after the disband reports
			// 27. The delegate records the peasant count when the village-loaded callback fires,
			// so reading 27 shows that the reload came first.
			stats.numTroops_Peasants = 27;
			int peasantsWhenClosed = -1;
			RemoteServices.Instance.SetVillageLoadedDelegate(() => peasantsWhenClosed = village.m_numPeasants);
			village.disbandTroops(70, 3);
			RunUntil(() => peasantsWhenClosed >= 0);
			Assert.Equal(new object[] { 70, 3 }, Sent("DisbandTroops").Skip(3));
			Assert.Equal(27, peasantsWhenClosed);
		}
	}
}
