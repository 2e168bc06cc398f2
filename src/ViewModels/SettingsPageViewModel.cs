/*
 * Backs the settings page, where the user edits the micro and macro break timers, licence
 * activation, mouse button action mappings, LED indicator colours and the popup flag. The
 * constructor creates the commands and then starts InitializeSettingsPage. That method fills the
 * private fields from the configuration repository and raises the change notifications afterwards.
 * Timer values are shown in minutes and stored in seconds. Each Apply or Default command writes a
 * HealthTimerConfig and then asks the health coach to read its configuration again. Mouse button
 * choices go straight to the converter service, and the popup flag is saved in the background as
 * soon as it changes.
 */
using CommunityToolkit.Mvvm.Input;
using BrimeVia_Tools.BrimeVia_Break.Application.Coaches;
using BrimeVia_Tools.BrimeVia_Break.Application.Licensing;
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakTimers;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using System.Windows.Input;

namespace TelroRo.ViewModels
{
    public class SettingsPageViewModel : BaseViewModel
    {
        private readonly IConfigurationRepository _configurationRepository;
        private readonly IHealthCoach _healthCoach;
        private readonly ILicenseValidator _licenseValidator;
        private readonly IMouseButtonConverterService _converterService;
        private readonly ILedIndicator _ledIndicator;

        /// <summary>
        /// Converts between the minutes shown on the page and the seconds stored in
        /// HealthTimerConfig; it is also the default microbreak duration.
        /// </summary>
        private const int ONE_MINUTE_IN_SECONDS = 60;

        private double _microbreakTime;
        private double _macrobreakTime;
        private double _microbreakDuration;
        private double _macrobreakDuration;
        private bool _enablePopup;
        /// <summary>
        /// Tail of the chain of popup-flag saves; it starts completed so the first save runs at
        /// once.
        /// </summary>
        private Task _enablePopupStore = Task.CompletedTask;
        /// <summary>
        /// Set by the timer setters when a value is out of range and cleared when a value is valid.
        /// </summary>
        private string _errorMessage = string.Empty;

        /// <summary>
        /// Current mapping of each mouse button, filled in place by InitMouseButtonDefault during
        /// page initialisation.
        /// </summary>
        public ButtonTypeView RightMouseButtonSelection { get; set; } = new ButtonTypeView();
        public ButtonTypeView ScrollWheelButtonSelection { get; set; } = new ButtonTypeView();
        public ButtonTypeView MouseButton1Selection { get; set; } = new ButtonTypeView();
        public ButtonTypeView MouseButton2Selection { get; set; } = new ButtonTypeView();

        private string _userName = string.Empty;
        /// <summary>
        /// Sent together with the activation code in ActivationCodeApplyCommandExecute.
        /// </summary>
        private string _userPassword = string.Empty;
        private string _activationCode = string.Empty;
        private string _licenseInformation = string.Empty;
        /// <summary>
        /// True until a valid licence is shown, so the activation button is visible by default.
        /// </summary>
        private bool _showActivationButton = true;


        public SettingsPageViewModel(IConfigurationRepository configurationRepository,
                                     IHealthCoach healthCoach,
                                     ILicenseValidator licenseValidator,
                                     IMouseButtonConverterService converterService,
                                     ILedIndicator ledIndicator)
        {
            _configurationRepository = configurationRepository;
            _healthCoach = healthCoach;
            _licenseValidator = licenseValidator;
            _converterService = converterService;
            _ledIndicator = ledIndicator;

            // The commands exist before InitializeSettingsPage starts, so the page can bind to
            // them while loading is still running.
            MicrobreakApplyCommand = new Command(MicrobreakApplyCommandExecute);
            MicrobreakDefaultCommand = new Command(MicrobreakDefaultCommandExecute);
            MacrobreakApplyCommand = new Command(MacrobreakApplyCommandExecute);
            MacrobreakDefaultCommand = new Command(MacrobreakDefaultCommandExecute);
            ActivationCodeApplyCommand = new Command(ActivationCodeApplyCommandExecute);
            MouseButtonChangedCommand = new RelayCommand<object>(MouseButtonChangedCommandExecute);
            SetLedToGreenCommand = new Command(SetLedToGreenCommandExecute);
            SetLedToOrangeCommand = new Command(SetLedToOrangeCommandExecute);
            SetLedToRedCommand = new Command(SetLedToRedCommandExecute);

            InitializeSettingsPage();
        }

