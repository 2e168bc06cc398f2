/*
 * Builds chart series for one period. PopulateDeviceUsageAsync splits [start, end) into buckets of
 * the chosen interval (hours, days or months), adds each stored hourly row to its bucket,
 * optionally turns the sums into shares, and then replaces the public arrays.
 * GetPeriodBasedOnDate, GetNextDateBasedOnInterval, the bucket steps and the labels all read
 * _interval. Call SetInterval before them; until then _interval holds the enum's default value.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;

namespace BrimeVia_Tools.BrimeVia_Break.Application.DataAnalysis
{
    public class StatisticsProvider : IStatisticsProvider
    {
        private readonly IUsageStatisticsRepository _repository;
        private StatisticsInterval _interval;

        public StatisticsProvider(IUsageStatisticsRepository repository)
        {
            _repository = repository;
        }

        public string[] Labels { get; private set; } = [];
        public double[] MouseData { get; private set; } = [];
        public double[] KeyboardData { get; private set; } = [];
        public string[] HealthyTimerLabels => Labels;
        public double[] HealthyTimerData { get; private set; } = [];
        public double[] WarningTimerData { get; private set; } = [];
        public double[] UnhealthyTimerData { get; private set; } = [];

        public void SetInterval(StatisticsInterval interval)
        {
            _interval = interval;
        }

        public (DateTime start, DateTime end) GetPeriodBasedOnDate(DateTime date)
        {
            switch (_interval)
            {
                case StatisticsInterval.Hour:
                    return (date.Date, date.Date.AddDays(1));
                case StatisticsInterval.Day:
                    // Steps back to Monday: Sunday (0) goes (0 + 6) % 7 = 6 days back, and
                    // Wednesday (3) goes 2 days back.
                    var monday = date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
                    return (monday, monday.AddDays(7));
                default:
                    // Any other interval spans the calendar year holding the date.
                    return (new DateTime(date.Year, 1, 1), new DateTime(date.Year + 1, 1, 1));
            }
        }

        public DateTime GetNextDateBasedOnInterval(DateTime date, bool forward)
        {
            var step = forward ? 1 : -1;
            return _interval switch
            {
                StatisticsInterval.Hour => date.AddDays(step),
                StatisticsInterval.Day => date.AddDays(7 * step),
                _ => date.AddYears(step)
            };
        }

        public async Task PopulateDeviceUsageAsync(bool relative, DateTime start, DateTime end)
        {
            var buckets = new List<DateTime>();
            // Example: Day interval from a Monday over 7 days gives 7 buckets; an empty period
            // gives empty arrays.
            for (var bucket = start; bucket < end; bucket = NextBucket(bucket))
            {
                buckets.Add(bucket);
            }
            var mouse = new double[buckets.Count];
            var keyboard = new double[buckets.Count];
            var healthy = new double[buckets.Count];
            var warning = new double[buckets.Count];
            var unhealthy = new double[buckets.Count];

            foreach (var hour in await _repository.GetAsync(start, end))
            {
                // A row goes to the last bucket that starts at or before its hour.
                var index = buckets.FindLastIndex(b => b <= hour.Hour);
                mouse[index] += hour.MouseSeconds;
                keyboard[index] += hour.KeyboardSeconds;
                healthy[index] += hour.HealthySeconds;
                warning[index] += hour.WarningSeconds;
                unhealthy[index] += hour.UnhealthySeconds;
            }

            if (relative)
            {
                // Mouse and keyboard are shared against their joint total, so their shares sum to
                // 1 over the period. The three state series are shared separately.
                ToShares(mouse, keyboard);
                ToShares(healthy, warning, unhealthy);
            }

            // The new arrays are assigned only after all sums and shares are done.
            Labels = buckets.Select(Label).ToArray();
            MouseData = mouse;
            KeyboardData = keyboard;
            HealthyTimerData = healthy;
            WarningTimerData = warning;
            UnhealthyTimerData = unhealthy;
        }

        private DateTime NextBucket(DateTime bucket) => _interval switch
        {
            StatisticsInterval.Hour => bucket.AddHours(1),
            StatisticsInterval.Day => bucket.AddDays(1),
            _ => bucket.AddMonths(1)
        };

        private string Label(DateTime bucket) => _interval switch
        {
            StatisticsInterval.Hour => bucket.ToString("HH:00"),
            StatisticsInterval.Day => bucket.ToString("ddd dd"),
            _ => bucket.ToString("MMM")
        };

        /// <summary>
        /// Divides each value by the total of all the given series over the period.
        /// </summary>
        private static void ToShares(params double[][] series)
        {
            // The total covers every given series; a zero total sets every value to 0.
            var total = series.Sum(s => s.Sum());
            foreach (var values in series)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = total == 0 ? 0 : values[i] / total;
                }
            }
        }
    }
}
