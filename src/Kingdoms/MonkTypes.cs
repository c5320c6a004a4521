using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// Kinds of people on the world map (the personType the server sends).
	/// </summary>
	public static class TADGame
	{
		public const int PERSON_MONK = PeopleTypes.PRIEST;
	}

	/// <summary>
	/// The monk commands that religious reports name, on the MonkCommands numbering.
	/// </summary>
	public enum MonkCommandTypes
	{
		BLESS = MonkCommands.BLESSING,
		INFLUENCE = MonkCommands.POSITIVE_INFLUENCE,
		INQUISITION = MonkCommands.INQUISITION,
		INTERDICT = MonkCommands.INTERDICTS,
		CURE_DISEASE = MonkCommands.RESTORATION,
		ABSOLUTION = MonkCommands.ABSOLUTION,
		EXCOMMUNICATION = MonkCommands.EXCOMMUNICATION,
	}
}
