namespace Kingdoms
{
	/// <summary>
	/// Named research types and levels that the tutorial checks against ResearchData.
	/// </summary>
	public class ResearchInformation
	{
		public enum ResearchType
		{
			ARTS = 59,
		}

		/// <summary>
		/// Arts levels; the first level is the one the tutorial researches.
		/// </summary>
		public enum ArtsLevel
		{
			FORMALARMY = 1,
		}
	}
}
