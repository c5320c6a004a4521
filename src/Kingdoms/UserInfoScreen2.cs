using System;

namespace Kingdoms
{
	/// <summary>
	/// Holds the order in which a user's villages are listed.
	/// </summary>
	public static class UserInfoScreen2
	{
		/// <summary>
		/// Orders village IDs as the village lists show them: capitals after villages, each group
		/// by name.
		/// </summary>
		public static int villageComparer(int x, int y)
		{
			bool xCapital = GameEngine.Instance.World.isCapital(x);
			bool yCapital = GameEngine.Instance.World.isCapital(y);
			if (xCapital != yCapital)
			{
				return xCapital ? 1 : -1;
			}
			return String.Compare(GameEngine.Instance.World.getVillageNameOnly(x), GameEngine.Instance.World.getVillageNameOnly(y), StringComparison.CurrentCulture);
		}
	}
}
