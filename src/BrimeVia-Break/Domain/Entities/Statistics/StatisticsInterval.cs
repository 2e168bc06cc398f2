/*
 * The three interval sizes statistics can use: hour, day, month.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics
{
    public enum StatisticsInterval
    {
        Hour,
        Day,
        Month
    }
}
