/*
 * Draws a small, rotated marker for one army on the world map. The marker stays inside a margin at
 * the screen edges and points toward the army's real screen position when that position lies
 * outside the margin. The constructor picks the tint from the army data and the current user ID,
 * and adds a centred icon button whose click zooms the world view to the army. A caller passes the
 * army's screen position to updatePosition, which clamps the marker, sets its rotation and records
 * whether clamping happened. unityOverridableUpdate then shows the marker only when it was
 * clamped, showing is set and the reinforcements have not reached their target.
 */
using System;
using System.Drawing;
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

namespace Kingdoms
{
	internal class MapArmyIndicator : CSDImage
	{
		private CSDLabel label;

		private CSDHorzExtendingPanel labelBackground = new CSDHorzExtendingPanel();

		private WorldMap.LocalArmyData army;

		private CSDButton icon = new CSDButton();

		/// <summary>
		/// Set from outside; one of the three conditions that unityOverridableUpdate combines into
		/// Visible.
		/// </summary>
		public bool showing;

		/// <summary>
		/// Written by updatePosition: true when the shifted target point lay in a margin band or
		/// off screen, so the marker was clamped.
		/// </summary>
		private bool offscreen;

		public MapArmyIndicator(WorldMap.LocalArmyData Army)
		{
			this.army = Army;
			this.Image = (UnityImage)GFXLibrary.VillageIndicator;
			// Multiplies before dividing, so integer truncation happens only once; e.g. a 64-pixel
			// image at UIScale 2 stays 64 (64*2/2).
			this.Size = new Size(this.Width * InterfaceMgr.UIScale / 2, this.Height * InterfaceMgr.UIScale / 2);
			// Reinforcements get the normal button colour whoever owns them; otherwise the current
			// user's armies get the confirm colour and all others the cancel colour.
			if (Army.reinforcements)
			{
				this.Colorise = AssetLoader.styleManager.ButtonNormalColor();
			}
			else if (this.army.userID == RemoteServices.Instance.UserID)
			{
				this.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
			}
			else
			{
				this.Colorise = AssetLoader.styleManager.ButtonCancelColor();
			}
			this.Alpha = 0.75f;
			this.RotateCentre = new PointF((float)(this.Width / 2), (float)(this.Width / 2));
			this.labelBackground.Create(GFXLibrary.TouchNotification_Left, GFXLibrary.TouchNotification_Mid, GFXLibrary.TouchNotification_Right);
			this.labelBackground.Width = 200;
			this.labelBackground.resize();
			// Centres the background horizontally and puts its vertical middle at y equal to the
			// marker's width, so it straddles the marker's lower edge.
			this.labelBackground.Position = new Point(this.Width / 2 - this.labelBackground.Width / 2, this.Width - this.labelBackground.Height / 2);
			this.labelBackground.tint = AssetLoader.styleManager.DarkTextColor();
			this.labelBackground.Alpha = 0.75f;
			this.icon.ImageNorm = GFXLibrary.VillageTabBar_1_Normal;
			this.icon.Size = new Size(InterfaceMgr.minButtonSize.Width / 2, InterfaceMgr.minButtonSize.Height / 2);
			if (Army.reinforcements)
			{
				this.icon.tint = AssetLoader.styleManager.DarkTextColor();
			}
			else
			{
				this.icon.tint = AssetLoader.styleManager.ButtonNormalColor();
			}
			this.icon.Position = new Point(this.Width / 2 - this.icon.Width / 2, this.Width / 2 - this.icon.Height / 2);
			// The label also routes clicks here, so both zoom to the army.
			this.icon.setClickDelegate(new CSDControl.CSD_ClickDelegate(this.zoomToArmy));
			this.addControl(this.icon);
			this.label = CSDLabel.BodyText();
			this.label.Color = AssetLoader.styleManager.LightTextColor();
			this.label.Size = this.labelBackground.Size;
			this.label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			this.label.setClickDelegate(new CSDControl.CSD_ClickDelegate(this.zoomToArmy));
		}

