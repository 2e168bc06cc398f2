using CommunityToolkit.Mvvm.ComponentModel;
using BrimeVia_Tools.BrimeVia_Break.Application.Coaches;
using BrimeVia_Tools.BrimeVia_Break.Application.DataAnalysis;
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Application.WorkTimers;
using BrimeVia_Tools.BrimeVia_Break.Domain.Languages;
using TelroRo.Models;
using TelroRo.Views.Popups;
using System.Collections.ObjectModel;
using System.Globalization;
using Microsoft.Extensions.Localization;
using Serilog;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace TelroRo.ViewModels
{
    public partial class DashboardPageViewModel : BaseViewModel
    {
        // Class variables
        // ------------------------------------------------------------------------

        // Windows sizes
        private const int MICROBREAK_WINDOW_WIDTH = 500;
        private const int MICROBREAK_WINDOW_HEIGHT = 500;
        private const int MACROBREAK_WINDOW_WIDTH = 500;
        private const int MACROBREAK_WINDOW_HEIGHT = 500;

        // Data current and future use
        [ObservableProperty]
        private int _microBreakCount;
        [ObservableProperty]
        private int _macroBreakCount;

        // Display data
        private ObservableCollection<WorkingTimeModel> _workingTimeData = new();
        private ObservableCollection<MicroChartModel> _microBreaksData = new();
        private ObservableCollection<MacroChartModel> _macroBreaksData = new();
        private ObservableCollection<BarMouseKeyboardChartModel> _barChartData = new();
        private string _totalWorkingTime = string.Empty;
        private string _microHealthPercentage = string.Empty;
        private string _macroHealthPercentage = string.Empty;
        private string _formattedTimeString = string.Empty;

        // References to singleton classes with injection
        private readonly IHealthMonitor _HealthMonitor;
        private readonly IHealthCoach _healthCoach;
        private readonly IWorkHealthMonitor _workHealthMonitor;
        private readonly IStringLocalizer<BrimeViaCoachApp> _localizer;
        private readonly IHealthStatistics _healthStatistics;

        // Screen dimension
        private double _screenWidth;
        private double _screenHeight;

        Microsoft.Maui.Controls.Window popupWindow;


        // Display properties
        // -------------------------------------------------------------------------

        public ObservableCollection<WorkingTimeModel> WorkingTimeData
        {
            get => _workingTimeData;
            set => SetProperty(ref _workingTimeData, value);
        }
        public ObservableCollection<MicroChartModel> MicroBreaksData
        {
            get => _microBreaksData;
            set => SetProperty(ref _microBreaksData, value);
        }
        public ObservableCollection<MacroChartModel> MacroBreaksData
        {
            get => _macroBreaksData;
            set => SetProperty(ref _macroBreaksData, value);
        }
        public ObservableCollection<BarMouseKeyboardChartModel> BarChartData
        {
            get => _barChartData;
            set => SetProperty(ref _barChartData, value);
        }
        public string TotalWorkingTime
        {
            get { return _totalWorkingTime; }
            set { SetProperty(ref _totalWorkingTime, value); }
        }
        public string MicroHealthPercentage
        {
            get => _microHealthPercentage;
            set => SetProperty(ref _microHealthPercentage, value);
        }
        public string MacroHealthPercentage
        {
            get => _macroHealthPercentage;
            set => SetProperty(ref _macroHealthPercentage, value);
        }
        public string FormattedTimeString
        {
            get => _formattedTimeString;
            set => SetProperty(ref _formattedTimeString, value);
        }

        // Constructor
        // -------------------------------------------------------------------------

        public DashboardPageViewModel(IWorkHealthMonitor workHealthMonitor, IStringLocalizer<BrimeViaCoachApp> localizer, IHealthMonitor healthMonitor, IHealthCoach healthCoach, IHealthStatistics healthStatistics)
        {
            _workHealthMonitor = workHealthMonitor;
            _localizer = localizer;
            _HealthMonitor = healthMonitor;
            _healthCoach = healthCoach;
            _healthStatistics = healthStatistics;

            // Listen for updates from the HealthMonitor class
            _HealthMonitor.OnUpdateData += OnUpdateTotalTime;

            // Listen to health coach adivce events
            _healthCoach.OnMicroBreakAdvice += OnShowMicrobreakWindow;
            _healthCoach.OnMacroBreakAdvice += OnShowMacrobreakWindow;
            _healthCoach.OnBreakAdviceFollowed += OnBreakAdviceFollowed;

            // Initial update after initialization
            UpdateWorkingTimeHealthCard();
            UpdateHealthCoachCardMicropauze();
            UpdateHealthCoachCardMacropauze();
            UpdateBreakCounts();
            UpdateDevicesUsageChartData();

            // Determine screen dimensions for the window sizing and positioning
            try
            {
                // MainDisplayInfo reports pixels, while popup X and Y are in device-independent
                // units, so the size is divided by the density.
                var displayInfo = DeviceDisplay.Current.MainDisplayInfo;
                _screenWidth = displayInfo.Width / displayInfo.Density;
                _screenHeight = displayInfo.Height / displayInfo.Density;
            }
            catch
            {
                // In case these cannot be detected
                _screenWidth = MICROBREAK_WINDOW_WIDTH;
                // Used as the screen size when the display cannot be read, so the popup origin
                // becomes 500 - 500 = 0 and the window opens at the top left corner.
                _screenHeight = MICROBREAK_WINDOW_HEIGHT;
            }
        }

        private void OnBreakAdviceFollowed(object sender, EventArgs e)
        {
            // Nothing to close when no popup was opened or it was already closed.
            if (popupWindow == null)
            {
                return;
            }

            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
            {
                try
                {
                    Microsoft.Maui.Controls.Application.Current.CloseWindow(popupWindow);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "Error closing popup window");
                }
                // Cleared even when CloseWindow throws, so a later popup can open.
                popupWindow = null;
            });
        }

        private void OnShowMicrobreakWindow(object sender, BreakPopupEventArgs e)
        {
            // Show popup of type microbreak
            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
            {
                // The check runs on the main thread, where popupWindow is assigned, so two advice
                // events close together cannot both pass it.
                if (popupWindow != null)
                {
                    Serilog.Log.Error("A popup window is already active");
                    return;
                }

                // Now create the window (only if a window is not yet active)
                popupWindow = new Microsoft.Maui.Controls.Window
                {
                    Page = new MicroBreakPopupPage(_healthCoach),
                    Width = MICROBREAK_WINDOW_WIDTH,
                    Height = MICROBREAK_WINDOW_HEIGHT
                };

                // Position it at the bottom right of the screen
                popupWindow.X = _screenWidth - popupWindow.Width;
                popupWindow.Y = _screenHeight - popupWindow.Height;

                // Show it
                Microsoft.Maui.Controls.Application.Current.OpenWindow(popupWindow);
            });
        }

        private void OnShowMacrobreakWindow(object sender, BreakPopupEventArgs e)
        {
            // Show popup of type macrobreak
            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
            {
                // As for the micro break, a popup already open is kept, so it can still be closed.
                if (popupWindow != null)
                {
                    Serilog.Log.Error("A popup window is already active");
                    return;
                }

                // Now create the window
                popupWindow = new Microsoft.Maui.Controls.Window
                {
                    Page = new MacroBreakPopupPage(_healthCoach),
                    Width = MACROBREAK_WINDOW_WIDTH,
                    Height = MACROBREAK_WINDOW_HEIGHT
                };

                // Position it at the bottom right of the screen
                popupWindow.X = _screenWidth - popupWindow.Width;
                popupWindow.Y = _screenHeight - popupWindow.Height;

                // Show it
                Microsoft.Maui.Controls.Application.Current.OpenWindow(popupWindow);
            });
        }


        // Event handler method for event subscribed and triggered by the HealthMonitor class
        // -------------------------------------------------------------------------------------------------
        private void OnUpdateTotalTime(object sender, EventArgs e)
        {
            // Force Main thread for UI updates
            Microsoft.Maui.Controls.Application.Current.Dispatcher.DispatchAsync(() =>
            {
                // Refresh the total working time card
                UpdateWorkingTimeHealthCard();
                UpdateHealthCoachCardMicropauze();
                UpdateHealthCoachCardMacropauze();
                UpdateBreakCounts();
                UpdateDevicesUsageChartData();
            });
        }

        // Update/refresh Working time health card
        // --------------------------------------------------------------
        private void UpdateWorkingTimeHealthCard()
        {
            // Get the total working time as span
            TimeSpan totalWorkingTimeSpan = TimeSpan.FromSeconds(_workHealthMonitor.WorkingTimeInSeconds);

            // Format in the current culture
            TotalWorkingTime = string.Format(CultureInfo.CurrentCulture, _localizer["FormatDateTime"].Value, totalWorkingTimeSpan.Hours, totalWorkingTimeSpan.Minutes, totalWorkingTimeSpan.Seconds);

            // Update the workingtime containers
            ObservableCollection<WorkingTimeModel> NewWorkingtimeData = new ObservableCollection<WorkingTimeModel>();
            NewWorkingtimeData.Add(new WorkingTimeModel() { DeviceName = _localizer["HealthParameterNameMouse"], DeviceUsageTime = _workHealthMonitor.MouseUsageInSeconds });
            NewWorkingtimeData.Add(new WorkingTimeModel() { DeviceName = _localizer["HealthParameterNameKeyboard"], DeviceUsageTime = _workHealthMonitor.KeyboardUsageInSeconds });
            WorkingTimeData = NewWorkingtimeData;
        }

        // Update micro pauze health coach card
        // --------------------------------------------------------------
        private void UpdateHealthCoachCardMicropauze()
        {
            // Convert health parameters to Dictionary<string,double> for easy reference
            Dictionary<string, double> microBreakTypes = _healthCoach.MicroPauseParameters
                .ToDictionary(p => p.Name, p => p.CurrentCount);

            // Already initialized?
            if (microBreakTypes.Count < 3)
            {
                return; // do nothing
            }

            // Update the percentage of healthy/unhealthy breaks
            MicroHealthPercentage = $"{(int)Math.Round(100 * _healthCoach.MicroPausePercentage, 0, MidpointRounding.AwayFromZero)}%";

            // Update chart data counts 
            MicroBreaksData.Clear();
            // Keys must match the coach parameter names exactly; any missing key just leaves that
            // slice out of the chart.
            if (microBreakTypes.ContainsKey("Working healthily"))
            {
                MicroBreaksData.Add(new MicroChartModel { LegendName = "Healthy", MicroTime = microBreakTypes["Working healthily"] });
            }
            if (microBreakTypes.ContainsKey("Skipped breaks"))
            {
                MicroBreaksData.Add(new MicroChartModel { LegendName = "Skipped Breaks ", MicroTime = microBreakTypes["Skipped breaks"] });
            }
            if (microBreakTypes.ContainsKey("Skipped advice"))
            {
                MicroBreaksData.Add(new MicroChartModel { LegendName = "Unhealthy ", MicroTime = microBreakTypes["Skipped advice"] });
            }
        }

        // Update macro pauze health coach card
        // --------------------------------------------------------------
        private void UpdateHealthCoachCardMacropauze()
        {
            // Convert health parameters to Dictionary<string,double> for easy reference
            Dictionary<string, double> macroBreakTypes = _healthCoach.MacroPauseParameters
                .ToDictionary(p => p.Name, p => p.CurrentCount);

            // Already initialized?
            if (macroBreakTypes.Count < 3)
            {
                return; // do nothing
            }

            // Update the percentage of healthy/unhealthy breaks
            MacroHealthPercentage = $"{(int)Math.Round(100 * _healthCoach.MacroPausePercentage, 0, MidpointRounding.AwayFromZero)}%";

            // Update chart data counts 
            MacroBreaksData.Clear();
            if (macroBreakTypes.ContainsKey("Working healthily"))
            {
                MacroBreaksData.Add(new MacroChartModel { LegendName = "Healthy", MacroTime = macroBreakTypes["Working healthily"] });
            }
            if (macroBreakTypes.ContainsKey("Skipped breaks"))
            {
                MacroBreaksData.Add(new MacroChartModel { LegendName = "Skipped Breaks ", MacroTime = macroBreakTypes["Skipped breaks"] });
            }
            if (macroBreakTypes.ContainsKey("Skipped advice"))
            {
                MacroBreaksData.Add(new MacroChartModel { LegendName = "Unhealthy ", MacroTime = macroBreakTypes["Skipped advice"] });
            }
        }

        // Update micro and macro break counts
        // -----------------------------------------------------------------------------------------------
        private void UpdateBreakCounts()
        {
            // Breaks counted are those that followed advice plus those taken without any advice.
            MicroBreakCount = _healthCoach.FollowedMicroBreakAdviceCount + _healthCoach.MicroBreaksWithoutAnAdviceCount;
            MacroBreakCount = _healthCoach.FollowedMacroBreakAdviceCount + _healthCoach.MacroBreaksWithoutAnAdviceCount;
        }

        public void UpdateDevicesUsageChartData()
        {
            // Clear the current data points
            BarChartData.Clear();

            //calculate chart data
            List<HealthDataPoint> datapoints = [.. _healthStatistics.Datapoints];
            foreach(HealthDataPoint datapoint in datapoints)
            {
                // Null entries are skipped, so the chart can hold fewer bars than there are
                // datapoints.
                if(datapoint != null)
                {
                    BarChartData.Add(new BarMouseKeyboardChartModel() { Hour = datapoint.Label, MouseUsage = datapoint.MouseUsageInSeconds, KeyboardUsage = datapoint.KeyoardUsageInSeconds });
                }
            }
        }

    }
}
