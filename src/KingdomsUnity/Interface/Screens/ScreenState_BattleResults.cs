/*
 * Shows the result of a finished battle. On entry it raises a win alert for the attacker or the
 * defender. It then parses the stored report into an attack report layout and shows it in a report
 * popup whose only exit is a Close button. Finally it plays victory or defeat music from the local
 * user's point of view. Close hides the popup and moves the touch interface to
 * ScreenState_WorldNormal, and ExitState then clears drawn sprites and resets the world button.
 */
using CommonTypes;
using DXGraphics;
using Kingdoms;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_BattleResults : ScreenState
    {
        /// <summary>
        /// True when the attacker won; decides the alert text and, together with village ownership,
        /// which music plays.
        /// </summary>
        bool m_attackerVictory;
        /// <summary>
        /// The village the battle was fought over; checked against the user's own villages to pick
        /// the music.
        /// </summary>
        int m_villageID;
        /// <summary>
        /// The raw report, kept until EnterState parses it.
        /// </summary>
        GetReport_ReturnType m_reportData;
        CustomSelfDrawPanel.CSDButton shareEveryplayButton;
        CustomSelfDrawPanel.CSDButton watchReplayButton;
        bool hasShared = false;
        

        public ScreenState_BattleResults(bool attackerVictory, BattleTroopNumbers startingTroops, BattleTroopNumbers endingTroops, int villageID, GetReport_ReturnType reportReturnData)
        {
            m_attackerVictory = attackerVictory;
            m_villageID = villageID;
            m_reportData = reportReturnData;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            if (m_attackerVictory)
            {
         

                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_AttackerWins", "Attacker wins!"));
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_DefenderWins", "Defender wins!"));
            }




            panel.worldButton.Visible = true;



            // The cast below assumes the parsed report is an attack report; any other report kind
            // throws InvalidCastException.
            ParsedReportDataTypes.ParsedReport report = ParsedReportDataTypes.parse(m_reportData);
            TouchReportLayout layout = new TouchReportAttackLayout((ParsedReportDataTypes.ParsedAttackReport)report, false);

            TouchPopup pop = InterfaceMgr.Instance.getTouchOverlay().GetReportPopup(layout, null, null, false);
            // The default close button is replaced so that closing always runs switchToWorld and
            // changes state, not just hides the popup.
            pop.hideCloseButton();
            pop.AddButton(switchToWorld, SK.Text("GENERIC_Close", "Close"));



            // Music follows the local user's side. An attacker win on the user's own village
            // counts as a defeat, and a defender win there as a victory. For other villages the
            // sense is reversed.
            if (m_attackerVictory)
            {
                if (GameEngine.Instance.World.isUserVillage(m_villageID))
                {
           

                    Kingdoms.Sound.playBattleEndDefeatMusic();
                }
                else
                {
                   

                    Kingdoms.Sound.playBattleEndVictoryMusic();
                }
            }
            else
            {
                if (GameEngine.Instance.World.isUserVillage(m_villageID))
                {
                 

                    Kingdoms.Sound.playBattleEndVictoryMusic();
                }
                else
                {

                    Kingdoms.Sound.playBattleEndDefeatMusic();
                }
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            DXGraphics.UnitySpriteRenderer.Instance.ClearSprites();
            panel.worldButton.Visible = false;
            panel.worldButton.setClickDelegate(null);
            panel.worldButton.Flashing = false;


            
        }

        private void switchToWorld()
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            ScreenState state = new ScreenState_WorldNormal();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(state);
        }
    }
}
