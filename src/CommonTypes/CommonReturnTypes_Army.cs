using System;
using System.Collections.Generic;

#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID
using UnityEngine;
#endif

namespace CommonTypes
{
    [System.Serializable]
    public class MakePeople_ReturnType : Common_ReturnData
    {
        public DateTime currentTime;
        public double currentGoldLevel;
        public double currentGoldRate;
        public VillageResourceAndStatsReturnData villageResourcesAndStats;
        public List<PersonData> people;
        public int villageID = -1;
    }

    [System.Serializable]
    public class DisbandPeople_ReturnType : Common_ReturnData
    {
        public DateTime currentTime;
        public double currentGoldLevel;
        public double currentGoldRate;
        public VillageResourceAndStatsReturnData villageResourcesAndStats;
        public List<PersonData> people;
        public List<MarketTraderData> marketTraders;
        public int villageID = -1;
    }

    [System.Serializable]
    public class GetUserPeople_ReturnType : Common_ReturnData
    {
        public DateTime currentTime;
        public List<PersonData> people;
        public List<CounterSpyInfo> counterSpyInfo;
    }
    
    [System.Serializable]
    public class GetUserIDFromName_ReturnType : Common_ReturnData
    {
        public int userID = -1;
    }
    
    [System.Serializable]
    public class GetActivePeople_ReturnType : Common_ReturnData
    {
        public DateTime currentTime;
        public List<PersonData> people;
    }

    [System.Serializable]
    public class SendPeople_ReturnType : Common_ReturnData
    {
        public DateTime currentTime;
        public List<PersonData> people;
        public double currentFaithPointsLevel;
        public double currentFaithPointsRate;
        public int villageID = -1;
        public int targetVillageID = -1;
    }

    [System.Serializable]
    public class RetrievePeople_ReturnType : Common_ReturnData
    {
        public DateTime currentTime;
        public List<PersonData> people;
    }

    [System.Serializable]
    public class SpyCommand_ReturnType : Common_ReturnData
    {
        public DateTime currentTime;
        public List<PersonData> people;
        public List<CounterSpyInfo> counterSpyInfo;
    }

    [System.Serializable]
    public class SpyGetVillageResourceInfo_ReturnType : Common_ReturnData
    {
        public DateTime currentTime;
        public int villageID = -1;
        public ArmyLootData resourceData;
    }
    
    [System.Serializable]
    public class SpyGetArmyInfo_ReturnType : Common_ReturnData
    {
        public int villageID = -1;
        public int numTroops = -1;
        public int numArchersIn = -1;
        public int numPeasantsIn = -1;
        public int numPikemenIn = -1;
        public int numSwordsmenIn = -1;
        public int numCatapultsIn = -1;
        public int numArchersOut = -1;
        public int numPeasantsOut = -1;
        public int numPikemenOut = -1;
        public int numSwordsmenOut = -1;
        public int numCatapultsOut = -1;
    }

    [System.Serializable]
    public class SpyGetResearchInfo_ReturnType : Common_ReturnData
    {
        public DateTime currentTime;
        public int villageID = -1;
        public string userName = string.Empty;
        public ResearchData researchData;
    }

    [System.Serializable]
    public class GetLoginHistory_ReturnType : Common_ReturnData
    {
        public List<LoginHistoryInfo> history;
    }

    [System.Serializable]
    public class ChangeFaction_ReturnType : Common_ReturnData
    {
        public AreaUpdateListItem[] villageUpdateList;
        public long currentVillageChangePos;
        public int[,] villageOwnerFactions;
        public int newFactionID;
    }
    
    [System.Serializable]
    public class GetPreVassalInfo_ReturnType : Common_ReturnData
    {
        public int targetVillageID;
        public bool alreadyHasLiegeLord;
        public bool rankTooHigh;
        public bool invalidTarget;
    }
    
    [System.Serializable]
    public class SendVassalRequest_ReturnType : Common_ReturnData
    {
        public int villageID = -1;
        public VassalRequestInfo[] requestsYouveMade;
        public VassalRequestInfo[] requestsOfYou;
    }
    
    [System.Serializable]
    public class GetVassalRequestList_ReturnType : Common_ReturnData
    {
        public int villageID = -1;
        public VassalRequestInfo[] requestsYouveMade;
        public VassalRequestInfo[] requestsOfYou;
    }
    
    [System.Serializable]
    public class HandleVassalRequest_ReturnType : Common_ReturnData
    {
        public int villageID = -1;
        public VassalRequestInfo[] requestsYouveMade;
        public VassalRequestInfo[] requestsOfYou;
        public VassalInfo liegeLordInfo;
        public VassalInfo[] vassals;
    }
    
    [System.Serializable]
    public class GetVassalArmyInfo_ReturnType : Common_ReturnData
    {
        public int targetVillageID = -1;
        public string userName = string.Empty;
        public int numStationedTroops_Peasants;
        public int numStationedTroops_Pikemen;
        public int numStationedTroops_Archers;
        public int numStationedTroops_Swordsmen;
        public int numStationedTroops_Catapults;
        
        public int numEnrouteTroops_Peasants;
        public int numEnrouteTroops_Pikemen;
        public int numEnrouteTroops_Archers;
        public int numEnrouteTroops_Swordsmen;
        public int numEnrouteTroops_Catapults;
        
        public int numAttackingTroops_Peasants;
        public int numAttackingTroops_Pikemen;
        public int numAttackingTroops_Archers;
        public int numAttackingTroops_Swordsmen;
        public int numAttackingTroops_Catapults;

        public int vassalVillageID;
        public int liegeLordVillageID;
        public int honourRating;
        public int razeHonourCost;
        public bool honourCostOnCapture;
        public int rank;

        public int TotalTroops
        {
            get
            {
                return numStationedTroops_Peasants + numStationedTroops_Pikemen + numStationedTroops_Archers + numStationedTroops_Swordsmen + numStationedTroops_Catapults +
                    numEnrouteTroops_Peasants + numEnrouteTroops_Pikemen + numEnrouteTroops_Archers + numEnrouteTroops_Swordsmen + numEnrouteTroops_Catapults +
                        numAttackingTroops_Peasants + numAttackingTroops_Pikemen + numAttackingTroops_Archers + numAttackingTroops_Swordsmen + numAttackingTroops_Catapults;
            }
        }
    }
    
    [System.Serializable]
    public class SendTroopsToVassal_ReturnType : Common_ReturnData
    {
        public int villageID = -1;
        public ArmyReturnData armyData;
        public GetVassalArmyInfo_ReturnType vassalArmyReturnData;
        public int numPeasants;
        public int numArchers;
        public int numPikemen;
        public int numSwordsmen;
        public int numCatapults;
    }
    
    [System.Serializable]
    public class RetrieveTroopsFromVassal_ReturnType : Common_ReturnData
    {
    }
}
