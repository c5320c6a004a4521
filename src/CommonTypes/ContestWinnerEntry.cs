/*
 * Identifies one contest winner by rank band, placement and user GUID.
 */
using System;

namespace CommonTypes
{
    [Serializable]
    public class ContestWinnerEntry
    {
        public int RankBand;
        public int Placement;
        public string UserGUID = string.Empty;

        public ContestWinnerEntry()
        {
        }
    }
}
