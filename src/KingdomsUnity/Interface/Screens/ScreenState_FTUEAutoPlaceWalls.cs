/*
 * Tutorial step that shows the castle and the tutorial guy's prompt about the missing wall
 * section, and hands the place-walls step to the tutorial guy as the next state. On exit it stops
 * any current placement and starts a 1x1 wall placement at the screen centre. It then runs one
 * scripted north-east resize gesture, an enlarge and a nudge between BeginGesture and EndGesture,
 * so the piece is set up before the place-walls step begins.
 */
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;


namespace KingdomsUnity.Interface.Screens{
    class ScreenState_FTUEAutoPlaceWalls : ScreenState {
        public ScreenState_FTUEAutoPlaceWalls() {}


        public override void EnterState(TouchInterfacePanel panel) {
            makeSureCastleIsShowing();

            panel.showTutorialGuy(SK.Text("Touch_FTUECompleteCastleWall", "I've laid down the basics of the castle for you sire but you'll need to complete the missing wall section to enclose your castle."), new ScreenState_FTUEPlaceWalls());
		}

        public override void ExitState(TouchInterfacePanel panel) {
			panel.hideTutorialGuy();
			GameEngine.Instance.Castle.stopPlaceElement();

			//Bit of a hack to try to always send the gate up the top
			GameEngine.Instance.Castle.CurrentBrushSize = CastleMap.BrushSize.BRUSH_1X1;
			GameEngine.Instance.Castle.BeginPlacementScreenCenter(MapTileElementType.TOUCH_CASTLE_WALL);
			GameEngine.Instance.Castle.BeginGesture(CastleMap.Gesture.RESIZING_NORTHEAST);
			GameEngine.Instance.Castle.enlargeElement(3, 0);
			GameEngine.Instance.Castle.nudgeElement(3, 8);
			GameEngine.Instance.Castle.EndGesture();
		}
    }
}
