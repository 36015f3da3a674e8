using System;



namespace RalritorFunctions
{
    /// <summary>
    /// Time helpers shared by the indicators.
    /// </summary>
    public static class Ralritor
    {
        /// <summary>
        /// Turns a release time in UTC into the machine's local time.
        /// </summary>
        public static DateTime toLocalTime(DateTime utc)
        {
            return utc.ToLocalTime();
        }
    }

}
