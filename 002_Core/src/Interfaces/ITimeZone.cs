/*
 * Platform hook that returns a time zone identifier as a string.
 */
namespace Core.Interfaces
{
    public interface ITimeZone
    {
        string GetTimeZoneId();
    }
}
