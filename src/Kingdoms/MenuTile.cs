using System;
using System.Drawing;
using System.Collections.Generic;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.UnityHelpers;
using CommonTypes;

namespace Kingdoms
{
	internal class MenuTile : CSDButton
	{
		/// <summary>
		/// Hidden from construction until addRibbonToTitle gives it an image and a size.
		/// </summary>
		public CSDImage titleRibbon = new CSDImage();
		public CSDImage tileImage = new CSDImage();
		
        /// <summary>
        /// Size presets in unscaled units; the constructor uses TILEWIDTH and TILEHEIGHT,
        /// multiplying them by InterfaceMgr.UIScale.
        /// </summary>
        public const int WIDETILEWIDTH = 400;
		public const int TILEWIDTH = 314;
		public const int THINTILEWIDTH = 154;
		public const int MENUHEIGHT = 430;
		public const int TILEHEIGHT = 380;
		public const int SHORTTILEHEIGHT = 260;
		public const int MICROTILEHEIGHT = 150;
		// secondary constants
		private const int FRAME_Y_POS = 55;

		/// <summary>
		/// Replaced by a new instance in changeSize; setColor tints whichever instance is current.
		/// </summary>
		private CSDExtendingPanel panel;
		/// <summary>
		/// Sits behind the panel and extends two borders past every edge, so it shows as a frame
		/// around the card.
		/// </summary>
		CSDExtendingPanel outline = new CSDExtendingPanel();
		
		public CSDLabel tileName;

		public bool forceAnchor;
		
		public MenuTile() : base()
		{
			ImageNorm = BaseImage.Blank;
			// The width gets 14 extra scaled units over TILEWIDTH; with UIScale 1 the tile is 328
			// x 380, and with UIScale 2 it is 656 x 760.
			Size = new Size(TILEWIDTH * InterfaceMgr.UIScale + (14 * InterfaceMgr.UIScale), TILEHEIGHT * InterfaceMgr.UIScale);

			// The outline is four borders larger than the tile and shifted by minus two borders,
			// which leaves an even band of two borders on each side.
			outline.Size = new Size(Width + InterfaceMgr.border * 4,Height + InterfaceMgr.border * 4);
			outline.CreateRounded();
			outline.Position= new Point(-InterfaceMgr.border * 2, -InterfaceMgr.border * 2);
			outline.tint = AssetLoader.styleManager.LightTintColor();
			outline.Alpha = 1.0f;
			// Added at the back so the panel and everything added later draw over it.
			this.addControlAtBack(outline);

			panel = new CSDExtendingPanel();
			panel.Size = Size;
			panel.CreateRounded();
			panel.tint = AssetLoader.styleManager.DarkTextColor();
			addControl(panel);		
			
			// Add order sets the stacking: tile image, then title ribbon, then label on top.
			addControl(tileImage);
			addControl(titleRibbon);
            
			tileName = CSDLabel.ButtonText();
			tileName.Position = new Point(10 * InterfaceMgr.UIScale, InterfaceMgr.padding);
			// The X offset is scaled but the 20-unit width reduction is not, so at UIScale above 1
			// the label is not horizontally symmetric.
			tileName.Size = new Size(Width - 20, 50 * InterfaceMgr.UIScale);
            tileName.Alignment = CSD_Text_Alignment.TOP_CENTER;
            tileName.Color = AssetLoader.styleManager.LightTextColor();
			this.addControl(tileName);

			titleRibbon.Visible = false;
			
		}
		
		/// <summary>
		/// The ribbon height is the label's current text height plus two borders, and it starts one
		/// border above the label, so the title sits inside it with one border of margin. Because
		/// it reads tileName.TextSize, set the title text before calling this.
		/// </summary>
		public void addRibbonToTitle(BaseImage image)
		{			
			titleRibbon.Image = image;
			titleRibbon.Width = Width;
			titleRibbon.Height = tileName.TextSize.Height + InterfaceMgr.border + InterfaceMgr.border;
			titleRibbon.Position = new Point(0, tileName.Y - InterfaceMgr.border);
			titleRibbon.Visible = true;
		}

