/*
 * Maps an integer prize type to the image shown for that prize: seven listed codes pick a card
 * pack image, one picks a premium token image, and 0 or any unlisted code falls back to the square
 * touch button image.
 */
using Kingdoms;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public class AdventPrizeType
	{
		public static BaseImage GetImage(int type)
		{
			switch(type)
			{
			case 1: return GFXLibrary.CardPackImages["card_pack_random_standard_normal"];
			// Takes the first entry stored under that premium token key.
			case 2: return GFXLibrary.PremiumTokens[4116][0];
			case 3: return GFXLibrary.CardPackImages["card_pack_Industry_standard_normal"];
			case 4: return GFXLibrary.CardPackImages["card_pack_food_standard_normal"];
			case 27: return GFXLibrary.CardPackImages["card_pack_army_standard_normal"];
			case 28: return GFXLibrary.CardPackImages["card_pack_defence_standard_normal"];
			case 49: return GFXLibrary.CardPackImages["card_pack_random_silver_normal"];
			case 50: return GFXLibrary.CardPackImages["card_pack_random_gold_normal"];
			case 0:
			default:
				return GFXLibrary.TouchButtonSquare;
			}
		}
	}
}
