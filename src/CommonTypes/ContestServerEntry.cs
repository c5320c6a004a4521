/*
 * Tracks one user's progress in a contest as a start and a current value, with the user's rank
 * band and placement. The score is the difference between the two values.
 */
using System;

namespace CommonTypes
{
    [Serializable]
    public class ContestServerEntry
    {
        public int UserID;
        public double StartValue;
        public double CurrentValue;
        public int RankBand;
        public int IndexPosition;
        public bool isNew;
        public int Placement = 1;

        public ContestServerEntry(int id, int band)
        {
            UserID = id;
            RankBand = band;
        }
        public ContestServerEntry(int id, int band, double start, double current)
        {
            UserID = id;
            StartValue = start;
			CurrentValue = current;
            RankBand = band;
        }

        public double Score
        {
            // This is computed on each read and never stored, for example start 120 and current
            // 150 give 30. With the two-argument constructor both values stay 0, so the score is
            // 0.
            get { return CurrentValue - StartValue; }
        }
    }
}