		/// <summary>
		/// Positions the tile one Height below the padding line, then eases it up by Height over
		/// 0.25 s after the delay, ending at Y = padding. With padding 10 and Height 380 it starts
		/// at 390 and stops at 10.
		/// </summary>
		public virtual void Show(float delay)
        {			
			Y = InterfaceMgr.padding + Height;
			Visible = true;

			EaseController ec;
            ec = new EaseMoveBy(EaseController.EaseEquation.QUAD,EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE,0.25f, new Point(0, -Height));
            ec.AddDelay(delay);
            SetEasingController(ec);
			
			GameEngine.Instance.playInterfaceSound("ios_btndown");

			// frame is set only by the addCircleFrame overloads; frames from addAvatarFrame or
			// addCircleFrameControl are not animated here.
			if (frame != null)
			{
				CircleFramePage page = frame.getPage();
				if (page != null)
				{
					// The extra 0.3 s starts the page animation just after the 0.25 s slide has
					// finished.
					page.swipeUpAnimation(delay + 0.3f);
				}
			}
		}
		
		public override void unityOverridableUpdate(Point parentLocation)
		{
			base.unityOverridableUpdate(parentLocation);
		}
		private CircleFrame frame;
		/// <summary>
		/// Removes every child and rebuilds only the panel, tile image, title label and outline at
		/// the new size. Anything added earlier, including the title ribbon, ribbons, frames and
		/// buttons, must be added again after this call.
		/// </summary>
		public void changeSize(Size newSize)
		{
			clearControls();
			Size = new Size(newSize.Width, newSize.Height);
			panel = new CSDExtendingPanel();
			panel.Size = Size;
			panel.CreateRounded();
			panel.tint = AssetLoader.styleManager.DarkTextColor();
            addControl(panel);	
		
			addControl(tileImage);
			// This differs from the constructor: X is an unscaled 10 and Y is 10 * UIScale rather
			// than padding.
			tileName.Position = new Point(10, 10 * InterfaceMgr.UIScale);
			tileName.Size = new Size(Width - 20, 50 * InterfaceMgr.UIScale);
            tileName.Alignment = CSD_Text_Alignment.TOP_CENTER;
			addControl(tileName);			

			// The outline is recomputed from the new size; its tint is not reset, so a colour from
			// setBorderColour carries over.
			outline.Size = new Size(Width + InterfaceMgr.border * 4,Height + InterfaceMgr.border * 4);
			outline.CreateRounded();
			outline.Position= new Point(-InterfaceMgr.border * 2, -InterfaceMgr.border * 2);
			outline.Alpha = 1.0f;
			this.addControlAtBack(outline);
		}

		public void setColor(Color color)
		{
			panel.tint = color;
		}

		/// <summary>
		/// Same layout as addRibbon but one border taller, with an icon centred near the bottom.
		/// fulfilled only changes the icon's alpha, full when true and half when false.
		/// </summary>
		public CSDImage addTileStatusRibbon(BaseImage icon, string text, bool fulfilled)
		{
			float alpha = (fulfilled) ? 1.0f : 0.5f;
			CSDImage ribbon = new CSDImage();
			ribbon.Image = AssetLoader.styleManager.DarkTint();
			ribbon.Width = Width - InterfaceMgr.border - InterfaceMgr.border;
			ribbon.Height = InterfaceMgr.smallGridSize.Height + (int)AssetLoader.styleManager.BodyTextSize() + InterfaceMgr.border + InterfaceMgr.border + InterfaceMgr.border;
			// The ribbon bottom sits half a minimum button height plus padding plus a border above
			// the tile bottom, leaving room for the button row that layoutButtons places there.
			ribbon.Position = new Point(InterfaceMgr.border,Height - InterfaceMgr.minButtonSize.Height / 2 - InterfaceMgr.padding - ribbon.Height - InterfaceMgr.border);
			addControl(ribbon);
            
            CSDLabel localLabel = CSDLabel.LabelText();
            localLabel.Position = new Point(0, InterfaceMgr.border);
			localLabel.Size = new Size(ribbon.Width,50);
            localLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
            localLabel.Color = AssetLoader.styleManager.LightTextColor();
			ribbon.addControl(localLabel);
            localLabel.Text = text;
			
            int textWidth = ribbon.Width - InterfaceMgr.padding - InterfaceMgr.padding;
            
			CSDImage localImage = new CSDImage();
            localImage.Image = icon;
			localImage.Colorise = AssetLoader.styleManager.LightTextColor();
			localImage.Alpha = alpha;
            localImage.Size = InterfaceMgr.IconSize;
			// The icon is centred horizontally and kept one padding above the ribbon's bottom
			// edge.
			localImage.Position = new Point((ribbon.Width / 2) - (localImage.Width /2),ribbon.Height - localImage.Height - InterfaceMgr.padding);
			ribbon.addControl(localImage);
			return ribbon;
		}

