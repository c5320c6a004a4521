/*
 * Runs a background thread that sleeps four seconds and then sets a flag, which callers poll
 * through getJobStatus.
 */
using System;
using System.Threading;

namespace Kingdoms
{
    public class ThreadTest
    {
        object mutex = new System.Object();
        /// <summary>
        /// Static, so every instance shares one flag, while each instance has its own mutex.
        /// </summary>
        static public bool jobDone = false;

        public ThreadTest()
        { 
        }

        public bool getJobStatus()
        {
            return (jobDone);
        }

        public void setJobStatus(bool status)
        {
            lock(mutex)
            {
                jobDone = status;
            }
        }

        public void runJob()
        { 
            Thread thread =new Thread(run);
            thread.Start();
        }

        public void run()
        {
            Thread.Sleep(4000);
            setJobStatus(true);
        }

    }
}
