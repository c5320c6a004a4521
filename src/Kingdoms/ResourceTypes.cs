namespace Kingdoms
{
	/// <summary>
	/// Tradeable goods, numbered by the building type that makes them (the numbering of the
	/// trader carrying levels and the exchange stock).
	/// </summary>
	public static class ResourceTypes
	{
		public const int WOOD = 6;
		public const int STONE = 7;
		public const int IRON = 8;
		public const int PITCH = 9;
		public const int ALE = 12;
		public const int APPLES = 13;
		public const int BREAD = 14;
		public const int VEG = 15;
		public const int MEAT = 16;
		public const int CHEESE = 17;
		public const int FISH = 18;
		public const int CLOTHES = 19;
		public const int FURNITURE = 21;
		public const int VENISON = 22;
		public const int SALT = 23;
		public const int SPICES = 24;
		public const int SILK = 25;
		public const int METALWARE = 26;
		public const int PIKES = 28;
		public const int BOWS = 29;
		public const int SWORDS = 30;
		public const int ARMOUR = 31;
		public const int CATAPULTS = 32;
		public const int WINE = 33;
	}
}