		public void zoomToArmy()
		{
			// Once reinforcements have arrived, the zoom goes to the target's display position.
			// The same flag hides the marker in unityOverridableUpdate.
			if (this.army.reinforcementsAtTarget)
			{
				GameEngine.Instance.World.startMultiStageZoom(10000.0, this.army.targetDisplayX, this.army.targetDisplayY);
				return;
			}
			GameEngine.Instance.World.startMultiStageZoom(10000.0, this.army.displayX, this.army.displayY);
		}

		public void updatePosition(PointF targetPosition)
		{
			// Aims 50 scaled pixels above the given point; pointF keeps this shifted but unclamped
			// point for the rotation below.
			targetPosition.Y -= (float)(50 * InterfaceMgr.UIScale);
			PointF pointF = targetPosition;
			SizeF sizeF = new SizeF((float)(InterfaceMgr.bigButtonSize.Width + InterfaceMgr.minButtonSize.Width), (float)InterfaceMgr.bigButtonSize.Height);
			this.offscreen = (targetPosition.X < sizeF.Width || targetPosition.Y < sizeF.Height || targetPosition.X > (float)Screen.width - sizeF.Width || targetPosition.Y > (float)Screen.height - sizeF.Height);
			// Each axis is clamped on its own; e.g. with a 150-pixel side margin on an 800-wide
			// screen, X = -40 becomes 150 and X = 900 becomes 650.
			if (targetPosition.X < sizeF.Width)
			{
				targetPosition.X = sizeF.Width;
			}
			if (targetPosition.Y < sizeF.Height)
			{
				targetPosition.Y = sizeF.Height;
			}
			if (targetPosition.X > (float)Screen.width - sizeF.Width)
			{
				targetPosition.X = (float)Screen.width - sizeF.Width;
			}
			if (targetPosition.Y > (float)Screen.height - sizeF.Height)
			{
				targetPosition.Y = (float)Screen.height - sizeF.Height;
			}
			// Position is the top-left corner, so half the size is subtracted to centre the marker
			// on the clamped point.
			this.Position = new Point((int)targetPosition.X - this.Width / 2, (int)targetPosition.Y - this.Height / 2);
			// Vector from the unclamped point to the marker. With no clamping, the marker centre
			// equals the point, giving (0, 1.5*Height) and an angle of 0.
			PointF pointF2 = new PointF((float)this.X + (float)this.Width / 2f - pointF.X, pointF.Y - (float)this.Y + (float)this.Height);
			// Atan2 receives (x, y), so the angle is measured from the vertical axis and converted
			// to degrees. A target far to the left of a marker clamped at the left margin gives an
			// angle near 90.
			double num = Math.Atan2((double)pointF2.X, (double)pointF2.Y) * 180.0 / 3.1415926535897931;
			this.Rotate = (float)num;
		}

		public override void unityOverridableUpdate(Point parentLocation)
		{
			base.unityOverridableUpdate(parentLocation);
			this.Visible = (this.offscreen && this.showing && !this.army.reinforcementsAtTarget);
		}

		public void setLabelText(string text)
		{
			this.label.Text = text;
			this.label.Size = this.label.TextSize;
			// Adds 40 scaled pixels of padding to the measured text width; e.g. 100-pixel text at
			// UIScale 1 gives a 140-pixel background. The label then takes the full background
			// size so CENTER_CENTER centres the text.
			this.labelBackground.Width = this.label.TextSize.Width + 40 * InterfaceMgr.UIScale;
			this.label.Size = this.labelBackground.Size;
			this.labelBackground.resize();
			this.labelBackground.Position = new Point(this.Width / 2 - this.labelBackground.Width / 2, this.Width - this.labelBackground.Height / 2);
		}

		public void setIcon(BaseImage iconImage)
		{
			this.icon.ImageNorm = iconImage;
			// Resets to half the minimum button size whatever the new image's own dimensions.
			this.icon.Size = new Size(InterfaceMgr.minButtonSize.Width / 2, InterfaceMgr.minButtonSize.Height / 2);
		}
	}
}
