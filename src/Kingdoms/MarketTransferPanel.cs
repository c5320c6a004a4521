using System.Collections.Generic;

namespace Kingdoms
{
	/// <summary>
	/// Transfers between the player's own villages: the villages marked as favourite targets.
	/// </summary>
	public class MarketTransferPanel
	{
		public static List<WorldMap.VillageNameItem> VillageFavourites = new List<WorldMap.VillageNameItem>();
	}
}
