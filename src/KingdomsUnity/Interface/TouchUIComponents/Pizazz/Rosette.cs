/*
 * Draws the rosette used by full-screen alerts: a circle twice the big button size, a starburst
 * 4.5 times that size, and an inner circle that pulses by shrinking and regrowing. Each update
 * lowers a timer from the given duration and derives the glow and starburst values from the
 * timer's ratio to that duration.
 */
using System.Drawing;
using UnityEngine;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.UnityHelpers;

namespace KingdomsUnity.Interface.TouchUIComponents.Pizazz
{
	public class Rosette : CSDImage
	{
		CSDImage innerCircle = new CSDImage();
		CSDImage starburst = new CSDImage();
		CSDImage glow = new CSDImage();
		float timer;

		private float m_duration;
		public Rosette( float duration ) : base ()
		{
			Image = GFXLibrary.TouchResourceCircle;
			
			this.Size = new Size(InterfaceMgr.bigButtonSize.Width * 2, InterfaceMgr.bigButtonSize.Height * 2);
			
			Colorise = AssetLoader.styleManager.ButtonNormalColor() ;
			
			starburst.Image = GFXLibrary.Starburst;
			starburst.Size = new Size((int)(Width*4.5f), (int)(Height*4.5f));
			// The starburst is centred horizontally, and its vertical centre sits two minimum
			// button heights above the rosette's bottom.
			starburst.Position = new Point( Width/2 - starburst.Width/2, Height - starburst.Height/2 - InterfaceMgr.minButtonSize.Height * 2 );
			starburst.RotateCentre = new PointF ( (float)(starburst.Width / 2) , (float)(starburst.Height / 2) );
			addControl( starburst );

			glow.Image = GFXLibrary.CircleGlow;
			glow.Colorise = ARGBColors.Yellow;
			glow.Size = Size;
			
			
			innerCircle.Image = GFXLibrary.TouchResourceCircle;
			
			
			innerCircle.Size = Size;
			
			
			innerCircle.Colorise = ColorTransforms.DarkTint ( AssetLoader.styleManager.ButtonNormalColor() ) ;
			
			innerCircle.SetEasingController( new EaseSizeBy( EaseController.EaseEquation.QUAD , EaseController.EaseDirection.INOUT , EaseController.EaseLoop.PINGPONG , 6.0f , new Size( -30 * InterfaceMgr.UIScale ,  -30 * InterfaceMgr.UIScale ) ) );
			addControl(innerCircle);
			

			m_duration = duration;
			timer = duration;
		}
		public override void unityOverridableUpdate(Point parentLocation)
		{
			base.unityOverridableUpdate(parentLocation);
			timer -= Time.deltaTime;
			
			// With a duration of 2 and 1 s gone, the ratio is 0.5, giving glow scale 1.5, alpha
			// 0.5 and a starburst at 90 degrees. The timer is not clamped, so past the duration
			// the ratio turns negative and the values keep moving.
			glow.Scale = 1 + timer/this.m_duration;
			glow.Alpha = 1 - timer/this.m_duration;
			
			starburst.Rotate = (timer/this.m_duration)* 180;
		}
	}
}
