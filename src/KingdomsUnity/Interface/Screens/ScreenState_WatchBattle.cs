/*
 * A touch state that plays back a castle battle from report data and battle data. EnterState
 * starts the battle in the game engine, hooks the battle-finish callback, switches music and the
 * main game state, and wires the walls, speed, pause and world buttons. It also builds an optional
 * pillage counter panel and a report-availability bar. PerFrameUpdate reads the combat clocks each
 * frame to refresh both bars. The finish callback moves to ScreenState_BattleResults and the world
 * button moves to ScreenState_WorldNormal. ExitState clears the callback, resets and hides the
 * buttons and removes the added controls.
 */
using System;
using UnityEngine;
using AssetLoading;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using Kingdoms.Unity.Game;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_WatchBattle : ScreenState
	{
		TouchSmallButton toggleWallsButton,changespeedbtn,pausebtn,hideUIBtn;
		GetReport_ReturnType m_reportData;
		ViewBattle_ReturnType m_battleData;

		/// <summary>
		/// These three controls exist only when the battle has a pillage clock (PillageClockMax
		/// above zero) at entry; otherwise they stay null.
		/// </summary>
		CSDExtendingPanel pillageContainer;
		CSDLabel pillageAmountLabel;
		CSDFillBar pillageFillbar;

		CSDLabel noReportAmountLabel;
		CSDFillBar noReportFillbar;

		/// <summary>
		/// The panel title, the description and the end-of-clock text, chosen in EnterState from
		/// the report's genericData30 value.
		/// </summary>
		string attackTitle;
		string attackDescr;
		string attackFinishDescr;

		bool showUI=true;
		/// <summary>
		/// Becomes true once the report clock has run out, after which PerFrameUpdate stops
		/// touching the report bar.
		/// </summary>
		bool reportUnavailableFinished=false;

		/// <summary>
		/// Local mirrors of the walls, speed and pause toggles, flipped by the click handlers and
		/// pushed to CastleBattle.
		/// </summary>
		bool high = false;
		bool fast = false;
		bool paused = false;
		public ScreenState_WatchBattle(GetReport_ReturnType reportData,ViewBattle_ReturnType battleData)
			: base()
		{
			m_reportData=reportData;
			m_battleData=battleData;
		}
		public override void EnterState(TouchInterfacePanel panel)
		{
			// InitBattle runs first; the rest of EnterState reads GameEngine.Instance.CastleBattle
			// and its castleCombat clocks.
			GameEngine.Instance.InitBattle(m_reportData,m_battleData);
			GameEngine.Instance.CastleBattle.OnBattleFinish = new CastleMap.onBattleFinishDelegate(onBattleEnd);
			Sound.playBattleMusic();
			GameState.getInstance().MainState = GameState.MainGameState.Battle;
			enableControl(panel.toggleWalls);
			enableControl(panel.changespeedbtn);
			enableControl(panel.pausebtn);
			enableControl(panel.worldButton);
			
			// Moves the shared world button to cell (0,0) of the bottom-left small-button grid for
			// this state.
			panel.worldButton.Position=InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 0, 0);

			toggleWallsButton = panel.toggleWalls;
			toggleWallsButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(toggleWalls));

			changespeedbtn=panel.changespeedbtn;
			changespeedbtn.setClickDelegate(new CSDControl.CSD_ClickDelegate(onClickChangeSpeed));

			pausebtn = panel.pausebtn;
			pausebtn.setClickDelegate(new CSDControl.CSD_ClickDelegate(onClickTogglePause));
			
			panel.worldButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(switchToWorld));

			// The walls start in the lowered position: high is false, the attacker setup (when
			// present) gets toggleHeight(false, false) and the button shows the lower-walls image.
			high = false;

			if (GameEngine.Instance.CastleAttackerSetup != null)
			{
				GameEngine.Instance.CastleAttackerSetup.toggleHeight(high, false);
			}
			toggleWallsButton.ImageNorm = GFXLibrary.TouchLowerWalls;
			toggleWallsButton.Size = InterfaceMgr.minButtonSize;
			
			if (GameEngine.Instance.CastleBattle.castleCombat.PillageClockMax>0){
				//CSD pillage window.
				//work out if this is a pillage or ransack battle...
				switch (m_reportData.genericData30){
					case 2 :
					case 4 :
					case 5 :
					case 6 :
					case 7 :
						attackTitle=SK.Text("GENERIC_Pillage", "Pillage");
						attackDescr = SK.Text("TOUCH_Z_WatchBattle_Pillage", "Each unit behind the white line counts against the pillage counter");
						attackFinishDescr = SK.Text("TOUCH_Z_WatchBattle_PillageCompleted", "Pillage successfully completed");
					break;
					case 3 :
						attackTitle=SK.Text("GENERIC_Ransack", "Ransack");
						attackDescr = SK.Text("TOUCH_Z_WatchBattle_Ransack", "Each unit behind the white line counts against the ransack counter");
						attackFinishDescr = SK.Text("TOUCH_Z_WatchBattle_RansackCompleted", "Ransack successfully completed");
					break;
					case 12 :
						attackTitle=SK.Text("GENERIC_Gold_Raid", "Gold Raid");
						attackDescr = SK.Text("TOUCH_Z_WatchBattle_GoldRaid", "Each unit behind the white line counts against the gold raid counter");
						attackFinishDescr = SK.Text("TOUCH_Z_WatchBattle_GoldRaidCompleted", "Gold Raid successfully completed");
					break;
				}
				
				pillageContainer = new CSDExtendingPanel();
				pillageContainer.CreateDark();
				pillageContainer.SetColor(AssetLoader.styleManager.DarkTextColor());
				pillageContainer.Alpha = 0.85f;
				// The panel is 7.5 minimum button widths wide, truncated to an int, and two button
				// heights tall; with an 80-pixel button width that is 600 pixels. It is centred
				// horizontally at the top padding.
				pillageContainer.Size = new Size((int)(InterfaceMgr.minButtonSize.Width*7.5), InterfaceMgr.minButtonSize.Height*2);
				pillageContainer.Position = new Point(panel.Width / 2 - pillageContainer.Width / 2, InterfaceMgr.padding);
				panel.addControl(pillageContainer);
				
				CSDLabel title = Kingdoms.CustomSelfDrawPanel.CSDLabel.ButtonText();
				title.Color = AssetLoader.styleManager.LightTextColor();
				title.SetFontStyle(System.Drawing.FontStyle.Regular);
				title.Text = attackTitle;
				title.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				title.Size = new Size(pillageContainer.Width,title.TextSize.Height);
				title.Position = new Point(pillageContainer.Width / 2 - title.Width / 2, InterfaceMgr.padding);
				pillageContainer.addControl(title);
				
				CSDLabel descr = Kingdoms.CustomSelfDrawPanel.CSDLabel.BodyText();
				descr.Color = AssetLoader.styleManager.LightTextColor();
				descr.Text = attackDescr;
				descr.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				descr.Size = new Size(pillageContainer.Width,descr.TextSize.Height);
				descr.Position = new Point(pillageContainer.Width / 2 - descr.Width / 2, title.Rectangle.Bottom + InterfaceMgr.padding);
				pillageContainer.addControl(descr);

				pillageFillbar = new CSDFillBar();
				pillageFillbar.Size = new Size(pillageContainer.Width - (InterfaceMgr.padding * 2), InterfaceMgr.minButtonSize.Height/2);
				// Setting value and max both to PillageClockMax starts the bar full;
				// PerFrameUpdate then lowers it as the clock counts down.
				pillageFillbar.setValues(GameEngine.Instance.CastleBattle.castleCombat.PillageClockMax, GameEngine.Instance.CastleBattle.castleCombat.PillageClockMax);
				pillageFillbar.Position = new Point(InterfaceMgr.padding, pillageContainer.Rectangle.Bottom - pillageFillbar.Height - InterfaceMgr.padding * 2);
				pillageContainer.addControl(pillageFillbar);

				pillageAmountLabel = CSDLabel.ButtonText();
				pillageAmountLabel.Color = AssetLoader.styleManager.LightTextColor();
				pillageAmountLabel.SetFontStyle(System.Drawing.FontStyle.Regular);
				pillageAmountLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				pillageAmountLabel.Size = new Size(pillageFillbar.Width,pillageAmountLabel.TextSize.Height);
				// The label is centred inside the fill bar, in the fill bar's own coordinates.
				pillageAmountLabel.Position = new Point(pillageFillbar.Width / 2 - pillageAmountLabel.Width / 2, pillageFillbar.Height/2 - pillageAmountLabel.Height/2);
				pillageFillbar.addControl(pillageAmountLabel);
			}
			
			noReportFillbar = new CSDFillBar();
			// The report bar is a third of the screen width and sits centred at the bottom of the
			// screen, one padding above the edge; it starts full at ReportClockMax.
			noReportFillbar.Size = new Size(UnityEngine.Screen.width/3, InterfaceMgr.minButtonSize.Height/2);
			noReportFillbar.setValues(GameEngine.Instance.CastleBattle.castleCombat.ReportClockMax, GameEngine.Instance.CastleBattle.castleCombat.ReportClockMax);
			noReportFillbar.Position = new Point(UnityEngine.Screen.width/2-noReportFillbar.Width/2, UnityEngine.Screen.height - noReportFillbar.Height - InterfaceMgr.padding);
			panel.addControl(noReportFillbar);

			noReportAmountLabel = CSDLabel.ButtonText();
			noReportAmountLabel.Color = AssetLoader.styleManager.LightTextColor();
			noReportAmountLabel.SetFontStyle(System.Drawing.FontStyle.Regular);
			noReportAmountLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			noReportAmountLabel.Size = new Size(noReportFillbar.Width,noReportAmountLabel.TextSize.Height);
			noReportAmountLabel.Position = new Point(noReportFillbar.Width / 2 - noReportAmountLabel.Width / 2, noReportFillbar.Height/2 - noReportAmountLabel.Height/2);
			noReportFillbar.addControl(noReportAmountLabel);
		}
		public override void ExitState(TouchInterfacePanel panel)
		{
			// Clearing the finish callback keeps this state's onBattleEnd from firing after the
			// state is left.
			GameEngine.Instance.CastleBattle.OnBattleFinish = null;
			panel.worldButton.Visible = false;
			panel.toggleWalls.Visible = false;
			panel.toggleWalls.setClickDelegate(null);

			// Puts the speed button back to its normal-speed image, unhighlighted with the "x1"
			// label, matching what onClickChangeSpeed shows when fast is false.
			panel.changespeedbtn.ImageNorm = GFXLibrary.TouchPlay;
			panel.changespeedbtn.Highlighted = false;
			panel.changespeedbtn.addLabel("x1");
			panel.changespeedbtn.Visible = false;
			panel.changespeedbtn.setClickDelegate(null);

			panel.pausebtn.Highlighted = false;
			panel.pausebtn.Visible = false;
			panel.pausebtn.setClickDelegate(null);

			panel.removeControl(pillageContainer);
			panel.removeControl(noReportFillbar);
		}
		public override void PerFrameUpdate(TouchInterfacePanel panel)
		{
			base.PerFrameUpdate(panel);
			// This repeats EnterState's test so that pillageFillbar and pillageAmountLabel are
			// only used when they were created.
			if (GameEngine.Instance.CastleBattle.castleCombat.PillageClockMax>0){
				int count = Math.Max(0,GameEngine.Instance.CastleBattle.castleCombat.PillageClock);
				pillageFillbar.setValues(count, GameEngine.Instance.CastleBattle.castleCombat.PillageClockMax);
				if (count>0){
					// Integer division by ten: a clock of 257 shows "25", and values from 1 to 9
					// show "0". At zero the label switches to the keep message or the finish text.
					pillageAmountLabel.Text =(count/10).ToString();
				}else{
					if (GameEngine.Instance.CastleBattle.castleCombat.AttackersReachedCentre){
						pillageAmountLabel.Text = SK.Text("TOUCH_Z_WatchBattle_AttackersKeep", "Attackers have reached the keep");
					}else{
						pillageAmountLabel.Text = attackFinishDescr;
					}
				}
			}
			if (!reportUnavailableFinished){
				// While the report clock is positive the bar tracks it. The first frame it is zero
				// or below, the label changes to "available" and the flag freezes the bar at its
				// last value.
				if (GameEngine.Instance.CastleBattle.castleCombat.ReportClock>0){
					int count = Math.Max(0,GameEngine.Instance.CastleBattle.castleCombat.ReportClock);
					noReportFillbar.setValues(count, GameEngine.Instance.CastleBattle.castleCombat.ReportClockMax);
					noReportAmountLabel.Text = SK.Text("CastleMapBattle_Report_Unavailable", "Report Unavailable To Attacker");
				}else{
					noReportAmountLabel.Text = SK.Text("CastleMapBattle_Report_Available", "Report Available To Attacker");
					reportUnavailableFinished=true;
				}
			}
		}
		/// <summary>
		/// Called by CastleBattle through OnBattleFinish; it forwards every result value unchanged
		/// to the results state.
		/// </summary>
		public void onBattleEnd(bool attackerVictory,BattleTroopNumbers startingTroops,BattleTroopNumbers endingTroops,int villageID,GetReport_ReturnType reportReturnData)
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_BattleResults(attackerVictory,startingTroops,endingTroops,villageID,reportReturnData));
		}

		/// <summary>
		/// Hides or shows the pillage panel, the report bar and the three battle buttons together.
		/// The pillage panel and report bar are null-checked because the pillage panel is optional.
		/// </summary>
		private void toggleHideUI()
		{
			hideUIBtn.Highlighted=showUI;
			showUI=!showUI;
			if (pillageContainer!=null){
				pillageContainer.Visible = showUI;
			}
			if (noReportFillbar!=null){
				noReportFillbar.Visible=showUI;
			}
			toggleWallsButton.Visible=showUI;
			changespeedbtn.Visible=showUI;
			pausebtn.Visible=showUI;

		}

		private void toggleWalls()
		{
			// Together these two lines leave high equal to CastleMap.displayCollapsed, read from
			// the static display flag rather than from the field's previous value. If walls are
			// shown collapsed, toggleHeight(true, true) is called and the raise-walls image is
			// shown.
			high = !CastleMap.displayCollapsed;

			high = !high;

			if (GameEngine.Instance.CastleBattle != null)
			{
				GameEngine.Instance.CastleBattle.toggleHeight(high,true);
			}
			if (high){
				toggleWallsButton.ImageNorm = GFXLibrary.TouchRaiseWalls;
			}else{
				toggleWallsButton.ImageNorm = GFXLibrary.TouchLowerWalls;
			}
			toggleWallsButton.Size = InterfaceMgr.minButtonSize;
		}
		private void switchToWorld()
		{
			ScreenState state = new ScreenState_WorldNormal();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(state);
		}
		/// <summary>
		/// Each click flips between x1 and x2 playback and updates the button's image, highlight
		/// and label to match.
		/// </summary>
		private void onClickChangeSpeed(){
			fast = !fast;
			
			if (GameEngine.Instance.CastleBattle != null)
			{
				GameEngine.Instance.CastleBattle.setFastPlayback(fast);
			}
			if (fast){
				changespeedbtn.ImageNorm =GFXLibrary.TouchFastForward;
				changespeedbtn.Highlighted=true;
				changespeedbtn.addLabel("x2");
			}else{
				changespeedbtn.ImageNorm =GFXLibrary.TouchPlay;
				changespeedbtn.Highlighted=false;
				changespeedbtn.addLabel("x1");
			}
			changespeedbtn.Size = InterfaceMgr.minButtonSize;
			// Changing speed while paused also unpauses the battle, by going through the pause
			// toggle so the button state stays in step.
			if(paused){
				onClickTogglePause();
			}
		}

		/// <summary>
		/// Flips the pause flag, pauses or resumes CastleBattle when it exists, and highlights the
		/// button only while paused.
		/// </summary>
		private void onClickTogglePause(){
			paused = !paused;
			if(GameEngine.Instance.CastleBattle != null)
			{
				if (paused)
					GameEngine.Instance.CastleBattle.pauseBattle();
				else
					GameEngine.Instance.CastleBattle.unpauseBattle();
			}
			if(paused){
				pausebtn.Highlighted=true;
			}
			else{
				pausebtn.Highlighted=false;
			}
		}
	}

}
