using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;

namespace BrimeVia_Tools.BrimeVia_Break.Application.DataAnalysis
{
    public interface IHealthStatistics
    {
        /// <summary>
        /// Today's hours, labelled HH:00.
        /// </summary>
        IEnumerable<HealthDataPoint> Datapoints { get; }

        /// <summary>
        /// Counts one second in the current hour; a second with use counts as working time in the
        /// given state.
        /// </summary>
        void Tick(bool mouseUsed, bool keyboardUsed, HealthResult state);

        Task StoreAsync();
    }
}
