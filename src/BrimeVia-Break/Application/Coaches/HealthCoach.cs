/*
 * Tracks two independent break timers, micro and macro, which TickAsync drives once a second with
 * whether that second had keyboard or mouse use. Each timer counts work seconds up to its
 * configured limit, then gives advice: a warning LED, a popup event, and for the macro timer a
 * composed message. It then waits for an idle stretch at least as long as the minimal break. A
 * long enough break clears the work time and is counted as followed or as taken without advice.
 * The constructor reads the timer configuration synchronously, and CurrentState and the count
 * properties read the timers' counters.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakTimers;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using Serilog;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Coaches
{
    /// <summary>
    /// Advises micro and macro breaks from the seconds of work and pause, and counts how the advice
    /// was followed.
    /// </summary>
    public class HealthCoach : IHealthCoach
    {
        /// <summary>
        /// Upper end of the message number cycle in ComposeMacroMessageAsync.
        /// </summary>
        private const int MAXIMUM_MESSAGE_ID = 50;

        private readonly IConfigurationRepository _configurationRepository;
        private readonly IBreakCoachRepository _breakCoachRepository;
        private readonly IFitCoachRepository _fitCoachRepository;
        private readonly IMessageUsageRepository _messageUsageRepository;
        private readonly ILedIndicator _ledIndicator;
        private readonly IDeskService _deskService;

        /// <summary>
        /// Defaults used when no configuration is stored: 300 s of work, then a 60 s break.
        /// </summary>
        private readonly BreakTimer _micro = new(ConfigType.Microbreak, 300, 60);
        /// <summary>
        /// Defaults used when no configuration is stored: 1800 s of work, then a 300 s break.
        /// </summary>
        private readonly BreakTimer _macro = new(ConfigType.Macrobreak, 1800, 300);
        /// <summary>
        /// The timer that gave the latest advice. Only this timer updates RemainingTime while idle,
        /// so a micro advice given after a macro one takes over the countdown.
        /// </summary>
        private BreakTimer? _shownAdvice;
        /// <summary>
        /// Starts at 0, so the first macro advice uses message 1.
        /// </summary>
        private int _macroMessageNumber;
        /// <summary>
        /// Starts at Sitting, so the first advice that uses the desk asks for Standing.
        /// </summary>
        private WorkPosition _deskPosition = WorkPosition.Sitting;

        public event EventHandler<BreakPopupEventArgs>? OnMicroBreakAdvice;
        public event EventHandler<BreakPopupEventArgs>? OnMacroBreakAdvice;
        public event EventHandler? OnBreakAdviceFollowed;

        public HealthCoach(IConfigurationRepository configurationRepository,
                           IBreakCoachRepository breakCoachRepository,
                           IFitCoachRepository fitCoachRepository,
                           IMessageUsageRepository messageUsageRepository,
                           ILedIndicator ledIndicator,
                           IDeskService deskService)
        {
            _configurationRepository = configurationRepository;
            _breakCoachRepository = breakCoachRepository;
            _fitCoachRepository = fitCoachRepository;
            _messageUsageRepository = messageUsageRepository;
            _ledIndicator = ledIndicator;
            _deskService = deskService;
            // Blocks on the read so both timers have their stored limits before the first tick.
            ReadHealthTimerConfigurationAsync().GetAwaiter().GetResult();
        }

        public BreakAdviceContextModel BreakAdviceContextModel { get; } = new();

        public IEnumerable<HealthParameter> MicroPauseParameters => _micro.Parameters;
        public IEnumerable<HealthParameter> MacroPauseParameters => _macro.Parameters;
        public double MicroPausePercentage => _micro.Percentage;
        public double MacroPausePercentage => _macro.Percentage;
        public int FollowedMicroBreakAdviceCount => _micro.Followed;
        public int MicroBreaksWithoutAnAdviceCount => _micro.WithoutAdvice;
        public int FollowedMacroBreakAdviceCount => _macro.Followed;
        public int MacroBreaksWithoutAnAdviceCount => _macro.WithoutAdvice;

        /// <summary>
        /// Compares the two states by their numeric enum values, so the worse state wins only if
        /// HealthResult numbers worse states higher.
        /// </summary>
        public HealthResult CurrentState => (HealthResult)Math.Max((int)_micro.State, (int)_macro.State);

        public async Task ReadHealthTimerConfigurationAsync()
        {
            foreach (var timer in new[] { _micro, _macro })
            {
                // A null read means nothing is stored for this timer, and its built-in defaults
                // apply.
                timer.Config = await _configurationRepository.ReadAsync<HealthTimerConfig>(timer.ConfigType) ?? timer.DefaultConfig;
            }
        }

        public async Task TickAsync(bool active)
        {
            // Both timers see the same second, micro first, and neither affects the other's
            // counters.
            await TickAsync(_micro, active);
            await TickAsync(_macro, active);
        }

        private async Task TickAsync(BreakTimer timer, bool active)
        {
            var config = timer.Config;
            if (active)
            {
                // A pause that ends before the break is long enough skips the advised break.
                if (timer.AdvicePending && timer.IdleTime > 0 && timer.IdleTime < config.MinimalDurationOfBreak)
                {
                    timer.SkippedBreaks++;
                }
                // Any active second ends the idle stretch, so a break must be one unbroken run of
                // idle seconds.
                timer.IdleTime = 0;
                timer.WorkTime++;

                // With the micro defaults, advice is given on the 300th work second.
                if (!timer.AdvicePending && timer.WorkTime >= config.MaxWorkTimeInSeconds)
                {
                    timer.AdvicePending = true;
                    timer.WorkTimeAtAdvice = timer.WorkTime;
                    await AdviseAsync(timer);
                }
                else if (timer.AdvicePending && timer.WorkTime - timer.WorkTimeAtAdvice >= config.MaxWorkTimeInSeconds)
                {
                    timer.WorkTimeAtAdvice = timer.WorkTime;
                    timer.SkippedAdvice++;
                    timer.AdviceSkipped = true;
                    _ledIndicator.SetHealthIndicator(HealthResult.Unhealthy);
                }
                return;
            }

            timer.IdleTime++;
            if (timer.AdvicePending && timer == _shownAdvice)
            {
                // Live countdown for the shown advice, clamped at 0. Example: a 60 s break after
                // 45 idle seconds shows 15.
                BreakAdviceContextModel.RemainingTime = (int)Math.Max(0, config.MinimalDurationOfBreak - timer.IdleTime);
            }
            // The second condition stops further idle seconds after a break from counting another
            // break, because the break set WorkTime to 0.
            if (timer.IdleTime < config.MinimalDurationOfBreak || timer.WorkTime == 0)
            {
                return;
            }

            // A break was taken.
            if (timer.AdvicePending)
            {
                timer.Followed++;
                _ledIndicator.SetHealthIndicator(HealthResult.Healthy);
                OnBreakAdviceFollowed?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                timer.WithoutAdvice++;
            }
            // IdleTime is not reset here; it keeps growing until the next active second.
            timer.WorkTime = 0;
            timer.AdvicePending = false;
            timer.AdviceSkipped = false;
        }

        private async Task AdviseAsync(BreakTimer timer)
        {
            // The warning LED is set before either advice event is raised.
            _ledIndicator.SetHealthIndicator(HealthResult.Warning);
            _shownAdvice = timer;
            BreakAdviceContextModel.RemainingTime = (int)timer.Config.MinimalDurationOfBreak;
            var eventArgs = new BreakPopupEventArgs(timer.Config.MinimalDurationOfBreak);
            // Macro advice always raises its event with a fresh message. Micro advice raises its
            // event only when EnablePopup is stored as true, and it leaves Message holding the
            // previous macro text.
            if (timer == _macro)
            {
                BreakAdviceContextModel.Message = await ComposeMacroMessageAsync();
                OnMacroBreakAdvice?.Invoke(this, eventArgs);
            }
            else if (await _configurationRepository.ReadAsync<bool?>(ConfigType.EnablePopup) ?? false)
            {
                OnMicroBreakAdvice?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// Takes the next message number (1 to 50, then from 1 again); its usage decides what the
        /// advice holds, the message alone when none is stored.
        /// </summary>
        private async Task<string> ComposeMacroMessageAsync()
        {
            // Cycles 1 to 50: 0 becomes 1, 49 becomes 50, and 50 becomes 50 % 50 + 1 = 1.
            _macroMessageNumber = _macroMessageNumber % MAXIMUM_MESSAGE_ID + 1;
            var number = _macroMessageNumber;
            // With no stored usage, the advice holds the break message only.
            var usage = await _messageUsageRepository.GetMessageByIdAsync(number) ?? new MessageUsage(number) { UseMessage = true };
            var parts = new List<string>();
            if (usage.UseMessage)
            {
                var message = await _breakCoachRepository.GetBreakMessageForIdAsync(number);
                // Falls back to the repository's default text, formatted with the message number.
                parts.Add(message?.Message ?? string.Format(_messageUsageRepository.GetDefaultMessage(), number));
            }
            if (usage.UseExcersise)
            {
                var fitCoachMessage = await _fitCoachRepository.GetFitCoachMessageForIdAsync(number);
                // Adds each exercise title as its own line; a missing fit-coach entry adds
                // nothing.
                parts.AddRange(fitCoachMessage?.Excersises.Select(e => e.GetTitle) ?? []);
            }
            if (usage.UseDesk)
            {
                // Flips between standing and sitting at each advice that uses the desk.
                _deskPosition = _deskPosition == WorkPosition.Standing ? WorkPosition.Sitting : WorkPosition.Standing;
                Log.Information($"Break advice moves the desk to {_deskPosition}");
                _deskService.StartMoving(_deskPosition);
            }
            // Gives an empty string when the usage turns on neither the message nor exercises.
            return string.Join(Environment.NewLine, parts);
        }

        /// <summary>
        /// The state and counts of one of the two break timers.
        /// </summary>
        private class BreakTimer
        {
            public BreakTimer(ConfigType configType, double maxWorkTimeInSeconds, double minimalDurationOfBreak)
            {
                ConfigType = configType;
                DefaultConfig = new HealthTimerConfig { MaxWorkTimeInSeconds = maxWorkTimeInSeconds, MinimalDurationOfBreak = minimalDurationOfBreak };
                Config = DefaultConfig;
            }

            public ConfigType ConfigType { get; }
            public HealthTimerConfig DefaultConfig { get; }
            public HealthTimerConfig Config { get; set; }
            public double WorkTime { get; set; }
            public double IdleTime { get; set; }
            public double WorkTimeAtAdvice { get; set; }
            public bool AdvicePending { get; set; }
            public bool AdviceSkipped { get; set; }
            public int Followed { get; set; }
            public int WithoutAdvice { get; set; }
            public int SkippedBreaks { get; set; }
            public int SkippedAdvice { get; set; }

            /// <summary>
            /// A skipped advice outranks a pending one until a break is taken.
            /// </summary>
            public HealthResult State => AdviceSkipped ? HealthResult.Unhealthy : AdvicePending ? HealthResult.Warning : HealthResult.Healthy;

            /// <summary>
            /// Working healthily counts every break taken, whether it followed advice or came
            /// before any.
            /// </summary>
            public IEnumerable<HealthParameter> Parameters =>
            [
                new("Working healthily", Followed + WithoutAdvice),
                new("Skipped breaks", SkippedBreaks),
                new("Skipped advice", SkippedAdvice)
            ];

            public double Percentage
            {
                get
                {
                    double sum = Followed + WithoutAdvice + SkippedBreaks + SkippedAdvice;
                    // Example: 3 followed, 1 without advice, 2 skipped breaks and 2 skipped advice
                    // give 4 / 8 = 0.5. A zero sum gives 0 instead of NaN.
                    return sum == 0 ? 0 : (Followed + WithoutAdvice) / sum;
                }
            }
        }
    }
}
