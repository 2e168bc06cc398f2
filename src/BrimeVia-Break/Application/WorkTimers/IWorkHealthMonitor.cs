namespace BrimeVia_Tools.BrimeVia_Break.Application.WorkTimers
{
    public interface IWorkHealthMonitor
    {
        double WorkingTimeInSeconds { get; }
        double MouseUsageInSeconds { get; }
        double KeyboardUsageInSeconds { get; }

        /// <summary>
        /// Counts one second of use of the devices that had events in it.
        /// </summary>
        void Tick(bool mouseUsed, bool keyboardUsed);
    }
}
