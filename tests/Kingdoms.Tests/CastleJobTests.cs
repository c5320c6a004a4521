using System.Drawing;
using System.Linq;
using KingdomsUnity.Interface.Screens;
using Xunit;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	// Designing the castle and its defences.
	public class CastleJobTests
	{
		// Runs frames until no menu is sliding in or away (a sliding menu still takes taps).
		static void Settle(GameHarness game)
		{
			game.RunFramesUntil(() => !game.Controls().Any(c => c.IsEasing()), 3000);
		}

		// Taps a button of the panel once the screen's menus have settled.
		static void TapPanel(GameHarness game, string name, string state)
		{
			Settle(game);
			game.Tap(GameHarness.PanelControl(name));
			Assert.True(game.RunUntilState(state), game.StateName);
		}

		// Drags a placement handle of the piece being placed from its corner by dx, dy.
		static void DragHandle(GameHarness game, string type, int data, int dx, int dy)
		{
			Settle(game);
			Rectangle handle = game.Controls().First(c => c.GetType().Name == type && c.Data == data).DrawRectangle;
			game.Drag(handle.X + 1, handle.Y + 1, handle.X + 1 + dx, handle.Y + 1 + dy);
		}

		[Fact]
		public void CastlePiecesAndDefendersArePlacedRemovedAndSaved()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				TapPanel(game, "castleButton", "ScreenState_CastleNormal");
				CastleMap castle = GameEngine.Instance.Castle;
				TapPanel(game, "editCastleButton", "ScreenState_CastleEditMenu");

				// A wooden wall, stretched by its south-east corner and moved by its handle.
				TapPanel(game, "buildWallsButton", "ScreenState_WallMenu");
				game.Tap(game.Controls().First(c => c.Data == CommonTypes.CastlesCommon.CASTLE_PIECE_WOOD_WALL && c.GetType().Name == "TouchArtButton"));
				Assert.True(game.RunUntilState("ScreenState_PlaceWalls"), game.StateName);
				DragHandle(game, "BuildingPlacementResize", 2, 60, 30);
				DragHandle(game, "BuildingPlacementHandle", 2, 200, 0);
				Rectangle wall = castle.GetCurrentPlacementRect();
				Assert.True(wall.Width > 1 && wall.Height > 1 && wall.X > 65, wall.ToString());
				game.Tap("Place");
				Assert.True(game.RunUntilState("ScreenState_WallMenu"), game.StateName);
				game.Tap("Back");
				Assert.True(game.RunUntilState("ScreenState_CastleEditMenu"), game.StateName);

				// The wooden gatehouse, dragged by the piece itself to the west of the keep, into the
				// screen's left edge, which pans the camera west only.
				TapPanel(game, "buildDefencesButton", "ScreenState_CastleBuildMenu");
				game.Tap("Build");
				Assert.True(game.RunUntilState("ScreenState_PlaceCastleDefence"), game.StateName);
				game.RunFramesUntil(() => false, 5);
				Point centre = castle.GetCenterOfPlacementOnScreen();
				Point corner = castle.Camera.MapTileToScreenSpace(Point.Empty);
				game.Drag(centre.X, centre.Y, 120, centre.Y);
				Assert.Equal(corner.Y, castle.Camera.MapTileToScreenSpace(Point.Empty).Y);
				Assert.True(castle.Camera.MapTileToScreenSpace(Point.Empty).X > corner.X);
				game.Tap("Place");
				Assert.True(game.RunUntilState("ScreenState_CastleEditMenu"), game.StateName);
				CommonTypes.CastleElement gatehouse = castle.elements.Single(e => e.elementType == CommonTypes.CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_NS);

				// The village's ten archers, by the troop menu's 5x5 brush north of the keep; the brush
				// then cycled to 1x1, which the delete tool's eraser shares.
				TapPanel(game, "pickTroopsButton", "ScreenState_PlaceDefensiveTroops");
				game.Tap(game.Controls().First(c => c.Data == CommonTypes.CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER && c.GetType().Name == "TouchArtButton"));
				Point tile = castle.Camera.MapTileToScreenSpace(new Point(60, 50));
				game.Tap(tile.X, tile.Y);
				game.Tap("5x5");
				game.Tap("Back");
				Assert.True(game.RunUntilState("ScreenState_CastleEditMenu"), game.StateName);

				// The delete tool (its ALL filter takes troops too) erases the gatehouse and one archer
				// until its Remove, then SAVE.
				TapPanel(game, "deleteButton", "ScreenState_CastleEditMenu");
				tile = castle.Camera.MapTileToScreenSpace(new Point(gatehouse.xPos, gatehouse.yPos));
				game.Tap(tile.X, tile.Y);
				CommonTypes.CastleElement archer = castle.elements.First(e => e.elementType == CommonTypes.CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER);
				tile = castle.Camera.MapTileToScreenSpace(new Point(archer.xPos, archer.yPos));
				game.Tap(tile.X, tile.Y);
				game.Tap("Remove");
				TapPanel(game, "commitBuildCommitButton", "ScreenState_CastleNormal");

				// The castle as the server's reply gives it: every piece numbered by the server.
				Assert.True(game.RunFramesUntil(() => castle.elements.All(e => e.elementID > 0), 3000));
				Assert.Equal(wall.Width * wall.Height, castle.elements.Count(e => e.elementType == CommonTypes.CastlesCommon.CASTLE_PIECE_WOOD_WALL && wall.Contains(e.xPos, e.yPos)));
				Assert.Equal(9, castle.elements.Count(e => e.elementType == CommonTypes.CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER));
				Assert.DoesNotContain(castle.elements, e => e.elementType == CommonTypes.CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_NS);
				Assert.Equal(castle.elements.Count, wall.Width * wall.Height + 9);
			}, true, "--tutorial-stage=14", "--stocked");
		}
	}
}
