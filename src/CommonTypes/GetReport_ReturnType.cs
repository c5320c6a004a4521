/*
 * Serializable result describing one report. It holds an id, time and type, status and read flags,
 * thirty-five unnamed integer slots, a snapshot flag, two user names, a user id and two village
 * ids.
 */
using System;

namespace CommonTypes {

	[Serializable]
	public class GetReport_ReturnType : Common_ReturnData {

		public long reportID;
		public DateTime reportTime;
		/// <summary>
		/// reportType is a short rather than an int, so its values must fit between -32768 and
		/// 32767.
		/// </summary>
		public short reportType;
		public bool successStatus;
		public bool wasAlreadyRead; 
		/// <summary>
		/// These slots carry no meaning of their own in this class, and the constructor zeroes each
		/// one, so an unset slot reads the same as a real 0.
		/// </summary>
		public int genericData1;
		public int genericData2;
		public int genericData3;
		public int genericData4;
		public int genericData5;
		public int genericData6;
		public int genericData7;
		public int genericData8;
		public int genericData9;
		public int genericData10;
		public int genericData11;
		public int genericData12;
		public int genericData13;
		public int genericData14;
		public int genericData15;
		public int genericData16;
		public int genericData17;
		public int genericData18;
		public int genericData19;
		public int genericData20;
		public int genericData21;
		public int genericData22;
		public int genericData23;
		public int genericData24;
		public int genericData25;
		public int genericData26;
		public int genericData27;
		public int genericData28;
		public int genericData29;
		public int genericData30;
		public int genericData31;
		public int genericData32;
		public int genericData33;
		public int genericData34;
		public int genericData35;
		public bool snapshotAvailable;
		/// <summary>
		/// Names default to empty strings while the id fields below default to -1, so an unset name
		/// and an unset id must be tested differently.
		/// </summary>
		public string otherUser;
		public string reportAboutUser;
		public int reportAboutUserID;
		public int attackingVillage;
		public int defendingVillage;

    
		public GetReport_ReturnType() {
			reportID = 0;
			// reportTime starts at DateTime.MinValue and reportID at 0.
			reportTime = DateTime.MinValue;
			reportType = 0;
			successStatus = false;
			wasAlreadyRead = false;
			genericData1 = 0;
			genericData2 = 0;
			genericData3 = 0;
			genericData4 = 0;
			genericData5 = 0;
			genericData6 = 0;
			genericData7 = 0;
			genericData8 = 0;
			genericData9 = 0;
			genericData10 = 0;
			genericData11 = 0;
			genericData12 = 0;
			genericData13 = 0;
			genericData14 = 0;
			genericData15 = 0;
			genericData16 = 0;
			genericData17 = 0;
			genericData18 = 0;
			genericData19 = 0;
			genericData20 = 0;
			genericData21 = 0;
			genericData22 = 0;
			genericData23 = 0;
			genericData24 = 0;
			genericData25 = 0;
			genericData26 = 0;
			genericData27 = 0;
			genericData28 = 0;
			genericData29 = 0;
			genericData30 = 0;
			genericData31 = 0;
			genericData32 = 0;
			genericData33 = 0;
			genericData34 = 0;
			genericData35 = 0;
			snapshotAvailable = false;
			otherUser = string.Empty;
			reportAboutUser = string.Empty;
			reportAboutUserID = -1;
			attackingVillage = -1;
			defendingVillage = -1;
		}
	}
}
