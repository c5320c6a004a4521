namespace CommonTypes
{
	/// <summary>
	/// Where the AI worlds move their invaders' villages to.
	/// </summary>
	public class AIWorldSettings
	{
		/// <summary>
		/// Gives the village's AI world position in x and y, and false where the village stays
		/// where the map file puts it. No AI world layout ships, so every village stays.
		/// </summary>
		public static bool getAIWorldVillageLocation(int villageID, ref int x, ref int y, bool euMap)
		{
			return false;
		}
	}
}
