/*
 * Maps a card category number to a localized display name. The categories are integer constants
 * from 0 to 12. The static getName method switches on them and passes each a text key and an
 * English default to SK.Text.
 */
namespace CommonTypes
{
	public class CardSections
	{
		//Card Categories
		public const int None     = 0;
		public const int Trading  = 1;
		public const int Barracks = 2;
		public const int Banquets = 3;
		public const int Resources= 4;
		public const int Units    = 5;
		public const int Attack   = 6;
		public const int Scouting = 7;
		public const int Monks    = 8;
		public const int WorldMap = 9;
		public const int VillageMap=10;
		public const int CastleMap=11;
		public const int Research =12;

		public CardSections()
		{
		}

		/// <summary>
		/// Each case sends a key and a default label to SK.Text. The default branch covers None (0)
		/// and every value outside 1 to 12, so an unknown number yields the "All Cards" text and
		/// never an empty string.
		/// </summary>
		public static string getName(int section){
			string strName = string.Empty;
			switch(section){
			case CardSections.Attack:
				strName = SK.Text("CardSections_Attack","Attack Cards");
				break;
			case CardSections.Banquets:
				strName = SK.Text("CardSections_Banquet","Banquet Cards");
				break;
			case CardSections.Barracks:
				strName = SK.Text("CardSections_Barracks","Barracks Cards");
				break;
			case CardSections.CastleMap:
				strName = SK.Text("CardSections_Castle","Castle Cards");
				break;
			case CardSections.Monks:
				strName = SK.Text("CardSections_Monk","Monk Cards");
				break;
			case CardSections.Research:
				strName = SK.Text("CardSections_Research","Research Cards");
				break;
			case CardSections.Resources:
				strName = SK.Text("CardSections_Resource","Resource Cards");
				break;
			case CardSections.Scouting:
				strName = SK.Text("CardSections_Scouting","Scouting Cards");
				break;
			case CardSections.Trading:
				strName = SK.Text("CardSections_Trading","Trading Cards");
				break;
			case CardSections.Units:
				strName = SK.Text("CardSections_Units","Units Cards");
				break;
			case CardSections.VillageMap:
				strName = SK.Text("CardSections_Village","Village Cards");
				break;
			case CardSections.WorldMap:
				strName = SK.Text("CardSections_World","World Cards");
				break;
			default:
				strName = SK.Text("CardSections_All","All Cards");
				break;
			}
			return strName;
		}
	}
}
