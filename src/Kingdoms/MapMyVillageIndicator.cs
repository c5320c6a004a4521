/*
 * Draws a full-size marker for the player's own village that stays inside the screen margins and
 * rotates toward the village's screen position. Unlike the army marker, it keeps no off-screen
 * flag and does not hide itself. The caller passes the village's screen position to
 * updatePosition, which shifts, clamps and rotates the marker. A click on the marker or its label
 * first centres the camera on the village and sets InterfaceMgr's cameraCentredOnVillage. A later
 * click, while that flag is still set, plays a sound and switches the touch interface to the
 * normal village screen.
 */
using System;
using System.Drawing;
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

namespace Kingdoms
{
	internal class MapMyVillageIndicator : CSDImage
	{
		private CSDLabel label;

		private CSDHorzExtendingPanel labelBackground = new CSDHorzExtendingPanel();

		private CSDImage icon = new CSDImage();

		public MapMyVillageIndicator()
		{
			this.Image = (UnityImage)GFXLibrary.VillageIndicator;
			// Full UI scale, where the army marker uses half.
			this.Size = new Size(this.Width * InterfaceMgr.UIScale, this.Height * InterfaceMgr.UIScale);
			this.Colorise = AssetLoader.styleManager.DarkTextColor();
			this.Alpha = 1f;
			// Pivot at the image centre, so the marker spins in place when updatePosition sets
			// Rotate.
			this.RotateCentre = new PointF((float)(this.Width / 2), (float)(this.Width / 2));
			this.labelBackground.Create(GFXLibrary.TouchNotification_Left, GFXLibrary.TouchNotification_Mid, GFXLibrary.TouchNotification_Right);
			this.labelBackground.Width = 200;
			this.labelBackground.resize();
			// Straddles the marker's lower edge: horizontally centred, with its vertical middle at
			// y equal to the marker's width.
			this.labelBackground.Position = new Point(this.Width / 2 - this.labelBackground.Width / 2, this.Width - this.labelBackground.Height / 2);
			this.labelBackground.tint = AssetLoader.styleManager.DarkTextColor();
			this.labelBackground.Alpha = 0.75f;
			this.icon.Image = (UnityImage)GFXLibrary.VillageTabBar_1_Normal;
			this.icon.Size = InterfaceMgr.minButtonSize;
			this.icon.Colorise = AssetLoader.styleManager.LightTextColor();
			this.icon.Position = new Point(this.Width / 2 - this.icon.Width / 2, this.Width / 2 - this.icon.Height / 2);
			// The click handler sits on the marker image itself, so the whole marker is tappable,
			// not only the icon.
			this.setClickDelegate(new CSDControl.CSD_ClickDelegate(this.onClick));
			this.addControl(this.icon);
			this.label = CSDLabel.BodyText();
			this.label.Color = AssetLoader.styleManager.LightTextColor();
			this.label.Size = this.labelBackground.Size;
			this.label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			this.label.setClickDelegate(new CSDControl.CSD_ClickDelegate(this.onClick));
			// The label is a child of the background, so giving it the background's size in
			// setLabelText fills the background.
			this.labelBackground.addControl(this.label);
		}

		public void onClick()
		{
			// The two inner branches differ only in which interface sound plays: the "_right"
			// sound for a capital, the "_left" sound otherwise. Both go to the same village
			// screen.
			if (InterfaceMgr.Instance.cameraCentredOnVillage)
			{
				if (InterfaceMgr.Instance.isSelectedVillageACapital())
				{
					GameEngine.Instance.playInterfaceSound("WorldMapScreen_village_right");
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(new KingdomsUnity.Interface.Screens.ScreenState_VillageNormal());
					return;
				}
				GameEngine.Instance.playInterfaceSound("WorldMapScreen_village_left");
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new KingdomsUnity.Interface.Screens.ScreenState_VillageNormal());
				return;
			}
			else
			{
				// The flag is set before centring, so the next click takes the branch above.
				InterfaceMgr.Instance.cameraCentredOnVillage = true;
				InterfaceMgr.Instance.centerOnVillage();
			}
		}

		public void updatePosition(PointF targetPosition)
		{
			// Shifts the aim point 100 scaled pixels up, twice the army marker's offset; pointF
			// keeps this unclamped point for the rotation.
			targetPosition.Y -= (float)(100 * InterfaceMgr.UIScale);
			PointF pointF = targetPosition;
			// Margin is three minimum buttons wide and one minimum button high.
			SizeF sizeF = new SizeF((float)(InterfaceMgr.minButtonSize.Width * 3), (float)InterfaceMgr.minButtonSize.Height);
			bool flag = targetPosition.X < sizeF.Width || targetPosition.Y < sizeF.Height || targetPosition.X > (float)Screen.width - sizeF.Width || targetPosition.Y > (float)Screen.height - sizeF.Height;
			flag = true;
			if (targetPosition.X < sizeF.Width)
			{
				targetPosition.X = sizeF.Width;
			}
			// Vertical clamps add InterfaceMgr.padding; e.g. with a 40-high margin, 10 padding and
			// a 600-high screen, Y stays between 50 and 550.
			if (targetPosition.Y < sizeF.Height + InterfaceMgr.padding)
			{
				targetPosition.Y = sizeF.Height + InterfaceMgr.padding;
			}
			if (targetPosition.X > (float)Screen.width - sizeF.Width)
			{
				targetPosition.X = (float)Screen.width - sizeF.Width;
			}
			if (targetPosition.Y > (float)Screen.height - sizeF.Height - InterfaceMgr.padding)
			{
				targetPosition.Y = (float)Screen.height - sizeF.Height - InterfaceMgr.padding;
			}
			// Subtracts half the size so the marker is centred on the clamped point.
			this.Position = new Point((int)targetPosition.X - this.Width / 2, (int)targetPosition.Y - this.Height / 2);
			// Same vector as the army marker: with no clamping it is (0, 1.5*Height), so Rotate
			// becomes 0. Clamping to the right of the target gives a positive x and a positive
			// angle.
			PointF pointF2 = new PointF((float)this.X + (float)this.Width / 2f - pointF.X, pointF.Y - (float)this.Y + (float)this.Height);
			double num = Math.Atan2((double)pointF2.X, (double)pointF2.Y) * 180.0 / 3.1415926535897931;
			this.Rotate = (float)num;
		}

		public void setLabelText(string text)
		{
			this.label.Text = text;
			this.label.Size = this.label.TextSize;
			// Background is the text width plus 40 scaled pixels; the label then takes the
			// background size so its centred alignment centres the text.
			this.labelBackground.Width = this.label.TextSize.Width + 40 * InterfaceMgr.UIScale;
			this.label.Size = this.labelBackground.Size;
			this.labelBackground.resize();
			this.labelBackground.Position = new Point(this.Width / 2 - this.labelBackground.Width / 2, this.Width - this.labelBackground.Height / 2);
		}

		public void setIcon(BaseImage iconImage)
		{
			this.icon.Image = (UnityImage)iconImage;
			// Uses the width for both sides, so the icon is always square.
			this.icon.Size = new Size(InterfaceMgr.minButtonSize.Width, InterfaceMgr.minButtonSize.Width);
		}
	}
}
