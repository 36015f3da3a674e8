using System;



namespace NetworkFunctions
{
    /// <summary>
    /// Plain data holder for one scheduled release of the news calendar.
    /// </summary>
    public class News
    {
        /// <summary>
        /// The label drawn on the chart and the message of the alert.
        /// </summary>
        public string NewsName { get; set; }
        /// <summary>
        /// The release time in UTC.
        /// </summary>
        public DateTime ReleaseDate { get; set; }
        /// <summary>
        /// "1" is the higher impact, any other value the lower.
        /// </summary>
        public string Priority { get; set; }
    }

}
