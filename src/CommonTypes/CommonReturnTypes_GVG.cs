using System;
using System.Collections.Generic;

#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID
using UnityEngine;
#endif

namespace CommonTypes
{
    [System.Serializable]
    public class GetParishFrontPageInfo_ReturnType : Common_ReturnData
    {
        public int parishID = -1;
        public int leaderID = -1;
        public int leaderFactionID = -1;
        public string leaderName = string.Empty;
        public int underLevelLeaderID = -1;
        public string underLevelLeaderName = string.Empty;
        public int taxRate;
        public int lastTaxRate;
        public int gold;
        public int numParishFlags;
        public int totalParishFlagPoints;
        public WallInfo[] parishWallInfo;
    }

    [System.Serializable]
    public class GetParishMembersList_ReturnType : Common_ReturnData
    {
        public bool votingAllowed;
        public int parishID = -1;
        public int leaderID = -1;
        public string leaderName = string.Empty;
        public int underLevelLeaderID = -1;
        public string underLevelLeaderName = string.Empty;
        public DateTime lastProclamation = DateTime.MinValue;
        public ParishMember[] parishMembers;
        public int voteCap;
    }

    [System.Serializable]
    public class StandDownAsParishDespot_ReturnType : Common_ReturnData
    {
        public bool votingAllowed;
        public int parishID = -1;
        public int leaderID = -1;
        public string leaderName = string.Empty;
        public int despotID = -1;
        public string despotName = string.Empty;
        public DateTime nextElectionTime = DateTime.MinValue;
    }

    [System.Serializable]
    public class MakeParishVote_ReturnType : Common_ReturnData
    {
        public GetParishMembersList_ReturnType returnData;
    }

    [System.Serializable]
    public class SetCapitalTaxRate_ReturnType : Common_ReturnData
    {
    }

    [System.Serializable]
    public class SendTroopsToCapital_ReturnType : Common_ReturnData
    {
        public int villageID = -1;
        public ArmyReturnData armyData;
        public int numPeasants;
        public int numArchers;
        public int numPikemen;
        public int numSwordsmen;
        public int numCatapults;
    }

    [System.Serializable]
    public class GetCapitalBarracksSpace_ReturnType : Common_ReturnData
    {
        public int currentBarracksSpace = -1;
    }
    
    [System.Serializable]
    public class GetCountyFrontPageInfo_ReturnType : Common_ReturnData
    {
        public int countyID = -1;
        public int leaderID = -1;
        public string leaderName = string.Empty;
        public int underLevelLeaderID = -1;
        public string underLevelLeaderName = string.Empty;
        public int numCountyFlags;
        public int taxRate;
        public int gold;
        public DateTime nextElectionTime = DateTime.MinValue;
        public WallInfo[] countyWallInfo;
    }

    [System.Serializable]
    public class GetCountyElectionInfo_ReturnType : Common_ReturnData
    {
        public bool votingAllowed;
        public int countyID = -1;
        public int leaderID = -1;
        public string leaderName = string.Empty;
        public int underLevelLeaderID = -1;
        public string underLevelLeaderName = string.Empty;
        public DateTime nextElectionTime = DateTime.MinValue;
        public DateTime lastProclamation = DateTime.MinValue;
        public ParishMember[] countyMembers;
        public int voteCap;
    }

    [System.Serializable]
    public class MakeCountyVote_ReturnType : Common_ReturnData
    {
        public GetCountyElectionInfo_ReturnType returnData;
    }
    
    [System.Serializable]
    public class GetProvinceFrontPageInfo_ReturnType : Common_ReturnData
    {
        public int provinceID = -1;
        public int leaderID = -1;
        public string leaderName = string.Empty;
        public int underLevelLeaderID = -1;
        public string underLevelLeaderName = string.Empty;
        public int numProvinceFlags;
        public int taxRate;
        public int gold;
        public DateTime nextElectionTime = DateTime.MinValue;
        public WallInfo[] provinceWallInfo;
    }

    [System.Serializable]
    public class GetProvinceElectionInfo_ReturnType : Common_ReturnData
    {
        public bool votingAllowed;
        public int provinceID = -1;
        public int leaderID = -1;
        public string leaderName = string.Empty;
        public int underLevelLeaderID = -1;
        public string underLevelLeaderName = string.Empty;
        public DateTime nextElectionTime = DateTime.MinValue;
        public DateTime lastProclamation = DateTime.MinValue;
        public ParishMember[] provinceMembers;
        public int voteCap;
    }

    [System.Serializable]
    public class MakeProvinceVote_ReturnType : Common_ReturnData
    {
        public GetProvinceElectionInfo_ReturnType returnData;
    }
    
    [System.Serializable]
    public class GetCountryFrontPageInfo_ReturnType : Common_ReturnData
    {
        public int countryID = -1;
        public int leaderID = -1;
        public string leaderName = string.Empty;
        public int underLevelLeaderID = -1;
        public string underLevelLeaderName = string.Empty;
        public int numCountryFlags;
        public int taxRate;
        public int gold;
        public DateTime nextElectionTime = DateTime.MinValue;
        public WallInfo[] countryWallInfo;
    }

    [System.Serializable]
    public class GetCountryElectionInfo_ReturnType : Common_ReturnData
    {
        public bool votingAllowed;
        public int countryID = -1;
        public int leaderID = -1;
        public string leaderName = string.Empty;
        public int underLevelLeaderID = -1;
        public string underLevelLeaderName = string.Empty;
        public DateTime nextElectionTime = DateTime.MinValue;
        public DateTime lastProclamation = DateTime.MinValue;
        public ParishMember[] countryMembers;
        public int voteCap;
    }

    [System.Serializable]
    public class MakeCountryVote_ReturnType : Common_ReturnData
    {
        public GetCountryElectionInfo_ReturnType returnData;
    }
	
	[System.Serializable]
	public class CancelInterdiction_ReturnType : Common_ReturnData
	{
	}
	
	[System.Serializable]
	public class GetExcommunicationStatus_ReturnType : Common_ReturnData
	{
		public bool excommunicated;
		public DateTime excommunicationTime = DateTime.MinValue;
		public int targetUserRank = -1;
	}

	[System.Serializable]
	public class WorldHouseHistoryItem
	{
		public int houseID;
		public int countryID = -1;
		public int provinceID = -1;
		public DateTime date = DateTime.MinValue;
	}

	[System.Serializable]
	public class RetrieveStats_ReturnType : Common_ReturnData
	{
		public List<WorldHouseHistoryItem> mapHistory;
		public DateTime worldStartTime = DateTime.MinValue;
	}
}