		/// <summary>
		/// The caller supplies the Y position. specialUnlock swaps to a light background with dark
		/// text; otherwise the background is dark and the text light, so contrast holds both ways.
		/// </summary>
		public CSDImage addLabel(string requirementText, bool specialUnlock, int ypos)
		{
			CSDImage back = new CSDImage();
			if(specialUnlock)
				back.Image = new BaseImage(UnityImage.ColourUnityConverter(AssetLoader.styleManager.LightTintColor()));
			else
				back.Image = AssetLoader.styleManager.DarkTint();
			back.Size = new Size(Width - InterfaceMgr.border - InterfaceMgr.border,InterfaceMgr.textFieldheight);
			back.Position = new Point(InterfaceMgr.border,ypos);
			addControl(back);

			CSDLabel label = new CSDLabel();
			label.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            label.Size = new Size(back.Width - InterfaceMgr.padding - InterfaceMgr.padding,back.Height - InterfaceMgr.padding - InterfaceMgr.padding);
            label.Font = FontManager.GetFont("Microsoft Sans Serif", AssetLoader.styleManager.BodyTextSize()); //just set font once
            if (specialUnlock)
                label.Color = AssetLoader.styleManager.DarkTextColor();
            else
                label.Color = AssetLoader.styleManager.LightTextColor();
            label.Text = requirementText;
            label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			back.addControl(label);

			return back;
		}

		/// <summary>
		/// Stores the frame in the field that Show reads, so a second call replaces which frame
		/// gets animated.
		/// </summary>
		public CircleFrame addCircleFrame(Color frameTintColour)
		{
			frame = new CircleFrame(frameTintColour, false);
			frame.Position = new Point((Width / 2) - (frame.Width / 2),FRAME_Y_POS * InterfaceMgr.UIScale);
			addControl(frame);

			return frame;
		}

		public CircleFrame addCircleFrame()
		{
			frame = new CircleFrame(false);
			frame.Position = new Point((Width / 2) - (frame.Width / 2),FRAME_Y_POS * InterfaceMgr.UIScale);
			addControl(frame);

			return frame;
		}
		
		/// <summary>
		/// The local variable shadows the frame field, so this control is not tracked for Show's
		/// page animation.
		/// </summary>
		public CircleFrameControl addCircleFrameControl()
		{
			CircleFrameControl frame = new CircleFrameControl();
			frame.Position = new Point((Width / 2) - (frame.Width / 2),FRAME_Y_POS * InterfaceMgr.UIScale);
			addControl(frame);

			return frame;
		}

        /// <summary>
        /// Uses a local as well, so the avatar frame is not picked up by Show either.
        /// </summary>
        public CircleFrame addAvatarFrame()
        {
            CircleFrame frame = new CircleFrame(true);
            frame.Position = new Point((Width / 2) - (frame.Width / 2), FRAME_Y_POS * InterfaceMgr.UIScale);
            addControl(frame);

            return frame;
        }

		/// <summary>
		/// Y is 8 * UIScale minus the minimum button height, so the tag sits mostly above the
		/// tile's top edge and overlaps it by 8 scaled units. For example, with a button height of
		/// 60 at UIScale 1 it starts at -52.
		/// </summary>
		public CSDImage addSpecialTag(string text)
		{
			CSDImage specialBack =new CSDImage();
			specialBack .Image = AssetLoader.styleManager.LightTint();
			specialBack .Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding,InterfaceMgr.minButtonSize.Height);
			specialBack .Position = new Point(InterfaceMgr.padding, 8 * InterfaceMgr.UIScale - InterfaceMgr.minButtonSize.Height);
			addControl(specialBack);
			CSDLabel label = CSDLabel.ButtonText();
			label.Color = global::ARGBColors.White;
			label.Size = specialBack.Size;
			label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			label.Text = text;
			specialBack.addControl(label);
			
