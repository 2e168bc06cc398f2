// Stand-in for a sit-stand desk controller: one simulated desk, detected at start, whose height
// moves while it is moving and stops at a target or a limit. Stored heights per work position
// are kept here, as a controller's memory keeps them.
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;
using Serilog;

namespace StandIns
{
    public class DeskStandIn : IDeskService
    {
        public const double MinimumHeight = 650;
        public const double MaximumHeight = 1250;
        private const double STEP_PER_TICK = 5;
        private static readonly TimeSpan TICK = TimeSpan.FromMilliseconds(50);

        private readonly Dictionary<WorkPosition, double> _storedHeights = new();
        private readonly Timer _timer;
        private double? _target;

        public event EventHandler? OnUpdateDeskType;

        public DeskStandIn(bool deskConnected = true)
        {
            _timer = new Timer(_ => Move(), null, TICK, TICK);
            IsDeskDetected = deskConnected;
            OnUpdateDeskType?.Invoke(this, EventArgs.Empty);
        }

        public bool IsDeskDetected { get; }

        public string DeskName => "Simulated desk";

        public double Height { get; private set; } = 720;

        public bool IsMoving => _target != null;

        public void StartMoving(Direction direction) => _target = direction == Direction.Up ? MaximumHeight : MinimumHeight;

        public void StartMoving(WorkPosition position)
        {
            if (_storedHeights.TryGetValue(position, out var height))
            {
                _target = height;
            }
        }

        public void StopMoving() => _target = null;

        public void StoreCurrentPositionAs(WorkPosition position)
        {
            _storedHeights[position] = Height;
            Log.Information($"Desk height {Height} stored as {position}");
        }

        private void Move()
        {
            if (_target is not double target)
            {
                return;
            }
            Height = target > Height ? Math.Min(target, Height + STEP_PER_TICK) : Math.Max(target, Height - STEP_PER_TICK);
            if (Height == target)
            {
                _target = null;
            }
        }
    }
}
