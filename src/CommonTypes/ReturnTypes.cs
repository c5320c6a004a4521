namespace CommonTypes
{
    using System;
    using System.Xml.Serialization;

	[Serializable]
    public class SetUserMarker_ReturnType : Common_ReturnData
    {

    }

    [Serializable]
	public class RetrieveStats2_ReturnType : Common_ReturnData
	{
		public byte[]   mapHistoryData;
		/// <summary>
		/// DateTime.MinValue means no world start time was set.
		/// </summary>
		public DateTime worldStartTime = DateTime.MinValue;
	}

	// User's contest data for joining live or historical contests
    [Serializable]
	public class GetUserContestData_ReturnType : Common_ReturnData
	{
        // start value, current value, placment
		public ContestServerEntry   userInfo;
		/// <summary>
		/// maxIndex starts at 1 here but at 0 in GetContestDataRange_ReturnType.
		/// </summary>
		public int                  maxIndex = 1;
		/// <summary>
		/// DateTime.MinValue means the contest has not been updated yet.
		/// </summary>
		public DateTime             lastUpdate = DateTime.MinValue;
	}
	
	// Returned contest data for leaderboards
    [Serializable]
	public class GetContestDataRange_ReturnType : Common_ReturnData
	{
		public ContestEntry[]   contestInfo;
		public int              maxIndex;
	}
	
	// Returned contest historical data for retrieved IDs
    [Serializable]
	public class GetContestHistoryIDs_ReturnType : Common_ReturnData
	{
		public int[]   contestIDs;
	}
}
