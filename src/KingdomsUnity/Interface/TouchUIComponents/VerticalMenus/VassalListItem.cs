using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
	/// <summary>
	/// Row of the vassal list: the vassal's (or liege lord's) village and player.
	/// </summary>
	class VassalListItem : SideNavItem
	{
		public VassalListItem(VassalInfo info, int targetVillage, bool liegeLord, int villageID)
		{
			Icon = liegeLord ? GFXLibrary.TouchLiegeLord : GFXLibrary.TouchVassal;
			Text = GameEngine.Instance.World.getVillageName(targetVillage) + " (" + (liegeLord ? info.liegelordname : info.vassalPlayerName) + ")";
		}
	}
}
