/*
 * Accumulates per-second usage counters from repeated Tick calls; the totals only grow, and one
 * tick in which both devices were used adds one second to each counter.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Application.WorkTimers
{
    /// <summary>
    /// Working time since start: seconds with any use, and per device.
    /// </summary>
    public class WorkHealthMonitor : IWorkHealthMonitor
    {
        public double WorkingTimeInSeconds { get; private set; }
        public double MouseUsageInSeconds { get; private set; }
        public double KeyboardUsageInSeconds { get; private set; }

        public void Tick(bool mouseUsed, bool keyboardUsed)
        {
            // Working time counts such a second once, however many devices were used in it.
            if (mouseUsed || keyboardUsed)
            {
                WorkingTimeInSeconds++;
            }
            if (mouseUsed)
            {
                MouseUsageInSeconds++;
            }
            if (keyboardUsed)
            {
                KeyboardUsageInSeconds++;
            }
        }
    }
}