			return specialBack;
		}

		public void showBorder()
		{
			outline.Visible = true;
		}
		
		public void hideBorder()
		{
			outline.Visible = false;
		}

		/// <summary>
		/// Returns the outline itself so callers can change more than the tint.
		/// </summary>
		public CSDExtendingPanel setBorderColour(Color borderColour)
		{
			outline.tint = borderColour;
			return outline;
		}
		//this is for resources that have to be moved in - and go bad when you go too far
		public CSDFillBar addResourceRequirement(double current, double required, BaseImage icon, int ypos)
		{
            CSDFillBar bar = new CSDFillBar();
            // A 35-scaled-unit gap plus padding is left on the left for the icon, which is
            // attached to the bar at a negative X.
            bar.Size = new Size(Width - (int)(35 * InterfaceMgr.UIScale) - InterfaceMgr.padding - InterfaceMgr.padding, (int)(25 * InterfaceMgr.UIScale));
            bar.Position = new Point((int)(35 * InterfaceMgr.UIScale) + InterfaceMgr.padding, ypos);
			
			if(current > 0)
			{
				bar.underMaxImage = AssetLoader.styleManager.ButtonCancel();
				bar.setValues(current,required);
			}
			else
			{
				bar.negativeImage = AssetLoader.styleManager.ButtonCancel();
				bar.setValues(-1,required);
			}
            addControl(bar);
					
            CSDImage centerImage = new CSDImage();
            centerImage.Image = icon;
            centerImage.Size = new Size((int)(40 * InterfaceMgr.UIScale),(int)(40 * InterfaceMgr.UIScale));
            // The 40-unit icon sits entirely to the left of the bar and is centred vertically on
            // it.
            centerImage.Position = new Point(-centerImage.Width, bar.Height / 2 - centerImage.Height / 2);
            bar.addControl(centerImage);
            
            CSDLabel localLabel = new CSDLabel();
			localLabel.Position = new Point(0, 0);
            localLabel.Size = bar.Size;
            localLabel.Font = FontManager.GetFont("Microsoft Sans Serif", AssetLoader.styleManager.BodyTextSize()); //just set font oncee
            localLabel.Color = AssetLoader.styleManager.LightTextColor();
            // Shows only the required amount, truncated: 12.7 becomes "12".
            localLabel.Text = ((int)required).ToString();
			localLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			bar.Text = localLabel;
            bar.addControl(localLabel);
            return bar;
		}
		
		//this is for progress that can go in both directions without problems
		public CSDFillBar addProgressBar(double current, double required, BaseImage icon, int ypos)
		{
            CSDFillBar bar = new CSDFillBar();
            bar.Size = new Size(Width - InterfaceMgr.IconSize.Width - InterfaceMgr.border - InterfaceMgr.padding - InterfaceMgr.padding, InterfaceMgr.IconSize.Height - InterfaceMgr.border - InterfaceMgr.border);
            bar.Position = new Point(InterfaceMgr.IconSize.Width + InterfaceMgr.border + InterfaceMgr.padding, ypos);
			
			bar.underMaxImage = AssetLoader.styleManager.ButtonConfirm();
			bar.setValues(current,required);
            addControl(bar);
					
			CSDImage centerImage = new CSDImage();
            centerImage.Image = icon;
            centerImage.Size = InterfaceMgr.IconSize;
			centerImage.Position = new Point(InterfaceMgr.padding,bar.Rectangle.Top - InterfaceMgr.border);
			addControl(centerImage);
			
			CSDLabel localLabel = new CSDLabel();
			localLabel.Position = new Point(0, 0);
            localLabel.Size = bar.Size;
            localLabel.Font = FontManager.GetFont("Microsoft Sans Serif", AssetLoader.styleManager.BodyTextSize()); //just set fonto nce
            localLabel.Color = AssetLoader.styleManager.LightTextColor();
            // Both values are truncated toward zero, so current 3.6 with required 10 reads "3/10".
            localLabel.Text = (int)current + "/" + (int)required;
			localLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			bar.Text = localLabel;
            bar.addControl(localLabel);
            return bar;
		}

