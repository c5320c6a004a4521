/*
 * Integer codes 1 to 3 for the accept, decline and cancel vassal commands.
 */
namespace CommonTypes
{
	public class VassalCommands
	{
		
		public const int ACCEPT = 1;
		public const int DECLINE = 2;
		public const int CANCEL = 3;
	}
}
