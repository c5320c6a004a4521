namespace Kingdoms
{
    /// <summary>
    /// Behaviour, provider and the free card flag are static and shared by every instance.
    /// </summary>
    public class Advertising
    {
        /// <summary>
        /// Starts true, so a free card counts as available until something clears it through
        /// FreeCardAvailable.
        /// </summary>
        static bool freeCardAvailable = true;
        public static bool FreeCardAvailable
        {
            get
            {
                return Advertising.freeCardAvailable;
            }
            set
            {
                Advertising.freeCardAvailable = value;
            }
        }

        static IAdBehaviour behaviour = null;
        static IAdProvider currentProvider = null;
        
        /// <summary>
        /// This handles deciding when to show ads and other non-server-managed behaviour.
        /// </summary>
        public static IAdBehaviour Behaviour
        {
            get
            {
                return behaviour;
            }
            set
            {
                behaviour = value;
            }
        }

        /// <summary>
        /// This allows the next available ad(free card) websites to be fetched
        /// </summary>        
        public static IAdProvider CurrentProvider
        {
            get
            {
                return currentProvider;
            }
            set
            {
                currentProvider = value;
            }
        }
        /// <summary>
        /// Returns TRUE if a free card is available AND at least one provider is ready to display
        /// </summary>
        public bool IsAdAvailable()
        {
            // Behaviour must be set before this is called. The flag is tested first, so when no
            // free card is left the behaviour is never asked for a provider.
            return Advertising.freeCardAvailable && Behaviour.GetNextReadyAdProvider() != null;
        }
    }
}
