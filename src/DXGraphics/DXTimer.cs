/*
 * Measures frame time in milliseconds from the system clock through shared static state. Init must
 * run first to set the tick rate and seed the last-time baseline. Update then stores the gap since
 * that baseline for GetElapsedMilliseconds. GetElapsedSeconds reads and advances the same
 * baseline.
 */
using System;

namespace DXGraphics
{
    public class DXTimer
    {
        private static long lTicksPerSecond = 1;
        private static bool canUseHiPref = true;

        private static double TimeSinceLastFrame = 0f;

        private static long lLastTime = 0;
        private static long lCurrentTime = 0;

        private static double dElapsedSeconds=0;
        private static double dElapsedMilliseconds = 0;

        public DXTimer()
        {
        }

        
        
        public static long TicksPerSecond
        {
            get
            {
                return lTicksPerSecond;
            }
        }


        public static void Init()
        {
            try
            {
                lTicksPerSecond = 0;
                lTicksPerSecond = 10000000;

            }
            catch (Exception)
            {
                canUseHiPref = false;
            }

            if (lTicksPerSecond == 0)
                canUseHiPref = false;

            if (canUseHiPref == false)
                lTicksPerSecond = 10000000;


            // Seeds the baseline so the first Update measures from Init; without Init, lLastTime
            // stays 0 and the first gap equals all milliseconds since year 1.
            lLastTime = getTime();
        }




        private static long getTime()
        {
            // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds; 25,000,000 ticks
            // become 2500.
            return DateTime.Now.Ticks / 10000;
        }

        
        public static void Update()
        {
            lCurrentTime = getTime();
            // getTime already returns milliseconds, so a 20 ms gap yields 20.
            dElapsedMilliseconds = lCurrentTime - lLastTime;
            // Moving the baseline makes each Update measure only the gap since the previous Update
            // or GetElapsedSeconds call.
            lLastTime = lCurrentTime;

            TimeSinceLastFrame = dElapsedMilliseconds;
        }

        public static double GetElapsedMilliseconds()
        {
            return TimeSinceLastFrame;
        }
      
        
        public static double GetElapsedSeconds()
        {   
            lCurrentTime = getTime();
            // Shares lLastTime with Update, so calling both in one frame splits the gap between
            // them; 1500 ms since the baseline returns 1.5.
            dElapsedSeconds = (lCurrentTime - lLastTime) / 1000.0;
            lLastTime = lCurrentTime;

            return dElapsedSeconds;
       }


        
        /// <summary>
        /// This and the next two return the same clock reading as double, long and decimal; none
        /// moves lLastTime, so elapsed readings are unaffected.
        /// </summary>
        public static double GetCurrentMilliseconds()
        {
            lCurrentTime = getTime();
            // getTime already returns whole milliseconds.
            return lCurrentTime;
        }

        
        public static long GetCurrentMillisecondsLong()
        {
            lCurrentTime = getTime();
            return lCurrentTime;
        }


        
        public static decimal GetCurrentMillisecondsDec()
        {
            lCurrentTime = getTime();
            return lCurrentTime;
        }

    }
}
