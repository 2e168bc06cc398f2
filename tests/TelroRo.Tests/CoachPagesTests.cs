/*
 * End-to-end tests of the coach and settings pages, driven through TestApp: each test taps flyout
 * items, takes the shown page's view model, runs its commands and polls with WaitUntilAsync until
 * the view model or a repository reaches the expected state. Repositories taken with app.Get are
 * read directly to check what the pages stored, and several tests call Restart and open the page
 * again to see the data loaded back. The last test uses the repositories alone.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakTimers;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using Host;
using TelroRo.ViewModels;
using TelroRo.ViewModels.Settings;
using TelroRo.Views;
using TelroRo.Views.Settings;
using Material = UraniumUI.Material.Controls;

namespace TelroRo.Tests;

public class CoachPagesTests
{
    /// <summary>
    /// Casting the shown page's binding context throws when the flyout item opened a page with
    /// another view model, so a wrong navigation fails the test early.
    /// </summary>
    private static async Task<HealthyHabitsCoachPageViewModel> OpenHealthyHabitsAsync(TestApp app)
    {
        await app.TapFlyoutItemAsync("Healthy Habits Coach");
        return (HealthyHabitsCoachPageViewModel)app.Shell.CurrentPage.BindingContext;
    }

    [Fact]
    public async Task BreakMessageIsKeptAcrossPagesAndRestart()
    {
        var app = new TestApp();
        var viewModel = await OpenHealthyHabitsAsync(app);
        viewModel.NextMessageAdviceNumberCommand.Execute(null);
        viewModel.NextMessageAdviceNumberCommand.Execute(null);
        // The counter starts at 1, so two Next commands reach 3; both the number and the loaded
        // message's Id are awaited, as the test does not assume the message follows the number at
        // once.
        await TestApp.WaitUntilAsync(() => viewModel.BreakCoachMessageId == 3 && viewModel.BreakCoachMessage.Id == 3);
        viewModel.BreakCoachMessage.Message = "Walk to the window";
        // Moving on to 4 and back to 3 shows that the edit was stored when message 3 was left and
        // read again when it was shown.
        viewModel.NextMessageAdviceNumberCommand.Execute(null);
        await TestApp.WaitUntilAsync(() => viewModel.BreakCoachMessage.Id == 4);
        viewModel.PreviousMessageAdviceNumberCommand.Execute(null);
        await TestApp.WaitUntilAsync(() => viewModel.BreakCoachMessage.Message == "Walk to the window");

        // Message 1, stored and shown at the next opening instead of the default text.
        viewModel.PreviousMessageAdviceNumberCommand.Execute(null);
        viewModel.PreviousMessageAdviceNumberCommand.Execute(null);
        await TestApp.WaitUntilAsync(() => viewModel.BreakCoachMessage.Id == 1);
        viewModel.BreakCoachMessage.Message = "First";
        // No Next or Previous follows this edit, so leaving the page through the flyout is what
        // must store message 1.
        await app.TapFlyoutItemAsync("Dashboard");
        var repository = app.Get<IBreakCoachRepository>();
        await TestApp.WaitUntilAsync(() => repository.GetBreakMessageForIdAsync(1).Result?.Message == "First");

        // The final checks still use the repository taken from the first app.
        var restarted = app.Restart();
        viewModel = await OpenHealthyHabitsAsync(restarted);
        await TestApp.WaitUntilAsync(() => viewModel.BreakCoachMessage.Message == "First");
        // Leaving the restarted page saves it again; the checks below show that this kept message
        // 1 and left message 3's text from the first run.
        await restarted.TapFlyoutItemAsync("Dashboard");
        Assert.Equal("First", (await repository.GetBreakMessageForIdAsync(1))?.Message);
        Assert.Equal("Walk to the window", (await repository.GetBreakMessageForIdAsync(3))?.Message);
    }

    [Fact]
    public async Task EmptiedBreakMessageIsDeleted()
    {
        var app = new TestApp();
        var repository = app.Get<IBreakCoachRepository>();
        // Seeded before the page opens, so message 1 shows this text instead of the default one.
        await repository.SetBreakMessageForIdAsync(new BreakCoachMessage { Id = 1, Message = "Old" });
        var viewModel = await OpenHealthyHabitsAsync(app);
        await TestApp.WaitUntilAsync(() => viewModel.BreakCoachMessage.Message == "Old");

        // An emptied message, left with Next, must delete its row rather than store an empty text.
        viewModel.BreakCoachMessage.Message = string.Empty;
        viewModel.NextMessageAdviceNumberCommand.Execute(null);

        await TestApp.WaitUntilAsync(() => repository.GetBreakMessageForIdAsync(1).Result == null);
        // The shown text is expected to be GetDefaultMessage() passed through string.Format with
        // 2, the number reached by one Next from 1.
        Assert.Equal(string.Format(app.Get<IMessageUsageRepository>().GetDefaultMessage(), 2), viewModel.BreakCoachMessage.Message);
    }

    [Fact]
    public async Task ChosenExercisesAreStoredWithDefaultUsage()
    {
        var app = new TestApp();
        await app.TapFlyoutItemAsync("Fit Coach");
        var page = app.Shell.CurrentPage;
        var viewModel = (FitCoachPageViewModel)page.BindingContext;
        await TestApp.WaitUntilAsync(() => viewModel.Exercises.Count > 2);
        viewModel.NextAdviceMessageNumberCommand.Execute(null);
        await TestApp.WaitUntilAsync(() => viewModel.MessageNumber == 2);

        // The check boxes of the first two exercises, as shown on the page.
        var checkBoxes = ((IVisualTreeElement)page).GetVisualTreeDescendants().OfType<CheckBox>().ToList();
        // One check box per exercise, in the same order, is what lets indexes 0 and 1 stand for
        // the first two exercises.
        Assert.Equal(viewModel.Exercises.Count, checkBoxes.Count);
        checkBoxes[0].IsChecked = true;
        checkBoxes[1].IsChecked = true;
        // Leaving group 2 is what stores it; two exercises are then expected in its row.
        viewModel.PreviousAdviceMessageNumberCommand.Execute(null);

        var fitCoachRepository = app.Get<IFitCoachRepository>();
        await TestApp.WaitUntilAsync(() => fitCoachRepository.GetFitCoachMessageForIdAsync(2).Result?.Excersises.Count == 2);
        var usage = await app.Get<IMessageUsageRepository>().GetMessageByIdAsync(2);
        // A new group's usage defaults to exercises only, with message and desk off.
        Assert.True(usage is { UseExcersise: true, UseMessage: false, UseDesk: false });

        var restarted = app.Restart();
        await restarted.TapFlyoutItemAsync("Fit Coach");
        viewModel = (FitCoachPageViewModel)restarted.Shell.CurrentPage.BindingContext;
        await TestApp.WaitUntilAsync(() => viewModel.Exercises.Count > 2);
        viewModel.NextAdviceMessageNumberCommand.Execute(null);
        await TestApp.WaitUntilAsync(() => viewModel.Exercises.Count(e => e.IsSelected) == 2);

        // Group 2 left with nothing chosen is deleted.
        viewModel.Exercises.ForEach(e => e.IsSelected = false);
        viewModel.NextAdviceMessageNumberCommand.Execute(null);
        await TestApp.WaitUntilAsync(() => fitCoachRepository.GetFitCoachMessageForIdAsync(2).Result == null);
    }

    [Fact]
    public async Task BreakMessagesTabAddsAnAdviceRow()
    {
        var app = new TestApp();
        await app.TapFlyoutItemAsync("Settings");
        var tabView = ((IVisualTreeElement)app.Shell.CurrentPage).GetVisualTreeDescendants().OfType<Material.TabView>().Single();
        var view = (BreakAdviceConfigurationView)tabView.Tabs.Single(t => t.Title == "Break messages").Content;
        view.Handler = new StandInHandler(app.Shell.Handler!.MauiContext!);
        var viewModel = Assert.IsType<BreakAdviceConfigurationViewModel>(view.BindingContext);

        ((IVisualTreeElement)view).GetVisualTreeDescendants().OfType<Button>().Single().Command.Execute(null);

        var row = Assert.Single(viewModel.AdviceItems);
        // The first row gets Id 1 and the same default usage as a new fit coach group: exercises
        // only.
        Assert.True(row is { Id: 1, UseExcersise: true, UseMessage: false, UseDesk: false });
        Assert.Equal(3, ((IVisualTreeElement)view).GetVisualTreeDescendants().OfType<CheckBox>().Count());
    }

    [Fact]
    public async Task RepositoriesUpdateStoredRowsAndIgnoreMissingOnes()
    {
        var app = new TestApp();
        var breakCoach = app.Get<IBreakCoachRepository>();
        await breakCoach.SetBreakMessageForIdAsync(new BreakCoachMessage { Id = 5, Message = "a" });
        // A second store with the same Id replaces the text rather than adding a row.
        await breakCoach.SetBreakMessageForIdAsync(new BreakCoachMessage { Id = 5, Message = "b" });
        Assert.Equal("b", (await breakCoach.GetBreakMessageForIdAsync(5))?.Message);
        // Deleting ids that were never stored must complete without error in both repositories.
        await breakCoach.DeleteBreakMessageAsync(new BreakCoachMessage { Id = 6 });
        await app.Get<IFitCoachRepository>().DeleteFitCoachMessage(new FitCoachMessage { Id = 6 });

        var usages = app.Get<IMessageUsageRepository>();
        await usages.StoreAsync(new MessageUsage(7) { UseDesk = true });
        // Storing Id 7 again replaces the whole usage: UseDesk from the first store reads false
        // afterwards, so fields are not merged.
        await usages.StoreAsync(new MessageUsage(7) { UseMessage = true });
        Assert.True(await usages.GetMessageByIdAsync(7) is { UseMessage: true, UseDesk: false });

        var configuration = app.Get<IConfigurationRepository>();
        // EnablePopup reads as null before it is stored here.
        Assert.Null(await configuration.ReadAsync<bool?>(ConfigType.EnablePopup));
        await configuration.StoreAsync<bool?>(true, ConfigType.EnablePopup);
        Assert.True(await configuration.ReadAsync<bool?>(ConfigType.EnablePopup));
        await configuration.StoreAsync(new HealthTimerConfig { MaxWorkTimeInSeconds = 120, MinimalDurationOfBreak = 20 }, ConfigType.Microbreak);
        Assert.True(await configuration.ReadAsync<HealthTimerConfig>(ConfigType.Microbreak) is { MaxWorkTimeInSeconds: 120, MinimalDurationOfBreak: 20 });
    }
}
