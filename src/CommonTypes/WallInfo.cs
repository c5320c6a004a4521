/*
 * WallInfo is a serializable record of one event posted for an area, and WallDetailedInfo holds
 * optional per-slot extra figures. Each create method is meant to be called on a freshly
 * constructed instance. It stamps an entryType code, the acting userID, the areaID, a
 * kind-specific payload in data1–data4 and an expiry in hours. The two parish-capital resource
 * methods also read WorldData to compute fData1. The donation method additionally fills one
 * WallDetailedInfo slot chosen by VillageBuildingsData. No create method sets entryID, username or
 * entryTime, so those keep their defaults here.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class WallInfo
	{
		public long entryID = -1L;

		public int entryType = -1;

		public int areaID = -1;

		public int userID = -1;

		public string username = string.Empty;

		public DateTime entryTime = DateTime.MinValue;

		/// <summary>
		/// data1–data4 are generic slots whose meaning depends on entryType; for a capital upgrade,
		/// for example, they hold building type, new rank, resource type and resource count.
		/// </summary>
		public int data1;

		public int data2;

		public int data3;

		public int data4;

		/// <summary>
		/// Set only by the two parish-capital resource methods, as the resource count divided by
		/// that resource's trader carrying level.
		/// </summary>
		public double fData1;

		public WallDetailedInfo detailedInfo;

		/// <summary>
		/// Lifetime of the entry in hours; each create method sets it to either 24 or 48.
		/// </summary>
		public int expiryTimeHours;

		public WallInfo()
		{
		}

		public void createParishCapitalBuildingUpgrade(int pParishID, int pUserID, int pBuildingType, int pNewRank, int pResourceType, int pNumResources, WorldData worldData)
		{
			this.entryType = 2;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.data1 = pBuildingType;
			this.data2 = pNewRank;
			this.data3 = pResourceType;
			this.data4 = pNumResources;
			// The cast to double keeps the fraction, so 250 resources with a carrying level of 100
			// give 2.5 rather than 2.
			double num = (double)worldData.traderCarryingLevels[pResourceType];
			this.fData1 = (double)pNumResources / num;
			this.expiryTimeHours = 48;
		}

		public void createParishCapitalDonateResources(int pParishID, int pUserID, int pBuildingType, int pResourceType, int pNumResources, WorldData worldData)
		{
			this.entryType = 1;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.data1 = pBuildingType;
			// Donations carry no rank, so data2 is zeroed here, whereas the upgrade method stores
			// the new rank in it.
			this.data2 = 0;
			this.data3 = pResourceType;
			this.data4 = pNumResources;
			// A new detail object is created on each call, so at most one of its eight slots is
			// non-zero afterwards.
			this.detailedInfo = new WallDetailedInfo();
			int slotPositionForDonateResource = VillageBuildingsData.getSlotPositionForDonateResource(pBuildingType, pResourceType);
			// Slot positions 0–7 map to detail1–detail8; any other position leaves every detail at
			// zero while the other fields are still filled.
			switch (slotPositionForDonateResource)
			{
			case 0:
				this.detailedInfo.detail1 = pNumResources;
				break;
			case 1:
				this.detailedInfo.detail2 = pNumResources;
				break;
			case 2:
				this.detailedInfo.detail3 = pNumResources;
				break;
			case 3:
				this.detailedInfo.detail4 = pNumResources;
				break;
			case 4:
				this.detailedInfo.detail5 = pNumResources;
				break;
			case 5:
				this.detailedInfo.detail6 = pNumResources;
				break;
			case 6:
				this.detailedInfo.detail7 = pNumResources;
				break;
			case 7:
				this.detailedInfo.detail8 = pNumResources;
				break;
			}
			double num = (double)worldData.traderCarryingLevels[pResourceType];
			this.fData1 = (double)pNumResources / num;
			this.expiryTimeHours = 24;
		}

		public void createParishCapitalCampDestroyed(int pParishID, int pUserID, int pCampType, int pTotalKilled)
		{
			// The caller's camp type becomes the entryType directly. Destroyed and attacked
			// entries assign identical fields, so only that code tells them apart.
			this.entryType = pCampType;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.data1 = pTotalKilled;
			this.expiryTimeHours = 48;
		}

		public void createParishCapitalCampAttacked(int pParishID, int pUserID, int pCampType, int pTotalKilled)
		{
			this.entryType = pCampType;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.data1 = pTotalKilled;
			this.expiryTimeHours = 48;
		}

		public void createCaptureFlag(int pAreaID, int pUserID, int pTargetVillage)
		{
			this.entryType = 30;
			this.userID = pUserID;
			this.areaID = pAreaID;
			this.data1 = pTargetVillage;
			this.expiryTimeHours = 48;
		}

		/// <summary>
		/// A lost flag records no payload; data1–data4 stay at their prior values.
		/// </summary>
		public void createFlagLost(int pAreaID, int pUserID)
		{
			this.entryType = 31;
			this.userID = pUserID;
			this.areaID = pAreaID;
			this.expiryTimeHours = 48;
		}

		public void createBlessing(int pParishID, int pUserID, int pDataSize, int pTime)
		{
			this.entryType = 40;
			this.userID = pUserID;
			this.areaID = pParishID;
			// data1 and data2 hold the passed size and time unchanged, as in createInquisition.
			this.data1 = pDataSize;
			this.data2 = pTime;
			this.expiryTimeHours = 24;
		}

		public void createInquisition(int pParishID, int pUserID, int pDataSize, int pTime)
		{
			this.entryType = 43;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.data1 = pDataSize;
			this.data2 = pTime;
			this.expiryTimeHours = 24;
		}

		public void createRestoration(int pParishID, int pUserID, int pDiseaseRemoved, int pOriginalDisease)
		{
			this.entryType = 44;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.data1 = pDiseaseRemoved;
			this.data2 = pOriginalDisease;
			this.expiryTimeHours = 24;
		}

		public void createJoinParish(int pParishID, int pUserID)
		{
			this.entryType = 50;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.expiryTimeHours = 48;
		}

		public void createInfluence(int pParishID, int pUserID, int pVotes)
		{
			this.entryType = 42;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.data1 = pVotes;
			this.expiryTimeHours = 24;
		}

		public void createRankedUp(int pParishID, int pUserID, int pNewRank, bool male)
		{
			this.entryType = 51;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.data1 = pNewRank;
			// data2 encodes the flag as 0 for male and 1 otherwise.
			if (male)
			{
				this.data2 = 0;
			}
			else
			{
				this.data2 = 1;
			}
			this.expiryTimeHours = 24;
		}

		/// <summary>
		/// The four elected methods differ only in entryType, 52 to 55.
		/// </summary>
		public void createElectedSteward(int pParishID, int pUserID)
		{
			this.entryType = 52;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.expiryTimeHours = 24;
		}

		public void createElectedSheriff(int pParishID, int pUserID)
		{
			this.entryType = 53;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.expiryTimeHours = 24;
		}

		public void createElectedGovernor(int pParishID, int pUserID)
		{
			this.entryType = 54;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.expiryTimeHours = 24;
		}

		public void createElectedKing(int pParishID, int pUserID)
		{
			this.entryType = 55;
			this.userID = pUserID;
			this.areaID = pParishID;
			this.expiryTimeHours = 24;
		}
	}

	/// <summary>
	/// Eight numbered slots of extra detail, filled by createParishCapitalDonateResources at the
	/// position returned for the building and resource pair.
	/// </summary>
	[Serializable]
	public class WallDetailedInfo
	{
		public int detail1;

		public int detail2;

		public int detail3;

		public int detail4;

		public int detail5;

		public int detail6;

		public int detail7;

		public int detail8;

		public WallDetailedInfo()
		{
		}
	}
}
