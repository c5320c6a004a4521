/*
 * Holds a fixed build number and a static state flag, and checks a given version against that
 * number.
 */
using System.Xml.Serialization;


namespace CommonTypes
{
    public class BuildVersion
    {
        public enum VersionState
        {
            CURRENT,
            TOO_OLD,
            IN_DEVELOPMENT
        }
        public static VersionState state = VersionState.CURRENT;
        const int oldVersionNumber = 138;
        const int versionNumber = 138;

        public static int VersionNumber
        {
            get          
            {
                // Both branches return versionNumber, so the result is 138 whatever state holds.
                if(state == VersionState.IN_DEVELOPMENT)
                    return versionNumber;
                else
                    return versionNumber;                                       
            }
        }


        public static bool testVersionNumber(int testVersion)
        {
            // Only an exact match passes; 137 and 139 both return false.
            if(testVersion != VersionNumber)
                return false;
            return true;
        }

    }
}
