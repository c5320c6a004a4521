/*
 * Waits for the game engine to have a village and then switches to the joining-world screen.
 * Entering and leaving do nothing; all the work is in PerTickUpdate, which checks
 * GameEngine.Instance.Village on every tick.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

using UnityEngine;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
    internal class ScreenState_FindingVillage : ScreenState
    {
        
        public ScreenState_FindingVillage(): base()
        {
            
        }
        
        public override void EnterState(TouchInterfacePanel panel)
        {   
        }

        
        public override void ExitState(TouchInterfacePanel panel)
        {
        }

        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            if(GameEngine.Instance.Village != null)
            {
                
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_JoiningWorld());
            }
            else
            {
                // This is logged on every tick until the village arrives.
                UniversalDebugLog.Log("no village yet");
            }
        }
    }
}
