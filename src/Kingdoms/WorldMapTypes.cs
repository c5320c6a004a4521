using System.Collections.Generic;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The state of an AI invasion at a marker village, as WorldMap.getAIInvasionMarkerState
	/// returns it.
	/// </summary>
	public enum InvasionMarkerState
	{
		NONE = 0,
		PLANNED = 1,
		INPROGRESS = 2,
	}

	/// <summary>
	/// InterfaceMgr.WorldMapMode values: 0 is the normal map, the others pick a target.
	/// </summary>
	public enum WorldMapModeEnum
	{
		Normal = 0,
		SendMonk = 8,
	}

	/// <summary>
	/// The castle elements that a placement can start with from the touch menus.
	/// </summary>
	public enum MapTileElementType
	{
		TOUCH_CASTLE_WALL = 1,
	}

	/// <summary>
	/// The players' villages by village ID, with the names the neighbour sort orders them by.
	/// </summary>
	public static class KingdomsMaps
	{
		public static Dictionary<int, WebPlayerInfo> user_villageData = new Dictionary<int, WebPlayerInfo>();
	}

	/// <summary>
	/// The fixed looks of the AI world's four lords (users 1 to 4), which replace whatever the
	/// server sends for them.
	/// </summary>
	public static class Avatar
	{
		public static AvatarData getRatAvatar()
		{
			return new AvatarData();
		}

		public static AvatarData getSnakeAvatar()
		{
			return new AvatarData();
		}

		public static AvatarData getPigAvatar()
		{
			return new AvatarData();
		}

		public static AvatarData getWolfAvatar()
		{
			return new AvatarData();
		}
	}

	/// <summary>
	/// A person travelling on the world map (PersonData.personType values).
	/// </summary>
	public class Person
	{
		public enum PersonTypes
		{
			/// <summary>
			/// Drawn with its own sprite whoever owns it.
			/// </summary>
			ratcatcher = 100,
		}
	}
}
