/*
 * Tutorial step on the castle view that sends the player to the world map. It makes sure the
 * castle is shown and calls toggleHeight on it. It then shows the world button wired to
 * switchToWorld, shows the guide at the bottom right and points a focus arrow at the button. A tap
 * moves on to ScreenState_FTUETryWorldMapControls. ExitState hides the button, clears its delegate
 * and restores input and info popups.
 */
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEOpenWorldMap : ScreenState
    {
        public ScreenState_FTUEOpenWorldMap()
        {
          

        }


        public override void EnterState(TouchInterfacePanel panel)
        {



            ignoreDXInput = true;

            makeSureCastleIsShowing();

            GameEngine.Instance.Castle.toggleHeight(true, true);

            panel.worldButton.Visible =  true;
            // ExitState clears this delegate so later states do not inherit this tutorial
            // transition.
            panel.worldButton.setClickDelegate(switchToWorld);


            panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.BOTTOM_RIGHT;
            panel.showTutorialGuy(SK.Text("Touch_FTUECastleBuilt", "Our defences are now sound. This will give us another popularity boost. Now let's go explore the world map. Tap the WORLD button."));
            TouchResourceCircle.AllInfoPopupsDisabled = true;

            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.worldButton.Rectangle, FocusArrow.Direction.LEFT);
        }

        private void switchToWorld()
        {


            // Only the state changes here; the next state's EnterState brings up the world through
            // makeSureWorldIsShowing.
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUETryWorldMapControls());
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            TouchResourceCircle.AllInfoPopupsDisabled = false;
            panel.worldButton.Visible = false;
            panel.worldButton.setClickDelegate(null);
       
            panel.hideTutorialGuy();

       

            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }
    }
}
