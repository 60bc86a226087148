/*
 * Measures the seconds between successive UpdateDeltaTime calls from the system clock, restarting
 * timing from a fresh read of DateTime.Now on each call.
 */
using System;

namespace WelreLor
{
    public class PerformanceCounter
    {
        DateTime startTime;
        
        public PerformanceCounter()
        {
            startTime = System.DateTime.Now;
        }

        /// <returns>Tiden i sekunder sedan förra synkningen</returns>
        public double UpdateDeltaTime() {            
            var time = System.DateTime.Now - startTime;
            startTime = System.DateTime.Now;

            return time.TotalMilliseconds/1000.0;
        }
    }
}
