/*
 * Shows a translucent control bar at the bottom centre of the screen while world history plays
 * back, and routes its buttons and slider to the playback state held on GameEngine.Instance.World.
 * EnterState builds the controls. PerFrameUpdate then copies the world's playbackDay into the
 * label and slider each frame, and dragging the slider writes a day back, so that field is the
 * value shared in both directions. The stop button ends playback and replaces this state with the
 * normal world screen, and ExitState hides popups and removes the bar. The play/pause icon follows
 * the local isPaused flag rather than reading the world's pause state.
 */
using System.Drawing;
using System.IO;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.Pizazz;
using Stronghold.AuthClient;
using static CommonTypes.CardTypes;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
	class ScreenState_PlaybackHistory : ScreenState
	{
		CSDExtendingPanel controlPanel;
		TouchExtendingButton stopBtn;
		TouchExtendingButton startPauseBtn;
		TouchExtendingButton speedBtn1;
		TouchExtendingButton speedBtn2;
		TouchExtendingButton speedBtn4;
		CSDTrackBar slider;
		CSDLabel dayIndicatorLbl;
		
		bool isProvinceHistory;
		/// <summary>
		/// Starts false to match the Pause icon set at build time, so the bar assumes playback is
		/// running when it opens.
		/// </summary>
		bool isPaused = false;
		
		public ScreenState_PlaybackHistory(bool isProvinceHistory)
		{
			this.isProvinceHistory = isProvinceHistory;
		}
		
		public override void EnterState (TouchInterfacePanel panel)
		{
			displayPlaybackControls(panel);
		}
		
		public override void ExitState (TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			panel.removeControl(controlPanel);
		}
		
		/// <summary>
		/// The comparisons are strict, so a point exactly on the panel's edge counts as outside;
		/// before the panel exists the base test decides.
		/// </summary>
		public override bool IsOverUI(Point mousePos)
		{
			if(controlPanel != null)
			{
				return mousePos.X > controlPanel.Rectangle.Left && mousePos.X < controlPanel.Rectangle.Right &&
					mousePos.Y > controlPanel.Rectangle.Top && mousePos.Y < controlPanel.Rectangle.Bottom;
			}
			return base.IsOverUI(mousePos);
		}
			
		void displayPlaybackControls(TouchInterfacePanel panel)
		{
			controlPanel = new CSDExtendingPanel();
			// The panel is seven minimum button widths wide and two and a half tall: with 80x80
			// minimum buttons it is 560x200.
			controlPanel.Size = new Size(InterfaceMgr.minButtonSize.Width * 7, (int)(InterfaceMgr.minButtonSize.Height * 2.5f));
			controlPanel.CreateRounded();
			// Centred horizontally, with its bottom edge one padding above the bottom of the
			// screen.
			controlPanel.Position = new Point(Screen.width / 2 - controlPanel.Width / 2, Screen.height - controlPanel.Height - InterfaceMgr.padding);
			controlPanel.SetColor(AssetLoader.styleManager.DarkTextColor());
			controlPanel.Alpha = 0.4f;
			panel.addControl(controlPanel);
			
			// Half the panel height less one padding, so the stop and play/pause buttons stack in
			// a column. With a height of 200 and padding of 10 each is 90, placed at y=10 and
			// y=100.
			int buttonSize = controlPanel.Height / 2 - InterfaceMgr.padding;
			
			// Stop
			stopBtn = new TouchExtendingButton(buttonSize, buttonSize);
			stopBtn.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
			stopBtn.SetColor(AssetLoader.styleManager.ButtonCancelColor());
			stopBtn.SetImage(GFXLibrary.TouchStop);
			stopBtn.setClickDelegate(stopPlayback);
			controlPanel.addControl(stopBtn, -1);

			// Play/Pause
			startPauseBtn = new TouchExtendingButton(buttonSize, buttonSize);
			startPauseBtn.Position = new Point(InterfaceMgr.padding, stopBtn.Rectangle.Bottom);
			startPauseBtn.SetColor(AssetLoader.styleManager.DarkTextColor());
			startPauseBtn.SetImage(GFXLibrary.TouchPause);
			startPauseBtn.setClickDelegate(startPausePlayback);
			controlPanel.addControl(startPauseBtn, -1);
			
			// Speed buttons
			speedBtn1 = new TouchExtendingButton((int)(buttonSize * 0.825f), (int)(buttonSize * 0.825f));
			speedBtn1.Position = new Point(startPauseBtn.Rectangle.Right + InterfaceMgr.padding, startPauseBtn.Rectangle.Top + startPauseBtn.Height / 2 - speedBtn1.Height / 2);
			speedBtn1.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
			speedBtn1.SetText("x1");
			speedBtn1.setClickDelegate(delegate { setSpeed(1); });
			controlPanel.addControl(speedBtn1, -1);
			speedBtn2 = new TouchExtendingButton((int)(buttonSize * 0.825f), (int)(buttonSize * 0.825f));
			speedBtn2.Position = new Point(speedBtn1.Rectangle.Right, startPauseBtn.Rectangle.Top + startPauseBtn.Height / 2 - speedBtn2.Height / 2);
			speedBtn2.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			speedBtn2.SetText("x2");
			speedBtn2.setClickDelegate(delegate { setSpeed(2); });
			controlPanel.addControl(speedBtn2, -1);
			speedBtn4 = new TouchExtendingButton((int)(buttonSize * 0.825f), (int)(buttonSize * 0.825f));
			speedBtn4.Position = new Point(speedBtn2.Rectangle.Right, startPauseBtn.Rectangle.Top + startPauseBtn.Height / 2 - speedBtn4.Height / 2);
			speedBtn4.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			speedBtn4.SetText("x4");
			speedBtn4.setClickDelegate(delegate { setSpeed(4); });
			controlPanel.addControl(speedBtn4, -1);
			
			// Slider
			slider = new CSDTrackBar();
			// The slider spans from the stop button's right edge to one padding short of the
			// panel's right edge, and is centred on the stop button's row.
			slider.Create(controlPanel.Width - stopBtn.Rectangle.Right - InterfaceMgr.padding * 2, speedBtn1.Height);
			slider.Position = new Point(stopBtn.Rectangle.Right + InterfaceMgr.padding, stopBtn.Rectangle.Top + stopBtn.Height / 2 - slider.Height / 2);
			slider.Min = 0;
			slider.Value = 0;
			// Max is read only once here, so the range is fixed for as long as this bar exists.
			slider.Max = GameEngine.Instance.World.playbackTotalDays;
			slider.setValueChangeDelegate(onValueChange);
			controlPanel.addControl(slider, -1);
			
			// Day Indicator
			dayIndicatorLbl = CSDLabel.HeaderText();
			dayIndicatorLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			dayIndicatorLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
			dayIndicatorLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			dayIndicatorLbl.Text = SK.Text("MENU_Day_X", "Day") + ": " + GameEngine.Instance.World.playbackDay;
			// The label fills the rest of the second row to the right of the x4 button.
			dayIndicatorLbl.Size = new Size(controlPanel.Width - speedBtn4.Rectangle.Right - InterfaceMgr.padding * 2, buttonSize);
			dayIndicatorLbl.Position = new Point(speedBtn4.Rectangle.Right + InterfaceMgr.padding, startPauseBtn.Rectangle.Top);
			controlPanel.addControl(dayIndicatorLbl, -1);
		}
		
		public override void PerFrameUpdate(TouchInterfacePanel panel)
		{
			base.PerFrameUpdate(panel);
			// Guards frames before EnterState has built the controls; slider is created in the
			// same method, so it is set whenever the label is.
			if(dayIndicatorLbl != null)
			{
				dayIndicatorLbl.Text = SK.Text("MENU_Day_X", "Day") + ": " + GameEngine.Instance.World.playbackDay;
				// Keeps the slider thumb tracking the world's day as playback advances.
				slider.Value = GameEngine.Instance.World.playbackDay;
			}
		}
		
		void onValueChange()
		{
			// A dragged value goes straight into the world's playback day, and the next frame
			// reads it back into the label.
			GameEngine.Instance.World.playbackDay = slider.Value;
		}
		
		void startPausePlayback()
		{
			// Flipping the flag first lets the icon show Play while paused and Pause while
			// running.
			isPaused = !isPaused;
			startPauseBtn.SetImage(isPaused ? GFXLibrary.TouchPlay : GFXLibrary.TouchPause);
			startPauseBtn.SetColor(isPaused ? AssetLoader.styleManager.ButtonNormalColor() : AssetLoader.styleManager.DarkTextColor());
			GameEngine.Instance.World.togglePlaybackPause();
		}
		
		void stopPlayback()
		{
			// Playback is stopped in the world before this screen is replaced by the normal world
			// view.
			GameEngine.Instance.World.stopPlayback();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
		}
		
		void setSpeed(int speed)
		{
			// Any value other than 2 or 4 falls to the default branch and selects x1 at speed 1.0;
			// setSpeed(3), for example, acts as x1.
			switch (speed)
			{
			case 2:
				speedBtn2.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
				speedBtn1.SetColor(AssetLoader.styleManager.ButtonNormalColor());
				speedBtn4.SetColor(AssetLoader.styleManager.ButtonNormalColor());
				GameEngine.Instance.World.changePlaybackSpeed(2.0);
				break;
			case 4:
				speedBtn4.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
				speedBtn1.SetColor(AssetLoader.styleManager.ButtonNormalColor());
				speedBtn2.SetColor(AssetLoader.styleManager.ButtonNormalColor());
				GameEngine.Instance.World.changePlaybackSpeed(4.0);
				break;
			default:
				speedBtn1.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
				speedBtn2.SetColor(AssetLoader.styleManager.ButtonNormalColor());
				speedBtn4.SetColor(AssetLoader.styleManager.ButtonNormalColor());
				GameEngine.Instance.World.changePlaybackSpeed(1.0);
				break;
			}
		}
	}
}
