/*
 * Holds one process-wide IAssetBundleBehaviour; it is null until assigned.
 */
namespace Kingdoms.Unity.Helper
{
    public class KingdomsAssetBundles
    {
        public static IAssetBundleBehaviour behaviour;
    }
}
