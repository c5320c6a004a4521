namespace CommonTypes
{
	/// <summary>
	/// Area level codes from COUNTRY 0 down to VILLAGE 4. The LANG_ codes run 10 to 18.
	/// </summary>
	public class AreaType
	{	
		public const int COUNTRY = 0;	//SIMILAR AS BELOW, BUT MAP IS 17 X 17
		public const int PROVINCE = 1;
		public const int COUNTY = 2;	//GROUP OF 5 X 5 PARISHES
		public const int PARISH = 3;	//GROUP OF 8 X 8 VILLAGES
		public const int VILLAGE = 4;	
		public const int FACTION = 5;
		public const int HOUSE = 6;
		public const int HELP = 8;
		public const int CHAT_COUNTY = 9; //DUE TO OUR SERVERS RUNNING MULTIPLE LANGUAGES, THIS WILL GIVE A LIST FILE FOR WORLD CHAT (OF THAT LANGUAGE) FOR THE REGION
		public const int LANG_EN = 10;
		public const int LANG_DE = 11;
		public const int LANG_FR = 12;
		public const int LANG_RU = 13;
		public const int LANG_ES = 14;
		public const int LANG_PL = 15;
		public const int LANG_TR = 16;
		public const int LANG_IT = 17;
		public const int LANG_PT = 18;
		
		public const int PARISH_SPECIAL	= 21;
	}
}
