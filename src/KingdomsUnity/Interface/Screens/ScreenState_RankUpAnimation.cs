/*
 * Plays the rank-up celebration and then hands over to a given next state. EnterState plays the
 * rank sound, shows the overlay animation and disables resource info popups. PerFrameUpdate waits
 * for the animation's done flag before changing state. ignoreDXInput is held on from entry until
 * exit.
 */
using UnityEngine;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using static Kingdoms.CustomSelfDrawPanel;

using KingdomsUnity.Interface.TouchUIComponents.Pizazz;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_RankUpAnimation : ScreenState
    {
        ScreenState m_nextState;
        int m_rank;
        int m_subRank;
        RankUpAnimation anim;

        public ScreenState_RankUpAnimation(ScreenState nextState,int rank,int subrank) : base()
        {
            m_nextState = nextState;
            m_rank = rank;
            m_subRank = subrank;
        }
        
        public override void EnterState(TouchInterfacePanel panel)
        {
            // Fix for not being able to open screentouchpanels
            ignoreDXInput = true;               
            
            // The sound index is 20 plus rank minus 1, so rank 1 plays 20 and rank 3 plays 22.
            Sound.playVillageEnvironmental(20 + (m_rank - 1), false,true);
            
            anim = InterfaceMgr.Instance.getTouchOverlay().ShowRankupAnim(m_rank, m_subRank);
            
            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {   
            if(anim.done)
            {   
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_nextState);
            }

            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }
        
        public override void ExitState(TouchInterfacePanel panel)
        {
            // See above
            ignoreDXInput = false;
        }

    }
}
