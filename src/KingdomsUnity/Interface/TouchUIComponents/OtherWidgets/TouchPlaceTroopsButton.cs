/*
 * Art button for one troop type that carries the unit ID in Data for its click handler and shows
 * the troop count as a label. It also holds a hidden top-right indicator that callers toggle with
 * ShowFromCastleIndicator.
 */
using UnityEngine;
using System.Drawing;
using Kingdoms;
using AssetLoading;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	internal class TouchPlaceTroopsButton : TouchArtButton
	{
		int m_unitID;
		int m_troopsNum;
		
		Kingdoms.CustomSelfDrawPanel.CSDImage fromCastleIndicator;
		public TouchPlaceTroopsButton(int unitID, int troopsNum, BaseImage sprite, CSD_ClickDelegate clickDelegate)
		{
			m_unitID = unitID;
			m_troopsNum = troopsNum;
			Data = unitID;
			this.setClickDelegate(clickDelegate);
			ImageNorm = sprite;
			Size=InterfaceMgr.minButtonSize;
			addLabel(troopsNum.ToString());
			
			fromCastleIndicator = new Kingdoms.CustomSelfDrawPanel.CSDImage();
			fromCastleIndicator.Image = (UnityImage)GFXLibrary.castlescreen_take_from_castle;
			// The indicator is sized after Size is set to the minimum button size, so it covers a
			// quarter of the button, anchored at its top-right corner.
			fromCastleIndicator.Size = new System.Drawing.Size((int)(Width/2f), (int)(Height/2f));
			fromCastleIndicator.Position = new System.Drawing.Point(Width - fromCastleIndicator.Width, 0);
			fromCastleIndicator.Visible = false;
			addControl(fromCastleIndicator);
		}
		
		public void ShowFromCastleIndicator(bool isEnabled){
			fromCastleIndicator.Visible = isEnabled;
		}
		
		public void SetTroopsNumber(int troopsNum){
			m_troopsNum = troopsNum;
			addLabel(troopsNum.ToString());
		}

	}
}
