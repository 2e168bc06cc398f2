namespace TelroRo.Components.Settings;

public partial class SettingsHealthTimer : ContentView
{
    public SettingsHealthTimer()
	{
		InitializeComponent();
    }

    /// <summary>
    /// The DI services only become reachable once a handler is attached, which is why the view
    /// model is resolved here rather than in the constructor.
    /// </summary>
    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();

        // Resolve the ViewModel from DI and assign it to the BindingContext
        var serviceProvider = this.Handler?.MauiContext?.Services;

        // With no handler or no registration this gives null, and the view is left without a
        // binding context.
        BindingContext = serviceProvider?.GetService<SettingsHealthTimerModel>();
    }
}
