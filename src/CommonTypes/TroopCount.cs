/*
 * Holds one count for each troop type, sums them through total, and returns a single count for a
 * unit ID.
 */
namespace CommonTypes
{
	public class TroopCount
	{
		public int peasants;
		public int archers;
		public int pikemen;
		public int swordsmen;
		public int catapults;
		public int captains;

		public TroopCount()
		{
		}

		/// <summary>
		/// Sum of all six counts, computed again on every read rather than stored.
		/// </summary>
		public int total
		{
			get
			{
				return peasants + archers + pikemen + swordsmen + catapults + captains;
			}
		}

		/// <summary>
		/// Each basic type has two IDs, 70 to 74 and 90 to 94, in the order peasants, swordsmen,
		/// archers, pikemen and catapults: 72 and 92 both return archers. Eleven IDs return
		/// captains. Any other ID returns 0.
		/// </summary>
		public int byUnitID(int unitid)
		{
			switch(unitid)
			{
			case 70:		case 90:
				return peasants;

			case 72:		case 92:
				return archers;

			case 73:		case 93:
				return pikemen;

			case 71:		case 91:
				return swordsmen;
				
			case 74:		case 94:
				return catapults;

			case 85:
			case 89:
			case 100:
			case 101:
			case 102:
			case 103:
			case 104:
			case 105:
			case 106:
			case 107:
			case 109:
				return captains;

			}

			return 0;
		}
	}
}
