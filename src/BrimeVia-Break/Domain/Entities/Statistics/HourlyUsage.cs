namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics
{
    /// <summary>
    /// Seconds of use within one hour (local time of its start): per device, and of working time
    /// per health state.
    /// </summary>
    public class HourlyUsage
    {
        public DateTime Hour { get; set; }
        public double MouseSeconds { get; set; }
        public double KeyboardSeconds { get; set; }
        public double HealthySeconds { get; set; }
        public double WarningSeconds { get; set; }
        public double UnhealthySeconds { get; set; }
    }
}
