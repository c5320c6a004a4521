using System.Collections.Generic;

namespace CommonTypes
{
	/// <summary>
	/// The ticks at which one kind of battle sound is due, oldest first, for the player to drain.
	/// </summary>
	public class BattleSFX : Queue<int>
	{
	}
}
