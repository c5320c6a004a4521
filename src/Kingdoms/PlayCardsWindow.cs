using KingdomsUnity.Interface.Screens.ScreenStates.Menu;

namespace Kingdoms
{
	/// <summary>
	/// The cards window opened from the world map; from it the player can go on to buy crowns.
	/// </summary>
	public class PlayCardsWindow : CustomSelfDrawPanel
	{
		public void GetCrowns(string source)
		{
			UniversalDebugLog.Log("Get crowns from " + source);
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Store_BuyCrowns());
		}
	}
}
