/*
 * Builds a tile for a research slot: a dark button background and, for a research with a type, its
 * illustration with a dark strip along the bottom that holds the name. A negative type makes an
 * empty slot whose strip covers the whole button and reads "Empty". Every addLabel overload ends
 * in the three-argument one, which puts one reused label into the strip, so the strip's size must
 * be set before a label is added.
 */
using System.Drawing;
using UnityEngine;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	internal class TouchResearchItem : CSDImage
	{

		private CSDButton bgd;
		private CSDImage researchArt = new CSDImage();
		private CSDImage labelTint = new CSDImage();
		private CSDLabel textBubbleLabel = null;

		
		public TouchResearchItem ( Research research ) : base()
		{
			bgd = CSDButton.StandardButton ( InterfaceMgr.bigButtonSize.Width + InterfaceMgr.padding );
			bgd.Position = new Point ( 0 , 0 );
			
			bgd.tint = AssetLoader.styleManager.DarkTextColor();

			addControl( bgd );
			
			
			Size = bgd.Size;
			
			if ( research.type >= 0 )
			{
				researchArt.Image = GFXLibrary.getResearchIllustration( research.type );
				researchArt.Size = researchArt.Image.Size * InterfaceMgr.UIScale;
				researchArt.Position = new Point( Width/2 - researchArt.Width/2, 7 * InterfaceMgr.UIScale );

				bgd.addControl( researchArt );

				labelTint.Image = AssetLoader.styleManager.DarkTint();
				researchArt.addControl( labelTint );
				labelTint.Position = new Point( 0, researchArt.Height - 20 * InterfaceMgr.UIScale );
				labelTint.Size = new Size( researchArt.Width, 20 * InterfaceMgr.UIScale );

				// Levels above 1 are appended, so level 3 gives "Name (3)"; level 1 or lower shows
				// only the name.
				if ( research.level > 1 )
					addLabel( ResearchData.getResearchName( research.type ) + " (" + research.level + ")" );
				else
					addLabel( ResearchData.getResearchName( research.type ) );
					
								
			}
			else
			{
				labelTint.Size = bgd.Size;
				bgd.addControl( labelTint );
				addLabel( SK.Text("TOUCH_X_Empty", "Empty") );
			}
							
		}


		public void addLabel ( string labelText )
		{
			addLabel ( labelText , false );

		}
		
		public void addLabel ( string labelText , bool important )
		{
			addLabel(labelText, important, 25);
		}
		
		public void addLabel ( string labelText , bool important , int maxLength)
		{

			removeControl ( textBubbleLabel );

			// Empty text hides an existing label and returns; the label object is kept for the
			// next call.
			if ( labelText == string.Empty )
			{
				if ( textBubbleLabel != null )
					textBubbleLabel.Visible = false;

				return;
			}


			if ( textBubbleLabel == null )
			{

				textBubbleLabel = new CSDLabel ();
				textBubbleLabel.Font = FontManager.GetFont ( "Arial" , AssetLoader.styleManager.BodyTextSize() , System.Drawing.FontStyle.Regular );
				textBubbleLabel.Color = AssetLoader.styleManager.LightTextColor();
				textBubbleLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;

				textBubbleLabel.Position = new Point ( 0 , 0 );
			}
			// Longer text keeps maxLength - 2 characters plus "...". With the default of 25, a
			// 30-character name becomes 23 characters and an ellipsis, 26 in all. maxLength must
			// be at least 2.
			if ( labelText.Length > maxLength )
				labelText = labelText.Substring ( 0 , maxLength - 2 ) + "...";

			textBubbleLabel.Width = 300;
			textBubbleLabel.Text = labelText;
			
			// The label fills the tint strip, which spans the art's bottom when the research has a
			// type and the whole button for an empty slot.
			textBubbleLabel.Size = this.labelTint.Size;
			textBubbleLabel.Position = new Point(0, 0);
			
			this.labelTint.addControl ( textBubbleLabel );
			
		}


	}
}
