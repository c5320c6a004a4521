/*
 * Moves the world camera to a map object and then hands over to a follow-up state once the zoom
 * animation stops. ScreenState_FindArmyOnMap zooms to an army, reinforcement, scout, trader or
 * person by ID. Whatever the target type, it then opens a ScreenState_SelectArmy for that ID with
 * the normal world view as its back state. ScreenState_FindOnMap zooms to a village and then
 * returns to the normal world view. Both poll World.Zooming in PerFrameUpdate to decide when to
 * switch.
 */
using Kingdoms;
using static Kingdoms.WorldMap;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens.ScreenStates.World
{
    class ScreenState_FindArmyOnMap : ScreenState
    {
        /// <summary>
        /// The ID is used for the zoom call and for the select state, whichever target type is
        /// chosen.
        /// </summary>
        private long m_armyID;
        private ScreenState nextState;

        public enum targetType
        {
            ARMY, TRADER, MONK, SCOUT
        }
        private targetType target;

        /// <summary>
        /// Only read for ARMY targets, where it picks zoomtoReinforcement over zoomToArmy.
        /// </summary>
        private bool isReinforcment = false;

        public ScreenState_FindArmyOnMap(long armyID, targetType type)
        {
            m_armyID = armyID;
            target = type;
        }

        public ScreenState_FindArmyOnMap(long armyID, targetType type, bool reinforcement)
        {
            m_armyID = armyID;
            target = type;
            isReinforcment = reinforcement;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // The world view has to be showing before the zoom starts.
            makeSureWorldIsShowing();

            switch (target)
            {
                case targetType.ARMY: 
                    if(isReinforcment)
                    {
                        GameEngine.Instance.World.zoomtoReinforcement(m_armyID);
                    }
                    else
                    {
                        GameEngine.Instance.World.zoomToArmy(m_armyID); 
                    }
                    break;
                case targetType.SCOUT: GameEngine.Instance.World.zoomToArmy(m_armyID); break;
                case targetType.TRADER: GameEngine.Instance.World.zoomToTrader(m_armyID); break;
                case targetType.MONK: GameEngine.Instance.World.zoomToPerson(m_armyID); break;
            }
            // The next state is built here but only entered from PerFrameUpdate, once zooming has
            // finished.
            nextState = new ScreenState_SelectArmy(m_armyID);
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            // once zooming is finished, show the Select Army panel
            if (!GameEngine.Instance.World.Zooming)
            {
                // The back state is set just before the switch, so leaving the select screen goes
                // to the normal world view.
                nextState.SetBackState(new ScreenState_WorldNormal());
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextState);
            }
        }

        public override void ExitState(TouchInterfacePanel panel) { }
    }

    class ScreenState_FindOnMap : ScreenState
    {
        private int m_targetVillageID;

        public ScreenState_FindOnMap(int targetVillageID)
        {
            m_targetVillageID = targetVillageID;
        }


        public override void EnterState(TouchInterfacePanel panel)
        {
            makeSureWorldIsShowing();

            // The zoom runs on its own; PerFrameUpdate waits for it to end before leaving this
            // state.
            GameEngine.Instance.World.zoomToVillage(m_targetVillageID);
        }


        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            // once zooming is finished, return to the normal world view
            if (!GameEngine.Instance.World.Zooming) { InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal()); }
        }


        // called when it is time to change to a new state
        public override void ExitState(TouchInterfacePanel panel) { }
    }

}
