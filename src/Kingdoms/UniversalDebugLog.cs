/// <summary>
/// One debug-log entry point for every part of the game; messages go to the Unity console.
/// </summary>
public static class UniversalDebugLog
{
	public static void Log(object message)
	{
		UnityEngine.Debug.Log(message);
	}
}
