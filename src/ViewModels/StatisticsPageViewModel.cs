/*
 * Drives the statistics chart: the selected date, chart type and interval each trigger a reload
 * from the statistics provider. UpdateChartData sets the interval on the provider, asks it for the
 * period around the selected date and has it compute device usage for that period. It then fills
 * BarChartData from the provider's arrays for the chosen chart type. The dropdowns hold enum
 * names, which the selection setters parse back into the enum fields the reload reads. The date
 * commands step the date by the provider's rule or jump to today, and go through the Date setter
 * so each one reloads.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.DataAnalysis;
using BrimeVia_Tools.BrimeVia_Break.Application.Helpers;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics;
using TelroRo.Models;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace TelroRo.ViewModels
{
    public class StatisticsPageViewModel : BaseViewModel
    {
        private readonly IStatisticsProvider _statisticsProvider;
        private readonly ISystemTime _systemTime;

        /// <summary>
        /// Defaults are the enum names of the chart and interval types, which start as their enum
        /// defaults until a selection is made.
        /// </summary>
        private DateTime _selectedDateTime = DateTime.Now;
        private string _chartTypeSelected = "WorkingTime";
        private string _intervalItemSelected = "Hour";

        /// <summary>
        /// Enum forms of the two selections; these, not the strings, are what UpdateChartData
        /// reads.
        /// </summary>
        private GraphDataType _chartType;
        private StatisticsInterval _intervalType;
        /// <summary>
        /// Passed to the provider as the relative flag; nothing in this class changes it from
        /// false.
        /// </summary>
        private bool _relativeDataView = false;
        /// <summary>
        /// Shown until a chart sets its own axis labels.
        /// </summary>
        private string _xAxleLabelText = "X AS TEXT";
        private string _yAxleLabelText = "Y AS TEXT";

        public ObservableCollection<BarMouseKeyboardChartModel> BarChartData { get; set; }
        public DateTime Date
        {
            get => _selectedDateTime;
            set
            {
                // Reloads even when the value is unchanged, because the reload does not depend on
                // the result of SetProperty.
                SetProperty(ref _selectedDateTime, value);
                UpdateChartData();
            }
        }
        public ICommand? NextDateCommand { get; }
        private void NextDateExecute()
        {
            // true steps forward by the provider's rule and false steps backward; the Date setter
            // then reloads.
            Date = _statisticsProvider.GetNextDateBasedOnInterval(_selectedDateTime, true);
        }
        public ICommand? PreviousDateCommand { get; }
        private void PreviousDateExecute()
        {
            Date = _statisticsProvider.GetNextDateBasedOnInterval(_selectedDateTime, false);
        }
        public ICommand? TodayDateCommand { get; }
        private void TodayDateExecute()
        {
            // Uses the injected clock's UTC time converted to local time, so "today" follows
            // ISystemTime.
            Date = _systemTime.UtcNow.ToLocalTime();
        }

        public ObservableCollection<string> ChartTypes { get; set; }
        public string ChartTypeSelected
        {
            get => _chartTypeSelected;
            set
            {
                try
                {
                    // An unknown name throws, and the catch returns before SetProperty, so the
                    // selection stays as it was. The enum field is set before the reload so the
                    // reload uses the new type.
                    _chartType = Enum.Parse<GraphDataType>(value);
                    UpdateChartData();
                }
                catch
                {
                    return;
                }

                SetProperty(ref _chartTypeSelected, value);
            }
        }
        public ObservableCollection<string> IntervalItems { get; set; }
        public string IntervalItemSelected
        {
            get => _intervalItemSelected;
            set
            {
                try
                {
                    // Same parse-then-reload order as ChartTypeSelected, applied here to the
                    // interval.
                    _intervalType = Enum.Parse<StatisticsInterval>(value);
                    UpdateChartData();
                }
                catch
                {
                    return;
                }
                SetProperty(ref _intervalItemSelected, value);
            }
        }

        public string XAxleLabelText
        {
            get => _xAxleLabelText;
            set => SetProperty(ref _xAxleLabelText, value);
        }
        public string YAxleLabelText
        {
            get => _yAxleLabelText;
            set => SetProperty(ref _yAxleLabelText, value);
        }

        public StatisticsPageViewModel(IStatisticsProvider statisticsProvider, ISystemTime systemTime)
        {
            _statisticsProvider = statisticsProvider;
            _systemTime = systemTime;

            // The collections are created before the dropdowns are filled. No chart is loaded
            // here; the first load comes from a date or selection change, or from a call to the
            // public UpdateChartData.
            IntervalItems = new ObservableCollection<string>();
            ChartTypes = new ObservableCollection<string>();
            BarChartData = new ObservableCollection<BarMouseKeyboardChartModel>();

            populateChartTypesDropdown();
            populateIntervalSelectionDropdown();

            NextDateCommand = new Command(NextDateExecute);
            PreviousDateCommand = new Command(PreviousDateExecute);
            TodayDateCommand = new Command(TodayDateExecute);
        }

        /// <summary>
        /// Async void: a quick second change can start a new load before the earlier one ends; the
        /// rows are cleared only once the data has been read, so the last load's rows stay.
        /// </summary>
        public async void UpdateChartData()
        {
            // The provider holds the interval as state, so it is set before the period and the
            // usage are computed.
            _statisticsProvider.SetInterval(_intervalType);
            (DateTime start, DateTime end) = _statisticsProvider.GetPeriodBasedOnDate(_selectedDateTime);
            await _statisticsProvider.PopulateDeviceUsageAsync(_relativeDataView, start, end);
            BarChartData.Clear();

            switch (_chartType)
            {
                case GraphDataType.WorkingTime:
                    ShowMouseKeyboardChart();
                    break;

                case GraphDataType.HealthCoach:
                    ShowHealthChart();
                    break;

                // Any other chart type leaves the chart empty after the clear.
                default:
                    break;
            }
        }

        private void ShowMouseKeyboardChart()
        {
            var labels = _statisticsProvider.Labels;
            var mouseData = _statisticsProvider.MouseData;
            var keyboardData = _statisticsProvider.KeyboardData;

            // The bar count is limited to the shortest array, so no index runs past any of them;
            // for example, 24 labels, 24 mouse values and 23 keyboard values give 23 bars.
            var minimumLength = Math.Min(Math.Min(labels.Length, mouseData.Length), keyboardData.Length);
            for (int i = 0; i < minimumLength; i++)
            {
                BarChartData.Add(new BarMouseKeyboardChartModel
                {
                    Hour = labels[i],
                    MouseUsage = mouseData[i],
                    KeyboardUsage = keyboardData[i]
                });
            }
            XAxleLabelText = "Time";
            YAxleLabelText = "Usage";
        }

        private void ShowHealthChart()
        {
            var labels = _statisticsProvider.HealthyTimerLabels;
            var dataHealthy = _statisticsProvider.HealthyTimerData;
            var dataWarning = _statisticsProvider.WarningTimerData;
            var dataUnhealthy = _statisticsProvider.UnhealthyTimerData;

            // Same shortest-array limit, applied across all four series.
            var minimumLength = Math.Min(Math.Min(Math.Min(labels.Length, dataHealthy.Length), dataWarning.Length), dataUnhealthy.Length);
            for (int i = 0; i < minimumLength; i++)
            {
                // The health chart reuses the mouse and keyboard model: healthy values go in
                // MouseUsage, warning values in KeyboardUsage and unhealthy values in thirdValue.
                BarChartData.Add(new BarMouseKeyboardChartModel
                {
                    Hour = labels[i],
                    MouseUsage = dataHealthy[i],
                    KeyboardUsage = dataWarning[i],
                    thirdValue = dataUnhealthy[i]
                });
            }
            XAxleLabelText = "Time";
            YAxleLabelText = "Health information";
        }

        private void populateChartTypesDropdown()
        {
            // Adds the enum names in Enum.GetValues order, the same form that Enum.Parse in the
            // ChartTypeSelected setter reads back.
            foreach (GraphDataType chartType in Enum.GetValues(typeof(GraphDataType)))
            {
                ChartTypes.Add(chartType.ToString());
            }
        }
        private void populateIntervalSelectionDropdown()
        {
            // Same for StatisticsInterval, whose names IntervalItemSelected parses.
            foreach (StatisticsInterval value in Enum.GetValues(typeof(StatisticsInterval)))
            {
                IntervalItems.Add(value.ToString());
            }
        }
    }
}
