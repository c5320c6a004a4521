/*
 * Tutorial step that replays a battle and lets the player lower or raise the walls, switch between
 * normal and double speed, pause, or skip. On entry it hooks the battle-finish callback and the
 * four battle buttons. Finishing or skipping pauses the battle and moves to the starter-pack step,
 * while the tutorial guy's own button leads through a quest reward to the claim-starter-pack step.
 * ExitState ends tutorial stage 11, unhooks the callback, and resets and hides the battle buttons.
 */
using System.Drawing;

using Kingdoms;
using Kingdoms.Unity.Game;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;

using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_FTUEEpicBattleWatch : ScreenState
	{
		
		private TouchSmallButton toggleWallsButton;
		
		private TouchSmallButton changespeedbtn;
		private TouchSmallButton pausebtn;
		
		//Holds whether the battlefield is in high mode
		private bool high = false;
		/// <summary>
		/// Whether double-speed playback is on. Like paused, it starts false with each new instance
		/// and is not reset in EnterState.
		/// </summary>
		private bool fast = false;
		//holds whether or no battle is paused right now
		private bool paused = false;
		
		public ScreenState_FTUEEpicBattleWatch() {}
		
		public override void EnterState(TouchInterfacePanel panel)
		{	
			// Sends the end of the replay to onBattleEnd, which takes the same path as the skip
			// button. ExitState sets this back to null.
			GameEngine.Instance.CastleBattle.OnBattleFinish = new Kingdoms.CastleMap.onBattleFinishDelegate(onBattleEnd);
			GameEngine.Instance.CastleBattle.unpauseBattle();
			Sound.playBattleMusic();
			GameState.getInstance().MainState = GameState.MainGameState.IN_BATTLE;
			
			enableControl(panel.skipBattle);
			enableControl(panel.toggleWalls);
			enableControl(panel.changespeedbtn);
			enableControl(panel.pausebtn);
			panel.worldButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 0, 0);
			
			//Toggle Wall Button
			toggleWallsButton = panel.toggleWalls;
			toggleWallsButton.setClickDelegate(new CSD_ClickDelegate(toggleWalls));
			
			changespeedbtn = panel.changespeedbtn;
			changespeedbtn.setClickDelegate(new CSD_ClickDelegate(onClickChangeSpeed));
			pausebtn = panel.pausebtn;
			pausebtn.setClickDelegate(new CSD_ClickDelegate(onClickTogglePause));

			panel.skipBattle.setClickDelegate(new CSD_ClickDelegate(skipBattle));
			
			//Default the battlefield as low when we enter. False = Lowered
			high = false;
			// Skipped when no attacker setup exists; the button icon is still set to match the
			// lowered default.
			if (GameEngine.Instance.CastleAttackerSetup != null){
				GameEngine.Instance.CastleAttackerSetup.toggleHeight(high, false);
			}
			
			//Set the icon for toggleWallsButton to lower
			toggleWallsButton.ImageNorm = GFXLibrary.TouchLowerWalls;
			toggleWallsButton.Size = InterfaceMgr.minButtonSize;
			
			//Shows Dialog
			panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_TOP;
			ScreenState nextState = new ScreenState_FTUEClaimStarterPack();
			panel.customTutorialButtonText = true;
			// The tutorial guy's button leads first to the reward for quest 10007 and then to the
			// claim-starter-pack step, separate from the skip path.
			panel.showTutorialGuy(SK.Text("Touch_FTUEEpicBattle", "Here is a great battle I won recently. Tap to view my glorious victory!"), new ScreenState_GetQuestReward(nextState, 10007));
		}
		
		/// <summary>
		/// Used by both the skip button and the battle-finish callback. Pausing first stops the
		/// replay before the state change runs ExitState.
		/// </summary>
		private void skipBattle() 
		{	
			GameEngine.Instance.CastleBattle.pauseBattle();
			
			ScreenState nextState = new ScreenState_FTUEStarterPackAvailable();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextState);
		}
		
		public override void ExitState(TouchInterfacePanel panel)
		{
			GameEngine.Instance.FTUEAdvisors.EndFTUEStage(11);
			panel.hideTutorialGuy();
			GameEngine.Instance.CastleBattle.OnBattleFinish = null;
			
			//Removes Battle Buttons
			panel.toggleWalls.Visible = false;
			panel.toggleWalls.setClickDelegate(null);
			// Returns the speed button to its x1 look so it does not show x2 the next time it is
			// enabled.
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
		
		private void toggleWalls()
		{	
			// The two negations leave high equal to CastleMap.displayCollapsed. When the display
			// is collapsed, high becomes true, is passed to toggleHeight and selects the
			// raise-walls icon; otherwise false selects the lower-walls icon.
			high = !CastleMap.displayCollapsed;
			//Currently true = collapsed. should be false = collapsed
			high = !high;
			//Go to the battle field and change the height
			if (GameEngine.Instance.CastleBattle != null){
				GameEngine.Instance.CastleBattle.toggleHeight(high, true);
			}
			
			//Change graphic
			//If set to lower, the button changes to allow you to raise it
			if (high){
				toggleWallsButton.ImageNorm = GFXLibrary.TouchRaiseWalls;
			} else {
				toggleWallsButton.ImageNorm = GFXLibrary.TouchLowerWalls;
			}
			toggleWallsButton.Size = InterfaceMgr.minButtonSize;
		}
		
		public void onBattleEnd(bool attackerVictory, CommonTypes.BattleTroopNumbers startingTroops, CommonTypes.BattleTroopNumbers endingTroops, int villageID, CommonTypes.GetReport_ReturnType reportReturnData) {
			skipBattle();
		}
		
		private void onClickChangeSpeed()
		{
			fast = !fast;
			if (GameEngine.Instance.CastleBattle != null){
				GameEngine.Instance.CastleBattle.setFastPlayback(fast);
			}
			///play/ff toggling
			if (fast) {
				changespeedbtn.ImageNorm = GFXLibrary.TouchFastForward;
				changespeedbtn.Highlighted = true;
				changespeedbtn.addLabel("x2");
			} else {
				changespeedbtn.ImageNorm = GFXLibrary.TouchPlay;
				changespeedbtn.Highlighted = false;
				changespeedbtn.addLabel("x1");
			}
			changespeedbtn.Size = InterfaceMgr.minButtonSize;
			
			// Changing speed while paused also resumes play, because onClickTogglePause flips
			// paused back to false and unpauses the battle.
			if (paused) {
				onClickTogglePause();
			}
		}
		
		private void onClickTogglePause()
		{
			paused = !paused;
			
			if (GameEngine.Instance.CastleBattle != null){
				if (paused){
					GameEngine.Instance.CastleBattle.pauseBattle();
				} else {
					GameEngine.Instance.CastleBattle.unpauseBattle();
				}
			}
			if (paused){
				pausebtn.Highlighted = true;
			} else {
				pausebtn.Highlighted = false;
			}
		}
		
	}
}
