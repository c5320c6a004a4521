namespace Kingdoms.Unity.Helper
{
    /// <summary>
    /// Switches for what this device can afford: audio, memory-hungry sprite sheets, retina art
    /// and the compact layout. The defaults suit a phone with full memory.
    /// </summary>
    public static class PlatformSettings
    {
        public static bool AudioEnabled = true;
        public static bool SuperLowMemoryMode = false;
        public static bool LoadVillageWorkerAssets = true;
        public static bool LoadCastleArmyAssets = true;
        public static bool RetinaDisplay = false;
        public static bool CompactUI = false;
        public static bool DisableForestCastleBgd = false;
        public static bool loadDXSpritesOnStartup = false;
    }
}