        public string Title { get { return "Settings"; } }

        /// <summary>
        /// Loads both break timers, the licence text, the mouse button mappings and the popup flag.
        /// Runs from the constructor as async void, so the page can bind before it finishes.
        /// </summary>
        private async void InitializeSettingsPage()
        {
            // A missing microbreak config falls back to the defaults, which go through the setters
            // and raise their own notifications.
            var microbreakConfig = await _configurationRepository.ReadAsync<HealthTimerConfig>(ConfigType.Microbreak);
            if (microbreakConfig != null)
            {
                // Writes fields directly, bypassing the 1 to 240 check in the setters; the change
                // is notified below. For example 1800 seconds becomes 30 minutes.
                _microbreakTime = microbreakConfig.MaxWorkTimeInSeconds / ONE_MINUTE_IN_SECONDS; // convert to minutes
                _microbreakDuration = microbreakConfig.MinimalDurationOfBreak;
            }
            else
            {
                SetMicrobreakDefaults();
            }

            // Read only after the microbreak config has been handled; a null result takes the
            // macrobreak defaults.
            var macrobreakConfig = await _configurationRepository.ReadAsync<HealthTimerConfig>(ConfigType.Macrobreak);
            if (macrobreakConfig != null)
            {
                _macrobreakTime = macrobreakConfig.MaxWorkTimeInSeconds / ONE_MINUTE_IN_SECONDS;
                _macrobreakDuration = macrobreakConfig.MinimalDurationOfBreak;
            }
            else
            {
                SetMacrobreakDefaults();
            }
            // Needed because the loaded values were written to the fields directly; they are
            // raised once after both reads, so the page shows both timers together.
            OnPropertyChanged(nameof(MicrobreakTime));
            OnPropertyChanged(nameof(MicrobreakDuration));
            OnPropertyChanged(nameof(MacrobreakTime));
            OnPropertyChanged(nameof(MacrobreakDuration));

            // Copies the stored code from the validator into the field without notifying, then
            // builds the licence text from the validator's state.
            _activationCode = _licenseValidator.ActivationCode;
            UpdateLicenseInformation();

            // Each selection object is filled in place; the Selection properties themselves are
            // not replaced.
            InitMouseButtonDefault(RightMouseButtonSelection, BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.BrimeViaMouseButtonType.RightButton);
            InitMouseButtonDefault(ScrollWheelButtonSelection, BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.BrimeViaMouseButtonType.ScrollWheelButton);
            InitMouseButtonDefault(MouseButton1Selection, BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.BrimeViaMouseButtonType.ExtendedButton1);
            InitMouseButtonDefault(MouseButton2Selection, BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.BrimeViaMouseButtonType.ExtendedButton2);

            // A missing popup setting (null) reads as false. It is written to the field and
            // notified by hand because going through the EnablePopup setter would save it again.
            _enablePopup = await _configurationRepository.ReadAsync<bool?>(ConfigType.EnablePopup) ?? false;
            OnPropertyChanged(nameof(EnablePopup));
        }

        /// <summary>
        /// A 30 minute work period followed by a 300 unit break. 300 is outside the 1 to 240 range
        /// of the MacrobreakDuration setter, so the default is written past it.
        /// </summary>
        private void SetMacrobreakDefaults()
        {
            SetProperty(ref _macrobreakDuration, 300, nameof(MacrobreakDuration));
            // Goes through the setter, so 30 passes the range check and raises its own
            // notification.
            MacrobreakTime = 30;
        }

