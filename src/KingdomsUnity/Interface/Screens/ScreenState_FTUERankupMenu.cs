/*
 * Tutorial step inside the rank-up menu. On entry it docks the rank menu, fills it with OnRankUp
 * as the callback, points a focus arrow at a fixed area at the bottom of the screen and shows the
 * guide. A rank-up starts ScreenState_RankUpAnimation, which is handed this state. Every frame the
 * world rank is polled, and once it is 1 or more the step moves to a quest reward state for quest
 * 10005, followed by ScreenState_FTUECardsIntro.
 */
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUERankupMenu : ScreenState
    {
        public ScreenState_FTUERankupMenu()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {

    
            
            ignoreDXInput = true;

            makeSureWorldIsShowing();


            enableDockedMenu(panel.rankupMenu, true);
            
            panel.rankupMenu.populateMenu(true, OnRankUp);

        

  

            panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.BOTTOM_RIGHT;

            // The arrow area starts one minimum button width from the left, is two buttons wide
            // and one button high, and sits on the bottom row. Example: with a 100x80 minimum
            // button on a 1080-pixel-high screen, the rectangle is at (100, 1000) with size
            // 200x80.
            Rectangle r = new Rectangle(InterfaceMgr.minButtonSize.Width, UnityEngine.Screen.height - InterfaceMgr.minButtonSize.Height, InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.minButtonSize.Height);
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(r, FocusArrow.Direction.DOWN);

            panel.showTutorialGuy(SK.Text("Touch_FTUEUnlockRank", "Rise to your new rank using honour. Tap the RANK UP button."));

            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

       private void OnRankUp(int rank, int subrank)
        {
            // Passes this instance to the animation state along with the new rank and subrank.
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_RankUpAnimation(this, rank, subrank));
        }




        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            // Because the rank is polled, the step moves on whenever the rank is already at least
            // 1, even if OnRankUp never ran in this state.
            int currentRank = GameEngine.Instance.World.getRank();
            if (currentRank >= 1)
            {       


                ScreenState state2 = new ScreenState_FTUECardsIntro(true);
                // state2 is passed into the reward state as the state that follows it.
                ScreenState state1 = new ScreenStates.General.ScreenState_GetQuestReward(state2, 10005);

                InterfaceMgr.Instance.GetTouchInterface().ChangeState(state1);      
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            panel.rankupMenu.Hide();
            panel.hideTutorialGuy();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();



        }

       
    }
}
