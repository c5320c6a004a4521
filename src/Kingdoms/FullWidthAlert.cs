/*
 * Shows a dark banner as wide as the screen with a centred light text label, then counts a timer
 * down on each draw, fades out over the last half second and asks InterfaceMgr to hide it when
 * time runs out. The two constructors differ only in the starting timer: the duration field or a
 * value given by the caller.
 */
namespace Kingdoms
{
	using System.Drawing;
	
	public class FullWidthAlert : CustomSelfDrawPanel.CSDImage
	{
		public CustomSelfDrawPanel.CSDLabel alertLabel;
		public float timer;
		/// <summary>
		/// Only the one-argument constructor reads this default; changing it after construction
		/// does not change the running timer.
		/// </summary>
		public float duration = 5;
		public FullWidthAlert(string message)
		{
			this.Image = new AssetLoading.BaseImage(UnityImage.ColourUnityConverter(AssetLoading.AssetLoader.styleManager.DarkTextColor()));
			this.Alpha = AssetLoading.AssetLoader.styleManager.DarkTextColor().A;
			// The height is 50 scaled by UIScale. The screen width is read once here, so the
			// banner does not follow a later resize.
			this.Size = new Size(UnityEngine.Screen.width,50*InterfaceMgr.UIScale);
			this.alertLabel = CustomSelfDrawPanel.CSDLabel.ButtonText();
			this.alertLabel.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
			this.alertLabel.Size = this.Size;
			this.alertLabel.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
			this.alertLabel.Text = message;
			this.addControl(this.alertLabel);
			this.timer = this.duration;
		}
		
		public FullWidthAlert(string message, float customDuration)
		{
			this.Image = new AssetLoading.BaseImage(UnityImage.ColourUnityConverter(AssetLoading.AssetLoader.styleManager.DarkTextColor()));
			this.Alpha = AssetLoading.AssetLoader.styleManager.DarkTextColor().A;
			this.Size = new Size(UnityEngine.Screen.width,50*InterfaceMgr.UIScale);
			this.alertLabel = CustomSelfDrawPanel.CSDLabel.ButtonText();
			this.alertLabel.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
			this.alertLabel.Size = this.Size;
			this.alertLabel.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
			this.alertLabel.Text = message;
			this.addControl(this.alertLabel);
			this.timer = customDuration;
		}
		
		public override void draw(Point parentLocation)
		{
			base.draw(parentLocation);
			
			// The countdown lives inside draw, so the alert loses frame time only on the frames
			// where it is drawn.
			this.timer -= UnityEngine.Time.deltaTime;
			
			if(this.timer<=0)
			{
				// The label is removed before the banner is handed to hideAlert.
				this.clearControls();
				InterfaceMgr.Instance.hideAlert(this);
			}
			else if(this.timer<0.5f)
			{
				// This maps the last half second linearly onto alpha. For example, a timer of 0.25
				// gives alpha 0.5, and the fade reaches 0 as the timer reaches 0.
				this.Alpha = this.timer*2;
			}
		}
	}
}
