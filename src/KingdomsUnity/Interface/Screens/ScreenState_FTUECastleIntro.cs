/*
 * Castle-view tutorial step that points at the castle resources display and explains the penalty
 * for an unenclosed castle. EnterState auto-places tutorial pieces, enables the edit button and
 * clears the research button handler. It also right-aligns and shows the resources, and hands the
 * edit-mode step to showTutorialGuy, so no button wired here advances the flow. ExitState hides
 * the resources, edit button, advisor and arrow and re-enables info popups.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUECastleIntro : ScreenState
    {
        public ScreenState_FTUECastleIntro()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            makeSureCastleIsShowing();

            GameEngine.Instance.Castle.tutorialAutoPlace();

            GameEngine.Instance.Castle.tutorialAutoPlace();

            enableControl(panel.editCastleButton);

            panel.researchButton.setClickDelegate(null);

            panel.showTutorialGuy(SK.Text("Touch_FTUECastleNotEnclosed", "Your castle is your first line of defence against all enemies. This icon indicates that our castle is currently not enclosed. This gives us a big penalty to our popularity, so let's fix that now."), new ScreenState_FTUEOpenEditMode());

            TouchResourceCircle.AllInfoPopupsDisabled = true;
            panel.castleResources.Visible = true;
            panel.castleResources.ShowResources();
            // Right-aligns the resources against the panel edge with a border gap; for example,
            // panel width 1024, resources width 300 and border 10 give X = 714.
            panel.castleResources.X = panel.Width - panel.castleResources.Width - InterfaceMgr.border;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.castleResources.Rectangle, FocusArrow.Direction.RIGHT);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.castleResources.Visible = false;
            TouchResourceCircle.AllInfoPopupsDisabled = false;
            panel.editCastleButton.Visible = false;

            panel.hideTutorialGuy();
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
        }

    }
}
