/*
 * Serializable donation record for one village with eight numbered resource levels, all starting
 * at 0, and villageID starting at -1.
 */
using System;

namespace CommonTypes {

	[Serializable]
	public class VillageDonateInfo {

		public int villageID;
		/// <summary>
		/// The resource levels are numbered 1 to 8 rather than named.
		/// </summary>
		public int resourceLevel1;
		public int resourceLevel2;
		public int resourceLevel3;
		public int resourceLevel4;
		public int resourceLevel5;
		public int resourceLevel6;
		public int resourceLevel7;
		public int resourceLevel8;


		public VillageDonateInfo() {
			villageID = -1;
			resourceLevel1 = 0;
			resourceLevel2 = 0;
			resourceLevel3 = 0;
			resourceLevel4 = 0;
			resourceLevel5 = 0;
			resourceLevel6 = 0;
			resourceLevel7 = 0;
			resourceLevel8 = 0;
		}
	}
}
