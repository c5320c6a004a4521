/*
 * Tutorial step that lets the player try dragging and pinching the world map for a fixed time. It
 * shows the guide at the top, turns off info popups and limits input to a freshly created control.
 * It then counts down eight seconds of frame time before clearing the isolation and moving to
 * ScreenState_FTUEHomeButton.
 */
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

using UnityEngine;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUETryWorldMapControls : ScreenState
    {
        /// <summary>
        /// Seconds left, reduced by Time.deltaTime each frame. Example: at 60 frames per second it
        /// reaches zero after about 480 frames.
        /// </summary>
        private float timer = 8;

        public ScreenState_FTUETryWorldMapControls()
        {

        }
        public override void EnterState(TouchInterfacePanel panel)
        {


            makeSureWorldIsShowing();
          

            panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_TOP;
            panel.showTutorialGuy(SK.Text("Touch_FTUECameraControls", "Try dragging the camera around, and pinching to zoom out"));
            TouchResourceCircle.AllInfoPopupsDisabled = true;


            CustomSelfDrawPanel.IsolatedControl = new CustomSelfDrawPanel.CSDControl();

        }

       
        public override void ExitState(TouchInterfacePanel panel)
        {
            TouchResourceCircle.AllInfoPopupsDisabled = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }



        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            timer -= UnityEngine.Time.deltaTime;

            if (timer <= 0)
            {
                // Isolation is cleared before the change because ExitState does not reset it.
                CustomSelfDrawPanel.IsolatedControl = null;
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEHomeButton());
            }
        }



        
    }
}