		/// <summary>
		/// A negative buildingID produces a ribbon with only the "Requirements" heading.
		/// </summary>
		public CSDImage addBuildingRequirement(int buildingID, bool capital)
		{
			string line = SK.Text("TOUCH_X_Requirements","Requirements");
			CSDImage ribbon = addRibbon(line);

            if (buildingID >= 0)
			{
	            TouchBuildingItem item = new TouchBuildingItem(buildingID, capital);
				item.Position = new Point((ribbon.Width / 2) - (item.Width / 2), ribbon.Height - item.Height - InterfaceMgr.border);
				ribbon.addControl(item);
			}
			
			return ribbon;
		}

        /// <summary>
        /// The ribbon has no heading; a null research yields an empty ribbon. The click delegate is
        /// attached to the research item, not to the ribbon.
        /// </summary>
        public CSDImage addTechRequirement(Research techRequirement, CSDControl.CSD_ClickDelegate onClickDelegate)
		{
			CSDImage ribbon = addRibbon(string.Empty);
			
			if(techRequirement != null )
			{
				TouchResearchItem item = new TouchResearchItem(techRequirement);
				item.Position = new Point((ribbon.Width / 2) - (item.Width / 2), ribbon.Height - item.Height - InterfaceMgr.border);
				ribbon.addControl(item);
                item.setClickDelegate(onClickDelegate);
			}

			return ribbon;
		}

		/// <summary>
		/// The feature item is bottom-aligned inside the ribbon, one border above its lower edge,
		/// under the "Unlocks" heading.
		/// </summary>
		public CSDImage addFeatureReward(string featurename, TouchFeatureUnlock.FeatureType featureType)
		{
			CSDImage ribbon = addRibbon(SK.Text("TOUCH_X_Unlocks", "Unlocks"));

            TouchFeatureUnlock item = new TouchFeatureUnlock(featurename, featureType);
			item.Position = new Point((ribbon.Width / 2) - (item.Width / 2), ribbon.Height - item.Height - InterfaceMgr.border);
			ribbon.addControl(item);

			return ribbon;
		}

		public CSDImage addLabelledImage(string label, BaseImage img)
		{
			CSDImage ribbon = addRibbon(label);

			CSDImage image = new CSDImage();
			image.Image = img;
			image.Position = new Point((ribbon.Width / 2) - (image.Width / 2), ribbon.Height - image.Height);
			ribbon.addControl(image);

			return ribbon;
		}

		/// <summary>
		/// Shared base for the ribbon helpers. Every call computes the same position from the tile
		/// size, so two ribbons added to one tile overlap unless the caller moves the returned
		/// image.
		/// </summary>
		private CSDImage addRibbon(string label)
		{
			CSDImage ribbon = new CSDImage();
			ribbon.Image = AssetLoader.styleManager.DarkTint();
			ribbon.Width = Width - InterfaceMgr.border - InterfaceMgr.border;
			ribbon.Height = InterfaceMgr.smallGridSize.Height + (int)AssetLoader.styleManager.BodyTextSize() + InterfaceMgr.border + InterfaceMgr.border;
			// For example, with Height 380, a minimum button height of 60, padding 10, border 5
			// and a ribbon height of 80, Y = 380 - 30 - 10 - 80 - 5 = 255.
			ribbon.Position = new Point(InterfaceMgr.border, Height - InterfaceMgr.minButtonSize.Height / 2 - InterfaceMgr.padding - ribbon.Height - InterfaceMgr.border);
			addControl(ribbon);

            CSDLabel localLabel = CSDLabel.BodyText();
			localLabel.Position = new Point(0, InterfaceMgr.border);
			localLabel.Size = new Size(ribbon.Width,50);
			localLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
			localLabel.Color = AssetLoader.styleManager.LightTextColor();
			ribbon.addControl(localLabel);
			localLabel.Text = label;

			return ribbon;
		}

		
		/// <summary>
		/// The caller chooses Y. The ribbon is as tall as the control plus two borders, so the
		/// control has one border above and below it.
		/// </summary>
		public CSDImage mountOnRibbon(CSDControl control, int yPos)
		{
			CSDImage ribbon = new CSDImage();
			ribbon.Image = AssetLoader.styleManager.DarkTint();
			ribbon.Width = Width - InterfaceMgr.border - InterfaceMgr.border;
			ribbon.Height = control.Height + InterfaceMgr.border * 2;
			
			addControl(ribbon);
			
			control.Position = new Point((Width / 2) - (control.Width / 2), ribbon.Height / 2 - control.Height / 2);
			ribbon.addControl(control);
			ribbon.Position = new Point(InterfaceMgr.border,yPos);
			return ribbon;
		}

