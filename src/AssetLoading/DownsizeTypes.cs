/*
 * Names two downsizing modes: RUNTIME (0) and ASSETS (1).
 */
namespace AssetLoading
{
	public enum DownsizeTypes
	{
		RUNTIME = 0,
		ASSETS = 1,
	}
}
