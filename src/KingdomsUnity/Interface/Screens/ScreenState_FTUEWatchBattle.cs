/*
 * Runs the tutorial battle as a screen the player can watch. The constructor loads the tutorial
 * report and battle data. EnterState starts the battle, hooks OnBattleFinish to onBattleEnd,
 * starts battle music, sets the game state to Battle, and wires the skip, walls, speed and pause
 * buttons to this instance. The flow reaches ScreenState_FTUEBattleResults either through
 * onBattleEnd, with the outcome, or through skipBattle, with no arguments. ExitState unhooks the
 * callback and hides and unwires the buttons.
 */
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEWatchBattle : ScreenState
    {
        TouchSmallButton toggleWallsButton;
        TouchSmallButton changespeedbtn;
        TouchSmallButton pausebtn;

        GetReport_ReturnType m_reportData;
        ViewBattle_ReturnType m_battleData;

        /// <summary>
        /// These flags mirror the walls, speed and pause buttons. fast and paused start false for
        /// each new instance and are not reset in ExitState, while EnterState sets high to false.
        /// </summary>
        bool high;
        bool fast;
        bool paused;

        public ScreenState_FTUEWatchBattle()
        {
            m_reportData = ReportsManager.instance.GetTutorialBattleReport();
            m_battleData = ReportsManager.instance.GetTutorialBattleData();
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            GameEngine.Instance.InitBattle(m_reportData, m_battleData);
            // Cleared in ExitState; otherwise a battle that finishes after this state is left
            // would still call onBattleEnd and change the screen state.
            GameEngine.Instance.CastleBattle.OnBattleFinish = onBattleEnd;
            GameEngine.Instance.CastleBattle.tutorialFastForward();
            Sound.playBattleMusic();


            Kingdoms.Unity.Game.GameState.getInstance().MainState = Kingdoms.Unity.Game.GameState.MainGameState.Battle;

            enableControl(panel.skipBattle);
            enableControl(panel.toggleWalls);
            enableControl(panel.changespeedbtn);
            enableControl(panel.pausebtn);

            panel.worldButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 0, 0);

            toggleWallsButton = panel.toggleWalls;
            toggleWallsButton.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(toggleWalls));

            changespeedbtn = panel.changespeedbtn;
            changespeedbtn.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(onClickChangeSpeed));

            pausebtn = panel.pausebtn;
            pausebtn.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(onClickTogglePause));
            panel.skipBattle.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(skipBattle));

            // The starting walls setting passes high false to CastleAttackerSetup, skipped when it
            // is null. The button gets TouchLowerWalls, the same pairing toggleWalls uses for high
            // false.
            high = false;
            if (GameEngine.Instance.CastleAttackerSetup != null)
            {
                GameEngine.Instance.CastleAttackerSetup.toggleHeight(high, false);
            }
            toggleWallsButton.ImageNorm = GFXLibrary.TouchLowerWalls;
            toggleWallsButton.Size = InterfaceMgr.minButtonSize;

        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            GameEngine.Instance.CastleBattle.OnBattleFinish = null;

            panel.toggleWalls.Visible = false;
            panel.toggleWalls.setClickDelegate(null);

            panel.changespeedbtn.ImageNorm = GFXLibrary.TouchPlay;
            panel.changespeedbtn.Highlighted = false;
            panel.changespeedbtn.addLabel("x1");
            panel.changespeedbtn.Visible = false;
            panel.changespeedbtn.setClickDelegate(null);

            panel.pausebtn.Highlighted = false;
            panel.pausebtn.Visible = false;
            panel.pausebtn.setClickDelegate(null);

            panel.skipBattle.Visible = false;
            panel.skipBattle.setClickDelegate(null);
        }

        /// <summary>
        /// The new height comes from CastleMap.displayCollapsed, not from the previous high; the
        /// two negations leave high equal to displayCollapsed. Example: displayCollapsed false
        /// gives toggleHeight(false, true) and TouchLowerWalls, while true gives high true and
        /// TouchRaiseWalls.
        /// </summary>
        private void toggleWalls()
        {
            high = !CastleMap.displayCollapsed;

            high = !high;

            if (GameEngine.Instance.CastleBattle != null)
            {
                GameEngine.Instance.CastleBattle.toggleHeight(high, true);
            }

            if (high)
            {
                toggleWallsButton.ImageNorm = GFXLibrary.TouchRaiseWalls;
            }
            else
            {
                toggleWallsButton.ImageNorm = GFXLibrary.TouchLowerWalls;
            }
            toggleWallsButton.Size = InterfaceMgr.minButtonSize;
        }

        public void onBattleEnd(bool attackerVictory, BattleTroopNumbers startingTroops, BattleTroopNumbers endingTroops, int villageID, GetReport_ReturnType reportReturnData)
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEBattleResults(attackerVictory, startingTroops, endingTroops, villageID, reportReturnData));
        }

        private void skipBattle()
        {
            // The battle is paused before the state changes, and the results state is built with
            // no outcome data.
            GameEngine.Instance.CastleBattle.pauseBattle();

            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEBattleResults());
        }

        /// <summary>
        /// Flips fast and switches the button between a highlighted x2 and a plain x1. When paused,
        /// the call to onClickTogglePause unpauses, so choosing a speed also resumes the battle.
        /// Example: with paused true and fast false, this gives setFastPlayback(true), then paused
        /// false and unpauseBattle.
        /// </summary>
        private void onClickChangeSpeed()
        {
            fast = !fast;
            if (GameEngine.Instance.CastleBattle != null)
            {
                GameEngine.Instance.CastleBattle.setFastPlayback(fast);
            }


            if (fast)
            {
                changespeedbtn.ImageNorm = GFXLibrary.TouchFastForward;
                changespeedbtn.Highlighted = true;
                changespeedbtn.addLabel("x2");
            }
            else
            {
                changespeedbtn.ImageNorm = GFXLibrary.TouchPlay;
                changespeedbtn.Highlighted = false;
                changespeedbtn.addLabel("x1");
            }
            changespeedbtn.Size = InterfaceMgr.minButtonSize;

            if (paused)
                onClickTogglePause();
        }

        /// <summary>
        /// paused flips even when CastleBattle is null, so the highlight follows the flag rather
        /// than the battle.
        /// </summary>
        private void onClickTogglePause()
        {
            paused = !paused;

            if (GameEngine.Instance.CastleBattle != null)
            {
                if (paused)
                {
                    GameEngine.Instance.CastleBattle.pauseBattle();
                }
                else
                {
                    GameEngine.Instance.CastleBattle.unpauseBattle();
                }
            }

            if (paused)
            {
                pausebtn.Highlighted = true;
            }
            else
            {
                pausebtn.Highlighted = false;
            }
        }
    }
}
