/*
 * Health state of work time; HourlyUsage keeps seconds for each.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities
{
    public enum HealthResult
    {
        Healthy,
        Warning,
        Unhealthy
    }
}
