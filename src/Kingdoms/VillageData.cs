using System;

namespace Kingdoms
{
	/// <summary>
	/// One village of the world map: its place and parish/county links from the map file, and the
	/// owner, visibility and state that the server sends.
	/// </summary>
	public class VillageData
	{
		public int id;
		public short x;
		public short y;
		public short countyID;
		public short regionID;
		public bool regionCapital;
		public bool countyCapital;
		public bool provinceCapital;
		public bool countryCapital;
		public int factionID = -1;
		public int userID = -1;
		public int userVillageID = -1;
		public bool userRelatedVillage;
		public bool visible;
		public int connecter;
		public int special;
		public short villageTerrain;
		public int villageInfo;
		public int numFlags;
		public bool whiteFlags;
		public bool whiteName;
		public bool vacationMode;
		public DateTime interdictionTime = DateTime.MinValue;
		public DateTime excommunicationTime = DateTime.MinValue;
		public DateTime peaceTime = DateTime.MinValue;
		public string m_villageName = "";
		public MapIconDrawCall mapIcon;
		public WorldMap.VillageRolloverInfo rolloverInfo;

		public string villageName
		{
			get { return m_villageName; }
			set { m_villageName = value; }
		}

		/// <summary>
		/// A parish, county, province or country capital.
		/// </summary>
		public bool Capital
		{
			get { return regionCapital || countyCapital || provinceCapital || countryCapital; }
		}
	}
}
