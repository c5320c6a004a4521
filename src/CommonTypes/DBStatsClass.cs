/*
 * Holds per-table database counts and their _ident values, plus user and owned-village totals, as
 * public fields that a caller fills in one by one after calling the empty constructor.
 */
using System.Xml.Serialization;

namespace CommonTypes
{
	public class DBStatsClass
	{
		public long ActiveCastles_numElements;
		public long ActiveCastles_ident;
		public long Snapshots_numElements;
		public long Snapshots_ident;
		public int Eventlist_numElements;
		public int Eventlist_ident;
		public int Factions_numElements;
		public int ImmigrationEventlist_numElements;
		public int ImmigrationEventlist_ident;
		public long VillageBuildings_numElements;
		public long VillageBuildings_ident;
		public int Users_numElements;
		public int Users_numLoggedInLast24Hours;
		public int Villages_numOwned;

		public DBStatsClass() { }
	}
}
