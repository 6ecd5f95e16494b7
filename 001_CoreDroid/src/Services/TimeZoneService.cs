/*
 * Returns the device's default time zone ID, such as "Europe/Lisbon".
 */
using Core.Interfaces;

namespace Core.Droid.Services
{
    public class TimeZoneService : ITimeZone
    {
        public string GetTimeZoneId() => Java.Util.TimeZone.Default.ID;
    }
}
