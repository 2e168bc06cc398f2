using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics;

namespace BrimeVia_Tools.BrimeVia_Break.Application.DataAnalysis
{
    /// <summary>
    /// Usage over a chosen period, in buckets of the chosen interval.
    /// </summary>
    public interface IStatisticsProvider
    {
        string[] Labels { get; }
        double[] MouseData { get; }
        double[] KeyboardData { get; }
        string[] HealthyTimerLabels { get; }
        double[] HealthyTimerData { get; }
        double[] WarningTimerData { get; }
        double[] UnhealthyTimerData { get; }

        void SetInterval(StatisticsInterval interval);

        /// <summary>
        /// The period that holds the date: its day for Hour, its week (Monday first) for Day, its
        /// year for Month; the end is exclusive.
        /// </summary>
        (DateTime start, DateTime end) GetPeriodBasedOnDate(DateTime date);

        /// <summary>
        /// The date one period further (forward) or back.
        /// </summary>
        DateTime GetNextDateBasedOnInterval(DateTime date, bool forward);

        /// <summary>
        /// Fills the data from the stored usage; relative gives each value as a share of the period's
        /// total instead of seconds.
        /// </summary>
        Task PopulateDeviceUsageAsync(bool relative, DateTime start, DateTime end);
    }
}