        /// <summary>
        /// The inner width is split into equal slots, one per circle, and each circle is centred in
        /// its slot. With an inner width of 280 and 4 circles the interval is 70, so the first
        /// centre is at padding + 35. An empty list leaves only the heading.
        /// </summary>
        public CSDImage addRequirements(List<TouchResourceCircle> requirements)
        {
            string line = SK.Text("TOUCH_X_Requirements", "Requirements");            
            CSDImage ribbon = addRibbon(line);

            if (requirements.Count > 0)
            {
                int count = 0;
                int interval = (ribbon.Width - InterfaceMgr.padding - InterfaceMgr.padding) / requirements.Count;

                foreach (TouchResourceCircle resourceReq in requirements)
                {
                    resourceReq.Position = new Point(InterfaceMgr.padding + (interval * count) + (interval / 2) - (resourceReq.Width / 2), ribbon.Height - resourceReq.Height - InterfaceMgr.border);
                    ribbon.addControl(resourceReq);
                    count++;
                }
            }

            return ribbon;
        }

		/// <summary>
		/// The whole dictionary goes to a single TouchResourceDisplay, which is then centred
		/// horizontally near the ribbon's bottom.
		/// </summary>
		public CSDImage addRequirementDisplay(Dictionary<GameResource, double> requirements)
		{
            string line = SK.Text("TOUCH_X_Requirements", "Requirements");            
            CSDImage ribbon = addRibbon(line);

			if (requirements.Count > 0)
            {
                int count = 0;
                int interval = (ribbon.Width - InterfaceMgr.padding - InterfaceMgr.padding) / requirements.Count;

				TouchResourceDisplay requirementDisplay = new TouchResourceDisplay(requirements);
				ribbon.addControl(requirementDisplay);
				requirementDisplay.centerHorizontally(ribbon.Height - requirementDisplay.Height - InterfaceMgr.border);
            }

            return ribbon;
		}

        /// <summary>
        /// Builds one circle per dictionary entry, in enumeration order, each showing its required
        /// amount and using the same slot spacing as the list overload.
        /// </summary>
        public CSDImage addRequirements(Dictionary<GameResource, double> requirements)
        {
            string line = SK.Text("TOUCH_X_Requirements", "Requirements");            
            CSDImage ribbon = addRibbon(line);

            if (requirements.Count > 0)
            {
                int count = 0;
                int interval = (ribbon.Width - InterfaceMgr.padding - InterfaceMgr.padding) / requirements.Count;

                foreach (KeyValuePair<GameResource, double> pair in requirements)
                {
                    TouchResourceCircle resourceReq = new TouchResourceCircle(pair.Key);
                    resourceReq.Position = new Point(InterfaceMgr.padding + (interval * count) + (interval / 2) - (resourceReq.Width / 2), ribbon.Height - resourceReq.Height - InterfaceMgr.border);
                    resourceReq.ShowRequirement(pair.Value);
                    ribbon.addControl(resourceReq);
                    count++;
                }
            }

            return ribbon;
        }

		/// <summary>
		/// Shrink is called before centerOnParent, so the centring uses the size it leaves.
		/// </summary>
		public void addTickBox(string info, bool ticked, bool locked = false)
		{
			CSDImage ribbon = addRibbon(string.Empty);

			TouchTickBox tickBox = new TouchTickBox(locked);
			tickBox.Shrink();
			tickBox.Text = info;
			tickBox.Ticked = ticked;
			ribbon.addControl(tickBox);
			tickBox.centerOnParent();
		}

