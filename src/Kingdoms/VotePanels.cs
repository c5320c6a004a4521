using System;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The last election reply the voting menu got for a parish, kept by parish ID.
	/// </summary>
	public class ParishVotePanel
	{
		public class StoredParishInfo
		{
			public DateTime m_lastUpdateTime;
			public GetParishMembersList_ReturnType lastReturnData;
		}
	}

	public class CountyVotePanel
	{
		public class StoredCountyInfo
		{
			public DateTime m_lastUpdateTime;
			public GetCountyElectionInfo_ReturnType lastReturnData;
		}
	}

	public class ProvinceVotePanel
	{
		public class StoredProvinceInfo
		{
			public DateTime m_lastUpdateTime;
			public GetProvinceElectionInfo_ReturnType lastReturnData;
		}
	}

	public class CountryVotePanel
	{
		public class StoredCountryInfo
		{
			public DateTime m_lastUpdateTime;
			public GetCountryElectionInfo_ReturnType lastReturnData;
		}
	}
}
