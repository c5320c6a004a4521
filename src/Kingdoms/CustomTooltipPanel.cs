using System;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The texts of the tooltips that explain game items.
	/// </summary>
	public class CustomTooltipPanel
	{
		/// <summary>
		/// A card's name and what it does when played: "Name" on one line, its effect on the next.
		/// </summary>
		public static string getFullCardEffectString(int cardType)
		{
			CardTypes.CardDefinition def = CardTypes.getCardDefinition(cardType);
			string effect = (def != null) ? def.Description : string.Empty;
			return CardTypes.getDescriptionFromCard(cardType) + Environment.NewLine + effect;
		}
	}
}
