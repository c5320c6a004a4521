using System;
using System.Xml.Serialization;


namespace CommonTypes
{
    public class CardInstance
    {
        /// <summary>
        /// The type of card, PREMIUM, TO_BUY, RELIGIOUS, BATTLE_TRAINING etc.
        /// </summary>
        public int card;
        /// <summary>
        /// Unique reference of this card.
        /// </summary>
        public long CardID= -1;
        /// <summary>
        /// Event this card belongs to.
        /// </summary>
        public long EventID = -1;
        /// <summary>
        /// Expiry time of the card.
        /// </summary>
        public DateTime expiryTime = DateTime.MinValue;

        /// <summary>
        /// Owner of the card.
        /// </summary>
        public int userID = -1;
    }
}
