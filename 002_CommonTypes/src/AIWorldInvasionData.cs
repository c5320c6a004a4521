using System;

namespace CommonTypes
{
	[Serializable]
	public class AIWorldInvasionData
	{
	}
}
