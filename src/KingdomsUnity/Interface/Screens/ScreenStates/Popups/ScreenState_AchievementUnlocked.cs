/*
 * Plays the achievement-unlocked animation for one ID, then moves to the given next state when the
 * animation reports it is done.
 */
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.Pizazz;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups
{
    class ScreenState_AchievementUnlocked : ScreenState
    {
        int achievementID;
        AchievementAnimation anim;
        ScreenState m_nextState;

        public ScreenState_AchievementUnlocked(int id, ScreenState nextState)
        {
            achievementID = id;
            m_nextState = nextState;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            anim = InterfaceMgr.Instance.getTouchOverlay().ShowAchievementAnim(achievementID);
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            // Polled every frame. anim is set in EnterState, which has to run before the first
            // update.
            if (anim.done)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_nextState);
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {

        }
    }
}
