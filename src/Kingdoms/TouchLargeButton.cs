/*
 * A square touch button that reuses the small button's drawing, with the large square base image,
 * the large button size and a dark tint.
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
	public class TouchLargeButton : TouchSmallButton
	{
		public TouchLargeButton()
		{
			this.buttonBase = GFXLibrary.TouchButtonSquareLarge;
			Size = InterfaceMgr.bigButtonSize;
			tint = AssetLoader.styleManager.DarkTextColor();
		}
	}
}
