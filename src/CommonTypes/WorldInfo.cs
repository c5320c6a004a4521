/*
 * Plain data describing one game world: its id and ordinal, state flags such as online, joinable,
 * guest-only and mobile-only, display name and description, and culture strings. Host connection
 * details are kept as separate string parts. Every field starts as zero, false or empty.
 */
using System;

namespace CommonTypes
{
    public class WorldInfo
    {
        public int KingdomsWorldID = 0;
        public bool NewWorld = false;
        public bool AvailableToJoin = false;
        public bool Online = false;
        public bool Playing = false;
        public int Ordinal = 0;
        public int ActiveAge = 0;
        public int lastLoginTime = 0;
        public string WorldName = String.Empty;
        public string ShortDesc = String.Empty;
        public string Supportculture = String.Empty;
        public string MapCulture = String.Empty;
        public bool IsGuestOnly = false;
        public bool IsMobileOnly = false;
        public string Host = String.Empty;
        public string HostPath = String.Empty;
        public string HostPort = String.Empty;
        public string HostProtocol = String.Empty;
        public string HostExt = String.Empty;
    }
}
