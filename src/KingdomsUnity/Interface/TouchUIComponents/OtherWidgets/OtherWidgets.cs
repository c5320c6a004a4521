/*
 * Touch-UI widgets built on the self-drawn control framework. TouchArtButton is a small art button
 * with an optional short caption bubble. The three item buttons (feature unlock, building, castle)
 * centre half-size background art and lay a tinted strip behind a bottom label; each adds its art
 * and tint, then calls addLabel, and only then sizes the tint from the label's Y.
 * VillagePlacementControls lays out four nudge handles around a box derived from screen points. It
 * shows either a resource readout or an error bubble, based on the village's current placement
 * state.
 */
using System;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.UnityHelpers;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets {
    using System.Drawing;
    using CommonTypes;

    #region TouchArtButton

	internal class TouchArtButton : TouchSmallButton {
		private CSDLabel textBubbleLabel;
		private CSDImage textBubbleBgd;
	
		/// <summary>
		/// Sets fields inherited from TouchSmallButton: a full-size icon with no offset, white
		/// text, and a label raised 7 pixels times UIScale from the bottom.
		/// </summary>
		public TouchArtButton() {
			iconRatio = 1;
			iconOffset = Point.Empty;
			textColor = ColorTransforms.SysDrawToUnityColor(ARGBColors.White);
			labelOffset = 7 * InterfaceMgr.UIScale;
		}

		/// <summary>
		/// This needs an earlier addLabel call with non-empty text, because textBubbleBgd is only
		/// created there.
		/// </summary>
		public void highlight(bool highlight) {
			if (highlight) {
				textBubbleBgd.Image = AssetLoader.styleManager.ButtonConfirm();
			}
			else {
				textBubbleBgd.Image = AssetLoader.styleManager.DarkTint();
			}
		}

		public void addLabel (string labelText) {
			// Empty text hides any existing bubble and label instead of removing them.
			if (labelText == string.Empty) {
				if (textBubbleLabel != null) { textBubbleLabel.Visible =  false; }
				if (textBubbleBgd != null) { textBubbleBgd.Visible = false; }
				return;
			}
			
			// The background and label are created on the first non-empty call and reused
			// afterwards, so later calls only update text and layout.
			if (textBubbleBgd == null) {
				textBubbleBgd = new CSDImage();
				textBubbleBgd.Image = AssetLoader.styleManager.DarkTint();
				addControl(textBubbleBgd);
			}
			
			if (textBubbleLabel == null) {
				textBubbleLabel = new CSDLabel();
				textBubbleLabel.Font = FontManager.GetFont("Arial",
															AssetLoader.styleManager.BodyTextSize(),
															FontStyle.Regular);
		        
				textBubbleLabel.Color = AssetLoader.styleManager.LightTextColor();
		        textBubbleLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				textBubbleLabel.Position = new Point(0, 0);
		        textBubbleLabel.BackgroundImage = AssetLoader.styleManager.DarkTint();
				addControl(textBubbleLabel);
			}

			// Text longer than 8 characters is cut to 6 plus an ellipsis. "Barracks1" (9
			// characters) becomes "Barrac...", while an 8-character text stays whole.
			if (labelText.Length > 8) { labelText = labelText.Substring(0,6) +"..."; }
			textBubbleLabel.Width = 300;
		    textBubbleLabel.Text = labelText;
			// The label is the button width less 4 scaled pixels, one text line tall, centred
			// horizontally, with its bottom labelOffset above the button's bottom. With Width 100,
			// Height 100, UIScale 1, text height 20 and offset 7, the size is 96x20 at (2, 73).
			textBubbleLabel.Size = new Size((Width) - (4 * InterfaceMgr.UIScale), textBubbleLabel.TextSize.Height);
			textBubbleLabel.Position = new Point((Width / 2) - ((textBubbleLabel.Width / 2)),(Height) - (textBubbleLabel.TextSize.Height) - labelOffset);
			
			// The background copies the label's final rectangle, so it has to come after the label
			// layout above.
			textBubbleBgd.Position = textBubbleLabel.Position;
			textBubbleBgd.Size = textBubbleLabel.Size;
		}		
	}

	#endregion
	
	
	
	#region TouchFeatureUnlock
	/// <summary>
	/// A wide, minimum-height button showing background art for a feature category, with its name
	/// on a tinted strip along the bottom of the art.
	/// </summary>
	internal class TouchFeatureUnlock : CSDButton
	{
		private CSDLabel textBubbleLabel;
		/// <summary>
		/// This is computed once per instance from UIScale as it is at construction.
		/// </summary>
		private int labelOffset = 10*InterfaceMgr.UIScale;
		private CSDImage backgroundArt = new CSDImage();
        private CSDImage labelTint = new CSDImage();
	    public enum FeatureType { VILLAGE, CASTLE, CAPITAL, WORLD }
		
		public TouchFeatureUnlock(string label, FeatureType type)
		{
			SetAsStandardButton();
			Size = new Size(InterfaceMgr.bigButtonSize.Width, InterfaceMgr.minButtonSize.Height);
			tint = AssetLoader.styleManager.DarkTextColor();

			switch (type)
			{
				case FeatureType.VILLAGE:
					backgroundArt.Image = GFXLibrary.BuildingItemBgd;
					break;

				case FeatureType.CASTLE:
					backgroundArt.Image = GFXLibrary.CastleItemBgd;
					break;

				case FeatureType.CAPITAL:
                    backgroundArt.Image = GFXLibrary.CapitalItemBgd;
					break;

				case FeatureType.WORLD:
                    backgroundArt.Image = GFXLibrary.BuildingItemBgd;
					break;

				// Any value outside the four named members throws, so backgroundArt.Image is
				// always set before its size is read below.
				default :
					throw new ArgumentOutOfRangeException(type.ToString(), type, null);
			}
            
			//scale from image, which is the right size for x2
			backgroundArt.Size = new Size(backgroundArt.Image.Size.Width/2, backgroundArt.Image.Size.Height/2)* InterfaceMgr.UIScale;
			//centre in control area
			backgroundArt.Position = new Point((Width / 2) - (backgroundArt.Width / 2), (Height / 2) - (backgroundArt.Height / 2));
			addControl(backgroundArt);

            labelTint.Image = AssetLoader.styleManager.DarkTint();
            addControl(labelTint);

			//add label on top
			addLabel(label);
			// The label must be non-empty, since textBubbleLabel is created only for non-empty
			// text. The strip starts one border above the label and runs to the art's bottom
			// across its full width. With art at (10,5) sized 80x40 (bottom 45), label Y 25 and
			// border 2, the tint is at (10,23) sized 80x22.
			labelTint.Position = new Point(backgroundArt.X, textBubbleLabel.Y-InterfaceMgr.border);
            labelTint.Size = new Size(backgroundArt.Width, backgroundArt.Rectangle.Bottom - labelTint.Y);
		}
		
		public void addLabel (string labelText) 
		{
			if (labelText == string.Empty) 
			{
				if (textBubbleLabel != null) { textBubbleLabel.Visible =  false; }
				return;
			}
			
			if (textBubbleLabel == null) 
			{
				textBubbleLabel = new CSDLabel();
				textBubbleLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Regular);
		        
				textBubbleLabel.Color = AssetLoader.styleManager.LightTextColor();
		        textBubbleLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				textBubbleLabel.Position = new Point(0, 0);
                addControl(textBubbleLabel);
			}
		 	
			// Text longer than 20 characters becomes 18 characters plus "...". Exactly 20 is kept.
			if (labelText.Length > 20) { labelText = labelText.Substring(0,18) +"..."; }
			textBubbleLabel.Width = 300;
		    textBubbleLabel.Text = labelText;
			// Unlike TouchArtButton, the label is sized to its measured text, so it is only as
			// wide as the text, centred, and has no background of its own.
			textBubbleLabel.Size = textBubbleLabel.TextSize;
			textBubbleLabel.Position = new Point((Width / 2) - ((textBubbleLabel.Width / 2)),(Height) - (textBubbleLabel.TextSize.Height) - labelOffset);
		}
	}	
	#endregion

	#region TouchBuildingItem

	/// <summary>
	/// A button for a village building id, using capital or regular building art and the building's
	/// name from VillageBuildingsData.
	/// </summary>
	internal class TouchBuildingItem : CSDButton 
	{
		private CSDLabel textBubbleLabel;
		private int labelOffset = 10*InterfaceMgr.UIScale;
		private CSDImage backgroundArt = new CSDImage();
		private CSDImage labelTint = new CSDImage();
		
		public TouchBuildingItem(int building_id, bool capitalBuilding) 
		{
			SetAsStandardButton();
			Size = new Size(InterfaceMgr.bigButtonSize.Width, InterfaceMgr.minButtonSize.Height);
			tint = AssetLoader.styleManager.DarkTextColor();

			// A negative id skips the art and the tint strip, adding only the "???" label.
			if (building_id >= 0)
			{

				if (capitalBuilding)
				{
					backgroundArt.Image = GFXLibrary.CapitalItemBgd;
				}
				else
				{
					backgroundArt.Image = GFXLibrary.BuildingItemBgd;					
				}
				
				//scale from image, which is the right size for x2
				backgroundArt.Size = new Size(backgroundArt.Image.Size.Width/2, backgroundArt.Image.Size.Height/2)* InterfaceMgr.UIScale;
				//centre in control area
				backgroundArt.Position = new Point((Width / 2) - (backgroundArt.Width / 2), (Height / 2) - (backgroundArt.Height / 2));
				addControl(backgroundArt);

				labelTint.Image = AssetLoader.styleManager.DarkTint();
				addControl(labelTint);
			
				//add label on top
				addLabel(VillageBuildingsData.getBuildingName(building_id));
				// The same tint layout as TouchFeatureUnlock: from one border above the label down
				// to the art's bottom.
				labelTint.Position = new Point(backgroundArt.X, textBubbleLabel.Y-InterfaceMgr.border);
				labelTint.Size = new Size(backgroundArt.Width, backgroundArt.Rectangle.Bottom - labelTint.Y);
			}
			else
			{
				addLabel("???");
			}
		}

		public void addLabel (string labelText) 
		{
			if (labelText == string.Empty) 
			{
				if (textBubbleLabel != null) { textBubbleLabel.Visible =  false; }
				return;
			}
			
			if (textBubbleLabel == null) 
			{
				textBubbleLabel = new CSDLabel();
				textBubbleLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Regular);
		        
				textBubbleLabel.Color = AssetLoader.styleManager.LightTextColor();
		        textBubbleLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				textBubbleLabel.Position = new Point(0, 0);
				addControl(textBubbleLabel);
				
			}
			
			// The same 20-character limit, cut to 18 characters plus "...".
			if (labelText.Length > 20) { labelText = labelText.Substring(0,18) +"..."; }
			textBubbleLabel.Width = 300;
		    textBubbleLabel.Text = labelText;
			textBubbleLabel.Size = textBubbleLabel.TextSize;
			textBubbleLabel.Position = new Point((Width / 2) - ((textBubbleLabel.Width / 2)),(Height) - (textBubbleLabel.TextSize.Height) - labelOffset);
		}
	}
	
	#endregion

	#region TouchCastleItem

	/// <summary>
	/// A button with castle art and a caller-supplied label.
	/// </summary>
	internal class TouchCastleItem : CSDButton 
	{
		private CSDLabel textBubbleLabel;
		private int labelOffset = 10*InterfaceMgr.UIScale;
		private CSDImage backgroundArt = new CSDImage();
		private CSDImage labelTint = new CSDImage();
		
		public TouchCastleItem(string label, bool special) 
		{
			SetAsStandardButton();
			Size = new Size(InterfaceMgr.bigButtonSize.Width, InterfaceMgr.minButtonSize.Height);
			tint = AssetLoader.styleManager.DarkTextColor();

			backgroundArt.Image = GFXLibrary.CastleItemBgd;
			// Non-special items get a fixed opaque colour wash over the art; special items keep
			// the art's own colours.
			if (!special)
                backgroundArt.Colorise = System.Drawing.Color.FromArgb(255,140,190,190);
			
			//scale from image, which is the right size for x2
			backgroundArt.Size = new Size(backgroundArt.Image.Size.Width/2, backgroundArt.Image.Size.Height/2)* InterfaceMgr.UIScale;
			//centre in control area
			backgroundArt.Position = new Point((Width / 2) - (backgroundArt.Width / 2), (Height / 2) - (backgroundArt.Height / 2));
			addControl(backgroundArt);

			labelTint.Image = AssetLoader.styleManager.DarkTint();
			addControl(labelTint);
		
			//add label on top
			addLabel(label);
			// This needs a non-empty label, because textBubbleLabel is read here.
			labelTint.Position = new Point(backgroundArt.X, textBubbleLabel.Y-InterfaceMgr.border);
			labelTint.Size = new Size(backgroundArt.Width, backgroundArt.Rectangle.Bottom - labelTint.Y);
		}

		public void addLabel (string labelText) 
		{
			if (labelText == string.Empty) 
			{
				if (textBubbleLabel != null) { textBubbleLabel.Visible =  false; }
				return;
			}
			
			if (textBubbleLabel == null) 
			{
				textBubbleLabel = new CSDLabel();
				textBubbleLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Regular);
		        
				textBubbleLabel.Color = AssetLoader.styleManager.LightTextColor();
		        textBubbleLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				textBubbleLabel.Position = new Point(0, 0);
				addControl(textBubbleLabel);
			}
			
			if (labelText.Length > 20) { labelText = labelText.Substring(0,18) +"..."; }
			textBubbleLabel.Width = 300;
		    textBubbleLabel.Text = labelText;
			textBubbleLabel.Size = textBubbleLabel.TextSize;
			textBubbleLabel.Position = new Point((Width / 2) - ((textBubbleLabel.Width / 2)),(Height) - (textBubbleLabel.TextSize.Height) - labelOffset);
		}
	}
	
	#endregion
	
	#region VillagePlacementControls

	/// <summary>
	/// Overlay drawn while a village building is being placed. The handle box and its children are
	/// positioned relative to this control's X and Y.
	/// </summary>
	class VillagePlacementControls : CSDControl
	{
	    private TouchResourceCircle resources;
	    private const bool DEBUG = false;
		
		CSDButton errorMessage = new CSDButton ();
		GameResource placementResource;
		CSDImage placementHighlight  = new CSDImage();
		TouchSmallButton confirmPlacementButton = new TouchSmallButton(); 
		TouchSmallButton cancelPlacementButton = new TouchSmallButton(); 
		BuildingPlacementHandle handleN = new BuildingPlacementHandle(4);
		BuildingPlacementHandle handleE = new BuildingPlacementHandle(7);
		BuildingPlacementHandle handleS = new BuildingPlacementHandle(5);
		BuildingPlacementHandle handleW = new BuildingPlacementHandle(6);
		CSDImage HandleSquare = new CSDImage();
		string placementProduction = string.Empty;

		public VillagePlacementControls() 
		{
			// A blank highlight half a big button wide and a quarter tall, placed so its bottom
			// edge is centred on this control's origin. With bigButtonSize 200x160 it is 100x40 at
			// (-50,-40).
			placementHighlight.Image = BaseImage.Blank;
			placementHighlight.Size = new Size(InterfaceMgr.bigButtonSize.Width/2, InterfaceMgr.bigButtonSize.Height/4);
			placementHighlight.Position = new Point(-(placementHighlight.Width)/2, -placementHighlight.Height);
			addControl(placementHighlight);
			
			// Both buttons sit two minimum-button heights above the highlight. Confirm is one
			// border right of the origin and cancel one button width left of it.
			confirmPlacementButton.Position = new Point(InterfaceMgr.border, -placementHighlight.Height-InterfaceMgr.minButtonSize.Height-InterfaceMgr.minButtonSize.Height);
			cancelPlacementButton.Position = new Point(-InterfaceMgr.minButtonSize.Width, -placementHighlight.Height-InterfaceMgr.minButtonSize.Height-InterfaceMgr.minButtonSize.Height);
			
			// The handles are children of HandleSquare, so their positions are relative to it and
			// move with it.
			HandleSquare.addControl(handleN);
			HandleSquare.addControl(handleS);
			HandleSquare.addControl(handleE);
			HandleSquare.addControl(handleW);
			
		    // This centring uses HandleSquare's width at construction. updateResource recentres
		    // the bubble once the square has been sized.
		    errorMessage.SetAsWideCircle(InterfaceMgr.minButtonSize.Width*3);
		    errorMessage.Position = new Point((HandleSquare.Width / 2) - (errorMessage.Width / 2), -InterfaceMgr.minButtonSize.Height-InterfaceMgr.padding);
		    errorMessage.Visible = false;
			HandleSquare.addControl(errorMessage);
			
			// The handle indices run clockwise: N=0, E=1, S=2, W=3. All four share the delegates
			// set in SetNudgeCallbacks, so this value is what tells them apart.
			handleN.Data = 0;
			handleE.Data = 1;
			handleS.Data = 2;
			handleW.Data = 3;
			addControl(HandleSquare);
        }

	    /// <summary>
	    /// Shows either the resource readout (ok) or the error bubble (not ok); each branch hides
	    /// the other. The resource circle is created on the first ok call and reused, with its
	    /// Resource reassigned only when it differs. Both items are centred two minimum-button
	    /// heights above the top of HandleSquare.
	    /// </summary>
	    private void updateResource(GameResource resource, string label, bool ok)
	    {
	        if (ok)
	        {
	            if (resources == null)
	            {
	                //add resource display item	                
	                resources = new TouchResourceCircle(resource);
	                HandleSquare.addControl(resources);
	            }
	            resources.infoPopupEnabled = false;
	            resources.Visible = true;
	            if (resources.Resource != resource)
	            {
	                resources.Resource = resource;
	            }
	            resources.Position = new Point((HandleSquare.Width/2)-(resources.Width/2), -InterfaceMgr.minButtonSize.Height * 2);
                resources.ShowCustom(label,AssetLoader.styleManager.DarkTextColor());
	            errorMessage.Visible = false;
	        }
	        else
	        {
	            if (resources != null)
	            {
	                resources.Visible = false;
	            }
	            // The text is set and the bubble restyled in the cancel colour, then recentred
	            // against HandleSquare's current width.
	            errorMessage.Text.Text = label;
				errorMessage.SetAsWideCircle(InterfaceMgr.minButtonSize.Width*3);
	            errorMessage.SetColor(AssetLoader.styleManager.ButtonCancelColor());
	            errorMessage.Position = new Point((HandleSquare.Width / 2) - (errorMessage.Width / 2),
	                                              -InterfaceMgr.minButtonSize.Height*2);
	            errorMessage.Visible = true;
	        }
	    }
		
		/// <summary>
		/// The same three delegates are attached to all four handles. Passing nulls, as Disable
		/// does, replaces them.
		/// </summary>
		public void SetNudgeCallbacks(CSD_ClickDelegate tapNudge,CSD_MouseDownDelegate dragNudge,CSD_MouseDownDelegate releaseNudge)
		{
			handleN.setClickDelegate(tapNudge);
			handleE.setClickDelegate(tapNudge);
			handleS.setClickDelegate(tapNudge);
			handleW.setClickDelegate(tapNudge);
			
			handleN.setMouseDownDelegate(dragNudge,releaseNudge);
			handleE.setMouseDownDelegate(dragNudge,releaseNudge);
			handleS.setMouseDownDelegate(dragNudge,releaseNudge);
			handleW.setMouseDownDelegate(dragNudge,releaseNudge);
		}
		
		
		/// <summary>
		/// relative screen cos in pixels
		/// </summary>
		/// <param name="top">iso screen pos of top coord</param>
		/// <param name="right">right</param>
		/// <param name="bottom">bottom</param>
		/// <param name="left">left</param>
		public void UpdateHandlePositions(Point top, Point right, Point bottom, Point left)
		{
			// The box is the bounding rectangle of the four corner points. With top (50,10), right
			// (90,30), bottom (50,50), left (10,30) and this control at (5,5), the square lands at
			// (5,5) sized 80x40 after the conversion below.
			HandleSquare.X = left.X;
			HandleSquare.Y = top.Y;
			HandleSquare.Width = right.X - left.X;
			HandleSquare.Height = bottom.Y - top.Y;
			
			//convert to UI space
			HandleSquare.X -= X;
			HandleSquare.Y -= Y;

			// Each handle sits just outside the midpoint of its edge: N above the top, E past the
			// right, S below the bottom, W before the left.
			handleN.Position = new Point((HandleSquare.Width/2)-(handleN.Width/2),-handleN.Height);
			handleE.Position = new Point(HandleSquare.Width,(HandleSquare.Height/2)-(handleE.Height/2));
			handleS.Position = new Point((HandleSquare.Width/2)-(handleN.Width/2),HandleSquare.Height);
			handleW.Position = new Point(-handleW.Width,(HandleSquare.Height/2)-(handleE.Height/2));
		}
		
		/// <summary>
		/// Hides the overlay and clears the handle callbacks, so taps and drags no longer reach the
		/// callers' delegates.
		/// </summary>
		public void Disable ()
		{
			Visible = false;
			SetNudgeCallbacks (null,null,null);
		}
		
		public void updatePlacementStatus()
		{
			// Reads the village's current placement type, production text and validity on each
			// call, so it must be called again whenever these change.
			placementResource =  VillageMap.getResourceProducedByBuildingType(GameEngine.Instance.Village.CurrentPlacementType);
            placementProduction = GameEngine.Instance.Village.getPlacementBuildingString();

            // A building that maps to TOTAL_FOOD shows no readout; its resource circle is hidden
            // and the error bubble is not touched in this branch.
            if (placementResource != GameResource.TOTAL_FOOD)
            {
                updateResource(placementResource, placementProduction, GameEngine.Instance.Village.isPlacementValid);                
            }
            else
            {
                if (resources != null)
                {
                    resources.Visible = false;
                }
            }
		}
	}

	#endregion
}
