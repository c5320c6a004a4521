using System;

namespace CommonTypes
{
    /// <summary>
    /// Markers for the user.
    /// </summary>
    [Serializable]
    public class UserMarker
    {
        /// <summary>
        /// -1 in userID and markerType marks a marker that has not been filled in.
        /// </summary>
        public int userID = -1;
        public string userName = string.Empty;
        public int markerType = -1;
    }
}