		/// <summary>
		/// Returns the button's label so callers can change the text later without rebuilding the
		/// ribbon.
		/// </summary>
		public CSDLabel addInfo(string info)
		{
			CSDImage ribbon = addRibbon(string.Empty);

            CSDButton button = new CSDButton();
            button.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
			button.tint = ColorTransforms.DarkTint(AssetLoader.styleManager.ButtonNormalColor());
			button.Text.Text = info;
			ribbon.addControl(button);
			button.centerOnParent();

            return button.Text;
		}

        /// <summary>
        /// The text is desc, then "\n\r", then "x" if the resource name contains MULTIPLIER or
        /// isMultiplier is set, then the amounts in "N" format with GameEngine.NFI.
        /// </summary>
        public CSDImage addConsumptionInfo(GameResource resource,string desc,double made,double consumed, bool isMultiplier = false)
        {
            CSDImage ribbon = addRibbon(string.Empty);
            System.Globalization.NumberFormatInfo nfi = GameEngine.NFI;

            CSDButton button = new CSDButton();
            button.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.GameResourceImage(resource));
            button.tint = ColorTransforms.DarkTint(AssetLoader.styleManager.ButtonNormalColor());
			button.Text.Text = desc + "\n\r";
			
			if (resource.ToString().Contains("MULTIPLIER") || isMultiplier)
			{
                 button.Text.Text += "x";
			}


			// A zero consumed value shows only the made amount; otherwise it reads made " / "
			// consumed, for example 12 and 3 as the two N-formatted numbers.
			if (consumed != 0)
			{
				button.Text.Text += made.ToString("N", nfi) + " / " + consumed.ToString("N", nfi);
			}
			else
			{
				button.Text.Text += made.ToString("N", nfi);
			}
			ribbon.addControl(button);
            button.centerOnParent();

