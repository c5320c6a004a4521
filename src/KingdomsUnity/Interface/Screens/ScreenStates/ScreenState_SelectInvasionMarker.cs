/*
 * Shows a popover describing the AI invasion status of one village. A header strip holds the
 * invasion map icon and a status label, and the status comes from the world's invasion marker
 * state for the stored village ID. For a planned invasion with a known date, a second label shows
 * the time left. The layout is attached to a popover taken from the touch overlay on entry, and
 * the popover is hidden on exit.
 */
using System;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
	internal class ScreenState_SelectInvasionMarker : ScreenState
	{
		public ScreenState_SelectInvasionMarker(int villageID)
		{
			this.m_villageID = villageID;
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			this.showPopover();
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
		}

		private void showPopover()
		{
			CSDControl csdcontrol = new CSDControl();
			csdcontrol.Width = (int)(400f * InterfaceMgr.UIScale);
			// The strip is as wide as the content and tall enough for the icon plus a padding
			// above and below; its click delegate is set to null.
			CSDButton csdbutton = CSDButton.StandardButton(csdcontrol.Width, GFXLibrary.GetInvasionMapIcon().Height + InterfaceMgr.padding * 2);
			csdbutton.SetColor(AssetLoader.styleManager.DarkTextColor());
			csdbutton.setClickDelegate(null);
			csdcontrol.addControl(csdbutton, -1);
			CSDImage csdimage = new CSDImage();
			csdimage.Image = GFXLibrary.GetInvasionMapIcon();
			// The icon is vertically centred in the strip, two borders in from the left.
			csdimage.Position = new Point(InterfaceMgr.border * 2, csdbutton.Height / 2 - csdimage.Height / 2);
			csdbutton.addControl(csdimage, -1);
			CSDLabel csdlabel = CSDLabel.TitleText();
			csdlabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			csdlabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.TitleTextSize(), FontStyle.Regular);
			csdlabel.SetColor(AssetLoader.styleManager.LightTextColor());
			// The label fills the rest of the strip to the right of the icon, less a padding and a
			// border.
			csdlabel.Width = csdbutton.Width - csdimage.Rectangle.Right - InterfaceMgr.padding - InterfaceMgr.border;
			csdlabel.Height = csdbutton.Height;
			csdlabel.Position = new Point(csdimage.Rectangle.Right + InterfaceMgr.border, 0);
			csdbutton.addControl(csdlabel, -1);
			// The world's marker value is cast to InvasionMarkerState; a value matching none of
			// the three cases sets no text and no content height here.
			switch ((InvasionMarkerState)GameEngine.Instance.World.getAIInvasionMarkerState(this.m_villageID))
			{
			case InvasionMarkerState.NONE:
				csdlabel.Text = SK.Text("Invasion_None", "No Invasion Sighted");
				csdcontrol.Height = csdlabel.Rectangle.Bottom;
				break;
			case InvasionMarkerState.PLANNED:
			{
				csdlabel.Text = SK.Text("Invasion_Planned", "Invasion Sighted");
				DateTime nextAIInvasionDate = GameEngine.Instance.World.getNextAIInvasionDate(this.m_villageID);
				// DateTime.MinValue means no date is known, so no countdown label is added.
				if (nextAIInvasionDate != DateTime.MinValue)
				{
					// Time left is the next invasion date minus current server time, truncated to
					// whole seconds for createBuildTimeString: 90.7 seconds becomes 90.
					TimeSpan timeSpan = nextAIInvasionDate - VillageMap.getCurrentServerTime();
					CSDLabel csdlabel2 = CSDLabel.ButtonText();
					csdlabel2.Alignment = CSD_Text_Alignment.CENTER_CENTER;
					csdlabel2.Font = FontManager.GetFont("Arial", (float)(20 * InterfaceMgr.UIScale), FontStyle.Regular);
					csdlabel2.SetColor(AssetLoader.styleManager.DarkTextColor());
					// The caption is wrapped in b tags and the time in i tags within the label
					// text.
					csdlabel2.Text = "<b>" + SK.Text("QUESTS_TimeRemaining", "Time Remaining") + ": </b>";
					csdlabel2.Text = csdlabel2.Text + "<i>" + VillageMap.createBuildTimeString((int)timeSpan.TotalSeconds) + "</i>";
					csdlabel2.Width = csdcontrol.Width;
					csdlabel2.FitTextOnRow();
					csdlabel2.Height = csdlabel2.TextSize.Height;
					csdlabel2.Position = new Point(0, csdbutton.Rectangle.Bottom + InterfaceMgr.padding);
					csdcontrol.addControl(csdlabel2, -1);
					csdcontrol.Height = csdlabel2.Rectangle.Bottom;
				}
				break;
			}
			case InvasionMarkerState.INPROGRESS:
				csdlabel.Text = SK.Text("Invasion_Inprogress", "Invasion In Progress");
				csdcontrol.Height = csdlabel.Rectangle.Bottom;
				break;
			}
			// The status text is fitted to one row only after the switch has set it.
			csdlabel.FitTextOnRow();
			// The popover is requested with an empty rectangle at the origin, and the content is
			// attached afterwards.
			Popover popOver = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(new Rectangle(0, 0, 0, 0), true);
			popOver.AttachLayout(csdcontrol);
		}

		private int m_villageID;
	}
}
