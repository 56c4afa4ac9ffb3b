/*
 * Names the technical counters that are reported: frame rate and round trip.
 */
namespace Apocalypse.Reports
{
    public enum TechnicalCounter
    {
        Fps,
        Roundtrip
    }
}
