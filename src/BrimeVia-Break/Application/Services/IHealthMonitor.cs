namespace BrimeVia_Tools.BrimeVia_Break.Application.Services
{
    public interface IHealthMonitor
    {
        /// <summary>
        /// Raised after each second has been handed to the work-health monitor, coach and statistics.
        /// </summary>
        event EventHandler OnUpdateData;

        /// <summary>
        /// Handles one second: whether it had keyboard or mouse events. The app calls it once a
        /// second from start.
        /// </summary>
        Task TickAsync();
    }
}
