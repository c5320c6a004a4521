namespace Kingdoms.Unity.Helper
{
    public static class GarbageCollector
    {
        /// <summary>
        /// Frees what is no longer referenced; a full collection also waits for finalizers.
        /// </summary>
        public static void Collect(bool full)
        {
            System.GC.Collect();
            if (full)
            {
                System.GC.WaitForPendingFinalizers();
            }
        }
    }
}
