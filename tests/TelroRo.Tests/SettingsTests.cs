/*
 * Exercises the Settings page through its view model and its tab controls: timer fields, default
 * and apply commands, LED buttons, popup switch, licence activation and mouse-button pickers.
 * Results are read back through the configuration repository or through an app restarted on the
 * same data folder. The commands store values asynchronously, so tests poll with WaitUntilAsync
 * until storage has them. Work times are entered in minutes and stored in seconds, while break
 * durations stay in seconds.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Coaches;
using BrimeVia_Tools.BrimeVia_Break.Application.Licensing;
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakTimers;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using Host;
using StandIns;
using TelroRo.Components.Settings;
using TelroRo.ViewModels;
using Material = UraniumUI.Material.Controls;

namespace TelroRo.Tests;

/// <summary>
/// Each test creates its own TestApp so it can restart on that app's data folder.
/// </summary>
public class SettingsTests
{
    /// <summary>
    /// Navigates through the flyout so the page is built as in use, then returns its view model and
    /// the single tab view on it.
    /// </summary>
    private static async Task<(SettingsPageViewModel ViewModel, Material.TabView Tabs)> OpenSettingsAsync(TestApp app)
    {
        await app.TapFlyoutItemAsync("Settings");
        var page = app.Shell.CurrentPage;
        var tabs = ((IVisualTreeElement)page).GetVisualTreeDescendants().OfType<Material.TabView>().Single();
        return ((SettingsPageViewModel)page.BindingContext, tabs);
    }

    /// <summary>
    /// Searches only the content of the tab with this title; Single throws if no tab, or several,
    /// carry it.
    /// </summary>
    private static IEnumerable<T> InTab<T>(Material.TabView tabs, string title) =>
        ((IVisualTreeElement)tabs.Tabs.Single(t => t.Title == title).Content).GetVisualTreeDescendants().OfType<T>();

    private static Task<HealthTimerConfig?> ReadTimerAsync(TestApp app, ConfigType type) =>
        app.Get<IConfigurationRepository>().ReadAsync<HealthTimerConfig>(type);

    [Fact]
    public async Task AppliedTimersAreShownAfterRestartAndUsedByTheCoach()
    {
        var app = new TestApp();
        var (viewModel, tabs) = await OpenSettingsAsync(app);
        var fields = InTab<Material.TextField>(tabs, "Health timers").ToList();
        // Fields are micro work, micro break, macro work, macro break. They are filled from
        // storage after the page opens, so wait for the defaults of 5 minutes and 300 s.
        await TestApp.WaitUntilAsync(() => fields[0].Text == "5" && fields[3].Text == "300");
        fields[0].Text = "2";
        fields[1].Text = "20";
        viewModel.MicrobreakApplyCommand.Execute(null);
        fields[2].Text = "40";
        fields[3].Text = "200";
        viewModel.MacrobreakApplyCommand.Execute(null);
        // Wait on the macro value, the later of the two applies. Micro 2 minutes is stored as 120
        // s and macro 40 minutes as 2400 s.
        await TestApp.WaitUntilAsync(() => ReadTimerAsync(app, ConfigType.Macrobreak).Result?.MinimalDurationOfBreak == 200);
        Assert.True(await ReadTimerAsync(app, ConfigType.Microbreak) is { MaxWorkTimeInSeconds: 120, MinimalDurationOfBreak: 20 });
        Assert.Equal(2400, (await ReadTimerAsync(app, ConfigType.Macrobreak))!.MaxWorkTimeInSeconds);

        var restarted = app.Restart();
        (_, tabs) = await OpenSettingsAsync(restarted);
        fields = InTab<Material.TextField>(tabs, "Health timers").ToList();
        // After restart the stored seconds come back as minutes: 120 s shows as 2 and 2400 s as
        // 40.
        await TestApp.WaitUntilAsync(() => fields.Select(f => f.Text).SequenceEqual(["2", "20", "40", "200"]));

        var coach = restarted.Get<IHealthCoach>();
        var led = (LedStandIn)restarted.Get<ILedIndicator>();
        // With a 120 s limit, 119 working seconds leave the LED unset and the 120th turns it
        // Warning.
        for (int i = 0; i < 119; i++)
        {
            await coach.TickAsync(true);
        }
        Assert.Null(led.Colour);
        await coach.TickAsync(true);
        Assert.Equal(HealthResult.Warning, led.Colour);
    }

    [Fact]
    public async Task DefaultsAreRestoredAndStored()
    {
        var app = new TestApp();
        var (viewModel, _) = await OpenSettingsAsync(app);
        // Values are changed first so the default commands have something to restore.
        viewModel.MicrobreakTime = 9;
        viewModel.MacrobreakDuration = 100;

        viewModel.MicrobreakDefaultCommand.Execute(null);
        viewModel.MacrobreakDefaultCommand.Execute(null);

        // Defaults are micro 5 minutes and 60 s, macro 30 minutes and 300 s. They are stored as
        // 300/60 and 1800/300 seconds.
        await TestApp.WaitUntilAsync(() => ReadTimerAsync(app, ConfigType.Macrobreak).Result != null && ReadTimerAsync(app, ConfigType.Microbreak).Result != null);
        Assert.Equal((5, 60, 30, 300), (viewModel.MicrobreakTime, viewModel.MicrobreakDuration, viewModel.MacrobreakTime, viewModel.MacrobreakDuration));
        Assert.True(await ReadTimerAsync(app, ConfigType.Microbreak) is { MaxWorkTimeInSeconds: 300, MinimalDurationOfBreak: 60 });
        Assert.True(await ReadTimerAsync(app, ConfigType.Macrobreak) is { MaxWorkTimeInSeconds: 1800, MinimalDurationOfBreak: 300 });
    }

    [Fact]
    public async Task TimerValuesOutsideOneTo240KeepTheOldValue()
    {
        var (viewModel, _) = await OpenSettingsAsync(new TestApp());
        // Each setter accepts 1 to 240 and otherwise keeps the old value: 241 keeps 240, 0 keeps
        // 1, and -5 keeps the default of 30.
        viewModel.MicrobreakTime = 240;
        viewModel.MicrobreakTime = 241;
        viewModel.MicrobreakDuration = 1;
        viewModel.MicrobreakDuration = 0;
        viewModel.MacrobreakTime = -5;

        Assert.Equal((240, 1), (viewModel.MicrobreakTime, viewModel.MicrobreakDuration));
        Assert.Equal(30, viewModel.MacrobreakTime);
    }

    [Fact]
    public async Task LedButtonsSetTheLed()
    {
        var app = new TestApp();
        var (_, tabs) = await OpenSettingsAsync(app);
        // The Led Control tab is selected first through its tab button.
        tabs.TabButtons.Single(b => b.Text == "Led Control").Command.Execute(null);

        InTab<Button>(tabs, "Led Control").Single(b => b.Text == "Red").Command.Execute(null);

        // The Red button sets the LED to the Unhealthy colour.
        Assert.Equal(HealthResult.Unhealthy, ((LedStandIn)app.Get<ILedIndicator>()).Colour);
    }

    [Fact]
    public async Task PopupSwitchIsStoredAndReadByTheCoach()
    {
        var app = new TestApp();
        var (viewModel, _) = await OpenSettingsAsync(app);
        // Setting the switch stores it with no apply command; the wait polls storage until the
        // value arrives.
        viewModel.EnablePopup = true;
        await TestApp.WaitUntilAsync(() => app.Get<IConfigurationRepository>().ReadAsync<bool?>(ConfigType.EnablePopup).Result == true);

        var coach = app.Get<IHealthCoach>();
        // With 1 s of micro work the first working tick reaches the limit, so the advice event
        // shows that the coach read the stored switch.
        await app.Get<IConfigurationRepository>().StoreAsync(new HealthTimerConfig { MaxWorkTimeInSeconds = 1, MinimalDurationOfBreak = 1 }, ConfigType.Microbreak);
        await coach.ReadHealthTimerConfigurationAsync();
        var advised = false;
        coach.OnMicroBreakAdvice += (_, _) => advised = true;
        await coach.TickAsync(true);
        Assert.True(advised);
    }

    [Fact]
    public async Task ActivationIsRefusedWithTheServersReason()
    {
        var app = new TestApp();
        var (viewModel, _) = await OpenSettingsAsync(app);
        viewModel.ActivationCode = "ABCD-1234";

        // Activation runs asynchronously; the wait ends once the refusal text arrives.
        viewModel.ActivationCodeApplyCommand.Execute(null);

        await TestApp.WaitUntilAsync(() => viewModel.LicenseInformation.Contains("refused"));
        Assert.StartsWith("Invalid activation code", viewModel.LicenseInformation);
        Assert.Contains("ABCD-1234", viewModel.LicenseInformation);
        // After the refusal the button stays visible, the licence stays invalid, and the entered
        // code is kept across a restart.
        Assert.True(viewModel.ShowActivationButton);
        Assert.False(app.Get<ILicenseValidator>().IsValid);
        Assert.Equal("ABCD-1234", app.Restart().Get<ILicenseValidator>().ActivationCode);
    }

    [Fact]
    public async Task MouseButtonActionIsStoredAndShownByItsPicker()
    {
        var app = new TestApp();
        var (viewModel, tabs) = await OpenSettingsAsync(app);
        // The tab is hidden on the page; its pickers are bound as they would be when shown.
        var mouseTab = tabs.Tabs.Single(t => t.Title == "Mouse Buttons").Content;
        // Without this the pickers have no view model to bind to.
        mouseTab.BindingContext = viewModel;
        // The first picker belongs to the right mouse button, as the converter check below shows,
        // and it starts at NoAction.
        var picker = InTab<Material.PickerField>(tabs, "Mouse Buttons").First();
        Assert.Equal(UserActionType.NoAction.ToString(), picker.Picker.SelectedItem?.ToString());

        // The enum value is used as the picker index, so this relies on the picker items being in
        // UserActionType order.
        picker.Picker.SelectedIndex = (int)UserActionType.Copy;

        var converter = app.Restart().Get<IMouseButtonConverterService>();
        Assert.Equal(("Copy", UserActionType.Copy), (converter.ToString(BrimeViaMouseButtonType.RightButton), converter.ToType(BrimeViaMouseButtonType.RightButton)));
        // A button that was never set reads as null.
        Assert.Null(converter.ToType(BrimeViaMouseButtonType.ExtendedButton1));

        // The app is built directly on the same folder, as Restart does, to check the picker after
        // a fresh start.
        var restarted = new TestApp(app.DataFolder);
        (viewModel, tabs) = await OpenSettingsAsync(restarted);
        tabs.Tabs.Single(t => t.Title == "Mouse Buttons").Content.BindingContext = viewModel;
        Assert.Equal("Copy", InTab<Material.PickerField>(tabs, "Mouse Buttons").First().Picker.SelectedItem?.ToString());
    }

    [Fact]
    public async Task HealthTimerComponentAppliesTheMicroBreakTimer()
    {
        var app = new TestApp();
        var component = new SettingsHealthTimer();
        // Giving the standalone component a handler on the app's MAUI context lets it set up its
        // model and load the stored values.
        component.Handler = new StandInHandler(app.Shell.Handler!.MauiContext!);
        var model = Assert.IsType<SettingsHealthTimerModel>(component.BindingContext);
        var entries = ((IVisualTreeElement)component).GetVisualTreeDescendants().OfType<Entry>().ToList();
        // The entries are work minutes then break seconds, defaulting to 5 and 60. Entering 3 and
        // 30 should store 180 s and 30 s.
        await TestApp.WaitUntilAsync(() => entries[0].Text == "5" && entries[1].Text == "60");

        entries[0].Text = "3";
        entries[1].Text = "30";
        model.OnApply.Execute(null);

        await TestApp.WaitUntilAsync(() => ReadTimerAsync(app, ConfigType.Microbreak).Result is { MaxWorkTimeInSeconds: 180, MinimalDurationOfBreak: 30 });
    }
}
