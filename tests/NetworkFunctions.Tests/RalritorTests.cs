/*
 * Pins TZ to Tokyo to check that Ralritor.toLocalTime turns UTC into local time, then restores the
 * previous TZ.
 */
using System;
using RalritorFunctions;
using Xunit;

public class RalritorTests
{
    [Fact]
    public void ToLocalTimeShiftsUtcIntoTheMachineZone()
    {
        string zone = Environment.GetEnvironmentVariable("TZ");
        try
        {
            // Tokyo is UTC+9 all year, so the shift does not depend on the date.
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            // Clearing the cache makes TimeZoneInfo.Local be read again, so the TZ just set takes
            // effect.
            TimeZoneInfo.ClearCachedData();

            DateTime local = Ralritor.toLocalTime(new DateTime(2026, 12, 14, 13, 30, 0, DateTimeKind.Utc));

            // 13:30 UTC plus nine hours gives 22:30 local on the same day.
            Assert.Equal(new DateTime(2026, 12, 14, 22, 30, 0), local);
            Assert.Equal(DateTimeKind.Local, local.Kind);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }
}
