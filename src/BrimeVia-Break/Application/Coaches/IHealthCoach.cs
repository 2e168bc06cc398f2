using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Coaches
{
    public interface IHealthCoach
    {
        event EventHandler<BreakPopupEventArgs> OnMicroBreakAdvice;
        event EventHandler<BreakPopupEventArgs> OnMacroBreakAdvice;
        event EventHandler OnBreakAdviceFollowed;

        BreakAdviceContextModel BreakAdviceContextModel { get; }

        IEnumerable<HealthParameter> MicroPauseParameters { get; }
        IEnumerable<HealthParameter> MacroPauseParameters { get; }
        double MicroPausePercentage { get; }
        double MacroPausePercentage { get; }
        int FollowedMicroBreakAdviceCount { get; }
        int MicroBreaksWithoutAnAdviceCount { get; }
        int FollowedMacroBreakAdviceCount { get; }
        int MacroBreaksWithoutAnAdviceCount { get; }

        /// <summary>
        /// The worse state of the two timers.
        /// </summary>
        HealthResult CurrentState { get; }

        Task ReadHealthTimerConfigurationAsync();

        /// <summary>
        /// Handles one second, active when the keyboard or mouse was used in it.
        /// </summary>
        Task TickAsync(bool active);
    }
}
