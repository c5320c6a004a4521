/*
 * Integer codes for monk commands, with extra alias names for the same values. getName maps a code
 * to its SK.Text entry, and fixed arrays group the commands into sets.
 */
namespace CommonTypes
{
	public class MonkCommands
	{
		public const int NONE = 0;
		public const int BLESSING = 1;
		public const int POSITIVE_INFLUENCE = 2;
		public const int INQUISITION = 3;
		public const int INTERDICTS = 4;
		public const int RESTORATION = 5;
		public const int ABSOLUTION = 6;
		public const int EXCOMMUNICATION = 7;
		public const int NEGATIVE_INFLUENCE = 8;
		// The same commands under the names the monk screens use.
		public const int BLESS2 = BLESSING, INFLUENCE2 = POSITIVE_INFLUENCE, VOTE = NEGATIVE_INFLUENCE;
		/// <summary>
		/// INTERDICTION and INTERDICTION2 both equal INTERDICTS (4). A switch may use only one of
		/// these names as a case label, because duplicate case values do not compile.
		/// </summary>
		public const int INTERDICTION = INTERDICTS, INTERDICTION2 = INTERDICTS;
		public const int RESTORE = RESTORATION, RESTORATION2 = RESTORATION, EXCOMMUNICATE = EXCOMMUNICATION;
		
		/// <summary>
		/// Picks one SK.Text key per command. NONE, and any value outside 1 to 8, fall through to
		/// the "NewVillage_None" entry, so an unknown code still returns text rather than failing.
		/// </summary>
		public static string getName(int command)
		{
			switch(command)
			{
				case BLESSING:							return SK.Text("VillageMapPanel_Blessing", "Blessing");
				case POSITIVE_INFLUENCE:				return SK.Text("SendMonksPanel_Positive_Influence", "Positive Influence");
				case INQUISITION:						return SK.Text("VillageMapPanel_Inquisition", "Inquisition");
				case INTERDICTS:						return SK.Text("SendMonksPanel_Interdiction", "Interdiction");
				case RESTORATION:						return SK.Text("SendMonksPanel_Restoration", "Restoration");
				case ABSOLUTION:						return SK.Text("SendMonksPanel_Absolution", "Absolution");
				case EXCOMMUNICATION:					return SK.Text("SendMonksPanel_Excommnunication", "Excommunication");
				case NEGATIVE_INFLUENCE:				return SK.Text("SendMonksPanel_Negative_Influencs", "Negative Influence");
			}
				
			return SK.Text("NewVillage_None", "None");
		}
		
		// outgoing actions
		public static readonly int[] CapitalActions = { MonkCommands.INTERDICTS };
		/// <summary>
		/// INTERDICTS is in all four arrays. ABSOLUTION and EXCOMMUNICATION appear only in
		/// VillageToVillageActions, and ParishActions holds the other five commands besides
		/// INTERDICTS.
		/// </summary>
		public static readonly int[] ParishActions = { MonkCommands.POSITIVE_INFLUENCE, MonkCommands.NEGATIVE_INFLUENCE, MonkCommands.RESTORATION, MonkCommands.INQUISITION, MonkCommands.BLESSING, MonkCommands.INTERDICTS};
		public static readonly int[] VillageToVillageActions = { MonkCommands.INTERDICTS, MonkCommands.EXCOMMUNICATION, MonkCommands.ABSOLUTION};
		public static readonly int[] StayAtHomeActions = { MonkCommands.INTERDICTS};
		
	}
}
