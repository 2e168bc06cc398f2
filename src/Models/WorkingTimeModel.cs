namespace TelroRo.Models
{
    /// <summary>
    /// Working time of one input device, for the working-time chart.
    /// </summary>
    public class WorkingTimeModel
    {
        public string DeviceName { get; set; } = string.Empty;
        public double DeviceUsageTime { get; set; }
    }
}
