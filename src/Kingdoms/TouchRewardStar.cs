/*
 * A touch button on the reward-star base. It shows an icon at half size with a light tint over a
 * dark background. A slot can be blanked, which stores a data value and turns the background
 * white, or given an icon with the light-on-dark colors restored.
 */
using UnityEngine;
using KingdomsUnity.UnityHelpers;
using System.Drawing;
using Kingdoms;
using AssetLoading;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms
{
	public class TouchRewardStar : TouchSmallButton
	{
		public TouchRewardStar(BaseImage icon)
		{
			iconRatio = 0.5f;
			this.buttonBase = GFXLibrary.TouchRewardStar;
			ImageNorm = icon;
			Size = InterfaceMgr.minButtonSize;
			this.tint = AssetLoader.styleManager.LightTextColor();

			this.backgroundColor = ColorTransforms.SysDrawToUnityColor(AssetLoader.styleManager.DarkTextColor());
		}

		public void fillSlotImage(int data, BaseImage icon)
		{
			ImageNorm = BaseImage.Blank;
			Data = data;
			Size = InterfaceMgr.minButtonSize;

			this.backgroundColor = ColorTransforms.SysDrawToUnityColor(ARGBColors.White);
		}

		public void fillSlotIcon(BaseImage icon)
		{
			ImageNorm = icon;
			Size = InterfaceMgr.minButtonSize;
			this.tint = AssetLoader.styleManager.LightTextColor();
			this.backgroundColor = ColorTransforms.SysDrawToUnityColor(AssetLoader.styleManager.DarkTextColor());
		}

		private void adjustClipping()
		{
			ClipRect = new Rectangle(X, Y, Width, Height);
		}
	}
}
