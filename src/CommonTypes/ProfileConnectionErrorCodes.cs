namespace CommonTypes
{
    /// <summary>
    /// Integer result codes for profile and card-play calls. Values are fixed numbers, so existing
    /// ones must not be renumbered.
    /// </summary>
    public class ProfileConnectionErrorCodes
    {
        public const int UNKNOWN_FAILURE = 0; //Unknown failure occured (unrecoverable)
        public const int SUCCESS = 1; // API Call sucessful
        public const int USER_GUID_ALREADY_EXISTS = 2; //Cannot create this profile as the USERGUID already exists
        public const int USER_NAME_ALREADY_EXISTS = 3; //User name already exists
        /////////////////////////////////////////////////////////////////////////////////
        // To play card server errors
        public const int UNKNOWN_USER = 4;  // Profile does not exist on database
        public const int PLAYCARD_CANT_PLAY_CARD_IN_THIS_SLOT = 5;// Player attempted to play a card in a slot where it is not allowed to be placed (eg: defence slot into attack, war slot into peacetime, war slot into attack slot etc )
        public const int PLAYCARD_PREMIUM_CARD_ALREADY_IN_PLAY = 6;// Player attempted to play a second premium card
        public const int PLAYCARD_ILLEGAL_CARD_SLOT = 7; // Player supplied an illegal slot desginator.  Some cards cannot be placed in every slot.
        public const int PLAYCARD_RANK_TO_LOW = 8;//Player rank is too low for this card to be played.
        public const int PLAYCARD_CARD_ALREADY_IN_PLAY_IN_SLOT = 9; // Player has attempted to play a card into a slot that is already occupied.  This is only applicable to card spaces.  Research and build can queue up.
        public const int PLAYCARD_DONT_OWN_VILLAGE = 10; // This player doesnt own this village.
        public const int PLAYCARD_NO_CURRENT_RESEARCH = 11; // This player does not have a current research queue setup.
        public const int PLAYCARD_NO_CURRENT_BUILDING_QUEUE = 12; // This player does not have a current buildng queue setup. 
        public const int DB_CONNECTION_FAILURE = 13; // Could not connect to play card database
        public const int ILLEGAL_CARD_STRING = 14; // If the card string is in an incorrect format, this will happen.
        public const int PLAYCARD_NO_ROOM_FOR_TROOPS = 15; //You don't have room in this village to produce these troops.
        public const int CARD_NOT_IMPLEMENTED = 16;//The requested card is not implemented.
        public const int CARD_TYPE_ALREADY_IN_PLAY = 17; //You can only start research in a village once per card play.
        public const int TROOP_NOT_RESEARCHED = 18;//You need to research this troop in order to commission it.
        public const int PLAYCARD_NO_ROOM_FOR_MERCHANTS = 19;//You don't have room in this village to house merchants.
        public const int PLAYCARD_NO_WALL_UNDERCONSTRUCTION = 20;//Village has no wall under construction.
        public const int PLAYCARD_NO_MOAT_UNDERCONSTRUCTION = 21;//Village has no moat under construction.
        public const int PLAYCARD_NO_PITS_UNDERCONSTRUCTION = 22;//Village has no pits under construction.
        public const int PLAYCARD_NO_ROOM_FOR_MONKS = 23; // You don't have room in this village to house monks.
        public const int PLAYCARD_NO_ROOM_FOR_SCOUTS = 24; // You don't have room in this village to house scouts.
        /// <summary>
        /// Despite its name, this code stands for the "castle not built" case.
        /// </summary>
        public const int PLAYCARD_NOTHING_UNDERCONSTRUCTION = 25; // You can't enclose this village until the castle is built.

        public const int DELETE_USER_GUID_NAME_MISMATCH = 26; //User guid and name don't match

        public const int SECURITY_PROBLEM = 27; //Security Problem
    }
}