        private void SetMicrobreakDefaults()
        {
            // Five minutes of work before a microbreak and a duration of ONE_MINUTE_IN_SECONDS
            // (60); both pass the 1 to 240 check in the setters.
            MicrobreakTime = 5;
            MicrobreakDuration = ONE_MINUTE_IN_SECONDS;
        }

        public int MicrobreakTime
        {
            // The (int) cast drops any fraction of the stored double.
            get => (int)_microbreakTime;
            set
            {
                // Out-of-range input (0, negatives, or 241 and above) leaves the value unchanged
                // and raises no notification; only _errorMessage changes.
                if (value < 1 || value > 240)
                {
                    _errorMessage = "Value must be between 1 and 240.";
                    return;
                }

                _errorMessage = string.Empty;
                SetProperty(ref _microbreakTime, value);
            }
        }

        public int MacrobreakTime
        {
            get => (int)_macrobreakTime;
            set
            {
                // Same 1 to 240 rule as MicrobreakTime.
                if (value < 1 || value > 240)
                {
                    _errorMessage = "Value must be between 1 and 240.";
                    return;
                }

                _errorMessage = string.Empty;
                SetProperty(ref _macrobreakTime, value);
            }
        }

        public int MicrobreakDuration
        {
            get => (int)_microbreakDuration;
            set
            {
                // Same 1 to 240 rule as MicrobreakTime.
                if (value < 1 || value > 240)
                {
                    _errorMessage = "Value must be between 1 and 240.";
                    return;
                }

                _errorMessage = string.Empty;
                SetProperty(ref _microbreakDuration, value);
            }
        }

        public int MacrobreakDuration
        {
            get => (int)_macrobreakDuration;
            set
            {
                // Same 1 to 240 rule as MicrobreakTime; values written past this setter, such as
                // the 300 default, are still stored by StoreMacroTimeSettingsAsync.
                if (value < 1 || value > 240)
                {
                    _errorMessage = "Value must be between 1 and 240.";
                    return;
                }

                _errorMessage = string.Empty;
                SetProperty(ref _macrobreakDuration, value);
            }
        }

        public ICommand MicrobreakApplyCommand { get; }
        private async void MicrobreakApplyCommandExecute()
        {
            // Stores whatever the fields hold now; the setters have already rejected out-of-range
            // input.
            await StoreMicroTimeSettingsAsync();
        }

        public ICommand MicrobreakDefaultCommand { get; }
        private async void MicrobreakDefaultCommandExecute()
        {
            // Resets the fields through the setters first, so the config that is stored is the
            // default one.
            SetMicrobreakDefaults();
            await StoreMicroTimeSettingsAsync();
        }

        public ICommand MacrobreakApplyCommand { get; }
        private async void MacrobreakApplyCommandExecute()
        {
            await StoreMacroTimeSettingsAsync();
        }

        public ICommand MacrobreakDefaultCommand { get; }
        private async void MacrobreakDefaultCommandExecute()
        {
            // Resets and then stores, so the stored macrobreak config matches the defaults,
            // including the 300 duration.
            SetMacrobreakDefaults();
            await StoreMacroTimeSettingsAsync();
        }

        private async Task StoreMicroTimeSettingsAsync()
        {
            // Converts minutes to seconds; for example, 5 minutes is stored as 300 seconds, while
            // the duration is stored unchanged.
            var newMicrobreakConfig = new HealthTimerConfig()
            {
                MaxWorkTimeInSeconds = _microbreakTime * ONE_MINUTE_IN_SECONDS, // Convert to seconds
                MinimalDurationOfBreak = _microbreakDuration
            };
            await _configurationRepository.StoreAsync(newMicrobreakConfig, ConfigType.Microbreak);
            // The health coach reads its configuration only after the store has completed, so its
            // read comes after the write.
            await _healthCoach.ReadHealthTimerConfigurationAsync();
        }

