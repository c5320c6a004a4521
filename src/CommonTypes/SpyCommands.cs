/*
 * Integer codes 0 to 9 for spy commands. The numbered Player, Village, Castle and Army groups are
 * interleaved, so Castle1 to Castle4 are 2, 5, 7 and 9.
 */
namespace CommonTypes
{
	public class SpyCommands
	{
		
		public const int Player1 = 0;
		public const int Village1 = 1;
		public const int Castle1 = 2;
		public const int Army1 = 3;
		public const int Village2 = 4;
		public const int Castle2 = 5;
		public const int Player2 = 6;
		public const int Castle3 = 7;
		public const int Army2 = 8;
		public const int Castle4 = 9;
		
		
	}
}
