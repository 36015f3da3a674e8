/*
 * Holds one set of support and resistance price bounds with a session name, tag and time window,
 * as plain settable properties and no logic of its own.
 */
using System;
using System.Net.Http;

using Newtonsoft.Json;
using System.Dynamic;
using static System.Convert;



namespace NetworkFunctions
{
    public class Levels
    {
        public string Session { get; set; }
        public string Tag { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public double SupportLow { get; set; }
        public double SupportHigh { get; set; }
        public double ResistanceLow { get; set; }
        public double ResistanceHigh { get; set; }
    }

}
