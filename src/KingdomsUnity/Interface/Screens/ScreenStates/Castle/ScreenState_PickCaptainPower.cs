/*
 * A popup state where the player chooses a captain ability and a delay before placing the captain.
 * showPopup builds a control with a title, an info button showing the current ability's icon and
 * name, a delay track bar and, when tactics research is above zero, an ability track bar. Both
 * bars call onHandleDragged to refresh the info button. confirm turns the two bar values into a
 * command and a delay in seconds and moves to ScreenState_PlaceCaptain. EnterState shows the popup
 * with its background and sets the input flag; ExitState hides them and clears it.
 */
using UnityEngine;
using AssetLoading;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Castle
{
	class ScreenState_PickCaptainPower : ScreenState
	{

		TouchPopup m_popup;
		/// <summary>
		/// These controls are created in showPopup. confirm and onHandleDragged read them, so
		/// showPopup must run before either callback.
		/// </summary>
		CSDTrackBar trackBar,delayBar;
		CSDButton info;

		public ScreenState_PickCaptainPower()
			: base()
		{
			
		}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			showPopup();
			panel.popupBgd.Visible = true;
			ignoreDXInput = true;
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
			panel.popupBgd.Visible = false;
			ignoreDXInput = false;
		}

		void showPopup(){
			// 100 is the value getCaptainType returns for a track value of 0, so the info button
			// starts on the same ability as the ability bar.
			int command=100;
			int secondsToCooldown=(int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds;
			double timePerCard=GameEngine.Instance.World.FreeCardInfo.durationHours()*3600d;
			CSDControl panel = new CSDControl();

			CSDLabel title = CSDLabel.ButtonText();
			title.Alignment = CSD_Text_Alignment.TOP_LEFT;
			title.Width=InterfaceMgr.minButtonSize.Width*6;
			// The panel starts one button width wider than the title. Each later control is placed
			// below the current panel height, and the height then grows to that control's bottom.
			panel.Size=title.Size;
			panel.Width+=InterfaceMgr.minButtonSize.Width;
			panel.addControl(title);

			title.Text = SK.Text("TOUCH_X_PickCaptainPower","Pick captain power");
			title.Height = title.TextSize.Height;
			panel.Height=title.Rectangle.Bottom;

			info = new CSDButton();
			info.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width*3,getAbilityIcon(command));
			info.Text.Text = getAbilityName(command);
			panel.addControl(info);
			info.Position = new Point(0,panel.Height+InterfaceMgr.border);

			delayBar = new CSDTrackBar();
			delayBar.Create(InterfaceMgr.minButtonSize.Width * 3,InterfaceMgr.minButtonSize.Height);
			delayBar.SetTabIcon(GFXLibrary.TimeIcon);
			panel.addControl(delayBar);
			// The delay bar runs from 0 to 39 in steps of 1. confirm maps value v to (v+1)*5
			// seconds, so 0 gives 5 seconds and 39 gives 200.
			delayBar.Max = 39;
			delayBar.Min = 0;
			delayBar.Value = 0;
			delayBar.StepValue = 1;
			delayBar.setValueChangeDelegate(new CSDControl.CSD_ValueChangedDelegate(onHandleDragged));
			delayBar.Position =new Point(delayBar.Rectangle.Right+InterfaceMgr.padding,info.Y);

			panel.Width = delayBar.Rectangle.Right;
			panel.Height = info.Rectangle.Bottom;

			int captainCommands;
			// The tactics research level sets how many abilities the ability bar can reach.
			captainCommands = GameEngine.Instance.World.UserResearchData.Research_Tactics;

			trackBar = new CSDTrackBar();
			trackBar.Create(InterfaceMgr.minButtonSize.Width * 5,InterfaceMgr.minButtonSize.Height);
			trackBar.SetTabColor(AssetLoader.styleManager.ButtonConfirmColor());
			// One step is added for each value from 0 to captainCommands; research level 2 gives
			// three steps (0, 1 and 2).
			trackBar.addSteps(captainCommands+1);
			panel.addControl(trackBar);
			// With no tactics research the ability bar is hidden and has no delegate, so only the
			// delay can be changed.
			if (captainCommands >0){
				trackBar.Max = captainCommands;
				trackBar.Min = 0;
				trackBar.Value = 0;
				trackBar.StepValue = 1;
				trackBar.setValueChangeDelegate(new CSDControl.CSD_ValueChangedDelegate(onHandleDragged));
				trackBar.centerHorizontally(panel.Height+InterfaceMgr.border);
			}else{
				trackBar.Visible=false;
			}
			panel.Height=trackBar.Rectangle.Bottom;

			// The built control is wrapped in an overlay popup, and its Confirm button calls
			// confirm.
			m_popup=InterfaceMgr.Instance.getTouchOverlay().GetPopup(panel, true);
			m_popup.AddButton(new CSDControl.CSD_ClickDelegate(confirm),SK.Text("CastleMapPanel_Confirm", "Confirm"));
		}

		/// <summary>
		/// Track values 1 to 4 map to cry, arrow volley, patrol and catapult volley. Any other
		/// value keeps 100; for example, research level 2 allows only 100, cry or arrow volley.
		/// </summary>
		int getCaptainType(int trackValue){
			int command=100;
			switch (trackValue){
				case 1 :
					command=CommonTypes.CastleConstants.command_captainsCry;
					break;
				case 2 :
					command=CommonTypes.CastleConstants.command_captainsArrowVolley;
					break;
				case 3 :
					command=CommonTypes.CastleConstants.command_captainsPatrol;
					break;
				case 4 :
					command=CommonTypes.CastleConstants.command_captainsCatapultVolley;
					break;
			}
			return command;
		}

		void confirm(){
			// A delay bar value of 3 gives (3+1)*5 = 20 seconds.
			int seconds=(delayBar.Value+1)*5;
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceCaptain(getCaptainType(trackBar.Value),seconds));
		}

		void onHandleDragged(){
			info.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width*3,getAbilityIcon(getCaptainType(trackBar.Value)));
			info.Text.Text = getAbilityName(getCaptainType(trackBar.Value));
			int seconds=(delayBar.Value+1)*5;
			// The delay text goes on a new line after the ability name; for a delay value of 3 the
			// suffix is "20s delay".
			info.Text.Text+="\n\r"+seconds+SK.Text("VillageMap_Second_Abbrev", "s")+" "+SK.Text("TOUCH_X_SecondsDelay","delay");
		}
		/// <summary>
		/// Returns an empty string for any command not listed, so the info button then shows no
		/// name.
		/// </summary>
		string getAbilityName(int command){
			string ret;
			switch(command){
				case CastleConstants.command_delaySeconds:
					ret = SK.Text("CAPTAINS_COMMANDS_" + "Delay", "Delay");
					break;
				case CastleConstants.command_captainsCry:
					ret = SK.Text("CAPTAINS_COMMANDS_" + "Rallying_Cry", "Rallying Cry");
					break;
				case CastleConstants.command_captainsArrowVolley:
					ret = SK.Text("CAPTAINS_COMMANDS_" + "Arrow_Volley", "Arrow Volley");
					break;
				case CastleConstants.command_captainsCatapultVolley:
					ret = SK.Text("CAPTAINS_COMMANDS_" + "Catapult_Volley", "Catapult Volley");
					break;
				case CastleConstants.command_captainsPatrol:
					ret = SK.Text("CAPTAINS_COMMANDS_" + "Battle_Cry", "Battle Cry");
					break;
				default :
					ret = string.Empty;
					break;
			}
			return ret;
		}
		/// <summary>
		/// Returns null for any command not listed here.
		/// </summary>
		BaseImage getAbilityIcon(int command){
			switch(command){
			case CastleConstants.command_delaySeconds:
				return GFXLibrary.captains_commands_icons[8];
			case CastleConstants.command_captainsCry:
				return GFXLibrary.captains_commands_icons[9];
			case CastleConstants.command_captainsArrowVolley:
				return GFXLibrary.captains_commands_icons[10];
			case CastleConstants.command_captainsCatapultVolley:
				return GFXLibrary.captains_commands_icons[11];
			case CastleConstants.command_captainsPatrol:
				return GFXLibrary.captains_commands_icons[12];
			case CastleConstants.command_captainsFireBullets:
				return GFXLibrary.captains_commands_icons[13];
			case CastleConstants.command_captainsFireArrows:
				return GFXLibrary.captains_commands_icons[14];
			case CastleConstants.command_captainsOilCatapult:
				return GFXLibrary.captains_commands_icons[15];
			default :
				return null;
			}
		}

	}

}
