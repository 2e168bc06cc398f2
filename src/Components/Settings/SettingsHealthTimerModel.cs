/*
 * Wraps the micro break fields and commands of a settings page view model for a reusable settings
 * row. Values are read and written straight through, with no copy kept, and any property change on
 * the page view model is re-raised for both values so bindings stay current.
 */
using System.Windows.Input;
using TelroRo.ViewModels;

namespace TelroRo.Components.Settings
{
    /// <summary>
    /// The micro break timer in minutes of work and seconds of break, applied and reset through the
    /// settings page's micro break row.
    /// </summary>
    public class SettingsHealthTimerModel : BaseViewModel
    {
        private readonly SettingsPageViewModel _settings;

        public SettingsHealthTimerModel(SettingsPageViewModel settings)
        {
            _settings = settings;
            // Any change of the page view model, even of an unrelated property, re-raises both
            // values; through this handler the page view model holds a reference to this model.
            _settings.PropertyChanged += (_, _) =>
            {
                OnPropertyChanged(nameof(SettingsHealthTimeDurationInMinutes));
                OnPropertyChanged(nameof(SettingsBreakTimeDurationInSeconds));
            };
        }

        public string SettingsHealthDurationName => "Time for micro break (min):";

        public string SettingsBreakDurationName => "Time for micro break (sec):";

        public int SettingsHealthTimeDurationInMinutes
        {
            get => _settings.MicrobreakTime;
            set => _settings.MicrobreakTime = value;
        }

        public int SettingsBreakTimeDurationInSeconds
        {
            get => _settings.MicrobreakDuration;
            set => _settings.MicrobreakDuration = value;
        }

        public ICommand OnApply => _settings.MicrobreakApplyCommand;

        public ICommand OnDefault => _settings.MicrobreakDefaultCommand;
    }
}
