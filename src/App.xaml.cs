using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using TelroRo.Views;

namespace TelroRo;

public partial class App : Application
{
    /// <summary>
    /// The health monitor ticks once a second from start, whichever page is shown.
    /// </summary>
    public App(IHealthMonitor healthMonitor)
    {
        InitializeComponent();
        Dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
        {
            _ = healthMonitor.TickAsync();
            return true;
        });
    }

    protected override Window CreateWindow(IActivationState? activationState)
    {
        return new Window(new AppShell());
    }
}
