using System;
using System.Collections.Generic;

#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID
using UnityEngine;
#endif

namespace CommonTypes
{
    [System.Serializable]
    public class CreateFaction_ReturnType : Common_ReturnData
    {
        public FactionMemberData[] members;
        public FactionData yourFaction;
    }

    [System.Serializable]
    public class DisbandFaction_ReturnType : Common_ReturnData
    {
    }

    [System.Serializable]
    public class FactionSendInvite_ReturnType : Common_ReturnData
    {
        public FactionMemberData[] members;
    }

    [System.Serializable]
    public class FactionWithdrawInvite_ReturnType : Common_ReturnData
    {
        public FactionMemberData[] members;
    }

    [System.Serializable]
    public class FactionReplyToInvite_ReturnType : Common_ReturnData
    {
        public FactionMemberData[] members;
        public FactionData yourFaction;
        public FactionInviteData[] invites;
        public List<FactionInviteData> applications;
        public bool decline;
        public int[] yourAllies;
        public int[] yourEnemies;
        public int[] yourHouseAllies;
        public int[] yourHouseEnemies;
    }

    [System.Serializable]
    public class FactionApplication_ReturnType : Common_ReturnData
    {
        public FactionInviteData[] invites;
        public List<FactionInviteData> applications;
    }

    [System.Serializable]
    public class FactionApplicationProcessing_ReturnType : Common_ReturnData
    {
        public FactionMemberData[] members;
        public FactionData yourFaction;
    }

    [System.Serializable]
    public class FactionChangeMemberStatus_ReturnType : Common_ReturnData
    {
        public FactionMemberData[] members;
        public FactionData yourFaction;
    }

    [System.Serializable]
    public class FactionLeave_ReturnType : Common_ReturnData
    {
        public FactionInviteData[] invites;
        public List<FactionInviteData> applications;
        public HouseData[] m_houseData;
    }

    [System.Serializable]
    public class GetFactionData_ReturnType : Common_ReturnData
    {
        public FactionMemberData[] members;
        public FactionData yourFaction;
        public FactionInviteData[] invites;
        public List<FactionInviteData> applications;
        public HouseData[] m_houseData;
        public HouseVoteData m_houseVoteData;
        public int[] yourAllies;
        public int[] yourEnemies;
        public int[] yourHouseAllies;
        public int[] yourHouseEnemies;
        public List<FactionData> factionsList;
        public long currentFactionChangePos;
        public int yourLeaderVote = -1;
    }

    [System.Serializable]
    public class ChangeFactionMotto_ReturnType : Common_ReturnData
    {
        public FactionData yourFaction;
    }

    [System.Serializable]
    public class FactionLeadershipVote_ReturnType : Common_ReturnData
    {
        public bool leaderChanged;
        public FactionMemberData[] members;
        public FactionData yourFaction;
        public FactionInviteData[] invites;
        public List<FactionInviteData> applications;
        public int yourLeaderVote = -1;
    }

    [System.Serializable]
    public class CreateFactionRelationship_ReturnType : Common_ReturnData
    {
        public int[] yourAllies;
        public int[] yourEnemies;
    }

    [System.Serializable]
    public class CreateUserRelationship_ReturnType : Common_ReturnData
    {
    }

    [System.Serializable]
    public class CreateHouseRelationship_ReturnType : Common_ReturnData
    {
        public int[] yourHouseAllies;
        public int[] yourHouseEnemies;
    }

    [System.Serializable]
    public class GetViewFactionData_ReturnType : Common_ReturnData
    {
        public FactionMemberData[] members;
        public FactionData factionData;
        public int[] yourAllies;
        public int[] yourEnemies;
    }
    
    [System.Serializable]
    public class GetViewHouseData_ReturnType : Common_ReturnData
    {
        public int m_houseID = -1;
        public FactionData[] factions;
        public int totalPoints;
        public int[] yourAllies;
        public int[] yourEnemies;
    }
    
    [System.Serializable]
    public class SelfJoinHouse_ReturnType : Common_ReturnData
    {
        public List<FactionData> factionsList;
        public long currentFactionChangePos;
        public FactionData yourFaction;
        public HouseData[] m_houseData;
        public HouseVoteData m_houseVoteData;
    }
    
    [System.Serializable]
    public class LeaveHouse_ReturnType : Common_ReturnData
    {
        public List<FactionData> factionsList;
        public long currentFactionChangePos;
        public FactionData yourFaction;
        public HouseData[] m_houseData;
        public HouseVoteData m_houseVoteData;
    }
    
    [System.Serializable]
    public class HouseVote_ReturnType : Common_ReturnData
    {
        public List<FactionData> factionsList;
        public long currentFactionChangePos;
        public FactionData yourFaction;
        public HouseData[] m_houseData;
        public HouseVoteData m_houseVoteData;
    }
    
    [System.Serializable]
    public class HouseVoteHouseLeader_ReturnType : Common_ReturnData
    {
        public List<FactionData> factionsList;
        public long currentFactionChangePos;
        public FactionData yourFaction;
        public HouseData[] m_houseData;
        public HouseVoteData m_houseVoteData;
    }

	[System.Serializable]
	public class TouchHouseVisitDate_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class GetHouseGloryPoints_ReturnType : Common_ReturnData
	{
		public int[] gloryPoints;
		public GloryRoundData gloryRoundData;
	}
}
