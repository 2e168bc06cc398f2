/*
 * Returns DateTime.UtcNow on each read.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Application.Helpers
{
    public class SystemTime : ISystemTime
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
