using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces
{
    public interface IUsageStatisticsRepository
    {
        /// <summary>
        /// The stored hours from start (inclusive) to end (exclusive).
        /// </summary>
        Task<IReadOnlyList<HourlyUsage>> GetAsync(DateTime start, DateTime end);

        /// <summary>
        /// Inserts each hour, or replaces the one stored for the same hour.
        /// </summary>
        Task StoreAsync(IEnumerable<HourlyUsage> hours);
    }
}
