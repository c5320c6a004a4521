/*
 * Has no Update of its own. GetString picks a label for the steward, sheriff, governor or king
 * title from m_resource and returns an empty string for anything else.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class TitleTracker : ResourceTracker
	{
		public TitleTracker ()
		{
		}
		
		public override string GetString ()
		{
			switch (m_resource)
			{
			case GameResource.TITLE_STEWARD:
				return SK.Text ("ParishWallPanel_Steward", "Steward");
				
			case GameResource.TITLE_SHERIFF:
				return SK.Text ("ParishWallPanel_Sheriff", "Sheriff");
				
			case GameResource.TITLE_GOVERNOR:
				return SK.Text ("ParishWallPanel_Governor", "Governor");
				
			case GameResource.TITLE_KING:
				return SK.Text ("ParishWallPanel_King", "King");
				
			default:
				return "";
			}
		}
	}
}
