/*
 * Drives the app's activity pipeline end to end: events are raised on the keyboard/mouse hook, the
 * health monitor is ticked once per simulated second, and the dashboard, break popups, LED colour
 * and coach counters are checked. Each test gets a fresh app. ConfigureAsync stores the timer
 * settings in that app and makes the coach reread them before any tick. Some tests tick the
 * monitor, which sees the events raised on the hook just before each tick. Others call the coach's
 * TickAsync directly with an explicit worked or idle flag.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Coaches;
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakTimers;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using StandIns;
using Syncfusion.Maui.Toolkit.Charts;
using TelroRo.ViewModels;
using TelroRo.Views.Popups;

namespace TelroRo.Tests;

/// <summary>
/// xUnit builds a new instance for every test, and so a new app with its own temporary data folder,
/// so counters and stored settings never carry over between tests.
/// </summary>
public class HealthMonitoringTests
{
    private readonly TestApp _app = new();
    private readonly IHealthMonitor _monitor;
    /// <summary>
    /// Resolved through the interfaces and cast to the concrete types, so tests can raise input
    /// events and read the colour the app set on the LED.
    /// </summary>
    private readonly KeyboardMouseHookStandIn _hook;
    private readonly IHealthCoach _coach;
    private readonly LedStandIn _led;

    public HealthMonitoringTests()
    {
        _monitor = _app.Get<IHealthMonitor>();
        _hook = (KeyboardMouseHookStandIn)_app.Get<IKeyboardMouseHook>();
        _coach = _app.Get<IHealthCoach>();
        _led = (LedStandIn)_app.Get<ILedIndicator>();
    }

    /// <summary>
    /// Values are seconds of work and of break. enablePopup is stored as given; as
    /// MicroAdviceIsRaisedOnlyWithThePopupSwitchedOn shows, null leaves micro advice off. The coach
    /// reads configuration only when told, hence the final reread; without it later ticks would
    /// still use the old limits.
    /// </summary>
    private async Task ConfigureAsync(double microWork, double microBreak, double macroWork, double macroBreak, bool? enablePopup = true)
    {
        var configuration = _app.Get<IConfigurationRepository>();
        await configuration.StoreAsync(new HealthTimerConfig { MaxWorkTimeInSeconds = microWork, MinimalDurationOfBreak = microBreak }, ConfigType.Microbreak);
        await configuration.StoreAsync(new HealthTimerConfig { MaxWorkTimeInSeconds = macroWork, MinimalDurationOfBreak = macroBreak }, ConfigType.Macrobreak);
        await configuration.StoreAsync(enablePopup, ConfigType.EnablePopup);
        await _coach.ReadHealthTimerConfigurationAsync();
    }

    /// <summary>
    /// One monitor tick stands for one second. With keyboard set, a key event is raised before
    /// every tick so that second counts as work; otherwise the second is idle. For example,
    /// TickAsync(3, true) is three working seconds.
    /// </summary>
    private async Task TickAsync(int seconds, bool keyboard)
    {
        for (int i = 0; i < seconds; i++)
        {
            if (keyboard)
            {
                _hook.RaiseKeyboardEvent();
            }
            await _monitor.TickAsync();
        }
    }

    /// <summary>
    /// Popups open as extra windows, so every window page other than the Shell is a popup page.
    /// </summary>
    private IEnumerable<Page?> PopupPages => _app.Get<IApplication>().Windows.OfType<Window>().Select(w => w.Page).Where(p => p is not Shell);

    /// <summary>
    /// SingleOrDefault throws if two popups are open, so asserting on it also checks that no popup
    /// was opened twice.
    /// </summary>
    private Page? PopupPage => PopupPages.SingleOrDefault();

    [Fact]
    public async Task FedActivityShowsOnTheDashboard()
    {
        var dashboard = (DashboardPageViewModel)_app.Shell.CurrentPage.BindingContext;

        // There are three ticks: one key event, then a key and a mouse event, then nothing. Only
        // the first two seconds count as work, giving 00:00:02, Keyboard 2 and Mouse 1.
        _hook.RaiseKeyboardEvent();
        await _monitor.TickAsync();
        _hook.RaiseKeyboardEvent();
        _hook.RaiseMouseEvent();
        await _monitor.TickAsync();
        await _monitor.TickAsync();

        Assert.Equal("00:00:02", dashboard.TotalWorkingTime);
        var chart = ((IVisualTreeElement)_app.Shell.CurrentPage).GetVisualTreeDescendants().OfType<SfCircularChart>().First();
        Assert.Equal([("Mouse", 1d), ("Keyboard", 2d)], chart.Series[0].Points.Select(p => ((string)p.X!, p.Y)));
        var hour = Assert.Single(dashboard.BarChartData);
        Assert.Equal($"{DateTime.Now:HH}:00", hour.Hour);
        Assert.Equal((1d, 2d), (hour.MouseUsage, hour.KeyboardUsage));
    }

    [Fact]
    public async Task BreakAdviceOpensItsPopupAndAFollowedBreakClosesIt()
    {
        var dashboard = (DashboardPageViewModel)_app.Shell.CurrentPage.BindingContext;
        // Micro: 3 s work, 2 s break. Macro: 8 s work, 3 s break.
        await ConfigureAsync(3, 2, 8, 3);
        // A second visit to the Dashboard builds its page anew; the advice still opens one popup.
        await _app.TapFlyoutItemAsync("Settings");
        await _app.TapFlyoutItemAsync("Dashboard");

        // Three working seconds reach the micro limit and open the micro popup. Two idle seconds
        // then meet the break length, close the popup and count one followed micro break.
        await TickAsync(3, keyboard: true);
        Assert.IsType<MicroBreakPopupPage>(Assert.Single(PopupPages));
        await TickAsync(2, keyboard: false);
        Assert.Null(PopupPage);
        Assert.Equal(1, dashboard.MicroBreakCount);

        // Macro work went on during the micro break; the micro timer is moved out of the way.
        await ConfigureAsync(1000, 1000, 8, 3);
        // Micro limits of 1000 s keep micro advice from firing, so after five more working seconds
        // the only popup can be the macro one.
        await TickAsync(5, keyboard: true);
        var macroPopup = Assert.IsType<MacroBreakPopupPage>(PopupPage);
        // The default macro message carries the advice number, 1 for this first macro advice.
        Assert.Contains("(message 1)", ((BreakAdviceContextModel)macroPopup.BindingContext).Message);
        await TickAsync(3, keyboard: false);
        Assert.Null(PopupPage);
        Assert.Equal(1, dashboard.MacroBreakCount);
    }

    [Fact]
    public async Task CoachAdvisesAtTheLimitAndCountsFollowedAdviceAndBreaksWithoutAdvice()
    {
        // Micro limit is 3 s work and 2 s break; the macro limits are far out of reach.
        await ConfigureAsync(3, 2, 1000, 1000);
        var advice = 0;
        var followed = 0;
        _coach.OnMicroBreakAdvice += (_, e) => advice++;
        _coach.OnBreakAdviceFollowed += (_, _) => followed++;

        // TickAsync(true) is a working second and TickAsync(false) an idle one.
        await _coach.TickAsync(true);
        await _coach.TickAsync(true);
        Assert.Equal((0, HealthResult.Healthy), (advice, _coach.CurrentState));
        await _coach.TickAsync(true);
        // On the third working second the advice fires, LED and state turn Warning, and the
        // remaining break time starts at the 2 s break length.
        Assert.Equal((1, HealthResult.Warning, HealthResult.Warning, 2), (advice, _led.Colour, _coach.CurrentState, _coach.BreakAdviceContextModel.RemainingTime));

        // Each idle second lowers the remaining time by one. The advice counts as followed only
        // when the idle time reaches the break length, on the second idle tick.
        await _coach.TickAsync(false);
        Assert.Equal((1, 0), (_coach.BreakAdviceContextModel.RemainingTime, followed));
        await _coach.TickAsync(false);
        Assert.Equal((1, 1, HealthResult.Healthy, HealthResult.Healthy), (followed, _coach.FollowedMicroBreakAdviceCount, _led.Colour, _coach.CurrentState));

        // A break before the limit counts as a break without advice.
        await _coach.TickAsync(true);
        await _coach.TickAsync(false);
        await _coach.TickAsync(false);
        Assert.Equal((1, 1, 1), (advice, followed, _coach.MicroBreaksWithoutAnAdviceCount));
        // Both breaks so far were proper, one followed and one without advice, so the micro share
        // is 1. No macro break happened, so the macro share is 0.
        Assert.Equal(1d, _coach.MicroPausePercentage);
        Assert.Equal(0d, _coach.MacroPausePercentage);
    }

    [Fact]
    public async Task CoachCountsSkippedBreaksAndSkippedAdvice()
    {
        // Three working seconds raise the micro advice and turn the LED Warning.
        await ConfigureAsync(3, 2, 1000, 1000);
        for (int i = 0; i < 3; i++)
        {
            await _coach.TickAsync(true);
        }

        // A pause shorter than the break skips it.
        await _coach.TickAsync(false);
        await _coach.TickAsync(true);
        // Another full work time with the advice still pending skips the advice.
        await _coach.TickAsync(true);
        Assert.Equal(HealthResult.Warning, _led.Colour);
        // This is the third working second after the short pause, a full 3 s work time with the
        // advice pending. It turns LED and state Unhealthy.
        await _coach.TickAsync(true);

        Assert.Equal((HealthResult.Unhealthy, HealthResult.Unhealthy), (_led.Colour, _coach.CurrentState));
        Assert.Equal(
            [("Working healthily", 0d), ("Skipped breaks", 1d), ("Skipped advice", 1d)],
            _coach.MicroPauseParameters.Select(p => (p.Name, p.CurrentCount)));
        Assert.Equal(0d, _coach.MicroPausePercentage);

        // Two idle seconds now make a proper break, so one good outcome out of three gives 1/3. It
        // is compared to six decimals because 1/3 is not exact in a double.
        await _coach.TickAsync(false);
        await _coach.TickAsync(false);
        Assert.Equal(1d / 3, _coach.MicroPausePercentage, 6);
    }

    [Fact]
    public async Task MicroAdviceIsRaisedOnlyWithThePopupSwitchedOn()
    {
        // With the popup switch null, the 1 s limit still turns the LED Warning but raises no
        // micro advice event.
        await ConfigureAsync(1, 1, 1000, 1000, enablePopup: null);
        var advice = 0;
        _coach.OnMicroBreakAdvice += (_, _) => advice++;

        await _coach.TickAsync(true);
        Assert.Equal((0, HealthResult.Warning), (advice, _led.Colour));
        // One idle second completes the 1 s break, so the tick after the reconfiguration starts a
        // fresh work period.
        await _coach.TickAsync(false);

        await ConfigureAsync(1, 1, 1000, 1000, enablePopup: true);
        await _coach.TickAsync(true);
        Assert.Equal(1, advice);
    }

    [Fact]
    public async Task MacroAdviceMessageFollowsTheMessageUsage()
    {
        // Usage entry 1 turns on the message, exercise and desk parts of the first macro advice.
        // Its text and exercise are stored under the same id in the coach repositories.
        await _app.Get<IMessageUsageRepository>().StoreAsync(new MessageUsage(1) { UseMessage = true, UseExcersise = true, UseDesk = true });
        await _app.Get<IBreakCoachRepository>().SetBreakMessageForIdAsync(new BreakCoachMessage { Id = 1, Message = "Drink water" });
        var exercises = await _app.Get<IExcersiseService>().GetAllExsercisesAsync();
        await _app.Get<IFitCoachRepository>().SetFitCoachMessageForIdAsync(new FitCoachMessage { Id = 1, Excersises = [exercises[2]] });
        // The current height is stored as Standing, then the desk is lowered a little so the
        // advice has a position to return to.
        var desk = (DeskStandIn)_app.Get<IDeskService>();
        desk.StoreCurrentPositionAs(WorkPosition.Standing);
        var standing = desk.Height;
        desk.StartMoving(Direction.Down);
        await TestApp.WaitUntilAsync(() => desk.Height < standing);
        desk.StopMoving();
        // A 1 s macro limit makes the first working second raise the macro advice.
        await ConfigureAsync(1000, 1000, 1, 1);

        await _coach.TickAsync(true);

        Assert.Equal($"Drink water{Environment.NewLine}{exercises[2].GetTitle}", _coach.BreakAdviceContextModel.Message);
        // The desk part of the advice moves the desk back up to the stored Standing height.
        await TestApp.WaitUntilAsync(() => desk.Height == standing);

        // The next number has no usage stored: the default message alone.
        await _coach.TickAsync(false);
        await _coach.TickAsync(true);
        Assert.Equal(string.Format(_app.Get<IMessageUsageRepository>().GetDefaultMessage(), 2), _coach.BreakAdviceContextModel.Message);
    }
}
