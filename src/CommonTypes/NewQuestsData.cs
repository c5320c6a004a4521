using System;

namespace CommonTypes
{
	/// <summary>
	/// New quests data.
	/// </summary>
	[ Serializable() ]
	public class NewQuestsData
	{
		// NOTE: after any changes to this class, please ask a Server Engineer to update the relevant serialisation
		// classes (NewQuestsSerialiserFactory.cs and NewQuestsSerialiser.cs)
		public int questID 					= -1;
		/// <summary>
		/// DateTime.MinValue marks that no start time has been set.
		/// </summary>
		public DateTime startTime 			= DateTime.MinValue;
		public int totalCompleted			= 0;
		public int data						= 0;
		public int startingData				= 0;
		public int completionState			= 0;
		/// <summary>
		/// Left null until assigned, so readers must check for null before iterating.
		/// </summary>
		public int[] availableQuests		= null;
		public int[] completedQuests		= null;
		public int numAbandonedQuests		= 0;
	}
}
