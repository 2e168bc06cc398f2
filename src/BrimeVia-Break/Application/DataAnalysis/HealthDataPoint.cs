namespace BrimeVia_Tools.BrimeVia_Break.Application.DataAnalysis
{
    /// <summary>
    /// Seconds of mouse and keyboard use in one hour of today.
    /// </summary>
    public class HealthDataPoint
    {
        public string Label { get; set; } = string.Empty;
        public double MouseUsageInSeconds { get; set; }
        public double KeyoardUsageInSeconds { get; set; }
    }
}
