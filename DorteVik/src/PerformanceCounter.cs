namespace DorteVik
{
    using System;
    public class PerformanceCounter
    {
        private DateTime startTime;
        public PerformanceCounter() { startTime = DateTime.Now; }
        public double UpdateDeltaTime()
        {
            TimeSpan diff = DateTime.Now - startTime;
            startTime = DateTime.Now;
            return diff.TotalMilliseconds;
        }
    }
}
