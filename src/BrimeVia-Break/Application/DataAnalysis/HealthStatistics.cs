/*
 * Keeps one HourlyUsage per local clock hour in memory, seeded in the constructor from the rows
 * already stored for today. Tick adds each second to the current hour. StoreAsync writes every
 * hour held, then drops those not from today, so after midnight the previous day's last hour is
 * stored before it is forgotten. Datapoints projects today's hours for display. All three take a
 * lock on the dictionary.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Helpers;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;

namespace BrimeVia_Tools.BrimeVia_Break.Application.DataAnalysis
{
    /// <summary>
    /// Records usage per hour of today, starting from what was stored earlier today.
    /// </summary>
    public class HealthStatistics : IHealthStatistics
    {
        private readonly IUsageStatisticsRepository _repository;
        private readonly ISystemTime _systemTime;
        /// <summary>
        /// Keyed by the local start of each hour, such as today at 14:00.
        /// </summary>
        private readonly Dictionary<DateTime, HourlyUsage> _hours;

        public HealthStatistics(IUsageStatisticsRepository repository, ISystemTime systemTime)
        {
            _repository = repository;
            _systemTime = systemTime;
            var today = Today;
            // ToDictionary throws if the repository returns two rows for the same hour.
            _hours = repository.GetAsync(today, today.AddDays(1)).GetAwaiter().GetResult().ToDictionary(h => h.Hour);
        }

        /// <summary>
        /// UTC is converted to local time so hours and days follow the local clock.
        /// </summary>
        private DateTime Now => _systemTime.UtcNow.ToLocalTime();

        private DateTime Today => Now.Date;

        public IEnumerable<HealthDataPoint> Datapoints
        {
            get
            {
                var today = Today;
                lock (_hours)
                {
                    // ToList inside the lock gives the caller a snapshot to enumerate after the
                    // lock is released.
                    return _hours.Values.Where(h => h.Hour.Date == today)
                                        .OrderBy(h => h.Hour)
                                        .Select(h => new HealthDataPoint { Label = h.Hour.ToString("HH:00"), MouseUsageInSeconds = h.MouseSeconds, KeyoardUsageInSeconds = h.KeyboardSeconds })
                                        .ToList();
                }
            }
        }

        public void Tick(bool mouseUsed, bool keyboardUsed, HealthResult state)
        {
            var now = Now;
            // Example: 14:37:05 gives today at 14:00.
            var start = now.Date.AddHours(now.Hour);
            lock (_hours)
            {
                if (!_hours.TryGetValue(start, out var hour))
                {
                    _hours[start] = hour = new HourlyUsage { Hour = start };
                }
                hour.MouseSeconds += mouseUsed ? 1 : 0;
                hour.KeyboardSeconds += keyboardUsed ? 1 : 0;
                // State seconds count only seconds with use, so per hour they add up to the active
                // seconds, not to all seconds.
                if (mouseUsed || keyboardUsed)
                {
                    hour.HealthySeconds += state == HealthResult.Healthy ? 1 : 0;
                    hour.WarningSeconds += state == HealthResult.Warning ? 1 : 0;
                    hour.UnhealthySeconds += state == HealthResult.Unhealthy ? 1 : 0;
                }
            }
        }

        /// <summary>
        /// Stores every hour held, then keeps today's only.
        /// </summary>
        public async Task StoreAsync()
        {
            List<HourlyUsage> hours;
            lock (_hours)
            {
                // A snapshot lets the store run outside the lock; hours added while it runs are
                // kept and stored next time.
                hours = _hours.Values.ToList();
            }
            await _repository.StoreAsync(hours);
            var today = Today;
            lock (_hours)
            {
                // Today is read after the store, so an hour from before midnight is removed only
                // once it has been written.
                foreach (var hour in hours.Where(h => h.Hour.Date != today))
                {
                    _hours.Remove(hour.Hour);
                }
            }
        }
    }
}
