/*
 * Builds a rounded button panel with an ease animation that shows either one centred image or one
 * text label, never both. Setting one removes the other child control and creates its own on first
 * use. DisableButton turns off input and dims the button to 30% opacity.
 */
using UnityEngine;
using Kingdoms;
using System.Drawing;
using AssetLoading;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;
namespace Kingdoms{
	public class TouchExtendingButton:  CustomSelfDrawPanel.CSDExtendingPanel
	{
		CustomSelfDrawPanel.CSDImage btnImg;
		CustomSelfDrawPanel.CSDLabel btnLbl;
		public TouchExtendingButton(int width, int height){
			
			animationType = CustomSelfDrawPanel.CSDControl.ButtonAnimationTypes.EASE;
			this.Size = new System.Drawing.Size(width, height);
			this.CreateRounded();
			this.SetColor(AssetLoader.styleManager.ButtonNormalColor());
		}
		
		public void SetImage(AssetLoading.BaseImage img){
			// The default image size is 75% of the button: for a 100x60 button that is 75x45,
			// centred at (13,8).
			SetImage(img, new Size((int)(Width * 0.75f), (int)(Height * 0.75f)));
		}
		
		public void SetImage(AssetLoading.BaseImage img, Size imgSize){
			if (btnLbl!=null){
				removeControl(btnLbl);
				btnLbl=null;
			}
			if (btnImg==null){
				btnImg = new CustomSelfDrawPanel.CSDImage();
				addControl(btnImg);
			}
			btnImg.Image = (UnityImage)img;
			btnImg.Size = imgSize;
			// Position is recomputed on every call, so a new imgSize is re-centred; integer
			// halving can move it by a pixel.
			btnImg.Position = new System.Drawing.Point(Width/2 - btnImg.Width/2, Height/2 - btnImg.Height/2);
		}
		
		public void SetText(string text){
			if (btnImg!=null){
				removeControl(btnImg);
				btnImg=null;
			}
			if (btnLbl==null){
				btnLbl = CustomSelfDrawPanel.CSDLabel.ButtonText();
				btnLbl.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
				btnLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), System.Drawing.FontStyle.Regular);
				btnLbl.SetColor(AssetLoader.styleManager.LightTextColor());
				addControl(btnLbl);
			}
			btnLbl.Text = text;
			// The label fills the button minus padding on the left and right and minus border on
			// the top and bottom, then FitTextInSize adapts the text to that box.
			btnLbl.Size = new System.Drawing.Size(Width - InterfaceMgr.padding * 2, Height - InterfaceMgr.border * 2);
			btnLbl.Position = new System.Drawing.Point(InterfaceMgr.padding, InterfaceMgr.border);
			btnLbl.FitTextInSize();
		}
		
		public void DisableButton(){
			Enabled = false;
			Alpha = 0.3f;
		}
		
	}
	
}