        private async Task StoreMacroTimeSettingsAsync()
        {
            var newMacrobreakConfig = new HealthTimerConfig()
            {
                MaxWorkTimeInSeconds = _macrobreakTime * ONE_MINUTE_IN_SECONDS, // Convert to seconds
                MinimalDurationOfBreak = _macrobreakDuration
            };

            // Same order as the microbreak store: write first, then have the health coach read its
            // configuration.
            await _configurationRepository.StoreAsync(newMacrobreakConfig, ConfigType.Macrobreak);
            await _healthCoach.ReadHealthTimerConfigurationAsync();
        }

        public string ActivationCode
        {
            get => _activationCode;
            set => SetProperty(ref _activationCode, value);
        }

        public string LicenseInformation
        {
            get => _licenseInformation;
            set => SetProperty(ref _licenseInformation, value);
        }

        public bool ShowActivationButton
        {
            get => _showActivationButton;
            set => SetProperty(ref _showActivationButton, value);
        }

        public ICommand ActivationCodeApplyCommand { get; }
        private async void ActivationCodeApplyCommandExecute()
        {
            // The validator gets the code from the ActivationCode field together with the user
            // name and password. The licence text is rebuilt after the call finishes, whatever the
            // outcome.
            await _licenseValidator.ProcessActivationCode(_activationCode, _userName, _userPassword);
            UpdateLicenseInformation();
        }

        private void UpdateLicenseInformation()
        {
            // Cleared first because the text is built with +=; without this, each call would
            // append to the text from the previous one. Each += raises a change notification.
            LicenseInformation = string.Empty;
            // Both a valid state and a licence object are required; otherwise the else branch
            // lists the validator's errors.
            if (_licenseValidator.IsValid && _licenseValidator.License != null)
            {
                var license = _licenseValidator.License;

                // Culture-aware short date without time (fallbacks included)
                var culture = System.Globalization.CultureInfo.CurrentUICulture ?? new System.Globalization.CultureInfo("en");
                // Stays empty if formatting the expiry date throws, so the line then reads
                // "Expires at: " with no date.
                string expiresDisplay = string.Empty;
                try
                {
                    // .Date drops the time of day before the value is formatted with the culture's
                    // short date pattern.
                    var localDate = license.Expiration.Date;
                    expiresDisplay = localDate.ToString(culture.DateTimeFormat.ShortDatePattern);
                }
                catch
                {
                }

                LicenseInformation += $"Expires at: {expiresDisplay}" + Environment.NewLine;
                LicenseInformation += $"Company: {license.Customer.Company}" + Environment.NewLine;
                LicenseInformation += $"Contact: {license.Customer.Name}" + Environment.NewLine;
                LicenseInformation += $"Email: {license.Customer.Email}" + Environment.NewLine;
                LicenseInformation += $"Max usages: {license.Quantity}" + Environment.NewLine;
                // Hides the activation button once a valid licence is shown.
                ShowActivationButton = false;
            }
            else
            {
                // Writes a heading, a blank line, then one line per validator error; the
                // activation button is shown again so another code can be entered.
                LicenseInformation += "Invalid activation code" + Environment.NewLine;
                LicenseInformation += Environment.NewLine;
                foreach (var errorMessage in _licenseValidator.Errors)
                {
                    LicenseInformation += $"{errorMessage}" + Environment.NewLine;
                }
                ShowActivationButton = true;
            }
        }

        private void InitMouseButtonDefault(ButtonTypeView buttonTypeView, BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.BrimeViaMouseButtonType buttonType)
        {
            // The view takes the converter's name and action type for the button, falling back to
            // an empty name or a default UserActionType when the converter returns null.
            buttonTypeView.BrimeViaType = buttonType;
            buttonTypeView.Name = _converterService.ToString(buttonType) ?? string.Empty;
            buttonTypeView.Type = _converterService.ToType(buttonType) ?? new BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.UserActionType();
        }

