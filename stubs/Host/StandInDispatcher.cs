// Stand-in for the platform's UI dispatcher. Work sent to it runs at once on the caller's thread;
// timers fire only while the host pumps them (RunDueTimers), as a platform's message loop does.
namespace Host
{
    public class StandInDispatcher : IDispatcher, IDispatcherProvider
    {
        private readonly List<StandInTimer> _timers = new();

        /// <summary>
        /// Fixed at false in this stub, so callers never dispatch; the platform's dispatcher gives
        /// true on any thread other than its own.
        /// </summary>
        public bool IsDispatchRequired => false;

        public bool Dispatch(Action action)
        {
            action();
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            var timer = new StandInTimer(this) { Interval = delay, IsRepeating = false };
            timer.Tick += (_, _) => action();
            timer.Start();
            return true;
        }

        public IDispatcherTimer CreateTimer() => new StandInTimer(this);

        /// <summary>
        /// Gives this dispatcher on every thread here; the platform gives null on a thread that has
        /// no dispatcher.
        /// </summary>
        public IDispatcher? GetForCurrentThread() => this;

        /// <summary>
        /// Fires every running timer whose interval has passed.
        /// </summary>
        public void RunDueTimers()
        {
            List<StandInTimer> due;
            lock (_timers)
            {
                due = _timers.Where(t => t.DueAt <= DateTime.UtcNow).ToList();
            }
            foreach (var timer in due)
            {
                timer.Fire();
            }
        }

        private class StandInTimer : IDispatcherTimer
        {
            private readonly StandInDispatcher _dispatcher;

            public StandInTimer(StandInDispatcher dispatcher)
            {
                _dispatcher = dispatcher;
            }

            public TimeSpan Interval { get; set; }
            public bool IsRepeating { get; set; } = true;
            public bool IsRunning { get; private set; }
            public DateTime DueAt { get; private set; }

            public event EventHandler? Tick;

            public void Start()
            {
                DueAt = DateTime.UtcNow + Interval;
                IsRunning = true;
                lock (_dispatcher._timers)
                {
                    _dispatcher._timers.Add(this);
                }
            }

            public void Stop()
            {
                IsRunning = false;
                lock (_dispatcher._timers)
                {
                    _dispatcher._timers.Remove(this);
                }
            }

            public void Fire()
            {
                if (IsRepeating)
                {
                    DueAt += Interval;
                }
                else
                {
                    Stop();
                }
                Tick?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
