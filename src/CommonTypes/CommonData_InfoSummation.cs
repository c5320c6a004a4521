using System;
using System.Collections.Generic;

#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID
using UnityEngine;
#endif

namespace CommonTypes
{
    [System.Serializable]
    public class DonateCapitalGoods_ReturnType : Common_ReturnData
    {
        public VillageBuildingReturnData updateBuildingData;
        public List<VillageDonateInfo> villageInfo;
        public ResearchData researchData;
    }

    [System.Serializable]
    public class GetVillageInfoForDonateCapitalGoods_ReturnType : Common_ReturnData
    {
        public List<VillageDonateInfo> villageInfo;
    }
    
    [System.Serializable]
    public class ParishWallDetailInfo_ReturnType : Common_ReturnData
    {
        public int parishCapitalID = -1;
        public int userID = -1;
        public List<WallInfo> detailedInfo;
    }

    [System.Serializable]
    public class GetVillageStartLocations_ReturnType : Common_ReturnData
    {
        public List<int> availableCounties;
        public List<int> availableCountries;
    }

    [System.Serializable]
    public class SetStartingCounty_ReturnType : Common_ReturnData
    {
        public int villageID = -1;
        public string villageName = string.Empty;
        public List<int> availableCounties;
        public ResearchData m_researchData;
    }
}
