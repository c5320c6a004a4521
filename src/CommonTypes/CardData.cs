/*
 * Plain data holders for cards with no behaviour; CardData starts its arrays empty, while
 * TEMPCardData starts with five-slot arrays and -1 IDs.
 */
using System;
using System.Xml.Serialization;


namespace CommonTypes
{
    [Serializable()]
    public class CardData
    {
        public int premiumCard;
        public bool premiumAdvertNeeded = false;
        /// <summary>
        /// DateTime.MinValue is the value held until an expiry is assigned.
        /// </summary>
        public DateTime premiumCardExpiry = DateTime.MinValue;
        public int[] cards = new int[0];
        public DateTime[] cardsExpiry = new DateTime[0];
    }

    public class TEMPCardData
    {
        public int premiumCard;
        public int userID = -1;
        public long premiumCardEventID = -1;
        public int[] cards = new int[5];
        public long[] eventID = new long[5];
    }
}
