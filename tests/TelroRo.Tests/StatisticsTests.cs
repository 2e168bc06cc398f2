/*
 * Checks the statistics page and provider over stored hourly usage. One record falls on a Monday
 * at 10:00 with mouse, keyboard and health seconds; another falls on the next day at 14:00 with
 * mouse seconds only. The page test steps through days and weeks with the date commands. The
 * provider tests check period bounds, the step between periods and relative shares.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.DataAnalysis;
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using StandIns;
using TelroRo.ViewModels;
using Material = UraniumUI.Material.Controls;

namespace TelroRo.Tests;

public class StatisticsTests
{
    /// <summary>
    /// A fixed Monday; the stored records and the week-based expectations are built around it.
    /// </summary>
    private static readonly DateTime Monday = new(2026, 3, 2);

    private readonly TestApp _app = new();

    private Task StoreUsageAsync() => _app.Get<IUsageStatisticsRepository>().StoreAsync(
    [
        new HourlyUsage { Hour = Monday.AddHours(10), MouseSeconds = 30, KeyboardSeconds = 10, HealthySeconds = 25, WarningSeconds = 10, UnhealthySeconds = 5 },
        new HourlyUsage { Hour = Monday.AddDays(1).AddHours(14), MouseSeconds = 10 }
    ]);

    [Fact]
    public async Task RecordedUsageShowsInTheHoursOfTheChosenDay()
    {
        var hook = (KeyboardMouseHookStandIn)_app.Get<IKeyboardMouseHook>();
        var monitor = _app.Get<IHealthMonitor>();
        // Sixty working seconds land in the current hour's bar as 60 s of keyboard use.
        for (int i = 0; i < 60; i++)
        {
            hook.RaiseKeyboardEvent();
            await monitor.TickAsync();
        }
        await StoreUsageAsync();
        await _app.TapFlyoutItemAsync("Statistics");
        var viewModel = (StatisticsPageViewModel)_app.Shell.CurrentPage.BindingContext;
        Assert.Equal("WorkingTime", ((IVisualTreeElement)_app.Shell.CurrentPage).GetVisualTreeDescendants().OfType<Material.PickerField>().First().Picker.SelectedItem);

        var now = DateTime.Now;
        // The Hour interval is the default and shows one bar per hour of the chosen day.
        await TestApp.WaitUntilAsync(() => viewModel.BarChartData.Count == 24);
        Assert.Equal(60, viewModel.BarChartData[now.Hour].KeyboardUsage);

        viewModel.Date = Monday;
        await TestApp.WaitUntilAsync(() => viewModel.BarChartData.Count == 24 && viewModel.BarChartData[10].MouseUsage == 30);
        Assert.Equal(("10:00", 10d), (viewModel.BarChartData[10].Hour, viewModel.BarChartData[10].KeyboardUsage));
        // Only the Monday record counts: 30 mouse plus 10 keyboard.
        Assert.Equal(40, viewModel.BarChartData.Sum(r => r.MouseUsage + r.KeyboardUsage));

        viewModel.NextDateCommand!.Execute(null);
        await TestApp.WaitUntilAsync(() => viewModel.BarChartData.Count == 24 && viewModel.BarChartData[14].MouseUsage == 10);
        Assert.Equal(Monday.AddDays(1), viewModel.Date);
        Assert.Equal(10, viewModel.BarChartData.Sum(r => r.MouseUsage + r.KeyboardUsage));

        // The Day interval shows a week of daily bars and steps by seven days. HealthCoach puts
        // healthy, warning and unhealthy seconds into the bars' mouse, keyboard and third slots.
        viewModel.IntervalItemSelected = "Day";
        viewModel.ChartTypeSelected = "HealthCoach";
        // One step back from Tuesday lands six days before Monday, in a week with no data.
        viewModel.PreviousDateCommand!.Execute(null);
        await TestApp.WaitUntilAsync(() => viewModel.BarChartData.Count == 7 && viewModel.BarChartData[0].MouseUsage == 0 && viewModel.Date == Monday.AddDays(-6));
        // One step forward again gives the week that starts on Monday, so bar 0 is Monday: healthy
        // 25, warning 10, unhealthy 5.
        viewModel.NextDateCommand.Execute(null);
        await TestApp.WaitUntilAsync(() => viewModel.BarChartData.Count == 7 && viewModel.BarChartData[0].MouseUsage == 25);
        Assert.Equal((10d, 5d), (viewModel.BarChartData[0].KeyboardUsage, viewModel.BarChartData[0].thirdValue));
        Assert.Equal("Health information", viewModel.YAxleLabelText);
    }

    /// <summary>
    /// Hour covers the day up to the next day and steps one day. Day covers the week from its
    /// Monday to the next Monday, so a Sunday maps back six days, and steps seven days. Month
    /// covers the calendar year and steps twelve months. Stepping back from next returns the date.
    /// </summary>
    [Theory]
    [InlineData(StatisticsInterval.Hour, "2026-03-08", "2026-03-08", "2026-03-09", "2026-03-09")]
    [InlineData(StatisticsInterval.Day, "2026-03-08", "2026-03-02", "2026-03-09", "2026-03-15")]
    [InlineData(StatisticsInterval.Day, "2026-03-02", "2026-03-02", "2026-03-09", "2026-03-09")]
    [InlineData(StatisticsInterval.Month, "2026-03-08", "2026-01-01", "2027-01-01", "2027-03-08")]
    public void PeriodAndStepFollowTheInterval(StatisticsInterval interval, string date, string start, string end, string next)
    {
        var provider = _app.Get<IStatisticsProvider>();
        provider.SetInterval(interval);

        Assert.Equal((DateTime.Parse(start), DateTime.Parse(end)), provider.GetPeriodBasedOnDate(DateTime.Parse(date)));
        Assert.Equal(DateTime.Parse(next), provider.GetNextDateBasedOnInterval(DateTime.Parse(date), true));
        Assert.Equal(DateTime.Parse(date), provider.GetNextDateBasedOnInterval(DateTime.Parse(next), false));
    }

    [Fact]
    public async Task RelativeDataGivesSharesOfThePeriodTotal()
    {
        await StoreUsageAsync();
        var provider = _app.Get<IStatisticsProvider>();
        provider.SetInterval(StatisticsInterval.Day);

        // Mouse and keyboard are shares of their joint total for the period, 30+10+10 = 50, so 30
        // gives 0.6 and 10 gives 0.2. Health seconds are shares of their own total of 40, giving
        // 0.625, 0.25 and 0.125.
        await provider.PopulateDeviceUsageAsync(true, Monday, Monday.AddDays(7));

        Assert.Equal(7, provider.Labels.Length);
        Assert.Equal([0.6, 0.2, 0, 0, 0, 0, 0], provider.MouseData);
        Assert.Equal(0.2, provider.KeyboardData[0]);
        Assert.Equal((0.625, 0.25, 0.125), (provider.HealthyTimerData[0], provider.WarningTimerData[0], provider.UnhealthyTimerData[0]));

        // A week with no usage gives zero for every share.
        await provider.PopulateDeviceUsageAsync(true, Monday.AddDays(7), Monday.AddDays(14));
        Assert.All(provider.MouseData, share => Assert.Equal(0, share));
    }
}
