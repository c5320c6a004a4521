/*
 * Plays a rank-up alert. Begin shows the greyout, the localised rank name over a rank picture
 * inside the rosette, and a confirm button, and it starts a 2 s timer. Each update runs the timer
 * down to about 0.5 s and stops there until a tap on the fill. After the tap it lets the timer
 * reach zero, clears everything and sets done.
 */
using System.Drawing;
using UnityEngine;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.Pizazz
{
	public class RankUpAnimation : FullScreenAlert
	{
		float duration = 2f;
		float timer;
		public bool done;
		public bool tapped;
		
		public RankUpAnimation():
			base()
		{
		}
		
		public void Begin ( int rank , int subrank )
		{
			startPizazzGreyout();
			
			string rankingName = Rankings.getRankingName ( GameEngine.Instance.LocalWorldData , rank , subrank , false , AvatarManager.Instance.StoredAvatar.male );

			string sub = SK.Text ( "Touch_RankedUp" , "You Have Reached A New Rank!" );

			mainText(sub, rankingName, duration);

			
			
			BaseImage image;
			// A rank equal to the array length, one past its last index, uses the separate image
			// rather than indexing.
			if ( rank == GFXLibrary.RankAnim_Images.Length )
				image = GFXLibrary.RankAnim_Images23;
			else
				image = GFXLibrary.RankAnim_Images[rank];

			CSDImage bgImage = new CSDImage();
			bgImage.Image = image;
			bgImage.Scale = InterfaceMgr.UIScale;
			bgImage.Position = new Point( alertRosette.Width/2 - bgImage.Width/2, alertRosette.Height/2 - bgImage.Height/2 );
			
			alertRosette.addControl(bgImage);
			
			confirmButton( SK.Text ( "CastleMapPanel_Confirm" , "Confirm" ) );

			timer = duration;
		}
		

		public override void unityOverridableUpdate(Point parentLocation)
		{
			base.unityOverridableUpdate(parentLocation);
			
			if(timer > 0.5f || tapped)
				timer -= Time.deltaTime;
			
			if(timer <= 0)
			{
				timer = 0;

				clearControls();
				pizazzFill.Alpha = 0;

				hidePizazzGreyout();
				done  = true;
			}
			
		}

		protected override void onTap ()
		{
			tapped = true;
		
		}
		
	}
}
