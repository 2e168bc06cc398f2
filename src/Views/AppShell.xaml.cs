/*
 * Drives the shell's custom tab bar. Tapping a tab frame maps its ShellItem's StyleId to an
 * absolute route and navigates there. The new current item's title is then copied into Header,
 * which the constructor seeds from the starting item.
 */
namespace TelroRo.Views;

public partial class AppShell : Shell
{
    /// <summary>
    /// InitializeComponent runs once, here, so named elements such as Header exist from the start.
    /// </summary>
    public AppShell()
    {
        InitializeComponent();
        Header.HeaderName = CurrentItem.Title;
    }

    private async void PageNavigation_Tapped(object sender, TappedEventArgs e)
    {
        // Taps whose sender is not a Frame bound to a ShellItem do nothing.
        if (sender is Frame frame && frame.BindingContext is ShellItem selectedItem)
        {
            // Geen CurrentItem zetten! Shell doet dat zelf na GoToAsync
            switch (selectedItem.StyleId)
            {
                // The "//" prefix makes each route absolute, so the tab's root page replaces the
                // current navigation stack.
                case "DashboardTab":
                    await Shell.Current.GoToAsync("//Dashboard");
                    break;
                case "StatisticsTab":
                    await Shell.Current.GoToAsync("//Statistics");
                    break;
                case "HealthyHabbitsCoachTab":
                    await Shell.Current.GoToAsync("//HealthyHabitsCoach");
                    break;
                case "FitCoachTab":
                    await Shell.Current.GoToAsync("//FitCoach");
                    break;
                case "SitStandCoachTab":
                    await Shell.Current.GoToAsync("//SitStandCoach");
                    break;
                case "SettingsTab":
                    await Shell.Current.GoToAsync("//Settings");
                    break;
                // Unmatched StyleIds are logged by title and fall back to Dashboard.
                default:
                    Serilog.Log.Warning("Unkown page " + selectedItem.Title);
                    await Shell.Current.GoToAsync("//Dashboard");
                    break;
            }
            // This runs only after the awaited navigation finishes, so the title comes from the
            // newly selected item.
            Header.HeaderName = CurrentItem.Title;
        }
    }
}
