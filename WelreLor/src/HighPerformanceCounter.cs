/*
 * Measures the seconds between successive calls using the Windows high-resolution performance
 * counter, read through Kernel32 P/Invoke.
 */
using System.Runtime.InteropServices;

namespace WelreLor
{
    public class HighPerformanceCounter
    {
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(
          out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(
          out long lpFrequency);

        private long startTime, stopTime;
        private long freq;

        // Constructor
        public HighPerformanceCounter()
        {
            QueryPerformanceFrequency(out freq);
            QueryPerformanceCounter(out startTime);
            stopTime = startTime;
        }

        /// <returns>Tiden i sekunder sedan förra synkningen</returns>
        public double UpdateDeltaTime()
        {
            QueryPerformanceCounter(out stopTime);
            // Counter ticks divided by ticks per second give seconds. For example, 5,000,000 ticks
            // at a frequency of 10,000,000 is 0.5 s. Moving startTime forward makes each call
            // measure only the time since the previous call, or since construction on the first
            // call.
            double retval = (double)(stopTime - startTime) / freq;
            startTime = stopTime;
            return retval;
        }
    }
}
