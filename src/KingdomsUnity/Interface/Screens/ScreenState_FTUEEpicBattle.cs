/*
 * Runs the epic demo battle as a tutorial step. The constructor fetches the tutorial battle report
 * and the epic demo battle data from ReportsManager. EnterState passes both to
 * GameEngine.InitBattle, advances and pauses the battle, and switches the main game state to
 * Battle. It then shows the tutorial guy, whose tap leads to ScreenState_FTUEEpicBattleWatch.
 * ExitState only hides the tutorial guy.
 */
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEEpicBattle : ScreenState
    {
        TouchSmallButton toggleWallsButton;
        TouchSmallButton changespeedbtn;
        TouchSmallButton pausebtn;

        GetReport_ReturnType m_reportData;
        ViewBattle_ReturnType m_battleData;

        public ScreenState_FTUEEpicBattle()
        {
            m_reportData = ReportsManager.instance.GetTutorialBattleReport();
            m_battleData = ReportsManager.instance.GetEpicDemoBattleData();
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            GameEngine.Instance.InitBattle(m_reportData, m_battleData);
            // Eight tutorialFastForward calls run back to back before pauseBattle, so the number
            // of calls sets how far the battle moves before it waits, paused, behind the tutorial
            // prompt.
            GameEngine.Instance.CastleBattle.tutorialFastForward();
            GameEngine.Instance.CastleBattle.tutorialFastForward();
            GameEngine.Instance.CastleBattle.tutorialFastForward();
            GameEngine.Instance.CastleBattle.tutorialFastForward();
            GameEngine.Instance.CastleBattle.tutorialFastForward();
            GameEngine.Instance.CastleBattle.tutorialFastForward();
            GameEngine.Instance.CastleBattle.tutorialFastForward();
            GameEngine.Instance.CastleBattle.tutorialFastForward();


            GameEngine.Instance.CastleBattle.pauseBattle();
            Kingdoms.Unity.Game.GameState.getInstance().MainState = Kingdoms.Unity.Game.GameState.MainGameState.Battle;

            panel.showTutorialGuy(SK.Text("Touch_FTUEEpicBattle", "Here is a great battle I won recently. Tap to view my glorious victory!"), new ScreenState_FTUEEpicBattleWatch());
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.hideTutorialGuy();
        }
    }
}
