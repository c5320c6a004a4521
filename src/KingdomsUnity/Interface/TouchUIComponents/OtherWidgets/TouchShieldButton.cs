/*
 * Draws a small round button whose icon is a shield image rendered through a shield material. The
 * constructor builds that material only when the SVG library's import succeeded, and draw draws
 * nothing at all if it failed. Otherwise draw paints the tinted circular base, shrinks the
 * rectangle to the icon area, and draws the shield with the material during repaint events only.
 */
using System;
using System.Drawing;
using UnityEngine;
using Stronghold.ShieldClient;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.UnityHelpers;
using Kingdoms.Unity.SVG;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	internal class TouchShieldButton : TouchSmallButton
	{
		private Material m_customMaterial = null;
		private ShieldImage m_shield;
		public TouchShieldButton ( ShieldImage shield ) : base()
		{
			buttonBase = GFXLibrary.CircleGradient;
			
			backgroundColor = ColorTransforms.SysDrawToUnityColor( System.Drawing.Color.FromArgb( 40, AssetLoader.styleManager.ButtonNormalColor() ) );
			
			m_shield = shield;
			
			iconOffset = new Point(0,0);
			iconRatio = 0.8f;
			
			ImageNorm = shield;

			if (!AmanithSVG.DLLImportFailed)
			{
				Material shieldMat	 = Shield.getMaterial(shield.type.Width, shield.type.Height);
				if(ImageNorm!=null && ImageNorm.UnityTexture2D != null)
					shieldMat.mainTexture = ImageNorm.UnityTexture2D;
				m_customMaterial = shieldMat;
			}

			Size = InterfaceMgr.minButtonSize;
			
						
		}

		public override void draw(Point parentLocation)
		{
			if(AmanithSVG.DLLImportFailed)
				return;
			
			Texture image = null;
			
			image = ImageNorm.UnityTexture2D;
				
			if( !ClipRect.IsEmpty )
				GUI.BeginGroup( new Rect( 0 , 0 , Size.Width , Size.Height ) );
			else
				GUI.BeginGroup( new Rect( Position.X + parentLocation.X , Position.Y + parentLocation.Y , Size.Width , Size.Height ) );
			
			try
			{
				Rect drawArea = new Rect( 0 , 0, Size.Width , Size.Height );
				
				// Pressing swaps the tint: backgroundColor is used while pressed and textColor
				// otherwise, for the base and the icon alike.
				if(MouseDownFlag)
					GUI.color = backgroundColor;
				else
					GUI.color = textColor;
				
				GUI.DrawTextureWithTexCoords( drawArea, buttonBase.UnityTexture2D, buttonBase.uvArea);
				
				// Shrinks the rect about its centre. An 80-wide button with iconRatio 0.8 moves in
				// by 8 and ends 64 wide, and then iconOffset shifts it.
				drawArea.x += drawArea.width * ( 1 - iconRatio ) / 2;
				drawArea.y += drawArea.height * ( 1 - iconRatio ) / 2;
				
				drawArea.x += iconOffset.X;
				drawArea.y += iconOffset.Y;
				
				drawArea.width *= iconRatio;
				drawArea.height *= iconRatio;
									
				if(!MouseDownFlag)
					GUI.color = textColor;
				else
					GUI.color = backgroundColor;
				
				//We don't want DrawTextureWithTexCoords since if the shield is SVG, it'll clip it funnily.

				if(m_customMaterial != null)
				{
					// Graphics.DrawTexture in OnGUI code is only valid during repaint, so layout
					// and input passes skip it.
					if(UnityEngine.Event.current.type.Equals(EventType.Repaint))
					{
						UnityEngine.Graphics.DrawTexture( drawArea , image, m_customMaterial );
					}
				}				
				
			}
			catch ( Exception e )
			{
					UniversalDebugLog.Log ( "Small button drawing error " + e.Message );
			}
			
			// EndGroup sits after the catch so the group is closed even when drawing throws.
			GUI.EndGroup();
		}		
	}
}
