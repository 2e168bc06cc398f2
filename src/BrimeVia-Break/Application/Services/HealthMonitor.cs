/*
 * Hook events set per-device flags at any time. TickAsync, called once a second, takes and clears
 * the flags, then passes them to the work-health monitor, the coach and the statistics in that
 * order. It stores the statistics every 60 ticks and finally raises OnUpdateData.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Coaches;
using BrimeVia_Tools.BrimeVia_Break.Application.DataAnalysis;
using BrimeVia_Tools.BrimeVia_Break.Application.WorkTimers;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Services
{
    /// <summary>
    /// Turns the keyboard and mouse events of each second into working time, break advice and
    /// statistics.
    /// </summary>
    public class HealthMonitor : IHealthMonitor
    {
        private const int STORE_STATISTICS_EVERY_SECONDS = 60;

        private readonly IWorkHealthMonitor _workHealthMonitor;
        private readonly IHealthCoach _healthCoach;
        private readonly IHealthStatistics _healthStatistics;
        /// <summary>
        /// 1 when an event arrived since the last tick; int so Interlocked can swap it.
        /// </summary>
        private int _mouseUsed;
        private int _keyboardUsed;
        private int _ticks;

        public event EventHandler? OnUpdateData;

        public HealthMonitor(IKeyboardMouseHook keyboardMouseHook, IWorkHealthMonitor workHealthMonitor, IHealthCoach healthCoach, IHealthStatistics healthStatistics)
        {
            _workHealthMonitor = workHealthMonitor;
            _healthCoach = healthCoach;
            _healthStatistics = healthStatistics;
            keyboardMouseHook.OnMouseEvent += (_, _) => Interlocked.Exchange(ref _mouseUsed, 1);
            keyboardMouseHook.OnKeyboardEvent += (_, _) => Interlocked.Exchange(ref _keyboardUsed, 1);
        }

        public async Task TickAsync()
        {
            // Exchange reads and clears in one step, so an event between reading and resetting is
            // not lost.
            var mouseUsed = Interlocked.Exchange(ref _mouseUsed, 0) == 1;
            var keyboardUsed = Interlocked.Exchange(ref _keyboardUsed, 0) == 1;

            _workHealthMonitor.Tick(mouseUsed, keyboardUsed);
            await _healthCoach.TickAsync(mouseUsed || keyboardUsed);
            // The statistics record the coach state as updated by this same second.
            _healthStatistics.Tick(mouseUsed, keyboardUsed, _healthCoach.CurrentState);
            // Stores on ticks 60, 120, 180 and so on.
            if (++_ticks % STORE_STATISTICS_EVERY_SECONDS == 0)
            {
                await _healthStatistics.StoreAsync();
            }
            OnUpdateData?.Invoke(this, EventArgs.Empty);
        }
    }
}
