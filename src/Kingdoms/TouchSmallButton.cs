/*
 * A square touch button that draws itself with immediate-mode GUI calls. It first draws a tinted
 * base texture over its rectangle, then an icon scaled by iconRatio, shifted by iconOffset and
 * optionally mirrored. Textures are cached between frames; setting ImageNorm marks the button
 * dirty, so the icon texture is fetched again on the next draw. A label near the bottom edge and a
 * notification pip in the top-right corner are both created on first use, and the pip also serves
 * as the flashing indicator. Colors are stored as Unity colors, and SetColor and GetColor convert
 * from and to System.Drawing colors.
 */
using System;
using UnityEngine;
using KingdomsUnity.UnityHelpers;
using System.Drawing;
using Kingdoms;
using AssetLoading;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms
{
	public class TouchSmallButton : CSDButton
	{
		private Texture2D tex2d;
		private Rect uvRect;

		private Texture2D baseTex2d;
		private Rect baseUVRect;

		protected BaseImage buttonBase;

		public bool Highlighted;
		public bool FlipIcon;

		private bool m_flashing;

		private CSDLabel textBubbleLabel;
		private NotificationPip pip;
		
		/// <summary>
		/// Fraction of the button's width and height the icon fills. It is 0.5 by default and 0.75
		/// in icon-only mode.
		/// </summary>
		protected float iconRatio = 0.5f;
		protected Point iconOffset = new Point(0, -InterfaceMgr.border - InterfaceMgr.border);
		/// <summary>
		/// Gap between the label's bottom and the button's bottom edge.
		/// </summary>
		protected int labelOffset = 10 * InterfaceMgr.UIScale;

		public UnityEngine.Color backgroundColor = UnityImage.ColourUnityConverter(AssetLoader.styleManager.DarkTextColor());
		public UnityEngine.Color highlightColor = UnityImage.ColourUnityConverter(AssetLoader.styleManager.ButtonNormalColor());
		public UnityEngine.Color textColor = UnityImage.ColourUnityConverter(AssetLoader.styleManager.LightTextColor());
		
		public TouchSmallButton()
		{
			buttonBase = GFXLibrary.TouchButtonSquare;
			Size = InterfaceMgr.minButtonSize;
			tint = AssetLoader.styleManager.DarkTextColor();
			buttonDownSFX = "ios_btndown";
			buttonUpSFX = "ios_btnup";
			isAnimated = true;
		}

		/// <summary>
		/// ImageNorm must be assigned before SetIconOnly runs, because SetIconOnly does nothing
		/// while no image is set.
		/// </summary>
		public TouchSmallButton(BaseImage icon, bool setIconOnly = true)
		{
			buttonBase = GFXLibrary.TouchButtonSquare;
			this.tint = AssetLoader.styleManager.DarkTextColor();
			
			ImageNorm = icon;
			Size = InterfaceMgr.minButtonSize;
			buttonDownSFX = "ios_btndown";
			buttonUpSFX = "ios_btnup";
			
			if (setIconOnly) {
				SetIconOnly();
			}
		}

		public TouchSmallButton(BaseImage icon, CSD_ClickDelegate clickDelegate, bool setIconOnly = true)
		{
			buttonBase = GFXLibrary.TouchButtonSquare;
			tint = AssetLoader.styleManager.DarkTextColor();
			
			ImageNorm = icon;
			Size = InterfaceMgr.minButtonSize;
			setClickDelegate(clickDelegate);
			buttonDownSFX = "ios_btndown";
			buttonUpSFX = "ios_btnup";
			
			if (setIconOnly) {
				SetIconOnly();
			}
		}

		public TouchSmallButton(BaseImage icon, string label)
		{
			this.buttonBase = GFXLibrary.TouchButtonSquare;
			this.tint = AssetLoader.styleManager.DarkTextColor();

			ImageNorm = icon;
			Size = InterfaceMgr.minButtonSize;
			this.addLabel(label);
			this.buttonDownSFX = "ios_btndown";
			this.buttonUpSFX = "ios_btnup";
		}

		public TouchSmallButton(BaseImage icon, CSD_ClickDelegate clickDelegate, string label)
		{
			buttonBase = GFXLibrary.TouchButtonSquare;
			tint = AssetLoader.styleManager.DarkTextColor();
			
			ImageNorm = icon;
			Size = InterfaceMgr.minButtonSize;
			this.addLabel(label);
			setClickDelegate(clickDelegate);
			buttonDownSFX = "ios_btndown";
			buttonUpSFX = "ios_btnup";
		}

		public void SetFlatIconColors(System.Drawing.Color fore, System.Drawing.Color bgd)
		{
			tint = bgd;
			backgroundColor = ColorTransforms.SysDrawToUnityColor(bgd);
			textColor = ColorTransforms.SysDrawToUnityColor(fore);
		}

		/// <summary>
		/// Icon-only layout moves the icon lower than the default offset, enlarges it to three
		/// quarters of the button and hides any label.
		/// </summary>
		public void SetIconOnly()
		{
			if (imageNorm == null) {
				return;
			}
			iconOffset = new Point(0, -InterfaceMgr.border + 5 * InterfaceMgr.UIScale);
			if (textBubbleLabel != null) {
				textBubbleLabel.Visible = false;
			}
			iconRatio = 0.75f;
		}

		public void SetIconRatio(float ratio)
		{
			iconRatio = ratio;
		}

		/// <summary>
		/// Places the label and the badge again against the current size, after Size was changed.
		/// </summary>
		public void RefreshSize()
		{
			if (textBubbleLabel != null) {
				textBubbleLabel.Position = new Point((Width / 2) - (textBubbleLabel.Width / 2), Height - textBubbleLabel.TextSize.Height - labelOffset);
			}
			if (pip != null) {
				pip.Position = new Point(Width - pip.Width - 3 * InterfaceMgr.UIScale, 0);
			}
		}

		public override void draw(Point parentLocation)
		{
			try
			{
				// The screen rectangle is the button's position plus the parent's offset, at full
				// button size.
				UnityEngine.Rect r = new UnityEngine.Rect(Position.X + parentLocation.X, Position.Y + parentLocation.Y,Size.Width,Size.Height);

				UnityEngine.Color iconColor;
				UnityEngine.Color bgdColor;
				// The highlight color only applies when the button is not flashing. The icon
				// always uses textColor.
				if (Highlighted && !Flashing) {
					bgdColor = highlightColor;
					iconColor = textColor;
				} else {
					bgdColor = backgroundColor;
					iconColor = textColor;
				}
				if (!this.Enabled)
				{
					bgdColor.a = 0.5f;
				}
				UnityEngine.GUI.color = bgdColor;
				// The base texture is fetched on the first draw only, so buttonBase must be set
				// before the button is first drawn.
				if (baseTex2d == null)
				{
					baseTex2d = buttonBase.UnityTexture2D;
					baseUVRect = buttonBase.uvArea;
				}

				UnityEngine.GUI.DrawTextureWithTexCoords(r,baseTex2d, baseUVRect);

				// Centres the scaled icon, then adds iconOffset. For a 100×100 button at ratio
				// 0.5, the icon starts 25 in from each edge and is 50×50 before the offset.
				r.x += r.width * (1-iconRatio)/2;
				r.y += r.height * (1-iconRatio)/2;
				r.x += iconOffset.X;
				r.y += iconOffset.Y;

				r.width *= iconRatio;
				r.height *= iconRatio;

				UnityEngine.GUI.color = iconColor;

				if (tex2d == null || dirty)
				{
					dirty = false;
					tex2d = this.ImageNorm.UnityTexture2D;
					uvRect = this.ImageNorm.uvArea;
				}

				// A flipped icon reads its area from the right edge, mirroring it left to right.
				UnityEngine.GUI.DrawTextureWithTexCoords(r,tex2d, FlipIcon ? new Rect(uvRect.x + uvRect.width, uvRect.y, -uvRect.width, uvRect.height) : uvRect);

			}
			catch (Exception e)
			{
				UniversalDebugLog.Log("Small button drawing error "+e.Message+" "+e.StackTrace);
			}

		}

		/// <summary>
		/// Set by the ImageNorm setter and by subclasses to force draw to reload the icon texture
		/// and its UV area.
		/// </summary>
		protected bool dirty = false;
		
		private BaseImage imageNorm;
		public BaseImage ImageNorm {
			get => imageNorm;
			set {
				imageNorm = value;
				dirty = true;
			}
		}


		/// <summary>
		/// The pip is created and added on the first call. A count of zero hides it. Any other
		/// count shows it 3 × UIScale in from the top-right corner.
		/// </summary>
		public void addNotifications(int count)
		{
			if(pip==null){
				pip = new NotificationPip();
				addControl(pip);
			}
			
			if (count == 0) {
				pip.Visible = false;
			} else {
				pip.Visible = true;
				pip.Position = new Point(Width - pip.Width - 3 * InterfaceMgr.UIScale, 0);
				pip.Count = count;
			}
			

		}

		public void addLabel(string labelText)
		{
			addLabel(labelText, false);
		}
		
		public void addLabel(string labelText, bool important)
		{
			addLabel(labelText, important, 8);
		}
		
		/// <summary>
		/// Every call resets Size to minButtonSize. A null label is treated as empty, and an empty
		/// label hides the existing label rather than removing it.
		/// </summary>
		public void addLabel(string labelText, bool important, int maxLength)
		{
			Size = InterfaceMgr.minButtonSize;
			if (labelText == null) {
				labelText = string.Empty;
			}
			if (labelText == string.Empty) {
				if (textBubbleLabel != null) {
					textBubbleLabel.Visible = false;
				}
			} else {
				if (textBubbleLabel == null) {
					textBubbleLabel = new CSDLabel();
					textBubbleLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), System.Drawing.FontStyle.Regular);
					textBubbleLabel.Color = AssetLoader.styleManager.LightTextColor();
					textBubbleLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
					textBubbleLabel.Position = new Point(0, 0);
					addControl(textBubbleLabel);
				}
				// Text longer than maxLength keeps maxLength − 2 characters plus "...". With the
				// default 8, "Gold Stockpile" becomes "Gold S...".
				if (labelText.Length > maxLength) {
					labelText = labelText.Substring(0, maxLength - 2) + "...";
				}
				
				// The label is widened before the text is set, then shrunk to the measured text
				// size so it can be centred.
				textBubbleLabel.Width = 300;
				textBubbleLabel.Text = labelText;
				textBubbleLabel.Size = textBubbleLabel.TextSize;
				textBubbleLabel.Visible = true;
				// Centred horizontally, with its text bottom labelOffset above the button's
				// bottom. For a height of 100, a text height of 20 and an offset of 10, Y is 70.
				textBubbleLabel.Position = new Point((Width / 2) - (textBubbleLabel.Width / 2), Height - textBubbleLabel.TextSize.Height - labelOffset);
			}
		}

		/// <summary>
		/// Flashing drives the pip: true shows it with a count of 1, and false hides it.
		/// </summary>
		public bool Flashing
		{
			get => m_flashing;
			set {
				if(value)
				{
					startFlashing();
				}else{
					stopFlashing();
				}
			}
		}

		public void startFlashing()
		{
			addNotifications(1);
			m_flashing = true;
		}

		public void stopFlashing()
		{
			addNotifications(0);
			m_flashing = false;
		}

		/// <summary>
		/// Only the base color changes; the tint field is left as it is.
		/// </summary>
		public override void SetColor(System.Drawing.Color c)
		{
			backgroundColor = ColorTransforms.SysDrawToUnityColor(c);
		}

		public override System.Drawing.Color GetColor()
		{
			return ColorTransforms.UnityToSysDrawColor(backgroundColor);
		}

	}
}
