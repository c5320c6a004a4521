/*
 * Serializable result carrying faction changes at four area levels: region, county, province and
 * country. Each level has an update list, a two-dimensional faction table and a change position
 * counter. Four flag change lists follow, each with its own position counter.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class GetAreaFactionChanges_ReturnType : Common_ReturnData {

		public AreaUpdateListItem[] regionUpdateList;
		public AreaUpdateListItem[] countyUpdateList;
		public AreaUpdateListItem[] provinceUpdateList;
		public AreaUpdateListItem[] countryUpdateList;
		public int[,] regionFactions;
		public long currentRegionChangePos;
		public int[,] countyFactions;
		public long currentCountyChangePos;
		public int[,] provinceFactions;
		public long currentProvinceChangePos;
		public int[,] countryFactions;
		public long currentCountryChangePos;
		/// <summary>
		/// The flag lists call the lowest level parish, while the fields above call it region.
		/// </summary>
		public List<CapitalFlagChangeInfo> parishFlagChanges;
		public List<CapitalFlagChangeInfo> countyFlagChanges;
		public List<CapitalFlagChangeInfo> provinceFlagChanges;
		public List<CapitalFlagChangeInfo> countryFlagChanges;
		public long currentParishFlagPos;
		public long currentCountyFlagPos;
		public long currentProvinceFlagPos;
		public long currentCountryFlagPos;


		public GetAreaFactionChanges_ReturnType() {
			regionUpdateList = null;
			countyUpdateList = null;
			provinceUpdateList = null;
			countryUpdateList = null;
			// Every reference field starts null and every counter starts at 0, so a new instance
			// holds no changes at any level.
			regionFactions = null;
			countyFactions = null;
			provinceFactions = null;
			countryFactions = null;
			currentRegionChangePos = 0;
			currentCountyChangePos = 0;
			currentProvinceChangePos = 0;
			currentCountryChangePos = 0;
			parishFlagChanges = null;
			countyFlagChanges = null;
			provinceFlagChanges = null;
			countryFlagChanges = null;
			currentParishFlagPos = 0;
			currentCountyFlagPos = 0;
			currentProvinceFlagPos = 0;
			currentCountryFlagPos = 0;
		}
	}
}