            return ribbon;
        }

        public CSDButton addInfo(BaseImage image,string desc)
        {
            CSDImage ribbon = addRibbon(string.Empty);
            System.Globalization.NumberFormatInfo nfi = GameEngine.NFI;

            CSDButton button = new CSDButton();
            button.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, image);
            button.tint = ColorTransforms.DarkTint(AssetLoader.styleManager.ButtonNormalColor());
			button.Text.Text = desc;
            ribbon.addControl(button);
            button.centerOnParent();

            return button;            
        }

		// List of references to every button added for automatic layout
        List<CSDButton> buttons = new List<CSDButton>();
		
		/// <summary>
		/// Returns a fresh array, so changing it does not affect the tile's list.
		/// </summary>
		public CSDButton[] GetButtons()
		{
			return buttons.ToArray();
		}
				
		public TouchSmallButton addIconButton(CSDControl.CSD_ClickDelegate callback, BaseImage icon)
		{
			TouchSmallButton button = new TouchSmallButton();
			button.ImageNorm = icon;
			button.SetColor(ColorTransforms.LightTint(AssetLoader.styleManager.DarkTextColor()));
			button.Size = InterfaceMgr.minButtonSize;
			button.setClickDelegate(callback);
			addControl(button);
			buttons.Add(button);
			layoutButtons();
			return button;
		}

        public CSDButton addGenericButton(string labelText, CSDControl.CSD_ClickDelegate callback)
        {
           // Long labels are split across two lines before the standard button is built.
           labelText = CSDButton.splitStringAcrossTwoLines(labelText);

          CSDButton button = CSDButton.StandardButton(labelText);

            // Confirm colour here, where the Alt variant uses the normal colour. This variant also
            // keeps the button enabled even when callback is null.
            button.tint = AssetLoader.styleManager.ButtonConfirmColor();
			button.setClickDelegate(callback);
            addControl(button);
            buttons.Add(button);
            layoutButtons();
            return button;
        }

        public CSDButton addGenericButtonAlt(string labelText, CSDControl.CSD_ClickDelegate callback)
        {
            labelText = CSDButton.splitStringAcrossTwoLines(labelText);

			CSDButton button = CSDButton.StandardButton(labelText);
			
			button.tint = AssetLoader.styleManager.ButtonNormalColor();
			button.setClickDelegate(callback);
			if (callback == null)
			{
				button.Enabled = false;
			}
			addControl(button);

			buttons.Add(button);
            layoutButtons();
            return button;
        }

        public CSDButton addGenericButtonWithConfirmation(string labelText, string confirmationText, CSDControl.CSD_ClickDelegate callback)
        {
            labelText = CSDButton.splitStringAcrossTwoLines(labelText);

            CSDButton button = CSDButton.StandardButton(labelText);

			button.tint = AssetLoader.styleManager.ButtonNormalColor();
			// The callback goes through the confirmation path, so it runs only after the user
			// accepts confirmationText.
			button.setConfirmationDelegate(callback, confirmationText);
			if (callback == null)
			{
				button.Enabled = false;
			}
			
            addControl(button);
            buttons.Add(button);
            layoutButtons();
            return button;
        }

		public TouchSmallButton addIconButton(BaseImage icon, string label, CSDControl.CSD_ClickDelegate callback)
		{
			TouchSmallButton button = new TouchSmallButton(icon, label);
			button.tint = AssetLoader.styleManager.ButtonNormalColor();
			button.setClickDelegate(callback);
			
			if ( callback == null )
			{
				button.Enabled = false;
			}
			addControl(button);	
			buttons.Add(button);
			layoutButtons();
			return button;	
		}
		
		/// <summary>
		/// First sums button widths, with padding between neighbours only, then places the buttons
		/// left to right from a start X that centres the row. With widths 100 and 80, padding 10
		/// and Width 328, the total is 190, the first X is 69 and the second is 179.
		/// </summary>
		private void layoutButtons()
		{
			// Determine full size
			int fullWidth = 0;
			foreach ( CSDButton button in buttons )
			{
				if ( fullWidth != 0 )
				{
					fullWidth += InterfaceMgr.padding;	// padding between buttons
				}
				fullWidth += button.Width;
			}
			// Position buttons centered on parent tile
			Point buttonMargins = new Point(Width / 2 - fullWidth / 2, Rectangle.Bottom - InterfaceMgr.minButtonSize.Height / 2 - InterfaceMgr.padding);
						
			// Move buttons into position
			foreach ( CSDButton button in buttons)
			{
				button.Position = buttonMargins;
				buttonMargins.X += button.Width + InterfaceMgr.padding;
			}
		}
		
		/// <summary>
		/// The buttons parameter shadows the field, so these controls are not part of
		/// layoutButtons. buttonsPerRow must be non-zero, or the modulo and division throw.
		/// </summary>
		public void addCommandButtons(List<CSDControl> buttons, int buttonsPerRow)
		{
			// The row count uses integer division, so with 5 buttons and 2 per row the grid is
			// sized for 2 rows while the fifth button goes to row index 2.
			Rectangle gridRectangle = InterfaceMgr.getButtonGridRectangle(InterfaceMgr.Corner.TOPLEFT, 0, 0, new Size(InterfaceMgr.smallGridSize.Width * buttonsPerRow, InterfaceMgr.smallGridSize.Height * (buttons.Count / buttonsPerRow)), Size);
			gridRectangle.X = Width / 2 - gridRectangle.Width / 2;
			// The grid is centred horizontally and kept one padding above the tile bottom.
			gridRectangle.Y = Height - gridRectangle.Height - InterfaceMgr.padding;
			
			CSDImage gridImage = new CSDImage();
			gridImage.Position = gridRectangle.Location;
			gridImage.Size = gridRectangle.Size;
			addControl(gridImage);
			
			int buttonColumn = 0;
			int buttonRow = 0;
						
			for ( int controlIndex = 0; controlIndex < buttons.Count; controlIndex++ )
			{
				buttonColumn = controlIndex % buttonsPerRow;
				buttonRow = controlIndex / buttonsPerRow;
				
				// Positions are computed from the grid's bottom-left corner, relative to
				// gridImage, and each button is then parented to that image.
				buttons[controlIndex].Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, buttonColumn, buttonRow, gridImage.Size);
				gridImage.addControl(buttons[controlIndex]);				
			}
		}
	}
}
