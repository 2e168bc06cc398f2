namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakTimers
{
    /// <summary>
    /// Work time after which a break is advised, and how long a pause must last to count as a break.
    /// </summary>
    public class HealthTimerConfig
    {
        public double MaxWorkTimeInSeconds { get; set; }
        public double MinimalDurationOfBreak { get; set; }
    }
}