        public ICommand MouseButtonChangedCommand { get; private set; }
        /// <summary>
        /// Each read builds a new collection, so two reads of the same property return two distinct
        /// lists.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ButtonTypeView> RightMouseButtonActions => GetMouseButtonActions(BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.BrimeViaMouseButtonType.RightButton);
        public System.Collections.ObjectModel.ObservableCollection<ButtonTypeView> ScrollWheelButtonActions => GetMouseButtonActions(BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.BrimeViaMouseButtonType.ScrollWheelButton);
        public System.Collections.ObjectModel.ObservableCollection<ButtonTypeView> MouseButton1Actions => GetMouseButtonActions(BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.BrimeViaMouseButtonType.ExtendedButton1);
        public System.Collections.ObjectModel.ObservableCollection<ButtonTypeView> MouseButton2Actions => GetMouseButtonActions(BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.BrimeViaMouseButtonType.ExtendedButton2);
        private System.Collections.ObjectModel.ObservableCollection<ButtonTypeView> GetMouseButtonActions(BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.BrimeViaMouseButtonType brimeViaMouseButtonType)
        {
            // Builds one entry per UserActionType value, each named by its enum name and tagged
            // with the given button; for the right button, every entry has BrimeViaType
            // RightButton.
            var actions = Enum.GetValues(typeof(BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.UserActionType))
                                .Cast<BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents.UserActionType>()
                                .Select(o => new ButtonTypeView
                                {
                                    BrimeViaType = brimeViaMouseButtonType,
                                    Type = o,
                                    Name = $"{o}",
                                })
                                .ToList();

            if (actions != null)
            {
                return new System.Collections.ObjectModel.ObservableCollection<ButtonTypeView>(actions);
            }
            else
            {
                return new System.Collections.ObjectModel.ObservableCollection<ButtonTypeView>();
            }
        }
        private void MouseButtonChangedCommandExecute(object selectedItem)
        {
            // A null selection stores nothing; any other item must be a ButtonTypeView, because
            // the cast throws otherwise.
            if (selectedItem == null)
                return;

            var button = (ButtonTypeView)selectedItem;
            // Stores the pairing of the item's button with its action type; the Selection
            // properties are not updated here.
            this._converterService.StoreButtonAction(button.BrimeViaType, button.Type);
        }

        public ICommand SetLedToGreenCommand { get; private set; }
        private void SetLedToGreenCommandExecute()
        {
            // Sets the indicator directly to the healthy state; the orange and red commands do the
            // same with the warning and unhealthy states.
            _ledIndicator.SetHealthIndicator(HealthResult.Healthy);
        }

        public ICommand SetLedToOrangeCommand { get; private set; }
        private void SetLedToOrangeCommandExecute()
        {
            _ledIndicator.SetHealthIndicator(HealthResult.Warning);
        }

        public ICommand SetLedToRedCommand { get; private set; }
        private void SetLedToRedCommandExecute()
        {
            _ledIndicator.SetHealthIndicator(HealthResult.Unhealthy);
        }

        public bool EnablePopup
        {
            get => _enablePopup;
            set
            {
                // Setting the same value neither saves nor notifies.
                if (_enablePopup == value)
                    return;

                // Async save, not awaited; each save waits for the one before, so the last change is
                // the one stored, and a failed save is logged.
                _enablePopupStore = _enablePopupStore.ContinueWith(async _ =>
                {
                    try
                    {
                        await _configurationRepository.StoreAsync(value, ConfigType.EnablePopup);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "Error storing the popup setting");
                    }
                }, TaskScheduler.Default).Unwrap();

                // The property and the page change right away, before the background save has run.
                SetProperty(ref _enablePopup, value);
            }
        }
    }
}
